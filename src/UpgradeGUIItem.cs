/*
 * Draws one upgrade card in a scroll page. Init creates the icon matching the upgrade type, and
 * ReInit shows the level, maxed and available badges along with the icon's enabled state. Tapping
 * or releasing the card buys nothing; it hands the upgrade to GUIPopUpLayer.SetUpgradeInfo, which
 * opens its details.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeGUIItem : MonoBehaviour {

	public UIButton btn_bgr;
	public PackedSprite ps_upgrade_value;
	public SpriteText lbl_upgrade_value;
	public PackedSprite ps_bgr_selected;
	public PackedSprite ps_bgr_unavailable;
	public PackedSprite ps_available;
	public PackedSprite ps_maxed;
	
	public List<UpgradeIcon> iconPrefabs;
	
	Upgrade upgrade = null;
	bool IsMaxed = false;
	UpgradeIcon icon;
	
	public void Init(Upgrade upgrade_) {
		upgrade = upgrade_;
		
		InitButtons();
		
		InitIcon();
		
		ReInit();
	}
	
	public void ReInit() {
		IsMaxed = upgrade.IsMaxed();
		
		SetMaxed();
		
		SetIcon();
		
		SetAvailableComp();
		
		GUIPopUpLayer.Instance.UpdateUpgradeGUILabels();
	}
	
	void InitButtons() {
		btn_bgr.SetInputDelegate(OnBtn_Buy_Input);
	}
	
	public void SetSelectedBgr(Upgrade u) {
		ps_bgr_unavailable.gameObject.SetActive(Gamelogic.Me.IsUpgradeLocked(upgrade.GetUpgradeType));
		// The selection highlight shows only on the card whose type matches u, and the unavailable
		// background is refreshed from the lock state on every call.
		ps_bgr_selected.gameObject.SetActive(u.GetUpgradeType == upgrade.GetUpgradeType);
	}
	
	public void SetEZGUIImmune() {
	}
	
	private void SetAvailableComp() {
		// A card is available when it is neither maxed nor locked by upgrade.IsLocked, while the
		// unavailable background follows Gamelogic's own lock check.
		ps_available.gameObject.SetActive(!upgrade.IsMaxed() && !upgrade.IsLocked());
		ps_bgr_unavailable.gameObject.SetActive(Gamelogic.Me.IsUpgradeLocked(upgrade.GetUpgradeType));
	}
	
	private void SetMaxed() {
		
		lbl_upgrade_value.SetText(string.Empty+upgrade.Level);
		// The level badge shows only from level 1 up to the level below max; at level 0 it stays
		// hidden, and at max the maxed badge replaces it.
		ps_upgrade_value.gameObject.SetActive(!IsMaxed && upgrade.Level > 0);
		ps_maxed.gameObject.SetActive (IsMaxed);
		
	}
	
	private void InitIcon() {
		
		foreach(UpgradeIcon icon_ in iconPrefabs) {
			if (icon_.type == upgrade.GetUpgradeType) {
				icon = GameObject.Instantiate(icon_) as UpgradeIcon;
				icon.transform.parent = transform;
				icon.transform.localPosition = new Vector3(0, 0, -20);
				// Card icons are scaled to 80%, unlike the details panel's icon.
				icon.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			}
		}
		
	}
	
	private void SetIcon() {
		
		if (icon != null) {
			icon.GetComponent<UIButton>().SetControlState(Gamelogic.Me.IsUpgradeLocked(upgrade.GetUpgradeType) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}
		
	}
	
	private void OnBtn_Buy_Input(ref POINTER_INFO ptr) {

		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (((UIButton)ptr.targetObj).IsReleaseEnabled) {
					
					GUIPopUpLayer.Instance.SetUpgradeInfo(upgrade);
					
				}
				break;
		}
	}
}
