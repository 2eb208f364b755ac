/*
 * Keeps the bars on screen as clones of prefabs from barLayerElements, where the GUILayerBars
 * value is the list index, and tags each clone with that value so it can be found again. ShowBar
 * can destroy the existing clone of a type, then appends a new one. ShowMainMenu and ShowIngameGUI
 * then read the last list entry, cache its component and call Init. CloseActivePanel clears the
 * matching cache before destroying the clone, so the next show is passed null and adds without
 * removing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIBarLayer : MonoBehaviour
{
	public static GUIBarLayer Instance;
	
	public float ZPosition;
	public List<GUIBar> barLayerElements = new List<GUIBar>();
	
	// only one bar should be active at a time
	private MainMenu2GUI mainMenuGUI			= null;
	private IngameGUI ingamePanel				= null;
	
	// contains references of active bar elements (used to access the active elements)
	private List<GUIBar> activeBars				= new List<GUIBar>();
	
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Linear scan that returns the first index whose Tag matches, or -1 when none does.
	/// </summary>
	int GetListID(GUILayerBars bar)
	{
		for(int i = 0; i < activeBars.Count; ++i)
		{
			if(activeBars[i].Tag == bar)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Example: with ZPosition 0 and bars at z -100 and -1500, this returns -100, because values at
	/// or below -1400 are skipped.
	/// </summary>
	public float GetMinimumZPosition()
	{
		float minZ = ZPosition;
		
		foreach( GUIBar g in activeBars )
		{
			if(g.transform.localPosition.z < minZ)
			{
				if(g.transform.localPosition.z > -1400f) // ignore the popup moving thingy
				{
					minZ = g.transform.localPosition.z;
				}
			}
		}
		return minZ;
	}
	
	// adds a bar of the given type to the current list
	bool addActiveBar(GUILayerBars bar)
	{
		// An enum value with no matching prefab index adds nothing and returns false.
		if(barLayerElements.Count > (int)bar)
		{
			GUIBar activeBar = Instantiate(barLayerElements[(int)bar]) as GUIBar;
			
			activeBar.transform.parent = this.transform;
			activeBar.gameObject.active = true;
						
			activeBar.SetZ(200f);
			
			activeBar.Tag = bar;
			
			activeBars.Add(activeBar);
			
			return true;
		}
		return false;
	}
	
	void remActiveBar(int ID)
	{
		// Out-of-range IDs, including the -1 from GetListID, are ignored, so callers can pass that
		// result unchecked.
		if( (activeBars.Count > ID) && (ID >= 0) )
		{
			Destroy(activeBars[ID].gameObject);
			activeBars.RemoveAt(ID);
		}
	}
	
	public bool ShowBar(GUIBar bar, GUILayerBars ID)
	{
		int barID = GetListID(ID);
		
		if(bar != null)
		{
			remActiveBar(barID);
		}
		return addActiveBar(ID);
	}
	
	public void CloseActivePanel(GUILayerBars bar)
	{
		int barID = GetListID(bar);
		
		if(barID > -1)
		{
			switch(bar)
			{
			case GUILayerBars.bar_ingamegui :
				ingamePanel = null;
				break;
			case GUILayerBars.bar_mainmenu :
				mainMenuGUI = null;
				break;
			}
			remActiveBar(barID);
		}
	}
	
	public void ShowMainMenu()
	{
		if(ShowBar(mainMenuGUI, GUILayerBars.bar_mainmenu))
		{
			mainMenuGUI = activeBars[activeBars.Count-1].GetComponent<MainMenu2GUI>();
			mainMenuGUI.Init();
		}
	}
	
	public void ShowIngameGUI()
	{
		if(ShowBar(ingamePanel, GUILayerBars.bar_ingamegui))
		{
			ingamePanel = activeBars[activeBars.Count-1].GetComponent<IngameGUI>();
			ingamePanel.Init();
		}
	}
}
