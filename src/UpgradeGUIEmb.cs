/*
 * Holds one scroll page. Init destroys any previous cards, then instantiates one card per upgrade
 * in the given range and parents it to the page's list container. ReInit, SetSelectedBgr and
 * SetEZGUIImmune forward to every card.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeGUIEmb : MonoBehaviour {

	public UIButton btn_bgr;
	public UpgradeGUIItem i_card;
	List<Upgrade> _upgrades = null;
	public UIListItemContainer listItemContainer;
	
	List<UpgradeGUIItem> upgradeCardList = new List<UpgradeGUIItem>();
	
	public void Init(List<Upgrade> upgrades) {
		
		positionIOS ();
		
		_upgrades = upgrades;
		
		foreach(UpgradeGUIItem item in upgradeCardList)
			GameObject.Destroy(item.gameObject);
		
		upgradeCardList.Clear();
		
		if (upgrades != null)
		for(int i=0; i<upgrades.Count; i++) {
			
			UpgradeGUIItem btn = GameObject.Instantiate(i_card) as UpgradeGUIItem;
			btn.Init(upgrades[i]);
			listItemContainer.MakeChild (btn.gameObject);
	
			// Cards sit 145 units apart starting at x = -235, so a full page of four lands at
			// -235, -90, 55 and 200.
			float posX = -235;
			float offset = 145;
			float posY = 0;
			btn.transform.localPosition = new Vector3(posX + i * offset, posY, -0.01f);
			
			upgradeCardList.Add(btn);
		}

	}
	
	
	public void ReInit() {
		if (upgradeCardList != null)
			foreach(UpgradeGUIItem item in upgradeCardList) {
				if (item != null) item.ReInit();
			}
	}
	
	public void SetSelectedBgr(Upgrade u) {
		if (upgradeCardList != null)
			foreach(UpgradeGUIItem item in upgradeCardList) {
				if (item != null) item.SetSelectedBgr(u);
			}
	}
	
	public void SetEZGUIImmune() {
		// The page background joins the EZGUI Immune layer before each card gets the same call.
		btn_bgr.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
		
		if (upgradeCardList != null)
			foreach(UpgradeGUIItem item in upgradeCardList) {
				if (item != null) item.SetEZGUIImmune();
			}
	}
	
	void positionIOS ()
	{
		btn_bgr.SetSize (600, 150);
	}
}
