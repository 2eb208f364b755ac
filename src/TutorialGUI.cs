/*
 * Tutorial page: the tutorial's name and its localized help text over a darkened background,
 * closed by OK or the close button.
 */
using UnityEngine;
using System.Collections;

public class TutorialGUI : GUIPopUp
{
	public UIButton btn_ok;
	public SpriteText lbl_title;
	public SpriteText lbl_text;
	
	public IEnumerator Init (Tutorial tutorial)
	{
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
		lbl_title.SetText(tutorial.Description);
		// One key per tutorial type, e.g. TUTORIAL_jetpack.
		lbl_text.SetText(Localization.Localize("TUTORIAL_" + tutorial.Type.ToString()));
		
		BlackGUIBehind();
		InitCloseButton(OnOk);
		
		yield return Gamelogic.Instance.StartCoroutine(PlayShowAnimation());
	}
	
	void OnBtn_Ok_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				
				OnOk();
				break;
		}
	}
	
	void OnOk ()
	{
		Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
	}
}
