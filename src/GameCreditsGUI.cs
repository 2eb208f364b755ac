/*
 * Credits popup: one text row per GameCredits entry, the role heading over its names, in a scroll
 * list; the rows are About text rows. Back and the close button shut it at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCreditsGUI : GUIPopUp
{
	public UIButton btn_back;
	public SpriteText lbl_title;
	public UIScrollList scr_list;
	public AboutTextGUI p_AboutTextGUI;
	
	public void Init ()
	{
		lbl_title.SetText(Localization.Localize("OPTIONS_credits"));
		btn_back.SetInputDelegate(OnBtn_Back_Input);
		InitScrollList();
		
		BlackGUIBehind();
		InitCloseButton(delegate {
			GUIPopUpLayer.Instance.CloseActivePopUpInstant();
		});
	}
	
	void InitScrollList ()
	{
		scr_list.ClearList(true);
		
		foreach (GameCredits credits in GameCredits.GetGameCredits())
		{
			// A spacer entry (no heading, one empty name) gives a blank row.
			string text = credits.Title;
			foreach (string name in credits.Names)
			{
				text += "\n" + name;
			}
			AboutTextGUI row = Instantiate(p_AboutTextGUI) as AboutTextGUI;
			row.Init(text);
			scr_list.AddItem(row.GetComponent<UIListItemContainer>());
		}
	}
	
	void OnBtn_Back_Input (ref POINTER_INFO ptr)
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
