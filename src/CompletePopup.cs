/*
 * Shown when a world is finished. It is titled with that world's localized name, plays the popup
 * sound and strips the share children. Once closed, it lets the world-completion cutscene move on
 * to the world.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompletePopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh titleLabel;
	public TextMesh shareLabel;
	// Public METHODS ------------------------------------------------
	public override void BuildGUI()
	{
		titleLabel.text = LocaleManager.GetText("World" + (PlayerProfile.currentLevel.Key+1).ToString() + "Name");
		
		SoundManager.PlaySound("PopUp");

		List<Transform> all = transform.GetAllChildrenList();
		
		// Both share children must exist; a missing one leaves Find with null and the Destroy call
		// throws.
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
