// Missions, shops, worlds, pause, options, collection, more games, Back key, tutorials,
// day counter, restart and skipping a mission, driven through the host as a player would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game's screens as a player would, through host commands, and reads back the host's
/// text screen. Each line of that screen has the form "label name: text", "button name" or "bar
/// name: value". Play.Popups lists the names of the open popup types in order, bottom first. The
/// static helpers, which ScreenRuleTests also imports, parse these lines, capture console output
/// and repeat taps. Most tests set state directly on Gamelogic's objects or on the Store, then
/// check labels, popups, PlayerPrefs or a fresh UserSaveData.
/// </summary>
public class ScreenTests
{
	class PaidStore : Store
	{
		/// <summary>
		/// The test that uses this store expects a null result from Purchase to count as a
		/// successful purchase, giving the thank-you message and the coins.
		/// </summary>
		public override string Purchase(eIAP_Item item) { return null; }
	}

	// the text of the last visible label of that name, as the host's screen lists it
	internal static string Label(Play play, string name)
	{
		string head = "label " + name + ": ";
		// Where several visible labels share the name, the last one listed wins. Where none is
		// found, the result is null.
		return play.Screen().Split('\n').Where(l => l.StartsWith(head)).Select(l => l.Substring(head.Length)).LastOrDefault();
	}

	internal static bool Shown(Play play, string button)
	{
		// The whole line must match, so a name that is only the start of another button's name
		// does not count.
		return play.Screen().Split('\n').Contains("button " + button);
	}

	internal static string Output(Action act, bool error = false)
	{
		var old = error ? Console.Error : Console.Out;
		var text = new StringWriter();
		// Only the chosen stream is swapped. The finally block puts the old writer back even if
		// act throws.
		if (error) Console.SetError(text); else Console.SetOut(text);
		try
		{
			act();
		}
		finally
		{
			if (error) Console.SetError(old); else Console.SetOut(old);
		}
		return text.ToString();
	}

	// the shop card's button of that upgrade with its place, as the screen lists it: just before the card's icon
	internal static string Card(Play play, Upgrade.Type type)
	{
		var lines = play.Screen().Split('\n').ToList();
		// The button line just above the upgrade's icon line is taken, with "button " cut off. If
		// no icon line is found, the index becomes -2 and the list throws.
		return lines[lines.FindIndex(l => l.StartsWith("button icon_" + type + "(Clone)")) - 1].Substring("button ".Length);
	}

	internal static bool Open(string popup) => Play.Popups().Contains(popup);

	// a kick, then flight until the HUD takes input again
	internal static void Flight(Play play) => play.Run("press btn_start", "wait 2.5");

	// taps (Space) every half second until done
	internal static bool Tapping(Play play, Func<bool> done, int taps = 60)
	{
		// At most 60 taps, half a second apart, gives up to about 30 seconds of play.
		for (int i = 0; i < taps && !done(); i++)
		{
			play.Run("wait 0.5", "key space");
		}
		return done();
	}

	[Fact]
	public void MissionDoneShowsTheBannerAndBothDoneRankUpAfterTheRound()
	{
		using var play = new Play();
		Rank rank = Gamelogic.Me.missions.GetCurrentRankInfo();
		rank.mission1.current_param = rank.mission1.param1;
		// Mission 2 is left two short of its target, so a couple of bounces during the round
		// finish it and show its banner.
		rank.mission2.current_param = rank.mission2.param1 - 2;

		play.Run("press btn_start");
		Assert.True(Tapping(play, () => Label(play, "lbl_mission") == "Bounce on the water 15 times."));
		Assert.Equal("Mission complete!", Label(play, "lbl_mission_complete"));
		Assert.True(Tapping(play, () => Open("EndGameGUI")));
		play.Run("press btn_continue");
		Assert.True(play.Until(() => Open("MissionLevelUpGUI"), 5));
		// The rank-up button shows the new rank.
		Assert.Equal("2", Label(play, "btn_levelup text"));
		Assert.Equal(2, PlayerPrefs.GetInt("missionRank", 0));
	}

	[Fact]
	public void ShopBuysTheSelectedUpgradeAndContinueStartsARoundWithIt()
	{
		using var play = new Play();
		// AirDrag at level 2 meets the Jetpack's requirement. The jetpack's price of 800 leaves
		// 1000 − 800 = 200.
		Gamelogic.Me.upgrades[Upgrade.Type.AirDrag].Level = 2;
		Gamelogic.Me.saveData.Cash = 1000;

		play.Run("press btn_shop", "wait 1");
		play.Run("press " + Card(play, Upgrade.Type.Jetpack));
		Assert.Equal("JETPACK", Label(play, "lbl_upgr_name"));
		play.Run("press btn_buy");
		Assert.Equal("200", Label(play, "lbl_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("FS_userparam_upgrade_type_" + (int)Upgrade.Type.Jetpack, 0));

		play.Run("press btn_buy");
		// With 200 coins the second buy opens the coin shop over the upgrade screen and spends
		// nothing.
		Assert.Equal(new[] { "UpgradeGUI", "IAP_Screen" }, Play.Popups());
		Assert.Equal(200, Gamelogic.Me.saveData.Cash);
		Assert.Equal(1, Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].Level);
		// The first continue closes the coin shop and the second leaves the upgrade screen.
		play.Run("press btn_continue", "wait 1", "press btn_continue", "wait 2");
		Assert.Empty(Play.Popups());
		Flight(play);
		Assert.True(Shown(play, "btn_jetpack"));
	}

	[Fact]
	public void CoinShopSaysFailedWhenUnpaidAndCreditsAPaidPack()
	{
		using var play = new Play();
		play.Run("press btn_iap");
		// The default store reports failure, so the popup says so and the cash stays 0.
		Assert.Equal("$0.99", Label(play, "lbl_pack1_realcash"));
		play.Run("press btn_pack_1_buy");
		Assert.Equal(new[] { "IAP_Screen", "PopupOK" }, Play.Popups());
		Assert.Equal("The purchase failed.", Label(play, "lbl_text"));
		Assert.Equal(0, Gamelogic.Me.saveData.Cash);

		play.Run("press btn_ok");
		Store.Current = new PaidStore();
		try
		{
			play.Run("press btn_pack_1_buy");
		}
		finally
		{
			// The default store is put back in finally, so the purchase that follows cannot leave
			// the paid store in place.
			Store.Current = new Store();
		}
		Assert.Equal(new[] { "IAP_Screen", "PopupOK" }, Play.Popups());
		Assert.Equal("Thank you! Your coins have been added.", Label(play, "lbl_text"));
		// Pack 1 credits 20000 coins, shown from a starting balance of 0.
		Assert.Equal("20000", Label(play, "lbl_coins"));
	}

	[Fact]
	public void IcelandIsBoughtForItsPriceAndTheWorldsSwitch()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.Cash = User.ICELAND_THEME_VALUE;

		play.Run("press btn_theme_iceland_inactive");
		Assert.Equal("Unlock for 30000", Label(play, "lbl_themechange_coin"));
		play.Run("press btn_buyIcelandTheme");
		// The cash was set to exactly the price, so buying leaves 0.
		Assert.Equal("0", Label(play, "lbl_coins"));
		Assert.True(Shown(play, "btn_theme_sea"));
		Assert.Equal(IngameTheme.eIngameThemeType.iceland, Gamelogic.GameMode.GetCurrentTheme().Type);
		Assert.True(new UserSaveData().HasIceland);

		play.Run("press btn_theme_sea");
		Assert.True(Shown(play, "btn_theme_iceland"));
		Assert.Equal(IngameTheme.eIngameThemeType.sea, Gamelogic.GameMode.GetCurrentTheme().Type);
		// Switching back to the sea is saved as the starting world.
		Assert.Equal(IngameTheme.eIngameThemeType.sea, new UserSaveData().StarterTheme);
	}

	[Fact]
	public void PauseResumesRetriesAndGoesToTheMainMenu()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.JumpAttempts = 1;
		Flight(play);
		play.Run("press btn_pause");
		Assert.Equal(new[] { "PauseGUI" }, Play.Popups());
		Assert.Equal(0, Time.timeScale);

		play.Run("press btn_continue", "wait 1");
		Assert.Empty(Play.Popups());
		Assert.Equal(1, Time.timeScale);

		play.Run("press btn_pause", "press btn_retry", "wait 2");
		Assert.Empty(Play.Popups());
		Assert.True(Shown(play, "btn_start"));
		// The day shown has gone from 2 to 3. Starting with JumpAttempts 1 shows Day 2, and the
		// retried flight counts as another round.
		Assert.Equal("Best: 0 m / Day 3", Label(play, "lbl_daycount"));

		Flight(play);
		play.Run("press btn_pause", "press btn_mainmenu", "wait 2");
		// "Main menu" from pause opens the options screen. Back from there returns to the start
		// screen, ready to kick again.
		Assert.Equal(new[] { "OptionsGUI" }, Play.Popups());
		play.Run("press btn_back", "wait 2");
		Assert.Empty(Play.Popups());
		Assert.True(Shown(play, "btn_start"));
		Assert.Equal(GameMode.State.Throw, Gamelogic.GameMode.state);
	}

	[Fact]
	public void OptionsTurnMusicAndSoundsOffAndSaveThem()
	{
		using var play = new Play();
		play.Run("press btn_options", "press btn_music_on", "press btn_voice_on");
		Assert.True(Shown(play, "btn_music_off") && !Shown(play, "btn_music_on"));
		Assert.True(Shown(play, "btn_voice_off") && !Shown(play, "btn_voice_on"));
		// The background music source is muted, and both switches are saved as off.
		Assert.True(GameObject.Find("BGMusic").audio.mute);
		Assert.False(new UserSaveData().IsMusicEnabled);
		Assert.False(new UserSaveData().IsVoiceEnabled);
	}

	[Fact]
	public void ChangingTheLanguageChangesTheTexts()
	{
		using var play = new Play();
		play.Run("press btn_options", "press btn_lang_fr");
		Assert.Equal("Choisissez une langue", Label(play, "lbl_choose_lang"));
		Assert.EndsWith("Jour 1", Label(play, "lbl_daycount"));
		Assert.Equal((int)Language.eLanguage.French, PlayerPrefs.GetInt("Lang", -1));
	}

	[Fact]
	public void AchievementsAndLeaderboardsSayNotSignedIn()
	{
		using var play = new Play();
		play.Run("press btn_options");
		// The host writes these refusals to standard error and opens no popup.
		string log = Output(() => play.Run("press btn_gamecenter_achievements", "press btn_gamecenter_leaderboards"), true);
		Assert.Contains("not signed in, cannot show achievements", log);
		Assert.Contains("not signed in, cannot show leaderboards", log);
		Assert.Equal(new[] { "OptionsGUI" }, Play.Popups());
	}

	[Fact]
	public void CreditsOpenFromOptionsAndCloseBackToThem()
	{
		using var play = new Play();
		play.Run("press btn_options", "press btn_gamecredits");
		Assert.Equal(new[] { "OptionsGUI", "GameCreditsGUI" }, Play.Popups());
		Assert.Equal("Credits", Label(play, "lbl_title"));
		Assert.False(string.IsNullOrEmpty(Label(play, "lbl_text")));
		play.Run("press btn_back");
		Assert.Equal(new[] { "OptionsGUI" }, Play.Popups());
	}

	[Fact]
	public void EachAboutLinkOpensItsAddress()
	{
		using var play = new Play();
		play.Run("press btn_options", "press btn_about");
		Assert.Equal(new[] { "OptionsGUI", "AboutGUI" }, Play.Popups());
		// Each link press prints an "OpenURL: " line to standard output. The three addresses must
		// differ, and each must also appear as the text of a label on screen.
		var urls = new[] { 1, 2, 3 }.Select(i => Output(() => play.Run("press btn_link " + i)).Trim()).ToList();
		Assert.Equal(3, urls.Distinct().Count());
		foreach (var url in urls)
		{
			Assert.StartsWith("OpenURL: http", url);
			Assert.Contains("label lbl_text: " + url.Substring("OpenURL: ".Length), play.Screen().Split('\n'));
		}
	}

	[Fact]
	public void ResetAsksFirstThenStartsAFreshGame()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.Cash = 500;
		play.Run("press btn_options", "press btn_resetprogress");
		Assert.Equal(new[] { "OptionsGUI", "ResetPopupGUI" }, Play.Popups());
		play.Run("press btn_no", "wait 1");
		Assert.Equal(new[] { "OptionsGUI" }, Play.Popups());
		Assert.Equal(500, Gamelogic.Me.saveData.Cash);

		play.Run("press btn_resetprogress", "press btn_yes", "wait 2");
		Assert.Equal(new[] { "OptionsGUI" }, Play.Popups());
		Assert.Equal("0", Label(play, "lbl_coins"));
		Assert.Equal(0, new UserSaveData().Cash);
	}

	[Fact]
	public void CollectionShowsTheItemsFound()
	{
		using var play = new Play();
		Gamelogic.Instance.collectionItems[3].count = 2;
		play.Run("press btn_collection", "wait 2");
		Assert.Equal(new[] { "CollectionGUI" }, Play.Popups());
		Assert.Equal("2X", Label(play, "count"));
		var slots = Engine.SceneObjects<CollectibleGUI>().ToList();
		// Only slot 3, the one given a count, shows its picture.
		Assert.Equal(new[] { 3 }, Enumerable.Range(0, slots.Count).Where(i => slots[i].picture.activeInHierarchy));
		play.Run("press btn_back", "wait 1");
		Assert.Empty(Play.Popups());
	}

	[Fact]
	public void MoreGamesShowsItsBadgeOpensAndOfflineAsksForInternet()
	{
		using var play = new Play();
		Assert.Null(Label(play, "lbl_notification"));
		PluginManager.OnMoreGamesBadge(3);
		Assert.Equal("3", Label(play, "lbl_notification"));
		// Online, but with no more-games page, the press only logs to standard error. Offline, it
		// brings up the internet message instead.
		Assert.Contains("no more-games page", Output(() => play.Run("press btn_moregames"), true));
		Assert.Empty(Play.Popups());

		play.Host.Online = false;
		play.Run("press btn_moregames");
		Assert.Equal(new[] { "PopupOK" }, Play.Popups());
		Assert.Equal("Please check your internet connection.", Label(play, "lbl_text"));
	}

	[Fact]
	public void BackKeyAsksToExitPausesInFlightAndClosesTheTopPopup()
	{
		using var play = new Play();
		play.Run("key escape");
		// On the start screen Escape asks whether to exit, and a second Escape closes that prompt.
		Assert.Equal(new[] { "ExitGUI" }, Play.Popups());
		play.Run("key escape", "wait 1");
		Assert.Empty(Play.Popups());
		play.Run("press btn_options", "press btn_gamecredits", "key escape");
		// Escape closes only the top popup: the credits go first, then the options screen.
		Assert.Equal(new[] { "OptionsGUI" }, Play.Popups());
		play.Run("key escape");
		Assert.Empty(Play.Popups());

		Gamelogic.Me.saveData.JumpAttempts = 1;
		Flight(play);
		play.Run("key escape");
		Assert.Equal(new[] { "PauseGUI" }, Play.Popups());
		Assert.Equal(0, Time.timeScale);
		play.Run("key escape", "wait 1");
		Assert.Empty(Play.Popups());
		Assert.Equal(1, Time.timeScale);

		// After a retry, Escape on the start screen brings up the exit prompt again, and "yes"
		// ends the host.
		play.Run("key escape", "press btn_retry", "wait 2", "key escape", "press btn_yes", "wait 1");
		Assert.True(play.Host.Ended);
	}

	[Fact]
	public void FirstThrowsShowTheHandInSlowMotionAndTheSeagullRideItsTutorial()
	{
		using var play = new Play();
		play.Run("press btn_start");
		Assert.True(play.Until(() => Shown(play, "btn_hand")));
		Assert.Equal("Tap to bounce!", Label(play, "lbl_hand_help"));
		// The first throws freeze time while the hand is shown, and a tap resumes it.
		Assert.Equal(0, Time.timeScale);
		play.Run("key space");
		Assert.False(Shown(play, "btn_hand"));
		Assert.Equal(1, Time.timeScale);

		Gamelogic.Instance.Froggy.UseSeagull();
		Assert.True(play.Until(() => Shown(play, "btn_hand")));
		// The seagull tutorial slows time to a quarter instead of stopping it.
		Assert.Equal(0.25f, Time.timeScale);
		play.Run("key space");
		Assert.False(Shown(play, "btn_hand"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EachRoundStartsWithItsDayCounter()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.JumpAttempts = 1;
		Flight(play);
		play.Run("press btn_pause", "press btn_retry");
		Assert.True(play.Until(() => Open("DayCounterGUI"), 3));
		Assert.Equal("Day", Label(play, "lbl_day"));
		// JumpAttempts 1 plus the retried flight make this day 3, as in the pause test.
		Assert.Equal("3", Label(play, "lbl_number"));
		play.Run("wait 2");
		Assert.Empty(Play.Popups());
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.Cash = 400;
		// 400 coins buy one level of the upgrade the shop has selected on opening. Its tag bar
		// reads 1 after the restart.
		play.Run("press btn_shop", "wait 1", "press btn_buy", "press btn_continue", "wait 2");
		play.Run("press btn_options", "press btn_music_on", "press btn_back", "wait 2");
		Gamelogic.Instance.collectionItems[5].count = 2;
		play.Run("press btn_start");
		Assert.True(Tapping(play, () => Open("EndGameGUI")));
		play.Run("press btn_continue", "wait 3");
		string[] shown = { Label(play, "lbl_coins"), Label(play, "lbl_daycount"), Label(play, "lbl_progress2") };
		Assert.StartsWith("Best: ", shown[1]);
		Assert.NotEqual("Best: 0 m / Day 2", shown[1]);
		// The day counter and mission 2's progress must have moved during the round, so the
		// restart has something besides the defaults to restore.
		Assert.NotEqual("15 to go", shown[2]);

		play.Restart();
		// After a restart the three labels read exactly as they did before it.
		Assert.Equal(shown, new[] { Label(play, "lbl_coins"), Label(play, "lbl_daycount"), Label(play, "lbl_progress2") });
		play.Run("press btn_options");
		Assert.True(Shown(play, "btn_music_off"));
		play.Run("press btn_back", "press btn_shop", "wait 1");
		Assert.Contains("bar upgradeTag0: 1", play.Screen().Split('\n'));
		play.Run("press btn_continue", "wait 2", "press btn_collection", "wait 2");
		Assert.Equal("2X", Label(play, "count"));
	}

	[Fact]
	public void SkippingAMissionPaysItsPriceAndCompletesIt()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.Cash = 500;
		Assert.Equal("Skip: 200", Label(play, "btn_skip1 text"));
		play.Run("press btn_skip1");
		Assert.Equal("300", Label(play, "lbl_coins"));
		Assert.Equal("Completed!", Label(play, "lbl_progress1"));
		Assert.False(Shown(play, "btn_skip1"));
		// The skip costs 200 (500 − 200 = 300), marks mission 1 completed, and stores 70 as its
		// progress.
		Assert.Equal(70f, PlayerPrefs.GetFloat("mission1_param", 0));
	}
}
