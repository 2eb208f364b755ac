/*
 * Keeps the running game's shared state in statics (the live component, the player, the current
 * game mode) and drives start-up. Awake replaces any earlier instance and mutes background music.
 * Start creates the user, builds the frog and a fresh game mode, and attaches the store and ad
 * callbacks. A mode starts through coroutines that show a loading popup, instantiate the mode
 * prefab under this object, close the popup and then call OnGameModeShow. Purchase and ad rewards
 * add cash to the save data, then refresh the upgrade and IAP screens and, when a mode with a HUD
 * exists, its coin display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Gamelogic : MonoBehaviour
{
	
	public static Gamelogic Instance;
	public static User Me = null;
	public static GameMode GameMode = null;
	public static string VERSION = "v1.0.0";
	public static string INTERNAL_VERSION = "iv2027";
	
	public static readonly float Gravity = -1400F;
	
	#region unity methods
	
	void Awake()
	{
		Input.multiTouchEnabled = false;
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		
		//----------------------------------------
		//Call Launch Game only once when initiate the game logic
		PluginManager.Instance.TrackEvent(eEvent.LaunchGame);
		
		//----------------------------------------
		//Destroy prev instance in case of re-load this scene within a prev game instance
		if(Instance != null) Destroy(Instance.gameObject);
		

		//----------------------------------------
		//Get BGM
		BGmusic = GameObject.Find("BGMusic").audio;
		// Music stays muted until InitGame applies the saved music setting, so nothing plays
		// before the game starts.
		BGmusic.mute = true;
		
		//----------------------------------------
		Instance = this;
		
		
		
	}
	
	// Use this for initialization
	void Start () {
		
		// Me must exist before InitGame, which reads Me.saveData for the music setting; on a first
		// launch Me is still null until this line.
		Me = new User();
		
		InitGame();
		
		Application.targetFrameRate = 30;
		
		PluginManager.Instance.Init();
		
		// These three callbacks are how store and ad results reach this class.
		PluginManager.OnPurchaseSuccess += OnPurchaseSuccess;
		PluginManager.OnPurchaseFailed += OnPurchaseFailed;
		PluginManager.OnAdEarned += OnAdSuccess;
		
		
		if (Splash.instance != null)
			Splash.instance.ReadyToFaeOut();
		
		// FirstSession stays 0 until OnApplicationQuit sets it, so every launch before the first
		// quit tracks this event again.
		if (PlayerPrefs.GetInt("FirstSession", 0) == 0)
			PluginManager.Instance.TrackEvent(eEvent.FirstSession, true);
	}
	
	void OnApplicationQuit()
	{
		// Ends the first-session event under its lower-cased enum name, then sets the flag so
		// later launches skip it.
		if (PlayerPrefs.GetInt("FirstSession", 0) == 0)
		{
			PlayerPrefs.SetInt("FirstSession", 1);
			FlurryAndroid.endTimedEvent(eEvent.FirstSession.ToString().ToLower());
		}
	}
	

	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			GUIPopUpLayer.Instance.RefreshIAP_Screen();

		}
	}
	
	public void OnPurchaseSuccess(eIAP_Item item)
	{
		
		// Only a loading popup is closed; any other popup on top stays open.
		if (GUIPopUpLayer.Instance.GetTopPopup() != null && GUIPopUpLayer.Instance.GetTopPopup() is IAP_ScreenLoading)
		{
			GUIPopUpLayer.Instance.CloseActivePopUpInstant();
		}
		
		
		// The item is reported one-based: an item whose enum value is 0 is sent as "1".
		PluginManager.Instance.TrackEvent(eEvent.BuyIAP, ((int)item + 1).ToString()); 

		// FirstIAP is recorded once, with the jump attempts made before the first purchase.
		if (PlayerPrefs.GetInt("FirstIAP", 0) == 0)
		{
			PluginManager.Instance.TrackEvent(eEvent.FirstIAP, Gamelogic.Me.saveData.JumpAttempts.ToString());
			PlayerPrefs.SetInt("FirstIAP", 1);
		}

		Me.saveData.Cash += IAPPackage.GetIAPPackage(item).CashPlus;

		GUIPopUpLayer.Instance.ReInitUpgrade();
		GUIPopUpLayer.Instance.RefreshIAP_Screen();
		
		// GameMode is null while none is built or after DestroyGameMode, so the HUD is touched
		// only when both exist.
		if (GameMode != null && GameMode.hud != null)
		{
			GameMode.hud.UpdateCoins();
			GameMode.hud.ReInitFreeGems();
		}
		
		Instance.StartCoroutine( GUIPopUpLayer.Instance.ShowPopupOK( Localization.Localize("POPUP_purchase_success") ) );
		
	}
	
	public void OnPurchaseFailed(string message)
	{
		
		// No null check is needed here because "is" yields false for a null popup.
		if (GUIPopUpLayer.Instance.GetTopPopup() is IAP_ScreenLoading)
		{
			GUIPopUpLayer.Instance.CloseActivePopUpInstant();
		}
		
		PluginManager.Instance.TrackEvent(eEvent.BuyIAP, "Failed");
		
		Instance.StartCoroutine( GUIPopUpLayer.Instance.ShowPopupOK( Localization.Localize("POPUP_purchase_failed") ) );
		
	}
	
	void OnAdSuccess(int amount)
	{		
		// Same refresh as a purchase, but no confirmation popup is shown.
		Me.saveData.Cash += amount;
		
		GUIPopUpLayer.Instance.ReInitUpgrade();
		GUIPopUpLayer.Instance.RefreshIAP_Screen();
		
		if (GameMode != null && GameMode.hud != null)
		{
			GameMode.hud.UpdateCoins();
			GameMode.hud.ReInitFreeGems();
		}
	}
	
	/// <summary>
	/// Saves music, voice and beep state before muting; OnAdColonyVideoEnd restores from these
	/// fields, so without this call first it would restore their default false values.
	/// </summary>
	void OnAdColonyVideoStart()
	{
		isMusicEnabled = Me.saveData.IsMusicEnabled;
		Me.saveData.IsMusicEnabled = false;
		
		isVoiceEnabled = Me.saveData.IsVoiceEnabled;
		Me.saveData.IsVoiceEnabled = false;
		
		isPlayingBeepLoop = Gamelogic.GameMode.laucherBeepSound.isPlaying;
		Gamelogic.GameMode.laucherBeepSound.Stop();
		
		GameObject.Find("BGMusic").audio.mute = true;

	}
	
	void OnAdColonyVideoEnd()
	{
		Me.saveData.IsMusicEnabled = isMusicEnabled;
		Me.saveData.IsVoiceEnabled = isVoiceEnabled;
		
		GameObject.Find("BGMusic").audio.mute = !isMusicEnabled;
		
		// The beep is restarted, not resumed; the AudioSource SoundManager returns replaces the
		// stopped one on the game mode.
		if (isPlayingBeepLoop)
		{
			GameMode.laucherBeepSound = SoundManager.Instance.Play(SoundManager.SoundClips.launcher_beeps, 0);
		}
	}
	
	IEnumerator CheckIpodMusic()
	{
		yield return 1;
	}
	
#endregion
	
#region GameLogic methods
	
	public void InitGame()
	{
		BGmusic.mute = !Me.saveData.IsMusicEnabled; //to prevent sound play before the game start
		
		
		//Start the game
		InitFrog();
		DestroyGameMode();
		StartCoroutine(Instance.StartNewGameMode());

	}
	
	/// <summary>
	/// Clears the old mode, instantiates and parents the prefab, runs Init, then yields once so
	/// callers waiting on it resume the next frame.
	/// </summary>
	public IEnumerator StartGameMode(){
		
		DestroyGameMode();
		
		GameMode = Instantiate(gameModePrefab) as GameMode;
		GameMode.transform.parent = this.transform;
		
		GameMode.Init();
		
		yield return true;
	}

	/// <summary>
	/// Uses DestroyImmediate, so the old mode's object is gone before the new one's Init runs
	/// instead of at the end of the frame.
	/// </summary>
	public IEnumerator StartGameModeImmediate(){
		
		DestroyGameMode(true);
		
		GameMode = Instantiate(gameModePrefab) as GameMode;
		GameMode.transform.parent = this.transform;
		
		GameMode.Init();
		
		yield return true;
	}
	
	public void DestroyGameMode(){
		
		DestroyGameMode(false);
		
	}
	/// <summary>
	/// The static is cleared at once either way, so GameMode reads null right away even when
	/// Destroy defers removal of the object.
	/// </summary>
	public void DestroyGameMode(bool immediate){
		
		if(GameMode != null){
			
			if(immediate){
				DestroyImmediate(GameMode.gameObject);
			}else{
				Destroy(GameMode.gameObject);
			}
							
			GameMode = null;
		}	
	}

	/// <summary>
	/// Steps run in order, each waiting for the last: close popups instantly, show the loading
	/// popup, build the mode, close the popup, then show the mode.
	/// </summary>
	public IEnumerator StartNewGameMode() {
		
		//Close any popup
		GUIPopUpLayer.Instance.CloseActivePopUpInstant();

		// Show Loading Screen		
		yield return StartCoroutine( GUIPopUpLayer.Instance.ShowIngameLoading() );
		yield return StartCoroutine( StartGameMode() );

		yield return StartCoroutine( GUIPopUpLayer.Instance.CloseActivePopUp() ); // Loading Awake ->Start

		if (GameMode != null)
		{						
			GameMode.OnGameModeShow();
		}
		
	}
	
	public IEnumerator StartNewGameModeImmediate() {
		
		//Close any popup
		GUIPopUpLayer.Instance.CloseActivePopUpInstant();
		
		// Show Loading Screen		
		yield return StartCoroutine( GUIPopUpLayer.Instance.ShowIngameLoading() );
		yield return StartCoroutine( StartGameModeImmediate() );
		
		yield return StartCoroutine( GUIPopUpLayer.Instance.CloseActivePopUp() ); // Loading Awake ->Start
		
		if (GameMode != null)
		{						
			GameMode.OnGameModeShow();
		}
	}

	
	/// <summary>
	/// The sign of x flips y, and the size of y maps to 0–90 degrees; Mathf.Lerp clamps, so |y| of
	/// 1 or more gives 90. Example: x=0.3, y=0.5 gives rotX 0.5 and returns -45; x=-0.2, y=0.5
	/// gives +45. An x of exactly 0 counts as negative.
	/// </summary>
	public float GetTiltAngle()
	{
		
		float sign = (Input.acceleration.x > 0 ? 1: -1);
		
		float rotX = sign * Input.acceleration.y;
				
		if (rotX > 0)
		{
			return -Mathf.Lerp(0, 90, Mathf.Abs(rotX));			
		}
		else if (rotX < 0)
		{
			return Mathf.Lerp(0, 90, Mathf.Abs(rotX));			
		}
		else 
		{
			return 0;
		}
		
	}

	/// <summary>
	/// Returns null when no prefab has the type; otherwise it clones the first match, parks it at
	/// x=-100000, and disables its IngameTheme and water, which the caller must enable. It expects
	/// a Foreground/dynamic_water child with a Water component.
	/// </summary>
	public IngameTheme CreateTheme(IngameTheme.eIngameThemeType type)
	{
		IngameTheme theme = null;
		
		for(int i = 0; i < Instance.themePrefabs.Count; i++)
		{
			if ( Instance.themePrefabs[i].Type ==  type)
			{
				theme = Instantiate( Instance.themePrefabs[i]) as IngameTheme;

                theme.transform.parent = transform;
                theme.transform.position = new Vector3(-100000, theme.transform.position.y, theme.transform.position.z );
                theme.GetComponent<IngameTheme>().enabled=false;

                theme.transform.FindChild("Foreground").FindChild("dynamic_water").GetComponent<Water>().enabled = false;

				break;
			}
		}
		
		return theme;
	}

	
	/// <summary>
	/// Replaces any existing frog with a new one whose Frog component starts disabled.
	/// </summary>
	public void InitFrog()
	{
		DestroyFrog();
		
		Froggy = Instantiate(frogPrefab) as Frog;
		Froggy.transform.parent = this.transform;
		Froggy.GetComponent<Frog>().enabled = false;
	}
	
	public void DestroyFrog()
	{
		if(Froggy != null){						
			Destroy(Froggy.gameObject);
			Froggy = null;
		}
	}
	
	/// <summary>
	/// Percent of items with a count above zero, e.g. 3 of 4 gives 75. An empty list gives 0f/0,
	/// which is NaN.
	/// </summary>
	public float GetCollectionPercent()
	{
		int count = collectionItems.Count;
		int sum	  = 0;
		
		
		foreach (CollectionItem item in collectionItems) 
		{
			if (item.count > 0)
				sum += 1;
		}
		
		return sum * 100f / count;
	}
	
#endregion
	
	
	public Camera GUICamera;
	public Camera ZoomCamera;
	
	public GameMode 		gameModePrefab;
	public List<IngameTheme> 	themePrefabs;
	public Frog						frogPrefab;
	 
	public List<CollectionItem> 	collectionItems;
	
	public List<Texture2D>		trailTextures;	
	

	/// <summary>
	/// Not serialized, so only InitFrog sets it at runtime.
	/// </summary>
	[System.NonSerialized]
	public Frog 		Froggy;
	

	private AudioSource BGmusic;
	/// <summary>
	/// These hold the settings muted during a video ad until OnAdColonyVideoEnd restores them.
	/// </summary>
	private bool isMusicEnabled;
	private bool isVoiceEnabled;
	private bool isPlayingBeepLoop = false;
	
	public static bool isSeagullTutorialPlayed = false;
	public static bool isVideoAdOnTop = false;
	
}
