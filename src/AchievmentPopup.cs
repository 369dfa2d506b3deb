/*
 * Fills the single-achievement popup from the string map built by an achievement tile. Name
 * selects the localized title, the description and the icon texture. The presence of Earned
 * chooses the real icon over the placeholder, and Progress and Required feed a progress line. The
 * social buttons and their label are destroyed once the args are read, and the stored name is what
 * the share handlers pass to the social manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievmentPopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh achievmentTitle;
	public TextMesh achievmentDesc;
	public TextMesh progressText;
	public TextMesh shareText;
	public GameObject achievmentIcon;
	public MeshRenderer mRenderer;
	public GameObject facebookButton;
	public GameObject twitterButton;
	
	// Private VARIABLES ---------------------------------------------	
	private string _achievmentId;
	
	// Public METHODS ------------------------------------------------
	public override void ParseArgs(Dictionary<string, string> args)
	{
		achievmentTitle.text = LocaleManager.GetText(args["Name"] + ".title");
		achievmentDesc.text = LocaleManager.GetText(args["Name"] + ".desc");
		
		// Only the presence of Earned matters; its value is never read.
		if(args.ContainsKey("Earned"))
		{
			achievmentIcon.transform.Find("achievement_icon").gameObject.SetActive(true);
			mRenderer.sharedMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
			mRenderer.sharedMaterial.SetTexture("_MainTex", Resources.Load("Textures/Ach/" + args["Name"]) as Texture);
			progressText.text = string.Empty;
		}
		else
		{
			achievmentIcon.transform.Find("achievement_icon_?").gameObject.SetActive(true);
			
			// Progress appears only for achievements the manager reports as cumulative. For
			// example, Progress 3 and Required 10 give the localized word followed by ": 3/10".
			if(SingleScript<AchievementsManager>.instance.IsAchievementCum(args["Name"]))
			{
				progressText.text = LocaleManager.GetText("Progress") + ": " + args["Progress"] + "/" + args["Required"];
			}
			else
			{
				progressText.text = string.Empty;
			}
		}
		
		// Kept so the share handlers can post this achievement after the args map is gone.
		_achievmentId = args["Name"];
		
		Destroy(facebookButton);
		Destroy(twitterButton);
		Destroy(shareText.gameObject);
	}
	
	// Private METHODS -----------------------------------------------
	private void OnBack()
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}
	
	private void OnFacebook()
	{
		// With no connection the internet fail popup opens on top and no post is attempted; the
		// Twitter handler makes the same check.
		if(Application.internetReachability == NetworkReachability.NotReachable)
	  	{
			NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.INET);
			return;
	  	} 
		
		NonScriptableSingleton<SocialManager>.instance.FacebookAchievmentPost(_achievmentId);
	}
	
	private void OnTwitter()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
	  	{
			NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.INET);
			return;
	  	} 
		
		NonScriptableSingleton<SocialManager>.instance.TwitterAchievmentPost(_achievmentId);
	}
}
