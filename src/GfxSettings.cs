using UnityEngine;

/// <summary>
/// The screen size in pixels; the GUI and game cameras use one world unit a pixel.
/// </summary>
public class GfxSettings
{
	private static GfxSettings instance;

	public static GfxSettings Instance()
	{
		if (instance == null)
		{
			instance = new GfxSettings();
		}
		return instance;
	}

	public int GetScreenWidth()
	{
		return Screen.width;
	}

	public int GetScreenHeight()
	{
		return Screen.height;
	}
}
