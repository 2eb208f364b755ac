// The rules the screens rest on: rank-up, upgrade locks, iceland by rank, what a reset keeps, and
// mistakes that cost nothing.
using System.Linq;
using UnityEngine;
using Xunit;
using static ScreenTests;

/// <summary>
/// Checks the rules behind the screens. Each test sets progress directly on the game's own objects
/// (missions, save data, collection), then acts through buttons with the helpers imported from
/// ScreenTests, and reads the result from labels, popups, PlayerPrefs or a freshly loaded
/// UserSaveData. Retry ends a round early through pause, which is enough for the end-of-round rank
/// check to run.
/// </summary>
public class ScreenRuleTests
{
	/// <summary>
	/// A flight is started, then pause and retry lead back to the start screen, where any rank-up
	/// popup appears.
	/// </summary>
	static void Retry(Play play)
	{
		Flight(play);
		play.Run("press btn_pause", "press btn_retry", "wait 2");
	}

	[Fact]
	public void RankUpComesOnlyOnceBothMissionsAreDone()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.JumpAttempts = 1;
		Rank rank = Gamelogic.Me.missions.GetCurrentRankInfo();
		rank.mission1.current_param = rank.mission1.param1;
		Retry(play);
		// With only the first mission at its target, the retry brings up no popup and the rank
		// stays at 1.
		Assert.Empty(Play.Popups());
		Assert.Equal("Rank 1", Label(play, "lbl_rank"));

		rank.mission2.current_param = rank.mission2.param1;
		Retry(play);
		Assert.Equal(new[] { "MissionLevelUpGUI" }, Play.Popups());
		play.Run("wait 3", "press btn_ok", "wait 1");
		Assert.Equal("Rank 2", Label(play, "lbl_rank"));
		Assert.Equal("Fly 600 m.", Label(play, "lbl_mission1"));
		Assert.Equal(2, PlayerPrefs.GetInt("missionRank", 0));
		// The rank-up resets the stored progress of mission 2 to 0. The -1 default would show if
		// the key were missing.
		Assert.Equal(0, PlayerPrefs.GetFloat("mission2_param", -1));
	}

	[Fact]
	public void LockedUpgradeCannotBeBoughtUntilItsRequirementIsMet()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.Cash = 10000;
		play.Run("press btn_shop", "wait 1");
		play.Run("press " + Card(play, Upgrade.Type.Jetpack));
		Assert.StartsWith("Requires", Label(play, "lbl_upgr_desc"));
		// A locked upgrade's buy button is disabled, so the host refuses the press and no cash is
		// spent.
		Assert.Equal("cannot press btn_buy", play.Run("press btn_buy"));
		Assert.Equal(10000, Gamelogic.Me.saveData.Cash);

		play.Run("press " + Card(play, Upgrade.Type.AirDrag));
		play.Run("press btn_buy", "press btn_buy");
		play.Run("press " + Card(play, Upgrade.Type.Jetpack));
		Assert.Equal("", play.Run("press btn_buy"));
		Assert.Equal(1, Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].Level);
		// Two AirDrag levels cost 100 and 250 and meet the Jetpack's requirement, which then costs
		// 800: 10000 − 1150 = 8850.
		Assert.Equal(10000 - 100 - 250 - 800, Gamelogic.Me.saveData.Cash);
	}

	[Fact]
	public void IcelandOpensAtRank25WithoutCoins()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.JumpAttempts = 1;
		// The rank is set one below the iceland level with both missions done, so the retry ranks
		// up into it.
		Gamelogic.Me.missions.rank = User.ICELAND_THEME_LEVEL - 1;
		Rank rank = Gamelogic.Me.missions.GetCurrentRankInfo();
		rank.mission1.current_param = rank.mission1.param1;
		rank.mission2.current_param = rank.mission2.param1;
		Assert.True(Shown(play, "btn_theme_iceland_inactive"));

		Retry(play);
		play.Run("wait 3", "press btn_ok", "wait 1");
		Assert.True(Shown(play, "btn_theme_iceland"));
		Assert.False(Shown(play, "btn_theme_iceland_inactive"));
		play.Run("press btn_theme_iceland");
		Assert.Equal(IngameTheme.eIngameThemeType.iceland, Gamelogic.GameMode.GetCurrentTheme().Type);
		Assert.Equal(0, Gamelogic.Me.saveData.Cash);
		// Opening iceland by rank costs nothing and does not set the bought flag.
		Assert.False(Gamelogic.Me.saveData.HasIceland);
	}

	[Fact]
	public void ResetKeepsTheMaximusCountThePaidFlagAndTheLanguageOnly()
	{
		using var play = new Play();
		UserSaveData save = Gamelogic.Me.saveData;
		save.GameCenter_Maximus = 2;
		save.IsPaidUser = true;
		save.Cash = 5000;
		save.HasIceland = true;
		save.BestDistance = 120;
		save.JumpAttempts = 4;
		save.SaveUpgrade(Upgrade.Type.KickPower, 3);
		Gamelogic.Me.missions.JumpToNextRank();
		Gamelogic.Instance.collectionItems[0].count = 2;
		Gamelogic.Me.SaveCollectionProgress();

		play.Run("press btn_options", "press btn_lang_de", "press btn_resetprogress", "press btn_yes", "wait 2");
		// A new UserSaveData reads what was saved, not the object the game holds in memory.
		save = new UserSaveData();
		Assert.Equal(2, save.GameCenter_Maximus);
		Assert.True(save.IsPaidUser);
		Assert.Equal((int)Language.eLanguage.German, PlayerPrefs.GetInt("Lang", -1));
		Assert.Equal("Sprache wählen", Label(play, "lbl_choose_lang"));

		Assert.Equal("0", Label(play, "lbl_coins"));
		Assert.Equal(0, save.Cash);
		Assert.False(save.HasIceland);
		Assert.Equal(0, save.BestDistance);
		Assert.Equal(0, save.JumpAttempts);
		Assert.Equal(0, save.LoadUpgrade(Upgrade.Type.KickPower));
		Assert.Equal(0, Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level);
		Assert.Equal(1, Gamelogic.Me.missions.rank);
		// After the reset the collection key reads 0 instead of the -1 default, so the item count
		// was written back as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Collection_0", -1));
	}

	[Fact]
	public void TooLittleCashOrNoInternetOpensHelpAndSpendsNothing()
	{
		using var play = new Play();
		Gamelogic.Me.saveData.Cash = 150;
		// 150 coins is below the skip price, so the coin shop opens instead and the mission stays
		// unfinished.
		play.Run("press btn_skip1");
		Assert.Equal(new[] { "IAP_Screen" }, Play.Popups());
		play.Run("press btn_continue", "wait 1");
		Assert.True(Shown(play, "btn_skip1"));
		Transform sounds = SoundManager.Instance.transform;
		// Exactly one launcher_beeps sound is found among the sound manager's children after the
		// failed skip.
		Assert.Single(Enumerable.Range(0, sounds.childCount), i => sounds.GetChild(i).name == "launcher_beeps");
		Assert.False(Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted());

		Gamelogic.Me.saveData.Cash = User.ICELAND_THEME_VALUE - 1;
		play.Run("press btn_theme_iceland_inactive", "press btn_buyIcelandTheme");
		Assert.Equal(new[] { "IAP_Screen" }, Play.Popups());
		play.Run("press btn_continue", "wait 1");
		Assert.True(Shown(play, "btn_theme_iceland_inactive"));
		Assert.Equal(User.ICELAND_THEME_VALUE - 1, Gamelogic.Me.saveData.Cash);

		// While offline, the coin shop shows "Offline" as its price and a purchase only brings up
		// the internet message, with no coins spent.
		play.Host.Online = false;
		play.Run("press btn_iap");
		Assert.Equal("Offline", Label(play, "lbl_pack1_realcash"));
		play.Run("press btn_pack_1_buy");
		Assert.Equal(new[] { "IAP_Screen", "PopupOK" }, Play.Popups());
		Assert.Equal("Please check your internet connection.", Label(play, "lbl_text"));
		Assert.Equal(User.ICELAND_THEME_VALUE - 1, Gamelogic.Me.saveData.Cash);
	}
}
