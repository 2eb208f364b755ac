/*
 * Draws one tappable radio-button marker per page of a scroll list and keeps the list and the
 * owning popup in step with it. Init rebuilds the markers from the prefab, and SetPage marks the
 * current one. Tapping a marker scrolls the list to that item and records the page in the popup's
 * scrollListPage field.
 */
using UnityEngine;
using System.Collections.Generic;
public class PageMarkers : MonoBehaviour {

	public UIRadioBtn pageMarkerPrefab;
	
	UIScrollList  scr_list;
	GUIPopUp parent;
	
	List<UIRadioBtn> rdb_pagemarkers = new List<UIRadioBtn>();

	public void Init(int maxPageCount, UIScrollList scr_list_, GUIPopUp parent_){

		parent = parent_;
		scr_list = scr_list_;
		
		// Markers from an earlier Init are destroyed first, so calling Init again rebuilds the row
		// instead of adding to it.
		UIRadioBtn[] oldMarkers = GetComponentsInChildren<UIRadioBtn>();
		if (oldMarkers != null){
			for (int i=0; i < oldMarkers.Length; i++){
				Destroy( oldMarkers[i].gameObject);
			}
		} 
		rdb_pagemarkers = new List<UIRadioBtn>();
		
		
		// Markers sit 30 units apart, centred on this object; for maxPageCount 2, halfRowWidth is 30
		// and the three markers land at x = -30, 0 and 30.
		float halfRowWidth = (30*maxPageCount)/2.0f;
		if (maxPageCount>0){
			for (int i=0; i <=maxPageCount; i++){
				UIRadioBtn newRdb = Instantiate(pageMarkerPrefab) as UIRadioBtn;
				newRdb.transform.parent = transform;
				newRdb.transform.localPosition = new Vector3(-halfRowWidth+i*30.0f,0,-1);
				// Data holds the page index; SetPage and the tap handler both read it back as an
				// int.
				newRdb.Data = i;
				newRdb.SetInputDelegate(OnBtn_Rdb_Input);
				rdb_pagemarkers.Add(newRdb);
			}
		}
		SetPage(0);
	}
	/// <summary>
	/// Only sets the marker whose Data matches page; with no markers built (maxPageCount 0),
	/// nothing changes.
	/// </summary>
	public void SetPage(int page){
		if (rdb_pagemarkers != null){
			foreach (UIRadioBtn rdb in rdb_pagemarkers){
				if ((int)rdb.Data == page){
					rdb.Value = true;
				}
			}
		
		}
	}
	void OnBtn_Rdb_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		    case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				{
					scr_list.ScrollToItem((int)ptr.targetObj.Data,1);
					if (parent != null){
						parent.scrollListPage = (int)ptr.targetObj.Data;
					}
				}
				break;
		}
	}
}
