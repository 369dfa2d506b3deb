/*
 * End-of-game popup. It titles itself with the current world's localized name, shows the final
 * completion message, plays the popup sound and marks the AchGameCompleted achievement. Closing it
 * through OK hands control to the world-completion cutscene's MoveToWorld.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompleteGamePopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh titleText;
	public TextMesh messageText2;
	
	public TextMesh shareLabel;
	
	// Public METHODS ------------------------------------------------
	public override void BuildGUI()
	{
		// currentLevel.Key is zero-based, so world index 2 reads the World3Name text.
		titleText.text = LocaleManager.GetText("World" + (PlayerProfile.currentLevel.Key+1).ToString() + "Name");
		
		messageText2.text = LocaleManager.GetText("CompleteWorld3");
		
		SoundManager.PlaySound("PopUp");
		
		SingleScript<AchievementsManager>.instance.AchievementDone("AchGameCompleted");
		
		List<Transform> all = transform.GetAllChildrenList();
		
		// List.Find returns null when no child name contains the word, so the prefab must have
		// both share children or this line throws.
		Destroy(all.Find(ch => ch.name.Contains("facebook")).gameObject);
		Destroy(all.Find(ch => ch.name.Contains("twitter")).gameObject);
	}
	
	protected override void CloseGUI()
	{
		SingleScript<CSCompleteWorld>.instance.MoveToWorld();
	}
	
	public void OnOK()
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}
	
	public void OnFacebook()
	{
		NonScriptableSingleton<SocialManager>.instance.FacebookWorldPost(PlayerProfile.currentLevel.Key+1);
	}
	
	public void OnTwitter()
	{
		NonScriptableSingleton<SocialManager>.instance.TwitterWorldPost(PlayerProfile.currentLevel.Key+1);
	}
}
