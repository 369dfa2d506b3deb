/*
 * Turns one achievement record into a tile. A finished achievement shows its texture icon and an
 * unfinished one shows a placeholder. Releasing the tile opens the achievement popup with the
 * details gathered in Configure.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievmentButton : PelnevikButton
{
	// Private VARIABLES	
	private Dictionary<string, string> _args = new Dictionary<string, string>();
	
	// Public METHODS ------------------------------------------------
	public void Configure(AchievementDescription desc)
	{		
		// Earned is added only for finished achievements, and Required and Progress only for
		// unfinished ones, so the popup can branch on which keys are present.
		if(desc.isDone)
		{
			GameObject icon = transform.Find("achievement_icon").gameObject;
			icon.SetActive(true);
			icon.renderer.sharedMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
			icon.renderer.sharedMaterial.SetTexture("_MainTex", Resources.Load("Textures/Ach/" + desc.name) as Texture);
			
			_args.Add("Earned", "Earned");			
		}
		else
		{
			transform.Find("achievement_icon_?").gameObject.SetActive(true);			
			_args.Add("Required", desc.required.ToString());
			_args.Add("Progress", desc.progress.ToString());
		}
		
		// Configure must run once per tile, because Dictionary.Add throws when a key such as Name
		// is added a second time.
		_args.Add("Name", desc.name);
		
		this.target = gameObject;
		this.invokeOnUp = "OnSelect";
	}
	
	// Private METHODS ------------------------------------------------
	private void OnSelect()
	{	
		// When the input manager reports guiMoved, the release opens nothing.
		if(!SingleScript<InputManager>.instance.guiMoved)
		{
			NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.ACHIEVMENT, _args);
		}
	}
}
