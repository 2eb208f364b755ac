/*
 * Shows a localized lava-upgrade help text over a darkened background, and closes the active popup
 * when OK or the close button is used.
 */
using UnityEngine;
//---------------------------------------------------------
public class BuyLavaUpgradeHelp : GUIPopUp
{
	public UIButton btn_ok;	
	public SpriteText lbl_help;	
	
	public void Init()
	{					
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
		lbl_help.SetText(Localization.Localize("LAVAUPGRADEHELP_help"));

		BlackGUIBehind();
		InitCloseButton(OnOk);
	}

	
	void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		switch( ptr.evt )
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				// Both taps and releases end up here; a button whose release is disabled is
				// ignored.
				if( ((UIButton)ptr.targetObj).IsReleaseEnabled == false )
					return;
				
				OnOk();
			break;
		}
	}
	
	
	void OnOk()
	{				
		Gamelogic.Instance.StartCoroutine(
		GUIPopUpLayer.Instance.CloseActivePopUp());
	}	
}
