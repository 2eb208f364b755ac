/*
 * Runs the in-game HUD: it places buttons and labels relative to the screen centre, wires every
 * button to a handler, and refreshes readouts, jetpack buttons and fuel bars each frame from
 * Update. Init must run once before anything else, and its order matters: InitWoohoo fills the
 * feedback list before positionThis walks it, SetMoreGamesNotification creates the badge before it
 * is reset and hooked to the plugin callback, and InitMissionComps creates the mission panels
 * before they are shown. Refresh and RefreshLocalization re-apply language, theme and free-gem
 * state later on. Most handlers check IsInputEnabled, stop the launcher beep and open popups
 * through GUIPopUpLayer coroutines started on Gamelogic.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class HUD : MonoBehaviour {
    
    /// <summary>
    /// Handles input over the play area: a press forwards a tap to the frog, and a drag followed by
    /// a release can become a flick.
    /// </summary>
    public UIButton btn_bgr;
    public UIButton btn_pause;
    public UIButton btn_jetpack;
    public UIButton btn_jetpack_nuclear;
    public UIButton btn_options;
	public UIButton btn_moregames;
	public UIButton btn_shop;
    public UIButton btn_theme_sea;
    public UIButton btn_theme_iceland;
    public UIButton btn_theme_iceland_inactive;
	/// <summary>
	/// Panel for buying the iceland theme; its active state is read back as the open/closed flag of
	/// that panel.
	/// </summary>
	public GameObject go_buyTheme_comp;
	public UIButton btn_iap;
    public PackedSprite ps_iap_visual;
    public UIButton btn_buyIcelandTheme;
    public UIButton btn_mainmenu;
    public UIButton btn_collection;

	public SpriteText lbl_themechange_title;
	public SpriteText lbl_themechange_coin;
	
    public Transform coinsComp;
    public PackedSprite ps_datas;
    public SpriteText lbl_distance;
    public SpriteText lbl_height;
    public SpriteText lbl_speed;
    public SpriteText lbl_coins;
    public UIProgressBar pb_jetpack;
    public UIProgressBar pb_jetpack_nuclear;
    public GameObject spr_collection_item;
    public PackedSprite mysterybox_double_stars;
    public PackedSprite mysterybox_extra_power;
    public UIButton bestDistanceMarker;
    public UIButton btn_hand;
    public UIButton btn_handEffect;
    public SpriteText lbl_hand_help;
    public SpriteText lbl_jetpack_help;
    public SpriteText lbl_daycount;

    /// <summary>
    /// Gate checked by most button handlers and by the Escape handling in Update; while false,
    /// those taps do nothing.
    /// </summary>
    [NonSerialized]
    public bool IsInputEnabled = true;
    /// <summary>
    /// Set by SetComponentsVisible; the jetpack buttons and fuel bars update only while it is true.
    /// </summary>
    bool IsFlyingComponentsVisible = false;
    /// <summary>
    /// Recomputed in SetActivatorButtons each frame; UpdateJetpackLifes reads it to choose which
    /// fuel bar to fill.
    /// </summary>
    bool hasNuclearJetpack = false;
	/// <summary>
	/// Set by SetHandVisible; UpdateHandEffect does nothing while it is false.
	/// </summary>
	bool isHandVisible = false;

    public MissionInfoGUI missionInfoGUIPrefab;
    /// <summary>
    /// Created by InitMissionComps; it stays null until Init runs, which is why some callers
    /// null-check it.
    /// </summary>
    MissionInfoGUI missionInfoGUI;

    public MissionCompleteGUI missionCompletedGUIPrefab;
    MissionCompleteGUI missionCompletedGUI;

	/// <summary>
	/// Holds the in-flight HUD; SetComponentsVisible always shows exactly one of this and the
	/// launch scene container.
	/// </summary>
	public Transform hud_container;
	public Transform launchscene_container;

	public NotificationButton more_games_notification_prefab;
	/// <summary>
	/// Badge instance made lazily under the more-games button by SetMoreGamesNotification.
	/// </summary>
	NotificationButton more_games_notification;

	public NotificationButton shopNotificationPrefab;
	/// <summary>
	/// Badge instance made lazily under the shop button; its number is the count of available
	/// upgrades.
	/// </summary>
	NotificationButton shopNotification;

    public Transform woohooContainer;

	public GameObject go_facebook;
    public GameObject go_watchVideo;
	
	public SpriteText lbl_freegem_cash;
    public UIButton btn_freegems;

    public SpriteText lbl_watchvideo_cash;
    public UIButton btn_watchVideo;
	
	/// <summary>
	/// Sets up the whole HUD once; the call order below is needed because later steps use objects
	/// created by earlier ones.
	/// </summary>
	public void Init() {
        InitWoohoo();
		InitButtons();
        InitLabels();
        SetLabels();
        positionThis();
        UpdateCoins();
		Refresh();
        // Starts in launch mode: the flying HUD container is hidden and the launch scene container
        // is shown.
        SetComponentsVisible(false);
        SetShopNotification();
        SetMoreGamesNotification();
		lbl_daycount.gameObject.SetActive(true);

        lbl_hand_help.SetText(Localization.Localize("HUD_hand_help"));
        lbl_jetpack_help.gameObject.SetActive(false);
        bestDistanceMarker.gameObject.SetActive(false);
        SetHandVisible(false);
        spr_collection_item.SetActive(false);

		InitMissionComps();
		
		SetBuyThemeVisible(false);
		// Clears the badge before asking for a fresh count; the plugin reports the count through
		// OnMoreGamesBadge, which now points at this instance's badge and replaces any earlier
		// handler.
		more_games_notification.SetNotification(0);
		PluginManager.OnMoreGamesBadge = more_games_notification.SetNotification;
		PluginManager.Instance.RequestMoreGamesBadge();

        missionInfoGUI.Show();
        // Shows the mission panel and queues a timer whose callback hides it, unless the pointer
        // is in the top 100 pixels of the screen (mouse y counts up from the bottom).
        TimerManager.Instance.AddTimer(new Timer(2f, true, 1, () => {
            if(Input.mousePosition.y < Screen.height - 100) {
                missionInfoGUI.Hide();
            }
        }));

		// A fullscreen ad is shown only after more than five jumps, and the static firstAd flag
		// skips the first such Init in each app session: with 6 attempts, the first Init only
		// clears the flag and the next Init shows the ad.
		if (Gamelogic.Me.saveData.JumpAttempts > 5)
		{
		if(!firstAd)
		   { PluginManager.Instance.ShowFullscreenAd(ePlacement.results_advert_cb); }
		   else { firstAd = false; }
		}

		ReInitFreeGems();
    }
	
	/// <summary>
	/// Re-applies the state that can change between launches: woohoo language, jetpack buttons,
	/// shop badge, labels and free-gem panels; it also runs on every background press.
	/// </summary>
	public void Refresh() {
        InitWoohoo();
		SetActivatorButtons();
		SetShopNotification();
		RefreshLocalization();
		ReInitFreeGems();
		// Passes the buy panel's current state back in so the free-gem panels match it: hidden
		// while the panel is open, re-evaluated otherwise.
		SetBuyThemeVisible(go_buyTheme_comp.active);
		lbl_hand_help.SetText(Localization.Localize("HUD_hand_help"));
	}
	
    /// <summary>
    /// Static, so the value carries across HUD instances and scene reloads.
    /// </summary>
    static bool _isClearedMainMenu = true;
    public static bool isClearedMainMenu {
        get {
            return _isClearedMainMenu;
        }
        // Setting false is temporary: a timer built with 0.6 is queued, and its callback sets the
        // backing field back to true; setting true schedules nothing.
        set {
            _isClearedMainMenu = value;
            if (value == false) {
                TimerManager.Instance.AddTimer(new Timer(0.6f, true, 1, () => {
                    _isClearedMainMenu = true;
                }));
            }
        }
    }
	
	/// <summary>
	/// Static, so only the first qualifying Init in a session skips the fullscreen ad.
	/// </summary>
	static bool firstAd = true;

    /// <summary>
    /// Language code of the loaded woohoo prefab; it is static and survives scene reloads, while
    /// the list field below starts null in each new HUD.
    /// </summary>
    static string lan = string.Empty;
    private List<Transform> wooHooFeedbacks;
    /// <summary>
    /// Loads the localized "woohoo" feedback sprites from Resources as "woohooFeedbacks_" plus a
    /// two-letter code, e.g. German gives "woohooFeedbacks_DE", and any language not listed falls
    /// back to "EN".
    /// </summary>
    public void InitWoohoo() {
        string l = string.Empty;
        switch (Localization.Instance.CurrentLanguageId) {
            case Language.eLanguage.English:
                l = "EN"; break;
            case Language.eLanguage.French:
                l = "FR"; break;
            case Language.eLanguage.German:
                l = "DE"; break;
            case Language.eLanguage.Italian:
                l = "IT"; break;
            case Language.eLanguage.Spanish:
                l = "SP"; break;
            case Language.eLanguage.Portugal:
                l = "PO"; break;
            case Language.eLanguage.Russian:
                l = "RU"; break;
            case Language.eLanguage.Korean:
                l = "KO"; break;
            case Language.eLanguage.Chinese:
                l = "CH"; break;
            case Language.eLanguage.Japanese:
                l = "JP"; break;
            default:
                l = "EN"; break;
        }
        // Runs before lan is updated, so it compares against the previous code; on a change it
        // drops the list and destroys the first child of woohooContainer, which is where the
        // earlier prefab was parented.
        if (l != lan && wooHooFeedbacks != null) {
            wooHooFeedbacks.Clear();
            wooHooFeedbacks = null;
            Destroy(woohooContainer.GetChild(0).gameObject);
        }
        lan = l;
        // An empty list also triggers a reload, not only a missing one.
        if (wooHooFeedbacks == null || wooHooFeedbacks.Count == 0) {
            GameObject woohooComp = Instantiate(Resources.Load("woohooFeedbacks_" + lan, typeof(GameObject)) as GameObject) as GameObject;
            woohooComp.transform.parent = woohooContainer;
            woohooComp.transform.localPosition = Vector3.zero;
            wooHooFeedbacks = new List<Transform>();
            // Child order in the prefab fixes the index that ShowWooHooFeedback uses, so children
            // 0 to 3 pair with the four sounds played there.
            for (int i = 0; i < woohooComp.transform.childCount; i++) {
                wooHooFeedbacks.Add(woohooComp.transform.GetChild(i));
            }
        }
    }

	/// <summary>
	/// Writes every localized label; RefreshLocalization calls it again after a language change.
	/// </summary>
	private void InitLabels() {
        // The day number is JumpAttempts + 1, so a player with 0 attempts sees day 1; the best
        // distance is truncated to an int.
        lbl_daycount.SetText(string.Format(Localization.Localize("HUD_best_distance"), (int)Gamelogic.Me.saveData.BestDistance) + "\n" + string.Format(Localization.Localize("HUD_day"), Gamelogic.Me.saveData.JumpAttempts + 1));
        lbl_themechange_title.SetText(string.Format(Localization.Localize("HUD_themechange_title"), User.ICELAND_THEME_LEVEL));
        lbl_themechange_coin.SetText(string.Format(Localization.Localize("HUD_themechange_coin"), User.ICELAND_THEME_VALUE));
        lbl_jetpack_help.SetText(string.Format(Localization.Localize("HUD_jetpack_help"), "X"));

        btn_moregames.spriteText.SetText(Localization.Localize("GENERAL_more_games"));
		btn_theme_iceland.spriteText.SetText(Localization.Localize("HUD_iceland_title"));
		btn_theme_iceland_inactive.spriteText.SetText(Localization.Localize("HUD_iceland_title"));
		btn_theme_sea.spriteText.SetText(Localization.Localize("HUD_tropical_title"));
		lbl_freegem_cash.SetText(Localization.Localize("IAPSCREEN_freegem_desc"));
		lbl_watchvideo_cash.SetText(Localization.Localize("IAPSCREEN_watch_video_desc"));
		btn_freegems.spriteText.SetText(Localization.Localize("IAPSCREEN_btn_freegem"));

        // German gets a smaller font on the free-gems button (18 instead of 27).
        if (Localization.Instance.CurrentLanguageId == Language.eLanguage.German) {
            btn_freegems.spriteText.SetCharacterSize(18);
        } else {
            btn_freegems.spriteText.SetCharacterSize(27);
        }
	}
	
    /// <summary>
    /// Binds each button to its handler; both jetpack buttons share one handler, and the jetpack
    /// and free-gem buttons start hidden until later code shows them.
    /// </summary>
    private void InitButtons() {
        btn_bgr.SetInputDelegate(OnBtn_BtnBgr_Input);
        // The background button is pressed constantly during play, so its tap sound is turned off.
        btn_bgr.NeedTapSound = false;

        btn_pause.SetInputDelegate(OnBtn_Pause_Input);

        btn_jetpack.SetInputDelegate(OnBtn_Jetpack_Input);
        btn_jetpack_nuclear.SetInputDelegate(OnBtn_Jetpack_Input);

        btn_options.SetInputDelegate(OnBtn_Options_Input);
        btn_moregames.SetInputDelegate(OnBtn_MoreGames_Input);
		btn_shop.SetInputDelegate(OnBtn_Shop_Input);

        btn_theme_sea.SetInputDelegate(OnBtn_ThemeSea_Input);
        btn_theme_iceland.SetInputDelegate(OnBtn_ThemeIceland_Input);
        btn_theme_iceland_inactive.SetInputDelegate(OnBtn_ThemeIcelandInactive_Input);

		btn_buyIcelandTheme.SetInputDelegate(OnBtn_BuyIcelandThemeInput);
		btn_iap.SetInputDelegate(OnBtn_IAP_Input);
		btn_mainmenu.SetInputDelegate(OnBtn_MainMenu_Input);
        btn_collection.SetInputDelegate(OnBtn_Collection_Input);

		btn_jetpack.gameObject.SetActive(false);
		btn_jetpack_nuclear.gameObject.SetActive(false);
		
		btn_freegems.SetInputDelegate(OnBtn_Freegems_Input);
		btn_watchVideo.SetInputDelegate(OnBtn_WatchVideo_Input);
		
		btn_freegems.gameObject.SetActive(false);
		btn_watchVideo.gameObject.SetActive(false);
		
		go_facebook.gameObject.SetActive(false);
        go_watchVideo.gameObject.SetActive(false);
		btn_mainmenu.gameObject.SetActive(false);

        go_watchVideo.SetActive(false);

		// Can switch the theme back to sea when iceland is locked, so Gamelogic.GameMode must
		// already exist when Init runs.
		ReInitThemeButtons();
	}
	
	/// <summary>
	/// Instantiates the mission info and mission complete panels as children of the HUD; h is half
	/// the screen height, so both start just above the top edge (h + 28 and h + 32).
	/// </summary>
	private void InitMissionComps() {     

		float w = GfxSettings.Instance().GetScreenWidth() / 2f;
		float h = GfxSettings.Instance().GetScreenHeight() / 2f;

        missionInfoGUI = Instantiate(missionInfoGUIPrefab) as MissionInfoGUI;
        missionInfoGUI.transform.parent = transform;
        missionInfoGUI.transform.localPosition = new Vector3(-120, h + 28, -550);

        missionInfoGUI.Init(false);
        missionInfoGUI.SetBgr2LocalPos(new Vector3(117, -94.6f, -1));

        // Clears the just-completed flag so a mission finished before this HUD was built is not
        // reported again.
        if (MissionSystem.IsAMissionCompletedJustNow) {
            MissionSystem.IsAMissionCompletedJustNow = false;
        }

        missionCompletedGUI = Instantiate(missionCompletedGUIPrefab) as MissionCompleteGUI;
        missionCompletedGUI.transform.parent = transform;
        missionCompletedGUI.transform.localPosition = new Vector3(0, h + 32, -10);
		missionCompletedGUI.Init();
	} 

    /// <summary>
    /// Does nothing before Init has created the panel.
    /// </summary>
    public void SetMissionInfoGUIVisible(bool visible) {
        if (missionInfoGUI != null) {
            if (visible) {
                missionInfoGUI.Show();
            } else {
                missionInfoGUI.Hide();
            }
        }
    }
	
	/// <summary>
	/// Plays the completion sound, puts txt into the panel and shows it; does nothing before Init.
	/// </summary>
	public void ShowMissionCompletedGUI(String txt) {
		if (missionCompletedGUI != null) {
			SoundManager.Instance.Play(SoundManager.SoundClips.mission_complete, 1);
			missionCompletedGUI.ReInit(txt); 
			missionCompletedGUI.Show();
		}
	}

	/// <summary>
	/// Hides both free-gem panels, then looks up the facebook and watch-video packages; a missing
	/// package or an already-visited Facebook page keeps the matching panel hidden.
	/// </summary>
	public void ReInitFreeGems() {
		go_facebook.SetActive(false);
        go_watchVideo.SetActive(false);

		IAPPackage facebookIAP = IAPPackage.GetIAPPackage(eIAP_Item.facebook);
		if(Gamelogic.Me.saveData.IsShowFacebookPage || facebookIAP == null) {
			go_facebook.SetActive(false);
		}

        IAPPackage watchVideoIAP = IAPPackage.GetIAPPackage(eIAP_Item.watchVideo);
        if (watchVideoIAP == null) {
            go_watchVideo.SetActive(false);
        }
	}
	
    /// <summary>
    /// Re-runs InitLabels and passes the refresh to the mission panel if it exists.
    /// </summary>
    public void RefreshLocalization() {
		InitLabels();
        if (missionInfoGUI != null) {
            missionInfoGUI.RefreshLocalization();
        }
	}

    /// <summary>
    /// Positions are offsets from the centre using half-width w and half-height h; on a 960x640
    /// screen w = 480 and h = 320, so options lands at (-410, -260) and shop at (410, 170).
    /// </summary>
    private void positionThis() {
		// the center is in 0,0
		float w = GfxSettings.Instance().GetScreenWidth() / 2f;
        float h = GfxSettings.Instance().GetScreenHeight() / 2f;

		btn_options.transform.localPosition = new Vector3(-w + 50 + 20, -h + 50 + 10, -20);
		btn_collection.transform.localPosition = new Vector3(-w + 50 + 150, -h + 50 + 10, -20);
        btn_moregames.transform.localPosition = new Vector3(-w + 50 + 260 + 20, -h + 50 + 10, -20);

		btn_shop.transform.localPosition = new Vector3(w - 70, h - 100 - 50, -20);

        // All three theme buttons share one spot; ReInitThemeButtons keeps at most one of them
        // active.
        btn_theme_sea.transform.localPosition = new Vector3(w - 70, -h + 50 + 40, -20);
        btn_theme_iceland.transform.localPosition = new Vector3(w - 70, -h + 50 + 40, -20);
        btn_theme_iceland_inactive.transform.localPosition = new Vector3(w - 70, -h + 50 + 40, -20);

        btn_pause.transform.localPosition = new Vector3(-w + 40, h - 40, -20);

        btn_jetpack.transform.localPosition = new Vector3(w, h, -20) + new Vector3(-100, -320, 0);
        btn_jetpack_nuclear.transform.localPosition = new Vector3(w, h, -20) + new Vector3(-100, -320, 0);

        ps_datas.transform.localPosition = new Vector3(w, h, -20) + new Vector3(-ps_datas.width / 2 - 20, -ps_datas.height / 2 - 10, 0);

        btn_hand.transform.localPosition = new Vector3(280, 100, -1);

        coinsComp.localPosition = new Vector3(w, h, -20) + new Vector3(-140, -40, 0);
        
		spr_collection_item.transform.localPosition = new Vector3(w - 100, -h + 70 + 5, 0);

        lbl_daycount.transform.localPosition = new Vector3(0, h, -1) + new Vector3(-w + 20, -10, 0);

        // Mystery-box icons stack down from 215 units below the top; each owned box moves the next
        // one down by its own height, and a box the player doesn't own is hidden and takes no
        // slot.
        float ypos = 215;
        if(Gamelogic.Me.saveData.Mysterybox_DoubleStars > 0) {
            mysterybox_double_stars.transform.localPosition = new Vector3(w - mysterybox_double_stars.width / 2 - 20, h - mysterybox_double_stars.height / 2 - ypos, -1);
            ypos += mysterybox_double_stars.height;
        } else {
            mysterybox_double_stars.gameObject.SetActive(false);
        }

        if (Gamelogic.Me.saveData.Mysterybox_ExtraThrowingPower > 0) {
            mysterybox_extra_power.transform.localPosition = new Vector3(w - mysterybox_extra_power.width / 2 - 20, h - mysterybox_extra_power.height / 2 - ypos, -1);
            ypos += mysterybox_extra_power.height;
        } else {
            mysterybox_extra_power.gameObject.SetActive(false);
        }

        // Needs wooHooFeedbacks, so InitWoohoo must run first; all feedbacks share one spot 130
        // units below the top and are then hidden by ShowWooHooFeedback(-1).
        for (int i = 0; i < wooHooFeedbacks.Count; i++) {
            wooHooFeedbacks[i].localPosition = new Vector3(0, h-130, -5);
        }
        ShowWooHooFeedback(-1);
    }

    /// <summary>
    /// Creates the shop badge on first use, scaled 1.2 at the shop button's lower left, and sets
    /// its number on every call.
    /// </summary>
    public void SetShopNotification() {
        if (shopNotification == null) {
            shopNotification = Instantiate(shopNotificationPrefab) as NotificationButton;
            shopNotification.transform.parent = btn_shop.transform;
            shopNotification.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            shopNotification.transform.localPosition = new Vector3(-35, -45, -1);
        }
        shopNotification.SetNotification(Gamelogic.Me.GetAvailableUpgrades().Count);
    }
    /// <summary>
    /// Creates the badge on first use and asks the plugin for a new count; the count comes back
    /// later through OnMoreGamesBadge, not from this call.
    /// </summary>
    public void SetMoreGamesNotification() {
        if (more_games_notification == null) {
            more_games_notification = Instantiate(more_games_notification_prefab) as NotificationButton;
            more_games_notification.transform.parent = btn_moregames.transform;
            more_games_notification.transform.localPosition = new Vector3(35, 45, -1);
        }
		PluginManager.Instance.RequestMoreGamesBadge();
        more_games_notification.transform.localScale = new Vector3(1, 1, 1);
    }
	
    /// <summary>
    /// Runs every frame and only rewrites a label when its shown value changes, which keeps label
    /// text updates rare.
    /// </summary>
    private void SetLabels() {
        if (Gamelogic.Instance.Froggy != null) {
            // Distance and speed are shown as truncated ints, so 12.9 shows as 12 and the label
            // changes only when the integer part does.
            if (shownDistance != (int)Gamelogic.Instance.Froggy.GetDistance()) {
                shownDistance = (int)Gamelogic.Instance.Froggy.GetDistance();
                lbl_distance.Text = "" + shownDistance;
            }
            // Height is redrawn only after it moves more than 0.1 from the last shown value, and
            // then with one decimal; going from 3.0 to 3.4 shows "3.4", while 3.0 to 3.05 keeps
            // "3.0".
            if (Mathf.Abs(shownHeight - Gamelogic.Instance.Froggy.GetHeight()) > 0.1f) {
                shownHeight = Gamelogic.Instance.Froggy.GetHeight();
                lbl_height.Text = "" + shownHeight.ToString("F1");
            }

            if (shownSpeed != (int)Gamelogic.Instance.Froggy.GetSpeed()) {
                shownSpeed = (int)Gamelogic.Instance.Froggy.GetSpeed();
                lbl_speed.Text = "" + shownSpeed;
            }
        } else {
            lbl_distance.Text = "";
            lbl_height.Text = "";
            lbl_speed.Text = "";
        }
    }

    /// <summary>
    /// Last values written to the labels, compared by SetLabels to skip redundant updates.
    /// </summary>
    int shownDistance = 0;
    int shownSpeed = 0;
    float shownHeight = 0.0f;
    /// <summary>
    /// Refreshes the shop badge too, so the count of available upgrades is recomputed whenever cash
    /// changes.
    /// </summary>
    public void UpdateCoins() {
        lbl_coins.SetText("" + Gamelogic.Me.saveData.Cash);
        SetShopNotification();
    }

    /// <summary>
    /// Time.time at which the shown feedback hides itself; 0 means nothing is scheduled.
    /// </summary>
    float timeToHideWooHooFeedback = 0;
    /// <summary>
    /// n from 0 to 3 plays the matching word sound and shows child n; -1 or any index past the list
    /// hides all feedbacks and plays no sound.
    /// </summary>
    public void ShowWooHooFeedback(int n) {
        switch(n) {
            case 0: SoundManager.Instance.Play(SoundManager.SoundClips.word_nice, 1); break;
            case 1: SoundManager.Instance.Play(SoundManager.SoundClips.word_awesome, 1); break;
            case 2: SoundManager.Instance.Play(SoundManager.SoundClips.word_whooo, 1); break;
            case 3: SoundManager.Instance.Play(SoundManager.SoundClips.word_amazing, 1); break;
        }
        for (int i = 0; i < wooHooFeedbacks.Count; i++) {
            wooHooFeedbacks[i].gameObject.SetActive(i == n);
        }
        // A real feedback is scheduled to hide 2 seconds later through Update; -1 clears the
        // schedule.
        timeToHideWooHooFeedback = n < 0 ? 0 : Time.time + 2f;
    }

    /// <summary>
    /// Switches between the flying HUD and the launch scene, hides the collectible sprite, and
    /// immediately re-evaluates the jetpack buttons for the new mode.
    /// </summary>
    public void SetComponentsVisible(bool visible) {
        IsFlyingComponentsVisible = visible;
        hud_container.gameObject.SetActive(visible);
        launchscene_container.gameObject.SetActive(!visible);
        spr_collection_item.SetActive(false);
        SetActivatorButtons();
    }

    /// <summary>
    /// missionInfoGUI is used without a null check, so this must only be called after Init.
    /// </summary>
    public void HideComponentsAfterThrow() {
        mysterybox_double_stars.gameObject.SetActive(false);
        mysterybox_extra_power.gameObject.SetActive(false);
        lbl_daycount.gameObject.SetActive(false);
        missionInfoGUI.gameObject.SetActive(false);
    }
	/// <summary>
	/// The day/distance label shows only while the mission panel is closed, since both sit near the
	/// top left.
	/// </summary>
	public void SetDayCountVisible() {
		bool missionPanelOpen =  missionInfoGUI != null && missionInfoGUI.isOpen;
		lbl_daycount.gameObject.SetActive(!missionPanelOpen);
	}

    public void ShowBestDistanceMarker(float froggyPosX, float markerPosX) {
        bestDistanceMarker.gameObject.SetActive(true);
    }
    public void HideBestDistanceMarker() {
        bestDistanceMarker.gameObject.SetActive(false);
    }

    public void SetHandVisible(bool visible) {
        isHandVisible = visible;
        btn_hand.gameObject.SetActive(visible);
    }

	/// <summary>
	/// Opening the buy-theme panel hides both free-gem panels; closing it re-runs the free-gem
	/// checks instead of showing them directly.
	/// </summary>
	private void SetBuyThemeVisible(bool visible) {
		go_buyTheme_comp.SetActive(visible);
		if(visible) {
			go_facebook.SetActive(false);
            go_watchVideo.SetActive(false);
		} else {
			ReInitFreeGems();
		}
	}

    /// <summary>
    /// Called every frame; at most one jetpack button is shown, and SetActive is called only when
    /// the state actually changes.
    /// </summary>
    private void SetActivatorButtons() {
        bool visible = false;
        hasNuclearJetpack = Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Level > 0;
        if (!hasNuclearJetpack) {
            // In both branches, visibility needs the flying HUD and a Jetpack upgrade level above
            // zero; the nuclear level only picks which of the two buttons is used.
            visible = IsFlyingComponentsVisible && Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].Level > 0;
            if (btn_jetpack.gameObject.active != visible) {
                btn_jetpack.gameObject.SetActive(visible);
            }
        } else {
            visible = IsFlyingComponentsVisible && Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].Level > 0;
            if (btn_jetpack_nuclear.gameObject.active != visible) {
                btn_jetpack_nuclear.gameObject.SetActive(visible);
            }
            // With the nuclear jetpack owned, the plain jetpack button is forced off so the two
            // never show together.
            if (btn_jetpack.gameObject.active) {
                btn_jetpack.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Switches to surfing only from the Fly state, recording the surf use first.
    /// </summary>
    private void OnSurfing() {
        if (Gamelogic.GameMode.state == GameMode.State.Fly) {
            Gamelogic.GameMode.OnSurfUse();
            Gamelogic.GameMode.ChangeState(GameMode.State.Surf);
        }
    }

    /// <summary>
    /// Vector3.zero means no drag is being tracked; the first DRAG event stores the start position
    /// and time here.
    /// </summary>
    Vector3 flickStartPos = Vector3.zero;
    float flickStartTime = 0.0f;
    /// <summary>
    /// A press goes straight to the frog, then Refresh re-applies HUD state, so every press also
    /// re-checks theme and free-gem state.
    /// </summary>
    private void OnBgrTap() {
        Gamelogic.Instance.Froggy.OnTapPress();
        Refresh();
    }
    private void OnBgrRelease() {
        Gamelogic.Instance.Froggy.OnTapRelease();
    }

    [NonSerialized]
    public bool jetpackOn = false;

    /// <summary>
    /// Copies the frog's fuel percent into the nuclear or normal fuel bar, and only while flying
    /// with a Jetpack level above zero.
    /// </summary>
    private void UpdateJetpackLifes() {
        if (IsFlyingComponentsVisible) {
            Upgrade j_up = Gamelogic.Me.upgrades[Upgrade.Type.Jetpack];

            if (j_up.Level > 0) {
                float val = Gamelogic.Instance.Froggy.GetJetpackFuelPercent();
                if (lastJetpackPbValue != val) {
                    lastJetpackPbValue = val;
                    if (hasNuclearJetpack) {
                        pb_jetpack_nuclear.Value = val;
                    } else {
                        pb_jetpack.Value = val;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts at -1, which no fuel percent is expected to equal, so the first reading is always
    /// written to the bar.
    /// </summary>
    float lastJetpackPbValue = -1;

    private void OnBtn_Pause_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // Skips events the button has marked as not release-enabled.
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
                    return;
                }
                // Pausing is refused while sinking and when no game mode exists; the current
                // Time.timeScale is passed to the pause GUI before the game mode pauses.
                if (IsInputEnabled && Gamelogic.GameMode != null && Gamelogic.GameMode.state != GameMode.State.Sink) {
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPauseGUI(Time.timeScale));
                    Gamelogic.GameMode.PauseGameMode(true);
                }
                break;
        }
    }

    /// <summary>
    /// Acts as a hold button: PRESS turns thrust on, and any release, or sliding off the button,
    /// turns it off along with the sound.
    /// </summary>
    private void OnBtn_Jetpack_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                jetpackOn = false;
                Gamelogic.Instance.Froggy.SetJetPackSound(false);
                break;
            case POINTER_INFO.INPUT_EVENT.PRESS:
                // Thrust starts only while flying, before an ice-wall collision and with fuel
                // left; otherwise the press is ignored and jetpackOn stays false.
                if (Gamelogic.GameMode.state == GameMode.State.Fly && !Gamelogic.GameMode.icewallCollided && Gamelogic.Instance.Froggy.GetJetpackFuelPercent() > 0) {
                    jetpackOn = true;
                    Gamelogic.Instance.Froggy.SetJetPackSound(true);
                }
                break;
        }
    }
    private void OnBtn_Surf_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                OnSurfing();
                break;
        }
    }

    /// <summary>
    /// Opens options and stops the launcher beep; isClearedMainMenu is set false, and its timer
    /// sets it back to true later.
    /// </summary>
    private void OnBtn_Options_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
                    HUD.isClearedMainMenu = false;
                    Gamelogic.Instance.StartCoroutine(ShowOptionsGUI());
                    // The beep is stopped, its object destroyed and the reference cleared, so a
                    // second tap finds null and skips this block.
                    if (Gamelogic.GameMode.laucherBeepSound != null) {
                        Gamelogic.GameMode.laucherBeepSound.Stop();
                        Destroy(Gamelogic.GameMode.laucherBeepSound.gameObject);
                        Gamelogic.GameMode.laucherBeepSound = null;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Leaves the round by destroying the frog and reloading the current scene, which rebuilds the
    /// HUD from scratch.
    /// </summary>
    private void OnBtn_MainMenu_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
                    Gamelogic.Instance.DestroyFrog();
                    Application.LoadLevel(Application.loadedLevel);
                }
                break;
        }
    }

    /// <summary>
    /// Restores normal time, removes the game mode, waits until the active popup has closed, then
    /// shows the main menu.
    /// </summary>
    private IEnumerator BackToMainMenu() {
        Time.timeScale = 1f;
        Gamelogic.Instance.DestroyGameMode();
        yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
        GUIBarLayer.Instance.ShowMainMenu();
    }

    private void OnBtn_Collection_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
                    return;
                }
                if (IsInputEnabled) {
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowCollectionGUI());
                    if (Gamelogic.GameMode.laucherBeepSound != null) {
                        Gamelogic.GameMode.laucherBeepSound.Stop();
                        Destroy(Gamelogic.GameMode.laucherBeepSound.gameObject);
                        Gamelogic.GameMode.laucherBeepSound = null;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows a "check internet" popup when offline; otherwise the plugin opens the more-games view.
    /// </summary>
    private void OnBtn_MoreGames_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
                    return;
                }
                if (IsInputEnabled) {
                    if(Application.internetReachability == NetworkReachability.NotReachable) {
                        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
                    } else {
                        PluginManager.Instance.ShowMoreGames();
                    }
				}
                break;
        }
    }

    /// <summary>
    /// Puts time scale back to 1, waits for the current popup to close, then opens options, so two
    /// popups are never open at once.
    /// </summary>
    private IEnumerator ShowOptionsGUI() {
        Time.timeScale = 1;
        yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowOptionsGUI());
    }

	/// <summary>
	/// Opens the upgrade screen set to start a new game mode when it is closed, and stops the
	/// launcher beep.
	/// </summary>
	private void OnBtn_Shop_Input(ref POINTER_INFO ptr) {
		switch(ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
                    HUD.isClearedMainMenu = false;
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowUpgradeGUI(UpgradeGUI.eContinueType.startNewGameMode));
                    if (Gamelogic.GameMode.laucherBeepSound != null) {
                        Gamelogic.GameMode.laucherBeepSound.Stop();
                        Destroy(Gamelogic.GameMode.laucherBeepSound.gameObject);
                        Gamelogic.GameMode.laucherBeepSound = null;
                    }
				}
            break;
        }
    }

    private void OnBtn_ThemeSea_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
                    ChangeTheme(IngameTheme.eIngameThemeType.sea);
                }
                break;
        }
    }

    private void OnBtn_ThemeIceland_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
                    ChangeTheme(IngameTheme.eIngameThemeType.iceland);
                }
                break;
        }
    }

    /// <summary>
    /// Toggles the buy-theme panel open or closed.
    /// </summary>
    private void OnBtn_ThemeIcelandInactive_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
					SetBuyThemeVisible(!go_buyTheme_comp.active);
                }
                break;
        }
    }
    
    /// <summary>
    /// Pays for iceland when cash covers User.ICELAND_THEME_VALUE, e.g. with cash 500 and a price
    /// of 300, cash becomes 200; otherwise the IAP screen opens instead.
    /// </summary>
    private void OnBtn_BuyIcelandThemeInput(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (IsInputEnabled) {
                    if (Gamelogic.Me.saveData.Cash >= User.ICELAND_THEME_VALUE) {
                        Gamelogic.Me.saveData.Cash -= User.ICELAND_THEME_VALUE; 
                        UpdateCoins();
                        Gamelogic.Me.saveData.HasIceland = true;
                        // HasIceland must be set before this call so the unlocked buttons are
                        // shown; ChangeTheme then calls it again once the theme has switched.
                        ReInitThemeButtons();
                        ChangeTheme(IngameTheme.eIngameThemeType.iceland);
						ReInitFreeGems();

						PluginManager.Instance.TrackEvent(eEvent.BuyIceworld);
                    } else {
                        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowIAP_Screen());
						if (Gamelogic.GameMode.laucherBeepSound != null) {
							Gamelogic.GameMode.laucherBeepSound.Stop();
							Destroy(Gamelogic.GameMode.laucherBeepSound.gameObject);
							Gamelogic.GameMode.laucherBeepSound = null;
						}
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Static flags set by the app pause and focus callbacks; Escape handling in Update is skipped
    /// while paused or unfocused.
    /// </summary>
    public static bool paused = false;
    public static bool blockInput = false;

    /// <summary>
    /// WaitForSeconds counts scaled time, so the 2.5-second delay stretches with Time.timeScale;
    /// overlapping resumes each start their own coroutine, and the first to finish clears
    /// blockInput.
    /// </summary>
    private IEnumerator UnlockInput() {
        yield return new WaitForSeconds(2.5f);
        blockInput = false;
    }

    /// <summary>
    /// Losing the app blocks input at once; input comes back 2.5 seconds after resuming.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        paused = pause;
        if (pause) {
            blockInput = true;
        } else {
            StartCoroutine(UnlockInput());
        }
    }

    void OnDisable() {
    }

    public static bool focused = true;
    void OnApplicationFocus(bool focus) {
        focused = focus;
        if (!focus) {
            blockInput = true;
        } else {
            StartCoroutine(UnlockInput());
        }
    }

    /// <summary>
    /// Set around a theme change so the nested call from ReInitThemeButtons cannot start a second
    /// change.
    /// </summary>
    bool changeThemeInProgress = false;
    /// <summary>
    /// Does nothing if a change is already running or the type equals the saved StarterTheme;
    /// otherwise it switches the game mode theme, the theme buttons and the cursor effects.
    /// </summary>
    private void ChangeTheme(IngameTheme.eIngameThemeType type) {
        if (!changeThemeInProgress && Gamelogic.Me.saveData.StarterTheme != type) {
            changeThemeInProgress = true;
            Gamelogic.GameMode.ReInitTheme(type);
            ReInitThemeButtons();
            CursorEffects.Instance.SetTheme(type);
            changeThemeInProgress = false;
        }
    }

    /// <summary>
    /// Hides all three theme buttons, then shows one of them: a button for the other theme when
    /// iceland is unlocked, or the locked iceland button.
    /// </summary>
    public void ReInitThemeButtons() {
        btn_theme_sea.gameObject.SetActive(false);
        btn_theme_iceland.gameObject.SetActive(false);
        btn_theme_iceland_inactive.gameObject.SetActive(false);

        // Iceland counts as unlocked when bought or when mission rank reaches
        // User.ICELAND_THEME_LEVEL; with rank 3 and a level of 5 and no purchase, the locked
        // branch runs.
        if (Gamelogic.Me.saveData.HasIceland || Gamelogic.Me.missions.rank >= User.ICELAND_THEME_LEVEL) {
            switch (Gamelogic.Me.saveData.StarterTheme) {
                case IngameTheme.eIngameThemeType.sea:
                // vulkhan is grouped with sea, so it also offers the iceland button.
                case IngameTheme.eIngameThemeType.vulkhan:
                    btn_theme_iceland.gameObject.SetActive(true); break;
                case IngameTheme.eIngameThemeType.iceland:
                    btn_theme_sea.gameObject.SetActive(true); break;
            }
        } else {
            // A player without iceland access is forced back to the sea theme.
            if (Gamelogic.Me.saveData.StarterTheme != IngameTheme.eIngameThemeType.sea) {
                ChangeTheme(IngameTheme.eIngameThemeType.sea);
            }
            btn_theme_iceland_inactive.gameObject.SetActive(true);
        }
    }

    private void OnBtn_IAP_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
                    return;
                }
                if (IsInputEnabled) {
                    HUD.isClearedMainMenu = false;
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowIAP_Screen());
                    if (Gamelogic.GameMode.laucherBeepSound != null) {
                        Gamelogic.GameMode.laucherBeepSound.Stop();
                        Destroy(Gamelogic.GameMode.laucherBeepSound.gameObject);
                        Gamelogic.GameMode.laucherBeepSound = null;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// PRESS and the release events forward to the frog; between them, DRAG records where and when
    /// the movement started so a quick swipe can become a flick.
    /// </summary>
    private void OnBtn_BtnBgr_Input(ref POINTER_INFO ptr) {
        switch(ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                OnBgrTap();
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                OnBgrRelease();
                // A flick needs more than 20 pixels on either axis within 0.25 seconds of the drag
                // start: a start at (100, 100) at t = 1.0 and a release at (140, 105) at t = 1.2
                // sends (40, 5, 0) to OnFlick.
                if (flickStartPos != Vector3.zero) {
                    Vector3 mp = Input.mousePosition - flickStartPos;
                    if (Mathf.Abs(mp.x) > 20 || Mathf.Abs(mp.y) > 20) {
                        if (Mathf.Abs(Time.time - flickStartTime) <= 0.25f) {
                            Gamelogic.Instance.Froggy.OnFlick(mp);
                        }
                    }
                    // Reset to the sentinel after every tracked release, so the next drag starts
                    // fresh.
                    flickStartPos = Vector3.zero;
                }
                break;
            case POINTER_INFO.INPUT_EVENT.DRAG:
				if (flickStartPos == Vector3.zero) {
                    flickStartPos = Input.mousePosition;
                    flickStartTime = Time.time;
                }
            break;
        }
    }
	
	/// <summary>
	/// sc is the pulse scale of the hand effect and lastTime the realtime of the last step.
	/// </summary>
	float sc = 0;
    float lastTime = 0;
	/// <summary>
	/// Grows the effect's scale by 2 per real second and wraps it to 0 at 1, a 0.5-second pulse
	/// that ignores Time.timeScale; the first step after a long gap jumps past 1 and wraps straight
	/// to 0.
	/// </summary>
	private void UpdateHandEffect() {
		if(!isHandVisible) { return; }
		
	    sc += (Time.realtimeSinceStartup - lastTime) * 2f;
	    lastTime = Time.realtimeSinceStartup;
		if(sc >= 1) { sc = 0; }
		btn_handEffect.transform.localScale = new Vector3(sc, sc, sc);
	}

	/// <summary>
	/// Starts the chest-to-HUD collectible animation; HideCollectible can cancel it at any point.
	/// </summary>
	public void FoundCollectible(CollectionItem collectible, GameObject chest) {
        // Started by name so HideCollectible can stop it with StopCoroutine by the same name;
        // FoundCollectibleArgs carries both arguments in one object.
        StartCoroutine("AnimateCollectible", new FoundCollectibleArgs { collectible = collectible, chest = chest });
    }
    /// <summary>
    /// Holds the two arguments, since the coroutine started by name can take only one parameter.
    /// </summary>
    class FoundCollectibleArgs {
        public CollectionItem collectible;
        public GameObject chest;
    }
    /// <summary>
    /// Last chest handed to the animation, kept so HideCollectible can destroy it if the coroutine
    /// is stopped mid-way.
    /// </summary>
    GameObject collectibleChest;
    /// <summary>
    /// Lifts the chest out of the world, pulses it, flies it to the sprite's HUD spot, then swaps
    /// the chest for the collectible image; the HUD owns the chest from here and destroys it at the
    /// end.
    /// </summary>
    private IEnumerator AnimateCollectible(FoundCollectibleArgs param) {
        var collectible = param.collectible;
        var chest = collectibleChest = param.chest;
        
        spr_collection_item.SetActive(true);
        spr_collection_item.renderer.enabled = false;

        // Moves the chest to the "EZGUI Immune" layer once it has been taken into the HUD.
        chest.layer = LayerMask.NameToLayer("EZGUI Immune");
        var chestSprite = chest.GetComponent<PackedSprite>();
        chestSprite.SetState(0);
        
        var collectibleParticle = spr_collection_item.transform.FindChild("particle").GetComponent<ParticleSystem>();
        var shineParticle = spr_collection_item.transform.FindChild("shine").GetComponent<ParticleSystem>();
        Vector3 targetPos = spr_collection_item.transform.position;

        // Converts the chest's world position to screen space with the zoom camera, then back to
        // world space with the GUI camera, so the sprite starts where the chest appears on screen.
        spr_collection_item.transform.position = Gamelogic.Instance.ZoomCamera.WorldToScreenPoint(chest.transform.position);
        spr_collection_item.transform.position = Gamelogic.Instance.GUICamera.ScreenToWorldPoint(spr_collection_item.transform.position);

        var posi = spr_collection_item.transform.position;
        // The screen-to-world step picks up the camera depth, so z is set back to 0 on the HUD
        // plane.
        posi.z = 0f;
        spr_collection_item.transform.position = posi;

        chest.transform.parent = spr_collection_item.transform;
        chest.transform.localPosition = new Vector3(0, 0f, -0.02f);
        if (collectible.texture != null) {
            spr_collection_item.renderer.material.mainTexture = collectible.texture;
        }

        spr_collection_item.transform.localScale = Vector3.one * 50;
        yield return 0;
        collectibleParticle.Play();
        // Pulses the scale from 50 up past 150 and back down to 100 in steps of 5 every 0.025
        // seconds: 20 steps up and 10 down.
        while (spr_collection_item.transform.localScale.x < 150) {
            spr_collection_item.transform.localScale += Vector3.one * 5;
            yield return new WaitForSeconds(0.25f / 10f);
        }
        while (spr_collection_item.transform.localScale.x > 100) {
            spr_collection_item.transform.localScale -= Vector3.one * 5;
            yield return new WaitForSeconds(0.25f / 10f);
        }
        spr_collection_item.transform.localScale = Vector3.one * 100;

        float flyTime = 0;

        Vector3 sourcePos = spr_collection_item.transform.position;
        // Moves linearly from the start point to the sprite's original HUD position over 2 seconds
        // of scaled time.
        while (flyTime <= 2f) {
            spr_collection_item.transform.position = Vector3.Lerp(sourcePos, targetPos, flyTime / 2f);
            yield return 0;
            flyTime += Time.deltaTime;
        }

        shineParticle.Play();
        collectibleParticle.Stop();
        yield return new WaitForSeconds(1f);

        chestSprite.SetState(1);

        spr_collection_item.renderer.enabled = true;
        // The sprite shrinks to 2% (100 to 2) while the chest and its particle grow 50 times, so
        // on screen the chest keeps its size while the collectible image appears.
        spr_collection_item.transform.localScale *= 0.02f;
        chest.transform.localScale *= 50;

        collectibleParticle.transform.localScale *= 50;
        // Each step multiplies the sprite by 1.1 and divides the chest by 1.1, keeping their
        // product constant; 2 needs 42 steps to pass 100 (2 × 1.1^42 ≈ 110).
        while (spr_collection_item.transform.localScale.x <= 100) {
            spr_collection_item.transform.localScale *= 1.1f;
            chest.transform.localScale /= 1.1f;
            collectibleParticle.transform.localScale /= 1.1f;
            yield return new WaitForSeconds(0.5f / 25f);
        }
        
        yield return new WaitForSeconds(2f);

        collectibleParticle.Stop();
        yield return new WaitForSeconds(2f);
        shineParticle.Stop();

        Destroy(chest);
        spr_collection_item.SetActive(false);
    }

    /// <summary>
    /// Stops the animation by name and destroys the current chest, so the chest is not left stuck
    /// in the HUD layer.
    /// </summary>
    public void HideCollectible() {
        StopCoroutine("AnimateCollectible");
        if (collectibleChest != null) Destroy(collectibleChest);
        spr_collection_item.SetActive(false);
    }

    /// <summary>
    /// Dims both jetpack buttons to a faint grey; RestoreJetpackColor sets them back to half-grey
    /// at full alpha.
    /// </summary>
    public void GreyOutJetpack() {
        btn_jetpack.renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
        btn_jetpack_nuclear.renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
    }

    public void RestoreJetpackColor() {
        btn_jetpack.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        btn_jetpack_nuclear.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    /// <summary>
    /// Opens the offer wall when online, and shows the "check internet" popup otherwise.
    /// </summary>
    private void OnBtn_Freegems_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
                    return;
                }
                if (IsInputEnabled) {
                    if(Application.internetReachability == NetworkReachability.NotReachable) {
                        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
                    } else {
                        PluginManager.Instance.ShowOfferWall();
                    }
				}
			break;
		}
	}

    /// <summary>
    /// Sends the watch-video package through the shared package handler, which checks the
    /// connection again before showing the video ad.
    /// </summary>
    private void OnBtn_WatchVideo_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
                    return;
                }
                if (IsInputEnabled) {
                    if (Application.internetReachability == NetworkReachability.NotReachable) {
                        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
                    } else {
                        OnBtn_IAPPack_Input(IAPPackage.GetIAPPackage(eIAP_Item.watchVideo));
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// Acts on a package by its ID: facebook opens the page and pays once, watchVideo shows a video
    /// ad, and any other ID goes to a store purchase; each path shows the internet popup when
    /// offline.
    /// </summary>
    private void OnBtn_IAPPack_Input(IAPPackage iapPackage) {
		if(iapPackage == null) { return; }
		switch (iapPackage.ID) {            
            case eIAP_Item.facebook:
                if(Application.internetReachability != NetworkReachability.NotReachable) {
                    OpenFacebookPage();
                    // The CashPlus reward is paid only on the first visit; IsShowFacebookPage
                    // blocks repeats, and the refreshes after it update the upgrade screen, IAP
                    // screen, coin label and free-gem panels.
                    if(!Gamelogic.Me.saveData.IsShowFacebookPage) {
                        Gamelogic.Me.saveData.Cash += iapPackage.CashPlus;
                        Gamelogic.Me.saveData.IsShowFacebookPage = true;
                        GUIPopUpLayer.Instance.ReInitUpgrade();
                        GUIPopUpLayer.Instance.RefreshIAP_Screen();
                        UpdateCoins();
                        ReInitFreeGems();
                    }
                } else {
					Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
				}
			break;
            case eIAP_Item.watchVideo:
                if (Application.internetReachability == NetworkReachability.NotReachable) {
					Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
				} else {
                    PluginManager.Instance.ShowVideoAd();
                }
            break;
			default:
				if(Application.internetReachability != NetworkReachability.NotReachable) {
					PluginManager.Instance.PurchaseIAP_Item(iapPackage.ID);
				} else {
					Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
				}
			break;
		}
	}		
    
	/// <summary>
	/// Opens a fixed Facebook page address through Application.OpenURL.
	/// </summary>
	private void OpenFacebookPage() {
		Application.OpenURL("http://www.facebook.com/examplestudio");
	}

    /// <summary>
    /// Per-frame order: labels, jetpack buttons, fuel bars and the hand pulse first, then the IAP
    /// button animation, woohoo auto-hide and the Escape key.
    /// </summary>
    void Update() {
        SetLabels();
        SetActivatorButtons();
        UpdateJetpackLifes();
		UpdateHandEffect();

        // Plays the IAP button animation every 5 seconds, only while the button is in its NORMAL
        // state; the countdown restarts either way.
        if (iapAnimTimeLeft <= 0) {
            if (btn_iap.controlState == UIButton.CONTROL_STATE.NORMAL) {
                btn_iap.PlayAnim(0);
            }
            iapAnimTimeLeft = 5;
        }
		iapAnimTimeLeft -= Time.deltaTime;
        if (timeToHideWooHooFeedback > 0 && Time.time > timeToHideWooHooFeedback) {
            ShowWooHooFeedback(-1);
        }
		
        if (!paused && focused && Input.GetKeyDown(KeyCode.Escape)) {
            // The Chartboost binding gets the Escape key first; when it returns true it has
            // consumed the key and the HUD does nothing more this frame.
            if (Chartboost.CBBinding.onBackPressed()) {
                return;
            }

            // Escape acts only when no popup is open: during Throw it asks to exit, and in any
            // other state it pauses the game.
            if (IsInputEnabled && GUIPopUpLayer.Instance.GetActivePopupCounts() == 0) {
                if (Gamelogic.GameMode.state == GameMode.State.Throw) {
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowExitPopup());
                } else {
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPauseGUI(Time.timeScale));
                    Gamelogic.GameMode.PauseGameMode(true);
                }
            }
        }
    }

	/// <summary>
	/// Starts at 0 so the IAP animation plays on the first frame.
	/// </summary>
	float iapAnimTimeLeft = 0;
}
