/*
 * Panel with a rank's two missions and their progress. On the HUD it is parked above the top edge
 * and slides down on Show; tapping it opens or closes it. Each unfinished mission has a skip
 * button that completes it for the rank's skip price, or opens the coin shop when the cash is
 * short. In popups the panel stays put and its skip buttons are hidden.
 */
using UnityEngine;

public class MissionInfoGUI : MonoBehaviour
{
	/// <summary>
	/// How far Show moves the panel down: from the HUD's parking place (half screen height + 28)
	/// to half screen height - 95, where PauseGUI places its panel.
	/// </summary>
	private const float PANEL_SLIDE = 123f;
	
	public PackedSprite ps_bgr2;
	
	public SpriteText lbl_rank;
	public SpriteText lbl_mission1;
	public SpriteText lbl_progress1;
	public SpriteText lbl_mission2;
	public SpriteText lbl_progress2;
	
	public UIButton btn_mission_panel;
	public UIButton btn_skip1;
	public UIButton btn_skip2;
	
	public bool isOpen { get; private set; }
	
	/// <summary>
	/// Rank whose missions are shown; null for the current rank, which Show reads again.
	/// </summary>
	Rank _rank;
	/// <summary>
	/// True in popups; handed on as onDayEnd to the mission texts.
	/// </summary>
	bool _inPopup;
	bool dontHide = false;
	bool skipHidden = false;
	/// <summary>
	/// Local y the panel has at Init, where Hide puts it back.
	/// </summary>
	float hiddenY;
	
	public void Init (bool inPopup)
	{
		Init(inPopup, null);
	}
	
	public void Init (bool inPopup, Rank rank)
	{
		_inPopup = inPopup;
		_rank = rank;
		hiddenY = transform.localPosition.y;
		
		InitButtons();
		InitLabels();
	}
	
	void InitButtons ()
	{
		if (!_inPopup) btn_mission_panel.SetInputDelegate(OnBtn_MissionPanel_Input);
		btn_skip1.SetInputDelegate(OnBtn_Skip1_Input);
		btn_skip2.SetInputDelegate(OnBtn_Skip2_Input);
	}
	
	void InitLabels ()
	{
		lbl_rank.SetText(string.Format(Localization.Localize("MISSIONINFO_rank"), GetRankNumber()));
		InitMission(1, lbl_mission1, lbl_progress1, btn_skip1);
		InitMission(2, lbl_mission2, lbl_progress2, btn_skip2);
	}
	
	void InitMission (int n, SpriteText lbl_mission, SpriteText lbl_progress, UIButton btn_skip)
	{
		int r = GetRankNumber();
		Rank rank = GetRank();
		Mission mission = rank == null ? null : (n == 1 ? rank.mission1 : rank.mission2);
		bool completed = mission != null && mission.isCompleted();
		
		// Past the last rank only the first row says that there are no new missions.
		lbl_mission.SetText(mission != null || n == 1 ? Gamelogic.Me.missions.GetMissionText(r, n, _inPopup) : string.Empty);
		lbl_progress.SetText(completed ? Localization.Localize("MISSIONINFO_completed") : Gamelogic.Me.missions.GetMissionTextProgress(r, n, _inPopup));
		
		btn_skip.gameObject.SetActive(!skipHidden && mission != null && !completed);
		btn_skip.spriteText.SetText(string.Format(Localization.Localize("MISSIONINFO_skip"), Gamelogic.Me.missions.GetMissionSkipPrice(r)));
	}
	
	/// <summary>
	/// Null once every rank is finished.
	/// </summary>
	Rank GetRank ()
	{
		return _rank != null ? _rank : Gamelogic.Me.missions.GetCurrentRankInfo();
	}
	
	int GetRankNumber ()
	{
		Rank rank = GetRank();
		return rank != null ? rank.rank : Gamelogic.Me.missions.rank;
	}
	
	public void RefreshLocalization ()
	{
		InitLabels();
	}
	
	/// <summary>
	/// Shows the missions as they are now, e.g. the new rank's after a level-up.
	/// </summary>
	public void Show ()
	{
		InitLabels();
		isOpen = true;
		transform.localPosition = new Vector3(transform.localPosition.x, hiddenY - PANEL_SLIDE, transform.localPosition.z);
		SetDayCountVisible();
	}
	
	public void Hide ()
	{
		if (dontHide) return;
		
		isOpen = false;
		transform.localPosition = new Vector3(transform.localPosition.x, hiddenY, transform.localPosition.z);
		SetDayCountVisible();
	}
	
	/// <summary>
	/// The HUD's day label hides while its panel is open; after the throw the HUD hides both.
	/// </summary>
	void SetDayCountVisible ()
	{
		if (!_inPopup && gameObject.activeInHierarchy)
			Gamelogic.GameMode.hud.SetDayCountVisible();
	}
	
	public void SetDontHide (bool b)
	{
		dontHide = b;
	}
	
	public void HideSkipComponents ()
	{
		skipHidden = true;
		btn_skip1.gameObject.SetActive(false);
		btn_skip2.gameObject.SetActive(false);
	}
	
	public void SetBgr2LocalPos (Vector3 localPos)
	{
		ps_bgr2.transform.localPosition = localPos;
	}
	
	void OnBtn_MissionPanel_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				
				if (isOpen)
					Hide();
				else
					Show();
				break;
		}
	}
	
	void OnBtn_Skip1_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				
				SkipMission(1);
				break;
		}
	}
	
	void OnBtn_Skip2_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				
				SkipMission(2);
				break;
		}
	}
	
	/// <summary>
	/// Pays the skip price and completes mission n, saving the progress at once; with too little
	/// cash the coin shop opens instead, as from the HUD's coin button.
	/// </summary>
	void SkipMission (int n)
	{
		int r = GetRankNumber();
		int price = Gamelogic.Me.missions.GetMissionSkipPrice(r);
		
		if (Gamelogic.Me.saveData.Cash >= price)
		{
			Gamelogic.Me.saveData.Cash -= price;
			Gamelogic.Me.missions.SkipMission(r, n);
			Gamelogic.Me.missions.OnDayEnded(r);
			Gamelogic.GameMode.hud.UpdateCoins();
			InitLabels();
		}
		else if (Gamelogic.GameMode.hud.IsInputEnabled)
		{
			HUD.isClearedMainMenu = false;
			Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowIAP_Screen());
			Gamelogic.GameMode.StopBeep();
		}
	}
}
