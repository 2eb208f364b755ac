/*
 * Single-button message box: Init shows the given text, blocks and darkens the interface behind
 * it, and makes both OK and the close button shut it at once, with no closing coroutine.
 */
using UnityEngine;

public class PopupOK : GUIPopUp
{
	public UIButton btn_ok;
	public SpriteText lbl_text;
		
	public void Init (string desc)
	{	
		BlockGUIBehind();
		BlackGUIBehind();
		
		lbl_text.SetText(desc);
		
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
	
		InitCloseButton(delegate {
			GUIPopUpLayer.Instance.CloseActivePopUpInstant();
		});
	}
	
	void OnBtn_Ok_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
		
				GUIPopUpLayer.Instance.CloseActivePopUpInstant();
				break;
		}
	}
}
