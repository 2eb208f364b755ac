using UnityEngine;
using System.Collections;

/// <summary>
/// One round, from the launch screen to the results screen. Gamelogic makes a new one from
/// gameModePrefab for every round and destroys it afterwards; the frog, the HUD bar and the themes
/// live outside it, so Init takes them over and OnDestroy hands them back.
/// </summary>
public class GameMode : MonoBehaviour
{
	// IngameTheme moves the water and the camera only from Fly on, so Throw < Fly <= the rest.
	public enum State
	{
		Throw,
		Fly,
		Bash,
		Surf,
		Seagull,
		Sink
	}
	
	// distances are in frog distance units (world x / 100)
	public const float ICEWALL_DISTANCE = 100f;
	public const float THEME_CHANGE_DISTANCE = 1000f;
	// seconds
	public const float THEME_CHANGE_TIME = 1.5f;
	public const float SINK_DELAY = 2f;
	public const int MYSTERYBOX_COINS = 500;
	
	public static bool debug_no_collision = false;
	public static bool debug_no_collision_with_bird = false;
	
	public State state;
	public HUD hud;
	public AudioSource laucherBeepSound;
	
	public bool icewallCollided;
	public float bubbleFrenzyTime;
	public float timeSinceSurfActivated;
	public bool isSeagullMysteryExists;
	public int birdShieldCount;
	
	public float heightMissionTimeLeft;
	// 0 none, 1 below missionUpperHeight, 2 between the two, 3 above missionLowerHeight
	public int heightLinesType;
	public float missionLowerHeight;
	public float missionUpperHeight;
	
	IngameTheme theme;
	int stars;
	int mysteryBoxes;
	bool themeChanging;
	
	#region unity methods
	
	void Update()
	{
		// the starting world gives way to the volcano world once the frog has flown far enough
		if (state == State.Fly && !themeChanging && theme.Type != IngameTheme.eIngameThemeType.vulkhan &&
			Gamelogic.Instance.Froggy.GetDistance() > THEME_CHANGE_DISTANCE)
		{
			StartCoroutine(ChangeToVolcano());
		}
	}
	
	void OnDestroy()
	{
		StopBeep();
		
		if (theme != null)
		{
			Destroy(theme.gameObject);
		}
		
		// a newer round already owns the frog and the bar, or the scene unloads with them
		if (Gamelogic.GameMode != null && Gamelogic.GameMode != this || Gamelogic.Instance == null)
		{
			return;
		}
		
		// the HUD main menu button destroys the frog before the round
		Frog frog = Gamelogic.Instance.Froggy;
		if (frog != null)
		{
			frog.StopAllSounds();
			frog.Deinit();
		}
		
		GUIBarLayer.Instance.CloseActivePanel(GUILayerBars.bar_ingamegui);
	}
	
	#endregion
	
	#region round start
	
	/// <summary>
	/// Builds the launch screen. Pushes no popup: the caller closes the loading popup next.
	/// </summary>
	public void Init()
	{
		// Retry builds the new round while the old one is paused
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		
		state = State.Throw;
		birdShieldCount = (int)Gamelogic.Me.upgrades[Upgrade.Type.Shield].Value;
		Gamelogic.isSeagullTutorialPlayed = PlayerPrefs.GetInt("SeagullTutorial", 0) == 1;
		Gamelogic.Me.missions.OnDayStarted();
		
		theme = CreateTheme(Gamelogic.Me.saveData.StarterTheme);
		
		Frog frog = Gamelogic.Instance.Froggy;
		frog.transform.position = Gamelogic.Instance.frogPrefab.transform.position;
		frog.Init(theme);
		frog.enabled = true;
		frog.PlaySound(Frog.eFrogSoundType.before_throw);
		
		// HUD.Init may call ReInitTheme, so the theme must exist first
		GUIBarLayer.Instance.ShowIngameGUI();
		IngameGUI[] bars = GUIBarLayer.Instance.GetComponentsInChildren<IngameGUI>();
		hud = bars[bars.Length - 1].hud;
		hud.Init();
		
		// the launcher, the camera, the start scene and the height lines
		theme.Restart(true);
	}
	
	/// <summary>
	/// Runs once the loading popup is gone: the day counter and the launcher beep.
	/// </summary>
	public void OnGameModeShow()
	{
		Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowDayCounterPopup(Gamelogic.Me.saveData.JumpAttempts + 1));
		laucherBeepSound = SoundManager.Instance.Play(SoundManager.SoundClips.launcher_beeps, 0);
	}
	
	/// <summary>
	/// Shows the lines of the first unfinished height mission of the rank; UpdateHeightLines
	/// switches them on in flight.
	/// </summary>
	public void InitHeightLines()
	{
		heightLinesType = 0;
		
		Rank rank = Gamelogic.Me.missions.GetCurrentRankInfo();
		if (rank != null)
		{
			foreach (Mission m in new Mission[] { rank.mission1, rank.mission2 })
			{
				if (m.isCompleted())
				{
					continue;
				}
				if (m.type == MissionSystem.eType.fly_below_duration)
				{
					heightLinesType = 1;
					missionUpperHeight = m.param2;
				}
				else if (m.type == MissionSystem.eType.fly_between_duration)
				{
					heightLinesType = 2;
					missionLowerHeight = m.param2;
					missionUpperHeight = m.param3;
				}
				else if (m.type == MissionSystem.eType.fly_above_duration)
				{
					heightLinesType = 3;
					missionLowerHeight = m.param2;
				}
				else
				{
					continue;
				}
				break;
			}
		}
		
		ObjectPool pool = ObjectPool.Instance;
		PlaceHeightLine(pool.MissionLineGreenDown, missionLowerHeight);
		PlaceHeightLine(pool.MissionLineRedDown, missionLowerHeight);
		PlaceHeightLine(pool.MissionLineGreenUp, missionUpperHeight);
		PlaceHeightLine(pool.MissionLineRedUp, missionUpperHeight);
	}
	
	// height = (y + 100) / 100, as Frog counts it
	void PlaceHeightLine(GameObject line, float height)
	{
		Vector3 pos = line.transform.position;
		pos.y = height * 100 - 100;
		line.transform.position = pos;
		line.SetActive(false);
	}
	
	#endregion
	
	#region states
	
	public void ChangeState(State s)
	{
		// several hits can ask for Sink; the round ends once
		if (s == state)
		{
			return;
		}
		
		if (state == State.Throw)
		{
			StopBeep();
			Gamelogic.Instance.Froggy.PlaySound(Frog.eFrogSoundType.after_throw);
		}
		
		state = s;
		
		switch (s)
		{
		case State.Surf:
			timeSinceSurfActivated = 0;
			hud.GreyOutJetpack();
			Gamelogic.Instance.Froggy.OnSurfing();
			break;
			
		case State.Sink:
			// SecondChanceThrow shows it again
			hud.btn_pause.gameObject.SetActive(false);
			Gamelogic.Instance.Froggy.PlaySound(Frog.eFrogSoundType.fall_into_water);
			StartCoroutine(EndRound());
			break;
		}
	}
	
	public IngameTheme GetCurrentTheme()
	{
		return theme;
	}
	
	public void PauseGameMode(bool pause)
	{
		PauseGameMode(pause, 1);
	}
	
	public void PauseGameMode(bool pause, float timeScale)
	{
		Time.timeScale = pause ? 0 : timeScale;
	}
	
	public void OnStarCollected()
	{
		stars++;
	}
	
	public void OnMysteryBoxCollected()
	{
		mysteryBoxes++;
	}
	
	public void OnSurfCollected()
	{
		if (state == State.Fly)
		{
			ChangeState(State.Surf);
		}
	}
	
	public void OnSurfUse()
	{
		// the surf starts at pickup (OnSurfCollected), so there is no charge to spend
	}
	
	public void OnShieldUse()
	{
		birdShieldCount--;
	}
	
	/// <summary>
	/// After a rank-up or the shop: the coins, the buttons and the new rank's height lines.
	/// </summary>
	public void RefreshHUD()
	{
		hud.Refresh();
		hud.UpdateCoins();
		InitHeightLines();
	}
	
	public void Mute(bool mute)
	{
		Gamelogic.Instance.Froggy.Mute(mute);
		
		if (laucherBeepSound != null)
		{
			laucherBeepSound.mute = mute;
		}
	}
	
	public void StopBeep()
	{
		if (laucherBeepSound != null)
		{
			laucherBeepSound.Stop();
			Destroy(laucherBeepSound.gameObject);
			laucherBeepSound = null;
		}
	}
	
	#endregion
	
	#region themes
	
	IngameTheme CreateTheme(IngameTheme.eIngameThemeType type)
	{
		IngameTheme t = Gamelogic.Instance.CreateTheme(type);
		t.enabled = true;
		t.DynamicWater.enabled = true;
		CursorEffects.Instance.SetTheme(type);
		return t;
	}
	
	/// <summary>
	/// The starting world chosen on the launch screen; it is saved and the launch screen rebuilt.
	/// </summary>
	public void ReInitTheme(IngameTheme.eIngameThemeType type)
	{
		Gamelogic.Me.saveData.StarterTheme = type;
		
		Destroy(theme.gameObject);
		theme = CreateTheme(type);
		
		Gamelogic.Instance.Froggy.ChangeTheme(theme);
		StartCoroutine(theme.RestartDelayed(true));
	}
	
	IEnumerator ChangeToVolcano()
	{
		themeChanging = true;
		
		Frog frog = Gamelogic.Instance.Froggy;
		frog.OnThemeChangeStart();
		theme.CreateThemeChangeExplosion(frog.transform.position);
		ObjectPool.Instance.ThemeChangeMountain.transform.position = frog.transform.position;
		
		yield return new WaitForSeconds(THEME_CHANGE_TIME);
		
		IngameTheme old = theme;
		IngameTheme t = CreateTheme(IngameTheme.eIngameThemeType.vulkhan);
		t.transform.position = new Vector3(Camera.main.transform.position.x + GfxSettings.Instance().GetScreenWidth(), old.transform.position.y, old.transform.position.z);
		t.Restart(false);
		frog.ChangeTheme(t);
		
		// the reach_vulcan mission reads the current theme
		theme = t;
		frog.OnThemeChangeEnd();
		PluginManager.Instance.ReportAchievement(eAchievement.reach_vulcan, 100);
		
		Destroy(old.gameObject);
		ObjectPool.Instance.DeinitStartScene();
	}
	
	#endregion
	
	#region end of the round
	
	IEnumerator EndRound()
	{
		yield return new WaitForSeconds(SINK_DELAY);
		
		for (; mysteryBoxes > 0; mysteryBoxes--)
		{
			MysteryBox box = MysteryBox.GetRandomMysteryBox();
			box.PlusCoin = MYSTERYBOX_COINS;
			box.CollectionItemId = Random.Range(0, Gamelogic.Instance.collectionItems.Count);
			yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowMysteryBoxGUI(box));
		}
		
		UserSaveData save = Gamelogic.Me.saveData;
		Frog frog = Gamelogic.Instance.Froggy;
		
		if (save.Mysterybox_SecondChance > 0)
		{
			save.Mysterybox_SecondChance = 0;
			frog.SecondChanceThrow();
			yield break;
		}
		
		GameResult result = new GameResult();
		result.frog_distance = frog.GetDistance();
		result.frog_height = frog.GetMaxHeight();
		result.frog_speed = frog.GetMaxSpeed();
		result.stars = stars;
		result.last_frog_distance = save.BestDistance;
		result.last_frog_height = save.BestHeight;
		result.last_frog_speed = save.BestSpeed;
		result.last_stars = save.MostStars;
		// in the volcano world the frog sinks in lava
		result.firstLavaJumped = theme.Type == IngameTheme.eIngameThemeType.vulkhan && !save.IsLavaReached;
		
		// one coin per unit of each figure; rank N adds N % of those coins, as the rank-up popup promises
		result.distance_cash = (int)result.frog_distance;
		result.height_cash = (int)result.frog_height;
		result.speed_cash = (int)result.frog_speed;
		result.stars_cash = stars;
		int figures_cash = result.distance_cash + result.height_cash + result.speed_cash + result.stars_cash;
		result.levelPercent = Gamelogic.Me.missions.rank / 100f;
		result.level_cash = (int)(figures_cash * result.levelPercent + .5f);
		result.cash = figures_cash + result.level_cash;
		
		save.BestDistance = Mathf.Max(save.BestDistance, result.frog_distance);
		save.BestHeight = Mathf.Max(save.BestHeight, result.frog_height);
		save.BestSpeed = Mathf.Max(save.BestSpeed, result.frog_speed);
		save.MostStars = Mathf.Max(save.MostStars, stars);
		save.TotalAirTime += frog.GetAirTime();
		save.LongestSurf = Mathf.Max(save.LongestSurf, frog.GetSurfTime());
		if (result.firstLavaJumped)
		{
			save.IsLavaReached = true;
		}
		
		save.GameCenter_1000Stars += stars;
		PluginManager.Instance.ReportScore(eLeaderboardId.distance, (int)save.BestDistance);
		PluginManager.Instance.ReportScore(eLeaderboardId.playcount, save.JumpAttempts);
		PluginManager.Instance.ReportAchievement(eAchievement.FS_1000stars, Mathf.Min(100f, save.GameCenter_1000Stars / 1000f * 100));
		
		Gamelogic.Me.missions.OnDayEnded();
		Gamelogic.Me.SaveCollectionProgress();
		save.Cash += result.cash;
		hud.UpdateCoins();
		
		if (result.firstLavaJumped && Gamelogic.Me.upgrades[Upgrade.Type.LavaResist].Value == 0)
		{
			yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowLavaResistHelpGUI());
		}
		
		// outlives this round: the results screen starts the next one
		Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowEndGame(result));
	}
	
	#endregion
}
