/*
 * Builds the upgrade shop popup. Init copies every upgrade into a flat list, splits it into pages
 * of four cards, places the fixed controls and opens the details panel on the KickPower upgrade.
 * ReInit sizes and fills the scroll list, and a coroutine adds the page containers one frame
 * later. SetUpgradeInfo swaps the details panel whenever a card is selected. Continue, from its
 * own button or the close button, either starts a new round or unpauses the current one, depending
 * on the type passed to Init.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class UpgradeGUI : GUIPopUp {

	/// <summary>
	/// Cards per scroll page; ReInit and SetUpgradeEmbs both split the upgrade list by it.
	/// </summary>
	private const int MAX_UPGRADECARD_COUNT = 4;
	
	public enum eContinueType {
		startNewGameMode,
		continueGameMode,
	}
	
	public PackedSprite ps_bgr;
	public PackedSprite right_panel;
	public UIButton btn_continue;
	public UIButton btn_iap;
	public PackedSprite ps_iap_visual;
	
	public UIButton btn_coins;
	public SpriteText lbl_coins;
	public PackedSprite ps_coin_comp;
	
	public UIScrollList scr_list;
	
	public UpgradeGUIEmb upgradeEmbPrefab;
	public UpgradeGUIInfo upgradeInfoPrefab;
	UpgradeGUIInfo upgradeInfo = null;
	
	private eContinueType ContinueType;
	
	List<Upgrade> AllUpgrade = new List<Upgrade>();
	
	List<UpgradeGUIEmb> listEmb = new List<UpgradeGUIEmb>();
	/// <summary>
	/// Index of the last page, not the number of pages: 8 upgrades give 1 and 9 give 2.
	/// </summary>
	int maxPageCount;
	
	/// <summary>
	/// Seconds until the IAP button's next attention animation; because it starts at zero, the
	/// first Update plays it at once.
	/// </summary>
	float iapAnimTimeLeft;
	
	/// <summary>
	/// Set once Continue has run; it makes the Continue button's handler ignore input until the
	/// next Init.
	/// </summary>
	bool pressed = false;
	
	public void Init(eContinueType type) {
		PluginManager.Instance.TrackEvent(eEvent.UpgradeGUI);
		
		pressed = false;
		
		ContinueType = type;
		
		AllUpgrade = GetUpgradeList();
		
		InitButtons();
		
		ReInit();
		
		
		BlockGUIBehind();

		
		positionThis();
		
		// The screen opens with the KickPower upgrade selected, both in the details panel and in
		// the card highlights.
		Upgrade upgr = Gamelogic.Me.upgrades[Upgrade.Type.KickPower];
		SetUpgradeInfo(upgr);
		SetUpgradeEmbsBgr(upgr);
		InitCloseButton(() => {OnContinue();});
	}
	
	
	void Update() {
		base.Update();
		
		
		// Every 5 seconds this replays animation 0 on the IAP button, but only while the button is
		// in its normal state; the timer restarts either way.
		if (iapAnimTimeLeft <= 0) {
			if (btn_iap.controlState == UIButton.CONTROL_STATE.NORMAL)
				btn_iap.PlayAnim(0);
			iapAnimTimeLeft = 5.0f;
		}
		iapAnimTimeLeft -= Time.deltaTime;
	}

	void InitButtons() {
		btn_continue.SetInputDelegate(OnBtn_Continue_Input);
		btn_iap.SetInputDelegate(OnBtn_Iap_Input);
		ps_bgr.SetSize (GfxSettings.Instance().GetScreenWidth(), GfxSettings.Instance().GetScreenHeight());
		
	}


	public void ReInit() {
		
		//checking scrollListPage value
		maxPageCount = 0;
		if (AllUpgrade != null) {
			// Integer division gives the last page index, which is decremented on an exact
			// multiple. For example, 10 upgrades give 10/4 = 2 with remainder 2, so pages 0..2,
			// while 8 give 2 with remainder 0, so pages 0..1.
			maxPageCount = AllUpgrade.Count / MAX_UPGRADECARD_COUNT;
			if (maxPageCount > 0 && AllUpgrade.Count % MAX_UPGRADECARD_COUNT == 0)
				maxPageCount--;
		}
		// Keeps the current page within 0..maxPageCount after the list size changes.
		if (scrollListPage < 0) scrollListPage = 0;
		if (scrollListPage > maxPageCount) scrollListPage = maxPageCount;
		
		
		SetUpgradeEmbs();
		
		UpdateLabels();
	}
	
	void SetUpgradeEmbs() {
		// Drops the old pages before rebuilding; ClearList(true) is asked to destroy the items
		// already in the scroll list.
		listEmb.Clear();
		if (scr_list != null) scr_list.ClearList(true);
		
		if (AllUpgrade != null && AllUpgrade.Count > 0) {
			for (int p=0; p<=maxPageCount; p++) {
				int index = p * MAX_UPGRADECARD_COUNT;
				// Full pages take four cards, and the last page takes the remainder, or four when
				// the count divides evenly. With 10 upgrades, page 2 gets Min(12, 2) = 2 cards
				// starting at index 8.
				int count = p == maxPageCount ? Mathf.Min((p+1)*MAX_UPGRADECARD_COUNT, (AllUpgrade.Count % MAX_UPGRADECARD_COUNT) > 0 ? AllUpgrade.Count % MAX_UPGRADECARD_COUNT : MAX_UPGRADECARD_COUNT) : MAX_UPGRADECARD_COUNT;
				if (count > 0) {
					
					UpgradeGUIEmb emb = GameObject.Instantiate(upgradeEmbPrefab) as UpgradeGUIEmb;
					emb.Init(AllUpgrade.GetRange(index, count));
					listEmb.Add(emb);
					emb.transform.parent = this.transform;
				}
			}
			// The scroll list is filled in AddUpgradeEmbsToList after the current frame ends, and that
			// coroutine runs on Gamelogic.Instance, not on this popup.
			Gamelogic.Instance.StartCoroutine(AddUpgradeEmbsToList());
		}
	}

	IEnumerator AddUpgradeEmbsToList() {
		yield return new WaitForEndOfFrame();
		
		if (listEmb == null) yield break;
		
		foreach (UpgradeGUIEmb ue in listEmb) {
			// Pages destroyed in the meantime, or lacking a list container, are skipped; each
			// surviving page is added to the scroll list and then moved to the immune layer.
			if (ue != null
				&& ue.gameObject != null
				&& ue.GetComponent<UIListItemContainer>() != null
				&& scr_list != null)
			{
				scr_list.AddItem(ue.GetComponent<UIListItemContainer>());
				ue.SetEZGUIImmune();
			}
		}
	}

	public void UpdateLabels() {
		lbl_coins.SetText (string.Empty+Gamelogic.Me.saveData.Cash);
	}
	
	List<Upgrade> GetUpgradeList() {
		
		List<Upgrade> temp = new List<Upgrade>();
		
		foreach (Upgrade u in Gamelogic.Me.upgrades.Values) {
			temp.Add(u);
		}
		
		return temp;

	}
	
	void positionThis() {

		float x, y;
		float comp_offset;
		
		
		// x and y are half the screen size, so the Continue button sits 70 units in from the
		// bottom-right corner and the coin display sits 140 across and 40 down from the top-right.
		x = GfxSettings.Instance().GetScreenWidth()/2;
		y = GfxSettings.Instance().GetScreenHeight()/2;
		comp_offset = 50;
		right_panel.transform.localPosition = new Vector3(Util.GetWorldPos(Screen.width)/2 - 245, 0, -1);
		
		btn_continue.transform.localPosition = new Vector3(x-70, -y+70, -2);
		ps_coin_comp.transform.localPosition = new Vector3(x-comp_offset*2.8f, y-comp_offset*0.8f, -2);
	}
	
	public void Refresh() {
		foreach (UpgradeGUIEmb emb in listEmb)
			if (emb != null)
				emb.ReInit();
		
		UpdateLabels();
		
	}
	
	public void SetUpgradeEmbsBgr(Upgrade u) {
		if (listEmb != null)
		foreach (UpgradeGUIEmb emb in listEmb)
			if (emb != null)
				emb.SetSelectedBgr(u);
	}
	
	/// <summary>
	/// The details panel is never reused: the old one is destroyed, and a fresh one is placed at x
	/// = half screen width - 200, then filled from u.
	/// </summary>
	public void SetUpgradeInfo(Upgrade u) {
		
		float c = GfxSettings.Instance().GetScreenWidth()/2;
		
		SetUpgradeEmbsBgr(u);

		DestroyUpgradeInfo();
		upgradeInfo = GameObject.Instantiate(upgradeInfoPrefab) as UpgradeGUIInfo;
		upgradeInfo.transform.parent = this.transform;
		upgradeInfo.transform.localPosition = new Vector3(c-200, 45, -2);
		upgradeInfo.Init(u);
	}
	
	
	
	void DestroyUpgradeInfo() {
		if (upgradeInfo != null)
			GameObject.Destroy(upgradeInfo.gameObject);
		upgradeInfo = null;
	}
	
	void OnBtn_Continue_Input(ref POINTER_INFO ptr) {
		// Once Continue has run, further taps are ignored, so the round cannot be started or
		// resumed twice from this button.
		if (pressed) return;
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (((UIButton)ptr.targetObj).IsReleaseEnabled) {
					// HUD.isClearedMainMenu is set only on this button path; the close button
					// calls OnContinue directly.
					HUD.isClearedMainMenu = true;
					OnContinue();
				}
			break;
		}
	}
	
	void OnContinue() {
		// startNewGameMode launches a fresh round. continueGameMode closes this popup, unpauses
		// the round, plays the launch beep and refreshes the HUD and launcher trail.
		switch (ContinueType) {
			case eContinueType.startNewGameMode:
				Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.StartNewGameModeImmediate());
				pressed = true;
				break;
			case eContinueType.continueGameMode:
				Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
				Gamelogic.GameMode.PauseGameMode(false);
				SoundManager.Instance.Play(SoundManager.SoundClips.launcher_beeps);
				Gamelogic.GameMode.RefreshHUD();
				if (LauchMachine.instance != null)
					LauchMachine.instance.InitTrail();
				pressed = true;
				break;
		}
	}
	
	IEnumerator BackToMainMenu() {
		Time.timeScale = 1f;
		Gamelogic.Instance.DestroyGameMode();
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowOptionsGUI());
	}
	
	void OnBtn_Iap_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				// Both tap and release open the IAP screen when the button allows release.
				if (((UIButton)ptr.targetObj).IsReleaseEnabled) {
					Gamelogic.Instance.StartCoroutine (GUIPopUpLayer.Instance.ShowIAP_Screen ());
				}
				break;
		}
	}
}
