using UnityEngine;
using System;

/// <summary>
/// Shares an achievement or a completed world by opening the network's share page; there is no
/// social service behind it.
/// </summary>
public class SocialManager : NonScriptableSingleton<SocialManager>
{
	#region Public.
	/// <summary>
	/// Nothing to load: the share pages need no session.
	/// </summary>
	public void Load()
	{
	}

	public void FacebookAchievmentPost(string id)
	{
		Application.OpenURL(FACEBOOK_SHARE + Uri.EscapeDataString(PAGE_URL));
	}

	public void TwitterAchievmentPost(string id)
	{
		Application.OpenURL(TWITTER_SHARE + Uri.EscapeDataString(LocaleManager.GetText(id + ".title") + " " + PAGE_URL));
	}

	public void FacebookWorldPost(int world)
	{
		Application.OpenURL(FACEBOOK_SHARE + Uri.EscapeDataString(PAGE_URL));
	}

	/// <summary>
	/// world is one-based.
	/// </summary>
	public void TwitterWorldPost(int world)
	{
		Application.OpenURL(TWITTER_SHARE + Uri.EscapeDataString(LocaleManager.GetText("World" + world + "Name") + " " + PAGE_URL));
	}
	#endregion

	#region Private.
	private const string PAGE_URL = "https://www.facebook.com/examplegamepage";
	private const string FACEBOOK_SHARE = "https://www.facebook.com/sharer/sharer.php?u=";
	private const string TWITTER_SHARE = "https://twitter.com/intent/tweet?text=";
	#endregion
}
