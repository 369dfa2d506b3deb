using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Texts of the chosen language, read from Resources/Locale/&lt;code&gt;.txt ("key=value" lines, "\n"
/// in a value is a line break). The language is saved; until one is chosen it follows the device.
/// </summary>
public static class LocaleManager
{
	#region Public.
	public static event Action LanguageChange_Event;

	/// <summary>
	/// One of en, fr, de, ru, it, es, pt, pt-BR.
	/// </summary>
	public static string CurLang
	{
		get { return PlayerPrefs.GetString(LANGUAGE_KEY, DeviceLanguage()); }
	}

	/// <summary>
	/// An unknown key gives the key itself.
	/// </summary>
	public static string GetText(string key)
	{
		string lang = CurLang;
		if (_textsLang != lang)
		{
			Load(lang);
		}

		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}

	public static void SetLocale(string code)
	{
		PlayerPrefs.SetString(LANGUAGE_KEY, code);
		PlayerPrefs.Save();
		Load(code);

		if (LanguageChange_Event != null)
			LanguageChange_Event();
	}
	#endregion

	#region Private.
	private const string LANGUAGE_KEY = "Language";

	private static Dictionary<string, string> _texts = new Dictionary<string, string>();
	private static string _textsLang;

	private static void Load(string code)
	{
		_texts = new Dictionary<string, string>();
		_textsLang = code;

		TextAsset asset = Resources.Load("Locale/" + code) as TextAsset;
		foreach (string line in asset.text.Split('\n'))
		{
			int equalsIndex = line.IndexOf('=');
			if (equalsIndex > 0)
			{
				_texts[line.Substring(0, equalsIndex).Trim()] = line.Substring(equalsIndex + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// Brazilian Portuguese is offered only by choice; a language without texts falls back to English.
	/// </summary>
	private static string DeviceLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.French: return "fr";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.Portuguese: return "pt";
			default: return "en";
		}
	}
	#endregion
}
