/*
 * Tests the game's start sequence: after one frame only the loading popup is open; after three
 * more seconds no popup remains, the launch screen shows its labels and buttons, and the launch
 * machine is active.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheLoadingPopupThenTheLaunchScreen()
	{
		using var play = new Play(startSeconds: 0);
		play.Host.RunFrames(1);
		Assert.Equal(new[] { "IngameLoading" }, Play.Popups());
		// Three seconds is long enough for the loading popup to close.
		play.Host.Wait(3);
		Assert.Empty(Play.Popups());
		string screen = play.Screen();
		foreach (string shown in new[] { "label lbl_coins: 0", "label lbl_daycount: Best: 0 m / Day 1", "label lbl_rank: Rank 1", "label lbl_mission1: ",
			"button btn_start", "button btn_shop", "button btn_options", "button btn_collection", "button btn_iap", "button btn_moregames", "button btn_theme_iceland_inactive" })
		{
			Assert.Contains(shown, screen);
		}
		Assert.True(ObjectPool.Instance.launchMachine.gameObject.activeInHierarchy);
	}
}
