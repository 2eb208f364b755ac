// A round and what happens in flight, through the player's input.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays rounds through a Play host and checks what happens in flight. Veteran writes progress
/// through the running game's save data, then restarts the host on the same folder, so the round
/// starts from that progress. Place takes a pooled object, runs its Create and moves it onto the
/// frog. The tests then run frames one at a time and compare the frog's position, the game state,
/// the open popups and the screen text before and after. All of them reach the game through static
/// singletons (Gamelogic, ObjectPool, PlayerPrefs), which Restart replaces, so the static Frog is
/// read again on each use.
/// </summary>
public class RoundTests
{
	static Frog Frog => Gamelogic.Instance.Froggy;

	/// <summary>A player past the first days (no hand hints), set up by the game's own classes, then the program started again.</summary>
	internal static Play Veteran(Action<User> setup = null, int seed = 1)
	{
		var p = new Play(seed: seed);
		Gamelogic.Me.saveData.JumpAttempts = 11;
		setup?.Invoke(Gamelogic.Me);
		p.Restart();
		return p;
	}

	/// <summary>Waits until the popup opens (or the time runs out), opening the mystery boxes collected on the way.</summary>
	internal static void WaitFor(Play p, string popup = "EndGameGUI", int seconds = 60)
	{
		// Until stops on either the wanted popup or a mystery box. While only the box is open, the
		// box is opened and confirmed and the wait starts again. If Until runs out of time it
		// returns false, the loop ends, and the Assert below fails.
		while (p.Until(() => Play.Popups().Contains(popup) || Play.Popups().Contains("MysteryBoxGUI"), seconds) && !Play.Popups().Contains(popup))
		{
			p.Run("press btn_base_icon", "press btn_ok");
		}
		Assert.Contains(popup, Play.Popups());
	}

	/// <summary>Puts a pooled object in the frog's way, as the theme spawns it.</summary>
	internal static void Place(IngameMovingObject o, float dx = 0, float dy = 0)
	{
		o.Create(0);
		o.transform.position = Frog.transform.position + new Vector3(dx, dy, 0);
	}

	/// <summary>
	/// A pattern that does not match gives an empty group 1, so int.Parse throws and the test fails
	/// there rather than reading a wrong number.
	/// </summary>
	internal static int Number(string screen, string pattern) => int.Parse(Regex.Match(screen, pattern).Groups[1].Value);

	[Fact]
	public void ARoundFromKickToResultsCreditsCoinsAndSavesBestsAndDay()
	{
		using var p = new Play();
		Assert.Contains("Day 1", p.Screen());
		p.Run("press btn_start", "wait 3");
		Assert.Contains("Tap to bounce!", p.Screen());
		// the water's leftmost quad is drawn from the four vertices written for it
		var water = Gamelogic.GameMode.GetCurrentTheme().DynamicWater.GetComponent<MeshFilter>().sharedMesh;
		// The indices 0,1,2 and 0,2,3 are two triangles that share the diagonal 0–2 and together
		// cover the four-vertex quad.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, water.triangles.Take(6));
		p.Run("press btn_bgr");
		WaitFor(p);
		string results = p.Screen();
		int distance = Number(results, @"Distance: (\d+) m");
		int total = Number(results, @"lbl_cash: (\d+)");
		Assert.True(distance > 10);
		// The results credit one coin per metre, so the screen must show "+" followed by the same
		// number as the distance.
		Assert.Contains("+" + distance, results);

		p.Run("press btn_continue", "wait 3");
		Assert.Contains("lbl_coins: " + total, p.Screen());
		p.Restart();
		string start = p.Screen();
		Assert.Contains("lbl_coins: " + total, start);
		// After a restart the coin total and the best distance are read from the save, and the day
		// has moved on to 2 because of the round just played.
		Assert.Contains("Best: " + distance + " m / Day 2", start);
	}

	[Fact]
	public void TheJetpackHeldFliesOnAndDrainsTheFuelBar()
	{
		using var p = Veteran(me => me.saveData.SaveUpgrade(Upgrade.Type.Jetpack, 1));
		p.Run("press btn_start", "wait 2");
		// the fuel bar as the screen shows it
		float Fuel() => float.Parse(p.Screen().Split('\n').Single(l => l.StartsWith("bar pb_jetpack: ")).Split(": ")[1], System.Globalization.CultureInfo.InvariantCulture);
		float fuel = Fuel(), y = Frog.transform.position.y;
		Assert.True(fuel > 0);
		// The host replies with an empty string when it accepts an input. A disabled button gets a
		// reply such as "cannot press btn_buy" instead.
		Assert.Equal("", p.Run("hold btn_jetpack"));
		p.Run("wait 0.5");
		Assert.True(Fuel() < fuel);
		Assert.True(Frog.transform.position.y > y);
		p.Run("release btn_jetpack");
	}

	/// <summary>Runs frames until the frog falls below that height.</summary>
	static void FallBelow(Play p, float y)
	{
		// The loop stops on the first frame in which the frog is both lower than on the frame
		// before and below y. For example, with y = 200, a frog going from 210 to 205 keeps the
		// loop running, and a frog going from 205 to 198 stops it. After 300 frames the method
		// gives up silently.
		for (int i = 0; i < 300; i++)
		{
			float before = Frog.transform.position.y;
			p.Host.RunFrames(1);
			if (Frog.transform.position.y < Math.Min(before, y))
			{
				return;
			}
		}
	}

	/// <summary>How far the frog gets in a few frames.</summary>
	static float Progress(Play p)
	{
		// The result is the change in x over three frames. A negative value means the frog is
		// moving backwards.
		float x = Frog.transform.position.x;
		p.Host.RunFrames(3);
		return Frog.transform.position.x - x;
	}

	/// <summary>The upgrades that carry the frog far when the player taps on the water.</summary>
	static void FarFlyer(User me)
	{
		// Each of these four upgrades is saved at its own MaxLevel.
		foreach (var type in new[] { Upgrade.Type.KickPower, Upgrade.Type.AirDrag, Upgrade.Type.WaterFriction, Upgrade.Type.ExtraEnergyAfterPerfects })
		{
			me.saveData.SaveUpgrade(type, me.upgrades[type].MaxLevel);
		}
	}

	/// <summary>Flies on, tapping (Space) each time the frog comes down to the water, until done (or the time runs out).</summary>
	static bool Skim(Play p, Func<bool> done, float seconds = 60)
	{
		float last = 0;
		for (int i = 0; i < seconds * 30 && !done(); i++)
		{
			// The trigger height is 30 units above the water surface. A tap is sent only on the
			// frame in which the frog crosses it going down, that is, when last was above it and y
			// is at or below it, so there is one tap for each descent. On every other frame the
			// loop just runs one frame.
			float water = Gamelogic.GameMode.GetCurrentTheme().DynamicWater.transform.position.y + Water.Height + 30, y = Frog.transform.position.y;
			if (y <= water && last > water) p.Run("key space"); else p.Host.RunFrames(1);
			last = y;
		}
		return done();
	}

	[Fact]
	public void BeachBallsTheWorldSpawnsOnTheWaterMinesAndBubblesLaunchTheFrog()
	{
		using var p = Veteran(FarFlyer);
		p.Run("press btn_start");
		// The loop waits for the game's FS_userparam_gc_jump_on_ball counter to reach 1. The frog
		// must then be rising over the next three frames.
		Assert.True(Skim(p, () => PlayerPrefs.GetInt("FS_userparam_gc_jump_on_ball", 0) == 1));
		float y = Frog.transform.position.y;
		p.Host.RunFrames(3);
		Assert.True(Frog.transform.position.y > y);
		var theme = Gamelogic.GameMode.GetCurrentTheme();
		// they ride the water: each is put where the falling frog comes down to it
		foreach (var helper in new[] { theme.OnWaterHelperIngameObjectList_mines[0], theme.OnWaterHelperIngameObjectList_bubbles[0] })
		{
			// For each helper, the frog first drops below 50 units above the water. The helper is
			// then placed exactly on the frog, and after one frame of contact the frog must rise
			// over the next three.
			FallBelow(p, theme.DynamicWater.transform.position.y + Water.Height + 50);
			Place(helper);
			p.Host.RunFrames(1);
			y = Frog.transform.position.y;
			p.Host.RunFrames(3);
			Assert.True(Frog.transform.position.y > y, helper.name);
		}
		// After all three launches the round must still be in flight.
		Assert.Equal(GameMode.State.Fly, Gamelogic.GameMode.state);
	}

	[Fact]
	public void TheMagnetPullsStarsInAndARedStarRefillsTheJetpack()
	{
		using var p = Veteran(me =>
		{
			me.saveData.SaveUpgrade(Upgrade.Type.Jetpack, 1);
			me.saveData.SaveUpgrade(Upgrade.Type.StarBoost, 1);
		});
		// Half a second on the jetpack burns some fuel, which leaves room in the bar for the
		// refill checked at the end.
		p.Run("press btn_start", "wait 1", "hold btn_jetpack", "wait 0.5", "release btn_jetpack");
		var bar = Gamelogic.GameMode.hud.pb_jetpack;
		float fuel = bar.Value;
		var pool = ObjectPool.Instance;
		Place(pool.PowerupList[0]);
		p.Host.RunFrames(2);
		Assert.True(Frog.isMagnetInUse());
		// out of reach of a hit, in reach of the magnet
		var star = pool.StarList[0];
		// The star is 150 units ahead of the frog and 100 units above it.
		Place(star, 150, 100);
		// The private GameMode field named "stars" is read by reflection. If that field is
		// renamed, GetField returns null and the reads below throw.
		var stars = typeof(GameMode).GetField("stars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		int count = (int)stars.GetValue(Gamelogic.GameMode);
		p.Host.RunFrames(2);
		Assert.True(star.isInMagnet);
		p.Host.RunFrames(30);
		Assert.False(star.isVisible);
		// counted once, when the magnet caught it
		Assert.Equal(count + 1, (int)stars.GetValue(Gamelogic.GameMode));
		Place(pool.StarGoldList[0]);
		p.Host.RunFrames(10);
		// The gold-list star placed on the frog must lift the bar above the level read after the
		// jetpack burn.
		Assert.True(bar.Value > fuel);
	}

	[Fact]
	public void TheShieldTakesTheFirstBirdAndTheNextOneSlowsTheFrog()
	{
		using var p = Veteran(me => me.saveData.SaveUpgrade(Upgrade.Type.Shield, 1));
		p.Run("press btn_start", "wait 1");
		var birds = ObjectPool.Instance.FlyingIngameObjectList;
		// The frog's progress over three frames before any bird is the baseline for both checks
		// below.
		float before = Progress(p);
		Place(birds[0]);
		p.Host.RunFrames(1);
		Assert.Equal(0, Gamelogic.GameMode.birdShieldCount);
		float shielded = Progress(p);
		// With the shield, the first bird may cost at most 5% of the baseline progress. For
		// example, a baseline of 40 needs more than 38 after the hit.
		Assert.True(shielded > before * 0.95f, $"{shielded} after the shield, {before} before");
		Place(birds[1]);
		p.Host.RunFrames(1);
		// Without a shield left, the second bird must cut progress by more than 10%. The
		// kill-birds counter then reads 2, so both hits were counted.
		Assert.True(Progress(p) < shielded * 0.9f);
		Assert.Equal(2, PlayerPrefs.GetInt("FS_userparam_gc_kill_birds", 0));
		// just past the top of its arc, a bird slows the frog's fall and does not turn it upward
		FallBelow(p, float.MaxValue);
		Place(birds[2]);
		p.Host.RunFrames(1);
		float y = Frog.transform.position.y;
		p.Host.RunFrames(1);
		Assert.True(Frog.transform.position.y < y);
	}

	[Fact]
	public void ASlowFrogBouncesOffTheIceWallInIceland()
	{
		using var p = Veteran(me =>
		{
			me.saveData.HasIceland = true;
			me.saveData.StarterTheme = IngameTheme.eIngameThemeType.iceland;
		});
		Assert.Equal(IngameTheme.eIngameThemeType.iceland, Gamelogic.GameMode.GetCurrentTheme().Type);
		p.Run("press btn_start", "wait 1");
		var wall = ObjectPool.Instance.IceWall;
		// The wall is placed 60 units ahead of the frog.
		Place(wall, 60);
		p.Host.RunFrames(2);
		Assert.True(Gamelogic.GameMode.icewallCollided);
		// Negative progress after the collision means the frog is moving back, away from the wall,
		// and the wall itself stays drawn.
		Assert.True(Progress(p) < 0);
		Assert.True(wall.renderer.enabled);
	}

	[Fact]
	public void AVehiclePickupStartsAJoyrideWithItsPopupAndATapHeldClimbs()
	{
		using var p = Veteran(seed: 2);
		p.Run("press btn_start", "wait 1");
		Place(ObjectPool.Instance.VehicleList[0]);
		p.Host.RunFrames(2);
		Assert.Equal("VehicleStartGUI", Play.Popups().Last());
		Assert.Contains("lbl_vehicle: Joyride!", p.Screen());
		p.Run("wait 2");
		Assert.Empty(Play.Popups());
		Assert.Equal(GameMode.State.Seagull, Gamelogic.GameMode.state);
		float y = Frog.transform.position.y;
		p.Run("hold space", "wait 0.5", "release space");
		// Holding Space for half a second must lift the frog more than 100 units.
		Assert.True(Frog.transform.position.y > y + 100);
	}

	[Fact]
	public void TheSurfHelpThatStopsPlayEndsAtATapRightAfterAnother()
	{
		using var p = Veteran(me => me.saveData.SaveUpgrade(Upgrade.Type.Vehicle, 1), seed: 3);
		p.Run("press btn_start", "wait 1");
		Place(ObjectPool.Instance.VehicleList[0]);
		p.Run("key space");
		// An enemy on the water is put 300 units ahead of the frog. Within three frames this
		// brings up the surf help, which stops time (timeScale 0) until the next tap.
		Place(Gamelogic.GameMode.GetCurrentTheme().OnWaterEnemyIngameObjectList[0], 300);
		p.Host.RunFrames(3);
		Assert.Equal(GameMode.State.Surf, Gamelogic.GameMode.state);
		Assert.Equal(0, Time.timeScale);
		p.Run("key space");
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>Kicks, flies on with taps on the water past the world change, and waits for it.</summary>
	static void FlyToTheVolcano(Play p)
	{
		p.Run("press btn_start");
		// The flight is given up to 120 seconds to reach the volcano. The extra three seconds let
		// the change of world finish before the checks.
		Assert.True(Skim(p, () => Gamelogic.GameMode.GetCurrentTheme().Type == IngameTheme.eIngameThemeType.vulkhan, 120));
		p.Run("wait 3");
	}

	[Fact]
	public void FarInFlightTheWorldChangesToTheVolcanoWhoseLavaBurns()
	{
		using var p = Veteran(FarFlyer);
		FlyToTheVolcano(p);
		Assert.Equal(IngameTheme.eIngameThemeType.vulkhan, Gamelogic.GameMode.GetCurrentTheme().Type);
		// Exactly one IngameTheme is left in the scene, so the sea world was taken away rather
		// than kept alongside the volcano.
		Assert.Single(Engine.SceneObjects<IngameTheme>());
		WaitFor(p, "BuyLavaUpgradeHelp");
		Assert.Contains("Lava burns!", p.Screen());
		p.Run("press btn_ok");
		WaitFor(p);
		Assert.True(Gamelogic.Me.saveData.IsLavaReached);
	}

	[Fact]
	public void ATreasureChestFoundInFlightShowsItsItemWhichIsSaved()
	{
		// a best distance over 300 m starts a collection run: the world spawns chests on the water
		using var p = Veteran(me =>
		{
			FarFlyer(me);
			me.saveData.BestDistance = 301;
		}, seed: 14); // a flight whose taps bring the frog down onto the chest
		p.Run("press btn_start");
		var item = Gamelogic.GameMode.hud.spr_collection_item;
		// Skim stops once the HUD's collection sprite is both active in the hierarchy and drawn.
		Assert.True(Skim(p, () => item.activeInHierarchy && item.renderer.enabled));
		Assert.StartsWith("collection_", item.renderer.material.mainTexture.name);
		WaitFor(p);
		p.Restart();
		// After the restart the counts of all items add up to 1, so exactly one found item was
		// saved.
		Assert.Equal(1, Gamelogic.Instance.collectionItems.Sum(c => c.count));
	}

	[Fact]
	public void AMysteryBoxFromTheFlightOpensAtTheEndAndItsCoinsAreCredited()
	{
		using var p = Veteran();
		p.Run("press btn_start", "wait 1");
		Place(ObjectPool.Instance.MysteryBoxList[0]);
		WaitFor(p, "MysteryBoxGUI");
		// Before the box is opened no description shows. Pressing the icon reveals the coin prize.
		Assert.DoesNotContain("lbl_description", p.Screen());
		p.Run("press btn_base_icon");
		Assert.Contains("lbl_description: +" + GameMode.MYSTERYBOX_COINS, p.Screen());
		p.Run("press btn_ok");
		WaitFor(p);
		int total = Number(p.Screen(), @"lbl_cash: (\d+)");
		p.Restart();
		// The box's coins are added on top of the round's cash. For example, a round total of 120
		// and a box worth 50 give 170 coins on the start screen.
		Assert.Contains("lbl_coins: " + (total + GameMode.MYSTERYBOX_COINS), p.Screen());
	}

	[Fact]
	public void ASecondChanceRelaunchesFromTheSinkOnce()
	{
		using var p = Veteran(me => me.saveData.Mysterybox_SecondChance = 1);
		p.Run("press btn_start");
		p.Until(() => Gamelogic.GameMode.state == GameMode.State.Sink);
		p.Run("wait 3");
		// Three seconds after sinking, the saved second chance has relaunched the frog. It is back
		// in flight with the pause button showing, and the chance has been used up to 0.
		Assert.Equal(GameMode.State.Fly, Gamelogic.GameMode.state);
		Assert.Contains("button btn_pause", p.Screen());
		Assert.Equal(0, Gamelogic.Me.saveData.Mysterybox_SecondChance);
		WaitFor(p);
	}

	[Fact]
	public void TheRoundsCashIsTheSumOfItsFiguresAndBestsAreKeptUnlessBeaten()
	{
		using var p = Veteran(me =>
		{
			me.saveData.Cash = 1000;
			me.saveData.BestDistance = 500;
			me.saveData.BestHeight = 50;
			me.saveData.BestSpeed = 40;
			me.saveData.MostStars = 30;
			PlayerPrefs.SetInt("missionRank", 10);
		});
		p.Run("press btn_start");
		WaitFor(p);
		string results = p.Screen();
		int distance = Number(results, @"Distance: (\d+) m"), speed = Number(results, @"Speed: (\d+)"), stars = Number(results, @"Stars: (\d+)");
		int level = Number(results, @"lbl_level_cash: \+(\d+)");
		Assert.Equal(distance, Number(results, @"lbl_distance_cash: \+(\d+)"));
		Assert.Equal(speed, Number(results, @"lbl_speed_cash: \+(\d+)"));
		Assert.Equal(stars, Number(results, @"lbl_stars_cash: \+(\d+)"));
		int coins = distance + Number(results, @"lbl_height_cash: \+(\d+)") + speed + stars;
		// rank 10: a 10 % bonus
		Assert.Contains("lbl_level: Rank bonus: 10%", results);
		// The rank bonus is 10% of the four figures, rounded half up. For example, with distance
		// 120, height 30, speed 25 and stars 5, the coins come to 180, level is (int)(18 + 0.5) =
		// 18, and lbl_cash must show 198.
		Assert.Equal((int)(coins * 0.1f + .5f), level);
		int total = Number(results, @"lbl_cash: (\d+)");
		Assert.Equal(coins + level, total);
		// The saved bests are still shown, so this round is expected not to beat any of them. The
		// height is shown with one decimal.
		foreach (string best in new[] { "Best: 500 m", "Best: 50.0", "Best: 40", "Best: 30" })
		{
			Assert.Contains(best, results);
		}

		p.Restart();
		var save = Gamelogic.Me.saveData;
		// The saved cash grows by exactly the round's total, and every saved best keeps its old
		// value.
		Assert.Equal(1000 + total, save.Cash);
		Assert.Equal(new[] { 500f, 50f, 40f, 30f }, new[] { save.BestDistance, save.BestHeight, save.BestSpeed, save.MostStars });
	}

	[Fact]
	public void WithLavaResistTheFrogBouncesOffTheLavaAndNoHelpIsShown()
	{
		using var p = Veteran(me =>
		{
			FarFlyer(me);
			me.saveData.SaveUpgrade(Upgrade.Type.LavaResist, 1);
		});
		FlyToTheVolcano(p);
		var lava = Gamelogic.GameMode.GetCurrentTheme().DynamicWater.transform.position.y + Water.Height;
		bool bounced = false;
		for (int i = 0; i < 3000 && Gamelogic.GameMode.state == GameMode.State.Fly; i++)
		{
			p.Host.RunFrames(1);
			// A frame counts as a bounce when the frog is at or below the lava surface and the
			// round is still in flight. The loop stops when the state leaves Fly or after 3000
			// frames.
			bounced |= Frog.transform.position.y <= lava && Gamelogic.GameMode.state == GameMode.State.Fly;
		}
		Assert.True(bounced);
		WaitFor(p);
		// With LavaResist there is no lava help popup, yet the lava is still recorded as reached.
		Assert.DoesNotContain("BuyLavaUpgradeHelp", Play.Popups());
		Assert.True(Gamelogic.Me.saveData.IsLavaReached);
	}
}
