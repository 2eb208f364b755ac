/*
 * Drives the details panel for one selected upgrade. Init wires the buy button, lays out the level
 * tags, creates the matching icon and calls ReInit(true). ReInit redraws the name, price,
 * description, level bar, maxed badge, icon and buy button from the upgrade's current state, then
 * refreshes the popup's coin label. A successful purchase sets justUpgraded so that ReInit
 * animates only the newly reached level, then asks GUIPopUpLayer to rebuild the cards; a failed
 * one opens the IAP screen.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class UpgradeGUIInfo : MonoBehaviour {

	public UIButton btn_bgr;
	public UIButton btn_buy;
	
	public SpriteText lbl_upgr_name;
	public SpriteText lbl_upgr_desc;
	public SpriteText lbl_upgr_value;
	public SpriteText lbl_upgr_text;
	
	public GameObject pb_upgr;
	public List<UIProgressBar> upgradeTags;
	public PackedSprite ps_maxed;
	
	public List<UpgradeIcon> iconPrefabs;
	
	Upgrade upgrade = null;
	bool IsMaxed = false;
	/// <summary>
	/// True only between a successful purchase and the end of the ReInit it triggers.
	/// </summary>
	bool justUpgraded = false;
	
	UpgradeIcon icon = null;
	
	public void Init(Upgrade upgrade_) {
		upgrade = upgrade_;
		
		InitButtons();
		
		InitProgressBar();
		
		InitIcon();
		
		ReInit(true);
	}
	
	
	public void ReInit(bool first) {
		IsMaxed = upgrade.IsMaxed();
		
		SetLabels();
		
		InitProgressBar();
		
		// With first false the coroutine never yields, so it runs to completion here and still
		// sees justUpgraded before the last line of ReInit clears it.
		StartCoroutine(SetProgressBar(first));
		
		SetLockedComps();
		
		SetMaxed();
		
		SetIcon();
		
		SetBuyButton();
		
		GUIPopUpLayer.Instance.UpdateUpgradeGUILabels();
		
		justUpgraded = false;
	}
	
	void InitButtons() {
		btn_buy.SetInputDelegate(OnBtn_Buy_Input);
	}
	
	public void SetEZGUIImmune() {
		lbl_upgr_name.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
		lbl_upgr_desc.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
		lbl_upgr_value.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
		pb_upgr.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
	}
	
	private void SetLabels() {
		lbl_upgr_desc.maxHeight = 100f;
		
		string tempCol = "[#333333]";
		
		lbl_upgr_name.SetText (tempCol+string.Empty+upgrade.Name.ToUpper());
		
		if (!IsMaxed) {
			bool canUpgrade = Gamelogic.Me.CanUpgrade(upgrade.GetUpgradeType);
			// The price uses the shared upgrade value colour when CanUpgrade returns true and dark
			// grey otherwise; a maxed upgrade shows no price.
			lbl_upgr_value.SetText ((!canUpgrade ? "[#333333]" : Smile.FONT_COLOR_UPGRADE_VALUE)+string.Empty+upgrade.Price+string.Empty);
		} else {
			lbl_upgr_value.SetText (string.Empty);
		}
		
		if (Gamelogic.Me.IsUpgradeLocked(upgrade.GetUpgradeType)) {
			// A locked upgrade shows its prerequisite's name and the level it needs in place of
			// its own description.
			lbl_upgr_desc.SetText (Smile.FONT_COLOR_UPGRADE_LOCKED_DESCRIPTION+Localization.Localize("UPGRADE_required")+"\n"+Gamelogic.Me.upgrades[upgrade.Requirement].Name+"\n"+Localization.Localize("UPGRADE_upgrade")+" "+upgrade.RequirementLevel);
		} else {
			lbl_upgr_desc.SetText (Smile.FONT_COLOR_UPGRADE_DESCRIPTION+string.Empty+upgrade.Description);
		}
		
		// Font size shrinks with text length, colour tag included: 90 or more characters give 23,
		// 70 to 89 give 25, and shorter text gives 28.
		if (lbl_upgr_desc.text.Length >= 90) {
            lbl_upgr_desc.SetCharacterSize (23);
		} else if (lbl_upgr_desc.text.Length >= 70) 
            lbl_upgr_desc.SetCharacterSize (25);
		else
            lbl_upgr_desc.SetCharacterSize (28);
		
		
		lbl_upgr_text.SetGUITextColor (Util.HexToColor ("251601"));
		lbl_upgr_text.SetText (Localization.Localize("UPGRADE_upgrade"));
	}
	
	private void InitProgressBar() {
		
		int count = upgrade.MaxLevel;
		float dist = 18.0f;
		// Tags are 36 units apart and centred on zero, so MaxLevel 5 gives offset -72 and
		// positions -72, -36, 0, 36, 72. upgradeTags must hold at least MaxLevel entries.
		float offset = - ((count-1)*dist);
		
		string tempCol = string.Empty;
		
		for (int i=0; i<upgrade.MaxLevel; i++) {
			// Reached levels get white numbers and the rest dark blue.
			tempCol = upgrade.Level > i ? Smile.FONT_COLOR_WHITE : "[#001288]";
			upgradeTags[i].transform.localPosition = new Vector3(offset + i*2*dist, -10, -1);
			upgradeTags[i].spriteText.SetText (tempCol+string.Empty+(i+1));
		}
		
		for (int i=upgrade.MaxLevel; i<upgradeTags.Count; i++) {
			// Spare tags are parked far off-screen at y = 10000.
			upgradeTags[i].transform.localPosition = new Vector3(0, 10000, -1);
		}
	}
	
	private IEnumerator SetProgressBar(bool first) {
		for (int i=0; i<upgrade.MaxLevel; i++) {
			upgradeTags[i].Value = upgrade.Level > i ? 1 : 0;
			// After a purchase, only the newly reached tag at index Level-1 animates. On first
			// show, each filled tag animates in turn, 0.05 s apart.
			if (justUpgraded && i == upgrade.Level-1)
				upgradeTags[i].animation.Play();
			if (first && i<upgrade.Level) {
				yield return new WaitForSeconds(0.05f);
				upgradeTags[i].animation.Play();
			}
		}
	}
	
	private void SetLockedComps() {
		btn_bgr.transform.localPosition = new Vector3(0, 0, -3);
	}
	
	private void SetMaxed() {
		// The level bar and the maxed badge swap places, and whichever is hidden is pushed to z =
		// 20000.
		pb_upgr.transform.localPosition = IsMaxed ? new Vector3(0, 0, 20000) : new Vector3(0, -25, -2);
		ps_maxed.transform.localPosition = IsMaxed ? new Vector3(0, -25, -2) : new Vector3(0, 0, 20000);
	}
	
	private void InitIcon() {
		
		foreach(UpgradeIcon icon_ in iconPrefabs) {
			if (icon_.type == upgrade.GetUpgradeType) {
				icon = GameObject.Instantiate(icon_) as UpgradeIcon;
				icon.transform.parent = transform;
				icon.transform.localPosition = new Vector3(6, 94, -20);
			}
		}
		
	}
	
	private void SetIcon() {
		
		if (icon != null) {
			icon.GetComponent<UIButton>().SetControlState(Gamelogic.Me.IsUpgradeLocked(upgrade.GetUpgradeType) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}
		
	}
	
	private void SetBuyButton() {
		if (btn_buy != null) {
			
			// The buy button is hidden once the upgrade is maxed and disabled while it is locked.
			if (upgrade.IsMaxed()) {
				btn_buy.gameObject.SetActive(false);
			} else {
				btn_buy.gameObject.SetActive(true);
				btn_buy.SetControlState(Gamelogic.Me.IsUpgradeLocked(upgrade.GetUpgradeType) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
			}
			
		}
	}
	
	private void OnBtn_Buy_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			// Only a tap buys here; this handler has no release case, unlike the card and Continue
			// handlers.
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (((UIButton)ptr.targetObj).IsReleaseEnabled) {
					if (upgrade.IsMaxed()) return;
					int oldKoron = upgrade.Price;
					// DoUpgrade reports whether the purchase went through; on false, the IAP
					// screen opens instead.
					if (Gamelogic.Me.DoUpgrade(upgrade.GetUpgradeType)) {
						SoundManager.Instance.Play(SoundManager.SoundClips.buy_upgrade, 1);
						justUpgraded = true;
						ReInit(false);
						GUIPopUpLayer.Instance.ReInitUpgrade();
						Gamelogic.Me.saveData.UpgradeBoughtCounter++;
						// On the first level of MoreBubbles or MoreMines, the current JumpAttempts
						// count is stored in the matching static field on Upgrade.
						if (upgrade.GetUpgradeType == Upgrade.Type.MoreBubbles && upgrade.Level == 1)
							Upgrade.bubblesFirstUpgradeDay = Gamelogic.Me.saveData.JumpAttempts;
						if (upgrade.GetUpgradeType == Upgrade.Type.MoreMines && upgrade.Level == 1)
							Upgrade.minesFirstUpgradeDay = Gamelogic.Me.saveData.JumpAttempts;
					} else {
						Gamelogic.Instance.StartCoroutine (GUIPopUpLayer.Instance.ShowIAP_Screen ());
					}
				}
				break;
		}
	}
}
