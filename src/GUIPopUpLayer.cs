/*
 * Keeps a stack of open popups cloned from popupLayerElements, indexed by the GUILayerPopUps
 * value. The top popup stays at GUIPopUp.ACTIVE_POPUP_Z and covered ones are pushed back in depth.
 * Most Show coroutines wait out running popup animations, push their prefab through ShowPopUp,
 * cache the new clone's typed component and call its Init. They then stay alive until the stack
 * shrinks below its post-push size, so callers can yield on them to wait for the popup to close.
 * Closing pops the top entry, optionally after its hide animation, and the Refresh, Update and Set
 * helpers forward to a cached panel only when it is not null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIPopUpLayer : MonoBehaviour
{
	public static GUIPopUpLayer Instance;
	
	public float ZPosition;
	public List<GUIPopUp> popupLayerElements = new List<GUIPopUp>();
	
	// references of the currently shown popups of each type
	private UpgradeGUI upgradePanel				= null;
	private OptionsGUI optionsPanel				= null;
	private CollectionGUI collectionPanel		= null;
	private PauseGUI pausePanel					= null;
	private IAP_Screen iapPanel					= null;
	private IAP_ScreenLoading iapScreenLoadingPanel= null;
	private EndGameGUI endgamePanel				= null;
	private IngameLoading ingameLoadingPanel	= null;
	private MysteryBoxGUI mysteryboxPanel				= null;
	private MissionLevelUpGUI missionLevelUpPanel		= null;
	private BuyLavaUpgradeHelp lavaResistHelpGUI	= null;
	private TutorialGUI tutorialPanel			= null;
	private ResetPopupGUI resetPopup			= null;
	private ExitGUI exitPopup					= null;
	private DayCounterGUI dayCounterPopup		= null;
	private PopupOK popupOK						= null;
	private VehicleStartGUI vehicleStartPanel	= null;
	private GameCreditsGUI gameCreditsGUI		= null;
	private AboutGUI aboutGUI					= null;
	
	// contains references of active popup elements (used to access the active elements)
	private List<GUIPopUp> activePopups = new List<GUIPopUp>();
	
	/// <summary>
	/// Returns the last-pushed popup, or null on an empty stack. GUIPopUp uses this to decide
	/// whether Escape applies to it.
	/// </summary>
	public GUIPopUp GetTopPopup()
	{
		if (activePopups.Count > 0)
		{
			return activePopups[activePopups.Count-1];
		}
		return null;
	}
	
	public int GetActivePopupCounts()
	{
		return activePopups.Count;
	}
	
	/// <summary>
	/// Most Show coroutines poll this before pushing, so a new popup waits until no stacked popup
	/// has its animation flag set.
	/// </summary>
	public bool IsPlayingAnimation()
	{
		foreach(GUIPopUp p in activePopups)
		{
			if (p.isPlayingAnimation)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Starts from ZPosition and takes the lowest local z among popups above ACTIVE_POPUP_Z, which
	/// skips the active top. Example: with ZPosition 0 and popups at -1100, -1200 and -1500, this
	/// returns -1200.
	/// </summary>
	private float GetMinimumZPosition()
	{
		float minZ = ZPosition;
		
		foreach( GUIPopUp p in activePopups )
		{
			if(p.transform.localPosition.z < minZ)
			{
				if(p.transform.localPosition.z > GUIPopUp.ACTIVE_POPUP_Z) // ignore the popup moving thingy
				{
					minZ = p.transform.localPosition.z;
				}
			}
		}
		return minZ;
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	// adds a pop up menu of the given type to the current list
	bool addActivePopUp(GUILayerPopUps popup)
	{
		// An enum value beyond the prefab list creates nothing and returns false. Every Show
		// coroutine then skips Init, and its close-wait loop does not run.
		if(popupLayerElements.Count > (int)popup)
		{
			EnableActivePopupControl(true);
			
			GUIPopUp activePopup = Instantiate(popupLayerElements[(int)popup]) as GUIPopUp;
			
			activePopup.transform.parent = this.transform;
			activePopup.gameObject.active = true;
			
			if (activePopups.Count > 0)
			{
				// The popup being covered is pushed back to -1000 minus 100 per popup already
				// stacked. With one popup stacked it goes to -1100; with two, the covered one goes
				// to -1200. This keeps lower popups at distinct depths, all above ACTIVE_POPUP_Z.
				activePopups[activePopups.Count - 1].SetZ(-1000f - (activePopups.Count*100) );
			}
			
			activePopups.Add(activePopup);
			
			if (activePopups.Count > 0)
			{
				// The new popup becomes the top and takes ACTIVE_POPUP_Z.
				activePopups[activePopups.Count-1].SetActive();
			}
			
			return true;
		}
		return false;
	}
	
	void remActivePopUp()
	{
		if(activePopups.Count > 0)
		{
			// Popping always removes the last entry, whatever its type. The popup beneath is then
			// moved back to ACTIVE_POPUP_Z, while its stored OriginalZ stays as it was.
			Destroy(activePopups[activePopups.Count-1].gameObject);
			activePopups.RemoveAt(activePopups.Count-1);
			
			if (activePopups.Count > 0)
			{
				activePopups[activePopups.Count-1].SetActive();
			}
		}
		// This also runs on an already empty stack, so EnableActivePopupControl(false) is called
		// even when nothing was popped.
		if (activePopups.Count == 0)
		{
			EnableActivePopupControl(false);
		}
	}
	
	void EnableActivePopupControl(bool enable)
	{
	}
	
	public bool ShowPopUp(GUIPopUp popup, GUILayerPopUps ID)
	{
		// If a popup of this type is still cached, the current top is popped first, whether or not
		// it is that popup. A cached panel whose GameObject was destroyed compares equal to null
		// under Unity's equality operator, so it causes no pop.
		if(popup != null)
		{
			remActivePopUp();
		}
		return addActivePopUp(ID);
	}
		
	public IEnumerator CloseActivePopUp()
	{
		if (activePopups.Count > 0)
		{
			// The hide animation runs to completion before the pop.
			yield return Gamelogic.Instance.StartCoroutine(activePopups[activePopups.Count-1].PlayHideAnimation());
		}
		
		// On an empty stack this still runs and changes nothing.
		remActivePopUp();
		
		// Unity destroys the removed object later in the frame; this yield resumes the caller only
		// after the frame ends.
		yield return new WaitForEndOfFrame();
	}
	
	public IEnumerator CloseActivePopUps()
	{
		// The count is taken once. With three popups, this runs three sequential closes, each
		// playing its hide animation.
		int activePopupCount = activePopups.Count;
		if (activePopupCount > 0)
		{
			for (int i=0; i<activePopupCount; i++)
			{
				yield return Gamelogic.Instance.StartCoroutine(CloseActivePopUp());
			}
		}
	}
	
	public void CloseActivePopUpInstant()
	{
		// Pops the top with no hide animation and no frame wait.
		remActivePopUp();
	}
	
	public IEnumerator ShowUpgradeGUI(UpgradeGUI.eContinueType continueType)
	{	
		// Polls every frame, while the other Show coroutines poll every half second.
		while (IsPlayingAnimation())
		{
			yield return 0;
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(upgradePanel, GUILayerPopUps.popup_upgradeGUI))
		{
			// The stack size right after the push is recorded. The loop below keeps this coroutine
			// alive until the stack shrinks below that size, which means this popup, or one
			// beneath it, was closed. If the show failed, countWhenShown stays 0 and the coroutine
			// returns at once.
			countWhenShown = activePopups.Count;
			upgradePanel = activePopups[activePopups.Count-1].GetComponent<UpgradeGUI>();
			upgradePanel.Init(continueType);
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return 0;
		}
	}
	/// <summary>
	/// This and the two helpers below do nothing when no upgrade panel exists or it has been
	/// destroyed.
	/// </summary>
	public void UpdateUpgradeGUILabels()
	{
		if (upgradePanel != null)
		{
			upgradePanel.UpdateLabels();
		}
	}
	
	public void ReInitUpgrade()
	{
		if (upgradePanel != null)
		{
			upgradePanel.Refresh();
		}
	}
	
	public void SetUpgradeInfo(Upgrade u)
	{
		if (upgradePanel != null)
		{
			upgradePanel.SetUpgradeInfo(u);
		}
	}
	
	public IEnumerator ShowOptionsGUI()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(optionsPanel, GUILayerPopUps.popup_optionsGUI))
		{
			// The sound plays only when the push succeeded.
			SoundManager.Instance.Play(SoundManager.SoundClips.settings_gui, 1);
			countWhenShown = activePopups.Count;
			optionsPanel = activePopups[activePopups.Count-1].GetComponent<OptionsGUI>();
			optionsPanel.Init();
		}
		// Checked every 0.5 s, so a caller yielding on this coroutine resumes up to half a second
		// after this popup, or one beneath it, closes.
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public void RefreshOptionsGUI()
	{
		if (optionsPanel != null)
		{
			optionsPanel.Refresh();
		}
	}
	
	public IEnumerator ShowCollectionGUI()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(collectionPanel, GUILayerPopUps.popup_CollectionGUI))
		{
			countWhenShown = activePopups.Count;
			collectionPanel = activePopups[activePopups.Count-1].GetComponent<CollectionGUI>();
			collectionPanel.Init();
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowPauseGUI(float lastTimeScale)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(pausePanel, GUILayerPopUps.popup_pauseGUI))
		{
			countWhenShown = activePopups.Count;
			pausePanel = activePopups[activePopups.Count-1].GetComponent<PauseGUI>();
			pausePanel.Init(lastTimeScale);
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowIAP_Screen()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(iapPanel, GUILayerPopUps.popup_iapGUI))
		{
			countWhenShown = activePopups.Count;
			iapPanel = activePopups[activePopups.Count-1].GetComponent<IAP_Screen>();
			iapPanel.Init();
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public void RefreshIAP_Screen()
	{
		if (iapPanel != null)
		{
			iapPanel.ReInit();
		}
	}
	
	public IEnumerator ShowIAP_ScreenLoading()
	{
		// Unlike most Show coroutines, this pushes without first waiting for running animations.
		int countWhenShown = 0;
		if (ShowPopUp(iapScreenLoadingPanel, GUILayerPopUps.popup_iapScreenLoadingGUI))
		{
			countWhenShown = activePopups.Count;
			iapScreenLoadingPanel = activePopups[activePopups.Count-1].GetComponent<IAP_ScreenLoading>();
			iapScreenLoadingPanel.Init();
		}
		
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowEndGame(GameResult result)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(endgamePanel, GUILayerPopUps.popup_endgameGUI))
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.settings_gui, 1);
			countWhenShown = activePopups.Count;
			endgamePanel = activePopups[activePopups.Count-1].GetComponent<EndGameGUI>();
			// Init is itself a coroutine and is awaited, so the close-wait loop starts only after
			// it finishes. If the popup is closed during Init, the loop ends at once.
			yield return Gamelogic.Instance.StartCoroutine(endgamePanel.Init(result));
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	
	}
	
	public void RefreshEndGameGUIScores(List<Friend> scores)
	{
		if (endgamePanel != null)
		{
			endgamePanel.OnScoresLoaded(scores);
		}
	}
	
	public void RefreshEndGameGUIChallengeResult(int playerCount)
	{
		if (endgamePanel != null)
		{
			endgamePanel.RefreshChallengeResult(playerCount);
		}
	}
	
	public void SetEndGameGUIMoreGamesNotifications()
	{
		if (endgamePanel != null)
		{
			endgamePanel.SetMoreGamesNotification();
		}
	}
	
	public IEnumerator ShowIngameLoading()
	{
		int countWhenShown = 0;
		// This also skips the wait for running animations.
		if (ShowPopUp(ingameLoadingPanel, GUILayerPopUps.popup_ingameLoadingGUI))
		{
			countWhenShown = activePopups.Count;
			ingameLoadingPanel = activePopups[activePopups.Count-1].GetComponent<IngameLoading>();
			ingameLoadingPanel.Init();
		}
		// Yields once and ends, so a caller does not wait for this popup to close.
		yield return true;
	}
	
	public IEnumerator ShowMysteryBoxGUI(MysteryBox mBox)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(mysteryboxPanel, GUILayerPopUps.popup_mysteryboxGUI))
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.mystery_box_gui, 1);
			countWhenShown = activePopups.Count;
			mysteryboxPanel = activePopups[activePopups.Count-1].GetComponent<MysteryBoxGUI>();
			mysteryboxPanel.Init(mBox);
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowMissionLevelUpGUI(Rank lastRank)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(missionLevelUpPanel, GUILayerPopUps.popup_missionLevelUpGUI))
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.level_up_gui, 1);
			countWhenShown = activePopups.Count;
			missionLevelUpPanel = activePopups[activePopups.Count-1].GetComponent<MissionLevelUpGUI>();
			missionLevelUpPanel.Init(lastRank);
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	
	public IEnumerator ShowLavaResistHelpGUI()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(lavaResistHelpGUI, GUILayerPopUps.popup_lavaResistGUI))
		{
			countWhenShown = activePopups.Count;
			lavaResistHelpGUI = activePopups[activePopups.Count-1].GetComponent<BuyLavaUpgradeHelp>();
			lavaResistHelpGUI.Init();
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowTutorialGUI(Tutorial tutorial)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(tutorialPanel, GUILayerPopUps.popup_tutorialGUI))
		{
			countWhenShown = activePopups.Count;
			tutorialPanel = activePopups[activePopups.Count-1].GetComponent<TutorialGUI>();
			// As with the end-game popup, Init is awaited before the close wait starts.
			yield return Gamelogic.Instance.StartCoroutine(tutorialPanel.Init(tutorial));
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowResetPopup()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(resetPopup, GUILayerPopUps.popup_resetPopupGUI))
		{
			countWhenShown = activePopups.Count;
			resetPopup = activePopups[activePopups.Count-1].GetComponent<ResetPopupGUI>();
			resetPopup.Init();
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowExitPopup()
	{
		// Shown only when no popup is open or an upgrade panel is still alive. Otherwise the
		// coroutine ends without yielding.
		if (activePopups.Count == 0 || upgradePanel != null)
		{
			while (IsPlayingAnimation())
			{
				yield return new WaitForSeconds(.5f);
			}
			
			int countWhenShown = 0;
			if (ShowPopUp(exitPopup, GUILayerPopUps.popup_ExitGUI))
			{
				countWhenShown = activePopups.Count;
				exitPopup = activePopups[activePopups.Count-1].GetComponent<ExitGUI>();
				exitPopup.Init();
			}
			while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
			{
				yield return new WaitForSeconds(.5f);
			}
		}
	}
	
	public IEnumerator ShowDayCounterPopup(int day)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(dayCounterPopup, GUILayerPopUps.popup_dayCounterPopupGUI))
		{
			countWhenShown = activePopups.Count;
			dayCounterPopup = activePopups[activePopups.Count-1].GetComponent<DayCounterGUI>();
			dayCounterPopup.Init(day);
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowPopupOK(string desc)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(popupOK, GUILayerPopUps.popup_popupOK))
		{
			countWhenShown = activePopups.Count;
			popupOK = activePopups[activePopups.Count-1].GetComponent<PopupOK>();
			popupOK.Init(desc);
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowVehicleStartGUI(VehicleStartGUI.eType type, float timeToDestroy)
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(vehicleStartPanel, GUILayerPopUps.popup_vehicleStartGUI))
		{
			countWhenShown = activePopups.Count;
			vehicleStartPanel = activePopups[activePopups.Count-1].GetComponent<VehicleStartGUI>();
			// Init receives timeToDestroy and is awaited before the close-wait loop begins.
			yield return Gamelogic.Instance.StartCoroutine(vehicleStartPanel.Init(type, timeToDestroy));
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowGameCreditsGUI()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(gameCreditsGUI, GUILayerPopUps.popup_gameCreditsGUI))
		{
			countWhenShown = activePopups.Count;
			gameCreditsGUI = activePopups[activePopups.Count-1].GetComponent<GameCreditsGUI>();
			gameCreditsGUI.Init();
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
	
	public IEnumerator ShowAboutGUI()
	{
		while (IsPlayingAnimation())
		{
			yield return new WaitForSeconds(.5f);
		}
		
		int countWhenShown = 0;
		if (ShowPopUp(aboutGUI, GUILayerPopUps.popup_aboutGUI))
		{
			countWhenShown = activePopups.Count;
			aboutGUI = activePopups[activePopups.Count-1].GetComponent<AboutGUI>();
			aboutGUI.Init();
		}
		while (countWhenShown != 0 && countWhenShown <= activePopups.Count)
		{
			yield return new WaitForSeconds(.5f);
		}
	}
}
