/*
 * A full-screen loading popup that colours and localizes its text, stretches the background to the
 * screen size and calls BlockGUIBehind.
 */
using Assets.Scripts.Heatsaver;
using UnityEngine;

public class IngameLoading : GUIPopUp
{
    public PackedSprite ps_bgr;
    public SpriteText lbl_text;

    public void Init()
    {
        lbl_text.SetGUITextColor(Util.HexToColor("251601"));
        ps_bgr.SetSize(GfxSettings.Instance().GetScreenWidth(), GfxSettings.Instance().GetScreenHeight());
        lbl_text.SetText(Localization.Localize("GENERAL_loading"));
        BlockGUIBehind();
    }

}
