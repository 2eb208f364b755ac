/*
 * Confirmation popup that wipes saved progress. Yes resets the save data but keeps the
 * GameCenter_Maximus value, the paid-user flag and the chosen language. It then puts missions back
 * to rank 1, refreshes the options screen and music, and starts a fresh game mode. No and the
 * close button only close the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResetPopupGUI : GUIPopUp
{
	public UIButton btn_yes;
	public UIButton btn_no;
	
	public SpriteText lbl_yes;
	public SpriteText lbl_no;
	public SpriteText lbl_title;
	public SpriteText lbl_desc;

	public void Init ()
	{	
		InitLabels();
		InitButtons();
		
		BlackGUIBehind();
		InitCloseButton(delegate {
			Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		});
	}
	
	void InitLabels (){
		lbl_title.SetText( Localization.Localize("RESET_title"));
		// The description joins three localized strings, the last one after a blank line.
		lbl_desc.SetText( Localization.Localize("RESET_desc_1")+ "\n" + Localization.Localize("RESET_desc_2") + "\n\n" + Localization.Localize("RESET_desc_3"));
		lbl_yes.SetText( Localization.Localize("GENERAL_yes"));
		lbl_no.SetText( Localization.Localize("GENERAL_no"));
	}
	
	void InitButtons (){
		btn_yes.SetInputDelegate(OnBtn_Yes_Input);
		btn_no.SetInputDelegate(OnBtn_No_Input);
	}
	
	void OnBtn_Yes_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				// reset save
				HUD.isClearedMainMenu = true;
				// These values are read before Reset so they can be written back afterwards; the
				// language defaults to -1 if no "Lang" key was ever stored.
				int gameCenterMaximus = Gamelogic.Me.saveData.GameCenter_Maximus;
				bool isPaidVersion = Gamelogic.Me.saveData.IsPaidUser;
				int lang = PlayerPrefs.GetInt( "Lang", -1);
	
				Gamelogic.Me.saveData.Reset();
				
				// LoadUser and ResetCollectionProgress run after Reset, and the kept values are
				// restored after both.
				Gamelogic.Me.LoadUser();
				Gamelogic.Me.ResetCollectionProgress();
				
				Gamelogic.Me.saveData.GameCenter_Maximus = gameCenterMaximus;
				Gamelogic.Me.saveData.IsPaidUser = isPaidVersion;
				Gamelogic.Me.missions.rank = 1;
				// Both mission counters of the rank-1 info are zeroed after the rank is set.
				Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param = 0;
				Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param = 0;
				PlayerPrefs.SetInt("Lang", lang);
				
				Localization.Instance.ChangeLanguage((Language.eLanguage)lang);
				
				GUIPopUpLayer.Instance.RefreshOptionsGUI();
				
				// Music mute follows the reset save's music setting.
				GameObject.Find("BGMusic").audio.mute = !Gamelogic.Me.saveData.IsMusicEnabled;
				Gamelogic.Instance.StartCoroutine( StartNewGameMode());
				break;
			
		}
	}
	
	void OnBtn_No_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
				break;
		}
	}
	
	IEnumerator StartNewGameMode ()
	{
		// The popup closes instantly before the new game mode starts, and OnGameModeShow runs only
		// if a game mode exists afterwards.
		GUIPopUpLayer.Instance.CloseActivePopUpInstant();
		yield return Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.StartGameModeImmediate());
		if (Gamelogic.GameMode != null)
			Gamelogic.GameMode.OnGameModeShow();
	
	}
}
