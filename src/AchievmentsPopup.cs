/*
 * Builds the achievements screen: a title with done and total counts, a five-column grid of tiles
 * under parent, and two buttons for the platform achievement and leaderboard screens. While the
 * screen is open it listens for Google Play's achievement_updated event and rebuilds the grid when
 * that event fires. _removed records whether that listener has already been dropped, so closing
 * does not remove it a second time.
 */
using UnityEngine;

public class AchievmentsPopup : PopupBase
{
	// Public VARIABLES ---------------------------------------------
	public Object buttonPrefab;
	public TextMesh titleText;
	public Transform parent;
	public Transform scrollGag;
	
	// Private VARIABLES --------------------------------------------
	private bool _removed = false;
	
	// Public METHODS -----------------------------------------------
	public override void BuildGUI()
	{
		Configure();
		// Subscribed after the first build. Recreate removes it, so only the first update after
		// opening rebuilds the tiles.
		Singleton<GooglePlayManager>.instance.addEventListener("achievement_updated", Recreate);		
		// Both buttons get the same spawn position, 5 units above the popup, and are parented
		// under its first child.
		CreateButton("Android/ach_button", new Vector3(0, transform.position.y + 5, 0));
		CreateButton("Android/lb_button", new Vector3(0, transform.position.y + 5, 0));		
	}
	
	// Private METHODS -----------------------------------------------
	private void Recreate()
	{
		Singleton<GooglePlayManager>.instance.removeEventListener("achievement_updated", Recreate);		
		// Tells CloseGUI that the listener is already gone.
		_removed = true;
		// Destroys the earlier tiles, then instantiates a new set.
		foreach(AchievmentButton tile in parent.GetComponentsInChildren<AchievmentButton>())
			Destroy(tile.gameObject);
		Configure();
	}
	
	protected override void CloseGUI()
	{	
		if(!_removed)	
			Singleton<GooglePlayManager>.instance.removeEventListener("achievement_updated", Recreate);		
	}
	
	private void Configure()
	{
		AchievementDescription[] allAchs = SingleScript<AchievementsManager>.instance.allAchievments;
			
		titleText.text = LocaleManager.GetText("Achievements.title") + ": " + SingleScript<AchievementsManager>.instance.doneAchievements.Length + "/" + allAchs.Length;
		
		int col = 5;
		float step = 70f;
		for(int i = 0; i < allAchs.Length; i++)
		{
			GameObject ach = (GameObject)Instantiate(buttonPrefab);
			ach.GetComponent<AchievmentButton>().Configure(allAchs[i]);
			
			ach.transform.parent = parent;
			// Tiles fill rows of five, 70 units apart. x is 70 times (column - 2), and z uses
			// integer division, so (i % 5 - i) / 5 equals minus the row. For i = 7, column 2 and
			// row 1 give x = 0 and z = -70 + 100 = 30.
			ach.transform.localPosition = new Vector3(step * (i % col - (col - 1) * 0.5f), 0, (i % col - i) / col * step + 100);
			ach.transform.localEulerAngles = new Vector3(270, 180, 0);
			
			if(i == allAchs.Length - 1)
			{
				// After the last tile, scrollGag is moved 100 units past it along z, marking where
				// the grid ends.
				scrollGag.position = ach.transform.position + new Vector3(0, 0, 100);
			}
		}	
	}
	
	private void CreateButton(string path, Vector3 pos)
	{
		GameObject achButton = (GameObject)Instantiate(Resources.Load(path), pos, Quaternion.Euler(270, 180, 0));
		achButton.transform.parent = transform.GetChild(0);
		achButton.GetComponent<PelnevikButton>().target = gameObject;
	}	
	
	private void OnAch()
	{	
		// Checks run in order: no network shows the internet fail popup, and a session that is not
		// connected opens the G_PLUS popup. Only a connected session reaches the native
		// achievements screen; OnLb follows the same order.
		if(Application.internetReachability == NetworkReachability.NotReachable)
	  	{
			NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.INET);
	  	}
		else if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.G_PLUS);
		}
		else if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTING)
		{
			Singleton<GooglePlayManager>.instance.showAchivmentsUI();
		}
		
	}
	
	private void OnLb()
	{	
		if(Application.internetReachability == NetworkReachability.NotReachable)
	  	{
			NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.INET);
	  	}
		else if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.G_PLUS);
		}
		else if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTING)
		{
			Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
		}
	}
	
	private void OnBack()
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}
}
