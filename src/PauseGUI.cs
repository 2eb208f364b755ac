/*
 * Pause menu shown over a running game mode, offering continue, retry and main menu, with the
 * mission info panel built in. Init must receive the time scale in force before pausing, because
 * continuing resumes the game at that scale. Every button and the close button start a coroutine
 * on Gamelogic.Instance rather than on this popup, so each multi-step sequence is not tied to this
 * component's lifetime. Handlers ignore taps while the button's release is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseGUI : GUIPopUp
{
	public PackedSprite ps_right_panel;
	
	public UIButton btn_continue;
	public UIButton btn_mainmenu;
	public UIButton btn_retry;

	public MissionInfoGUI missionInfoGUIPrefab;
	MissionInfoGUI missionInfoGUI;
	
	/// <summary>
	/// Time scale handed in by Init and restored by Continue_OnClick.
	/// </summary>
	float _lastTimeScale;

	public void Init (float lastTimeScale)
	{
		_lastTimeScale = lastTimeScale;
		
		InitButtons();
		positionThis();
		BlackGUIBehind();
		InitMissionInfo();
		
		// The close button does the same thing as Continue.
		InitCloseButton(delegate {
			Gamelogic.Instance.StartCoroutine(Continue_OnClick());
		});
	}
	
	void InitButtons(){
		btn_continue.SetInputDelegate(OnBtn_Continue_Input);
		btn_mainmenu.SetInputDelegate(OnBtn_MainMenu_Input);
		btn_retry.SetInputDelegate(OnBtn_Retry_Input);
	}
	
	/// <summary>
	/// Aligns the right panel's bottom edge with the bottom of the screen: for a screen height of
	/// 640 and a panel height of 100, y = -320 + 50 - 1 = -271.
	/// </summary>
	void positionThis ()
	{
		float halfHeight = GfxSettings.Instance().GetScreenHeight()/2.0f;
		ps_right_panel.transform.localPosition = new Vector3(0,-halfHeight+(ps_right_panel.height/2.0f)-1,-20);
	}
	
	void InitMissionInfo ()
	{
		// Unity's overloaded null check returns early if this component has already been
		// destroyed.
		if (this == null) return;
		float halfWidth = GfxSettings.Instance().GetScreenWidth()/2.0f;
		float halfHeight = GfxSettings.Instance().GetScreenHeight()/2.0f;
		missionInfoGUI = Instantiate(missionInfoGUIPrefab) as MissionInfoGUI;
		missionInfoGUI.transform.parent = transform;
		missionInfoGUI.transform.localPosition = new Vector3(80,halfHeight-95.0f,-10);
		missionInfoGUI.Init(true);
		missionInfoGUI.SetDontHide(true);
		missionInfoGUI.SetBgr2LocalPos(new Vector3(-27f, -94.6f, -1f));
		missionInfoGUI.HideSkipComponents();
	}
	
	void OnBtn_Continue_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
		
				Gamelogic.Instance.StartCoroutine(Continue_OnClick());
				break;
		}
	}
	
	void OnBtn_MainMenu_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
		
				
				Gamelogic.Instance.StartCoroutine(MainMenu_OnClick());
				break;
		}
	}
	
	void OnBtn_Retry_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
		
				Gamelogic.Instance.StartCoroutine(Retry_OnClick());
				// The coroutine runs up to its first yield before this line, so the event is
				// tracked once the popups have begun closing.
				PluginManager.Instance.TrackEvent(eEvent.Restart_Day);
				break;
		}
	}
	
	IEnumerator MainMenu_OnClick (){
		// Unpauses and destroys the game mode before the popup closes and the options screen
		// opens.
		Gamelogic.GameMode.PauseGameMode(false);
		Gamelogic.Instance.DestroyGameMode();
		
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowOptionsGUI());
	}
	
	public static IEnumerator Retry_OnClick (){
		// Sequence: close every popup, show the loading popup, restart the game mode, then close
		// the loading popup, which is now the active one.
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUps());
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowIngameLoading());
		yield return Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.StartGameModeImmediate());
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		
		if (Gamelogic.Me.missions.CheckRankAchieved()){
			
			// The rank info is read before JumpToNextRank, so the level-up screen shows the rank
			// just reached.
			Rank rank = Gamelogic.Me.missions.GetCurrentRankInfo();
			Gamelogic.Me.missions.JumpToNextRank();
			
			yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowMissionLevelUpGUI(rank));
			Gamelogic.GameMode.RefreshHUD();
			Gamelogic.GameMode.hud.SetMissionInfoGUIVisible(true);
		}
		
		// Checked here because starting the game mode may leave it null.
		if (Gamelogic.GameMode != null)
			Gamelogic.GameMode.OnGameModeShow();
	}
		
	IEnumerator Continue_OnClick (){
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		// The popup closes before the game resumes at the stored time scale.
		Gamelogic.GameMode.PauseGameMode(false, _lastTimeScale);
	}

}
