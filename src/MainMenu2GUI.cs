using UnityEngine;

/// <summary>
/// Main menu bar, shown only by HUD.BackToMainMenu, which nothing starts; Init has nothing to set
/// up.
/// </summary>
public class MainMenu2GUI : GUIBar
{
	public void Init()
	{
	}
}
