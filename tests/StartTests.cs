using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheLoadingPopupThenTheLaunchScreen()
	{
		string folder = Path.Combine(Path.GetTempPath(), "frog-test-" + System.Guid.NewGuid().ToString("N"));
		try
		{
			var host = new GameHost(folder, startSeconds: 0);
			host.RunFrames(1);
			Assert.Equal(new[] { "IngameLoading" }, Play.Popups());
			host.Wait(2);
			Assert.Empty(Play.Popups());
			string screen = host.Screen();
			foreach (string shown in new[] { "label lbl_coins: 0", "label lbl_daycount: Best: 0 m / Day 1", "label lbl_rank: Rank 1", "label lbl_mission1: ",
				"button btn_start", "button btn_shop", "button btn_options", "button btn_collection", "button btn_iap", "button btn_moregames", "button btn_theme_iceland_inactive" })
			{
				Assert.Contains(shown, screen);
			}
			Assert.True(ObjectPool.Instance.launchMachine.gameObject.activeInHierarchy);
		}
		finally
		{
			Engine.Reset();
			Directory.Delete(folder, true);
		}
	}
}
