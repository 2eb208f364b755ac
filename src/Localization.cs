using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The string tables: one TextAsset a language, Resources/Localization/<code>, one KEY=value a line
/// ("\n" in a value is a line break). The chosen language is kept in the PlayerPrefs int "Lang".
/// </summary>
public class Localization : MonoBehaviour
{
	public static Localization Instance;

	// Resource codes in eLanguage order, the same as the <LANG> suffixes of the other resources.
	private static readonly string[] CODES = { "EN", "FR", "DE", "IT", "SP", "PO", "RU", "KO", "CH", "JP" };

	private static Dictionary<string, string> strings = new Dictionary<string, string>();

	public Language.eLanguage CurrentLanguageId { get; private set; }

	void Awake()
	{
		Instance = this;
		Load((Language.eLanguage)PlayerPrefs.GetInt("Lang", -1));
	}

	/// <summary>
	/// A key missing from the table returns the key itself, never null.
	/// </summary>
	public static string Localize(string key)
	{
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// Saves the id as given (-1 stays "never chosen") and sets the texts of what is open again.
	/// </summary>
	public void ChangeLanguage(Language.eLanguage lang)
	{
		Load(lang);
		PlayerPrefs.SetInt("Lang", (int)lang);

		GUIPopUpLayer.Instance.RefreshOptionsGUI();
		if (Gamelogic.GameMode != null && Gamelogic.GameMode.hud != null)
		{
			Gamelogic.GameMode.hud.RefreshLocalization();
		}
	}

	private void Load(Language.eLanguage lang)
	{
		// An id out of range (-1: never chosen) reads as English.
		if ((int)lang < 0 || (int)lang >= CODES.Length)
		{
			lang = Language.eLanguage.English;
		}
		CurrentLanguageId = lang;

		strings.Clear();
		TextAsset table = Resources.Load("Localization/" + CODES[(int)lang], typeof(TextAsset)) as TextAsset;
		foreach (string line in table.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				strings[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
