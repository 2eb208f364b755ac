using UnityEngine;

/// <summary>
/// UI colours: a Color for SetGUITextColor and "[#RRGGBB]" colour tags put before a label's text.
/// </summary>
public static class Smile
{
	public static readonly Color COLOR_GENERAL = new Color(0.145f, 0.086f, 0.004f);

	public const string FONT_COLOR_BLACK = "[#000000]";
	public const string FONT_COLOR_WHITE = "[#FFFFFF]";
	public const string FONT_COLOR_GENERAL_TEXT = "[#251601]";
	public const string FONT_COLOR_ENDGAME_BASE = "[#251601]";
	public const string FONT_COLOR_IAP_DATA = "[#EB7C15]";
	public const string FONT_COLOR_IAP_REALVALUE = "[#000000]";
	public const string FONT_COLOR_UPGRADE_VALUE = "[#1E7A00]";
	public const string FONT_COLOR_UPGRADE_DESCRIPTION = "[#333333]";
	public const string FONT_COLOR_UPGRADE_LOCKED_DESCRIPTION = "[#962E00]";
}
