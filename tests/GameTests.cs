/*
 * Plays the game through its scene with xUnit facts, most starting from load, optionally in debug
 * or first-start mode, and driving it with the helpers imported from Play, such as tilt, run,
 * moveTo and hit. Assertions read the game graph, the player, the HUD texts, the lights and the
 * console text. The expected values are exact speeds, positions and timings, so changes to the
 * game's tuning show up here. The ads fact alone loads no scene.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds;
using GoogleMobileAds.Android;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>What the game does, each played once through its scene.</summary>
public class GameTests {
	static readonly Color WHITE = new Color(1, 1, 1, 1);

	class PartRecorder : MapEventDelegate {
		public List<MBMapManager.MapPart> loaded = new List<MBMapManager.MapPart>();
		public override void onMapPartLoaded(int mapPart, MBMapManager.MapPart part) { loaded.Add(part); }
	}

	[Fact]
	public void startLoadsTheMapAndShowsTheHud() {
		load();
		PartRecorder parts = new PartRecorder();
		game.getMapManager().addMapEventDelegate(parts);
		run(.2f);
		// Eleven parts, numbered 0 to 10 in order, are expected within 0.2 s. Each part's first
		// chunk sits at the part's start z and is a clone, as its (Clone) suffix shows.
		Assert.Equal(Enumerable.Range(0, 11), parts.loaded.Select(p => p.getPartNum()));
		Assert.All(parts.loaded, p => Assert.Equal(p.getStartZ(), p.getChunkAt(0).transform.position.z));
		Assert.All(parts.loaded, p => Assert.EndsWith("(Clone)", p.getChunkAt(0).gameObject.name));
		Assert.Equal("3", hud("hitPoints").text);
		Assert.Equal("Checkpoint 1", hud("flashy").text);
		Assert.Contains("track: PlayerStats_b001:GameStart", console.ToString());
	}

	[Fact]
	public void tiltSetsTheSpeed() {
		load();
		// The z tilts map to speeds: -0.7 gives 9, -0.1 gives 5 and -0.4 gives 7.
		tilt(0, -.7f);
		run(.1f);
		Assert.Equal(9, player.velocity.z);
		tilt(0, -.1f);
		run(.1f);
		Assert.Equal(5, player.velocity.z);
		tilt(0, -.4f);
		run(.1f);
		Assert.Equal(7, player.velocity.z);
		Assert.Equal((int)player.getZ() + " m", hud("distance").text);
	}

	[Fact]
	public void tiltLeansTheCartAndBack() {
		load();
		Transform left = player.mLeanLeftAnchor.transform, right = player.mLeanRightAnchor.transform;
		// A tilt of -0.5 turns only the left anchor past 30 degrees, and +0.5 turns only the right
		// anchor past -30. A level tilt returns each to 0 within three decimals.
		tilt(-.5f, -.4f);
		run(.4f);
		Assert.True(left.eulerAngles.z > 30);
		tilt(0, -.4f);
		run(.5f);
		Assert.Equal(0, left.eulerAngles.z, 3);
		tilt(.5f, -.4f);
		run(.4f);
		Assert.True(right.eulerAngles.z < -30);
		Assert.Equal(0, left.eulerAngles.z, 3);
		tilt(0, -.4f);
		run(.5f);
		Assert.Equal(0, right.eulerAngles.z, 3);
	}

	[Fact]
	public void jumpLiftsTheCartAndLandsIt() {
		load();
		run(.1f);
		game.getInputService().jumpKeyPressed = true;
		run(.3f);
		// 0.3 s after the jump flag the cart is above 0.5, and 1.5 s later it is exactly back on
		// 0.
		Assert.True(player.getY() > .5f);
		run(1.5f);
		Assert.Equal(0, player.getY());
	}

	[Fact]
	public void obstaclesAndZombiesArePlacedPooledAndWalk() {
		load();
		game.chanceOfNoObstacle = 0;
		game.invincible = true;
		run(.2f);
		// Part 0 is loaded before MBObstacleMgr registers, so the first obstacle is part 1's.
		GameObject obstacle = GameObject.Find("obstacle(Clone)");
		// With chanceOfNoObstacle at 0, part 1's obstacle lies at z 15, and the first zombie lies
		// between 50 and 110.
		Assert.Equal(15, obstacle.transform.position.z);
		MBZombieCtrl zombie = (MBZombieCtrl)GameObject.Find("zombie(Clone)").GetComponent(typeof(MBZombieCtrl));
		Assert.InRange(zombie.transform.position.z, 50, 110);
		float x0 = zombie.transform.position.x;
		run(1);
		float out1 = zombie.transform.position.x - x0;
		// Over one second the zombie moves sideways by its walkSpeed, to one decimal. 2.5 s later
		// a negative product of the two displacements shows it has turned.
		Assert.Equal(zombie.walkSpeed, System.Math.Abs(out1), 1);
		run(2.5f);
		float x1 = zombie.transform.position.x;
		run(1);
		Assert.True((zombie.transform.position.x - x1) * out1 < 0, "the zombie turned back");
		// Part 1 is unloaded once the player is in part 2, and its obstacle goes to part 12.
		run(-player.getZ() / player.velocityNorm + 3.1f);
		// The run just before subtracts the seconds already travelled, z / velocityNorm, so the
		// player ends near z = 3.1 × velocityNorm. By then the obstacle has moved 110 further,
		// from 15 to 125, and is active.
		Assert.True(obstacle.activeSelf);
		Assert.Equal(125, obstacle.transform.position.z);
		// Its part is unloaded and the zombie goes to one of the parts loaded after that.
		int zombiePart = (int)zombie.transform.position.z / MBMapManager.MAP_PART_LENGTH;
		int loadedTo = (int)player.getZ() / MBMapManager.MAP_PART_LENGTH + 10;
		moveTo((zombiePart + 1) * MBMapManager.MAP_PART_LENGTH + .5f);
		run(.6f);
		Assert.True(zombie.gameObject.activeSelf);
		Assert.True(zombie.transform.position.z >= (loadedTo + 1) * MBMapManager.MAP_PART_LENGTH, "reused in a new part");
	}

	[Fact]
	public void hitsCostHitPointsUntilDeath() {
		load();
		game.chanceOfNoObstacle = 1;
		MBObstacleCtrl obstacle = game.getObstaclePrefabs()[0];
		run(1.1f);
		// Hit points go from 3 to 2, and the immediate second hit costs nothing. The lights turn
		// red and are white again 0.5 s later.
		hit(obstacle);
		Assert.Equal(2, player.hitPoints);
		Assert.Equal(Color.red, lights());
		hit(obstacle);
		Assert.Equal(2, player.hitPoints);
		run(.5f);
		Assert.Equal(WHITE, lights());
		run(.6f);
		hit(obstacle);
		run(1.1f);
		hit(obstacle);
		// The later two hits, 0.6 s and then 1.1 s apart, take the count from 2 through 1 to 0. At
		// 0 the HUD shows :( and the game stops; a second later death shows with red lights.
		Assert.Equal(0, player.hitPoints);
		Assert.Equal(":(", hud("hitPoints").text);
		Assert.False(MBGameGraph.isRunning());
		run(1);
		Assert.Equal(Color.red, lights());
		Assert.True(shows("death"));
		Assert.Contains("track: PlayerStats_b001:GameEnd", console.ToString());
	}

	[Fact]
	public void coinsCountAndBuyAHitPoint() {
		load();
		game.chanceOfNoObstacle = 1;
		player.powerUpCoinsThresh = 5;
		run(1.3f);
		// With powerUpCoinsThresh at 5, four coins are shown after 1.3 s. The fifth coin resets
		// the shown count to 0 and raises hit points from 3 to 4, while totalCoins keeps all 5.
		Assert.Equal("4", hud("coins").text);
		Assert.Equal(3, player.hitPoints);
		run(.5f);
		Assert.Equal("0", hud("coins").text);
		Assert.Equal(4, player.hitPoints);
		Assert.Equal(5, player.totalCoins);
	}

	[Fact]
	public void starMakesTheCartInvincible() {
		load();
		game.chanceOfNoObstacle = 1;
		tilt(0, -.1f);
		run(.1f);
		moveTo(56);
		List<Color> flashes = new List<Color>();
		for (int i = 0; i < 30; i++) {
			run(1 / 30f);
			flashes.Add(lights());
		}
		Assert.True(MBGameGraph.isInvincible());
		Assert.Equal(9, player.velocity.z);
		Assert.Equal("Invincible!", hud("flashy").text);
		Assert.Contains(flashes, c => !c.Equals(WHITE));
		run(2);
		Host.click(GameObject.Find("playPause"));
		run(20);
		Host.click(GameObject.Find("playPause"));
		// A second pause counts neither pause against the star.
		run(2);
		Host.click(GameObject.Find("playPause"));
		run(20);
		Host.click(GameObject.Find("playPause"));
		run(4.5f);
		// Not counting the two 20 s pauses, the star has run 1 + 2 + 2 + 4.5 = 9.5 s here. It has
		// ended by 10.5 s, which restores speed 5 from the -0.1 tilt and white lights.
		Assert.True(MBGameGraph.isInvincible());
		run(1);
		Assert.False(MBGameGraph.isInvincible());
		Assert.Equal(5, player.velocity.z);
		Assert.Equal(WHITE, lights());
		game.getCheckpointMgr().onCheckpointSuccess();
		player.onHitPowerUpStar(null, null);
		run(.1f);
		// When a checkpoint success and a star hit come together, the flashy text shows the
		// checkpoint, not Invincible!.
		Assert.Equal("Checkpoint 2", hud("flashy").text);
	}

	[Fact]
	public void checkpointsAddTimeOrKill() {
		load();
		game.invincible = true;
		MBCheckpointMgr checkpoints = game.getCheckpointMgr();
		moveTo(100);
		tilt(0, -.7f);
		run(6);
		// Running from z 100 at speed 9 for 6 s sets checkpointZ to 330 with more than 30 s on it.
		// Cutting the time to 1 s then kills the player even though invincible is set.
		Assert.Equal(330, checkpoints.checkpointZ);
		Assert.True(checkpoints.checkpointTimeSec > 30);
		Assert.Equal("Checkpoint 2", hud("flashy").text);
		checkpoints.checkpointTimeSec = 1;
		run(1.1f);
		Assert.True(player.isDead());
		Assert.False(MBGameGraph.isRunning());
	}

	[Fact]
	public void pauseButtonPausesAndResumes() {
		load();
		GameObject button = GameObject.Find("playPause");
		run(.5f);
		Host.click(button);
		float z = player.getZ(), time = game.getCheckpointMgr().checkpointTimeSec;
		run(3);
		// While paused, 3 s change neither z nor the checkpoint timer, and the button texture
		// reads play. After doKillPlayer, a click no longer resumes.
		Assert.Equal(z, player.getZ());
		Assert.Equal(time, game.getCheckpointMgr().checkpointTimeSec);
		Assert.Equal("play", Play.button());
		Host.click(button);
		run(.5f);
		Assert.True(player.getZ() > z);
		Assert.Equal("pause", Play.button());
		player.doKillPlayer();
		Host.click(button);
		Assert.False(MBGameGraph.isRunning());
		Assert.Equal("play", Play.button());
	}

	[Fact]
	public void instructionsShowOnTheFirstStartOnly() {
		load(firstStart: true);
		run(.1f);
		Assert.True(shows("instructions"));
		Host.pressMouse();
		run(.1f);
		Assert.False(shows("instructions"));
		game.doGameRestart();
		run(.1f);
		Assert.False(shows("instructions"));
	}

	[Fact]
	public void tapOnDeathRestarts() {
		load();
		tilt(0, -.8f);
		run(2);
		MBGameGraph before = game;
		player.doKillPlayer();
		run(.1f);
		Host.pressMouse();
		run(.1f);
		// The tap replaces the game graph with a new instance, resetting hit points and distance,
		// while Input.acceleration keeps the -0.8 tilt.
		Assert.NotSame(before, game);
		Assert.True(MBGameGraph.isRunning());
		Assert.Equal("3", hud("hitPoints").text);
		Assert.Equal("0 m", hud("distance").text);
		// The device is still held fast.
		Assert.Equal(9, player.velocity.z);
	}

	[Fact]
	public void statusShowsTheLeanAndWhatIsAhead() {
		load();
		game.chanceOfNoObstacle = 0;
		tilt(-.5f, -.4f);
		run(.4f);
		Program.status();
		tilt(0, -.4f);
		run(2.5f);
		Program.status();
		string[] lines = console.ToString().Split('\n').Where(l => l.StartsWith("t=")).ToArray();
		// A tilt of -0.5 for 0.4 s leans the left anchor 35 degrees, and the obstacle prints as
		// x/z, 0.0/15.0.
		Assert.Contains("hp=3 lean 35/0 | ahead: obstacle 0.0/15.0, zombie ", lines[0]);
		// The obstacle at 15 is behind the cart now.
		Assert.Contains("lean 0/0 | ahead: obstacle 0.0/25.0, zombie ", lines[1]);
		string[] zombies = lines.Select(l => l.Split("zombie ")[1].Split(' ')[0]).ToArray();
		// Across the two lines the zombie's x changes and its z stays the same, since the zombie
		// walks sideways.
		Assert.NotEqual(zombies[0], zombies[1]);
		Assert.Equal(zombies[0].Split('/')[1], zombies[1].Split('/')[1]);
	}

	[Fact]
	public void backgroundSubmitsSessionStats() {
		load();
		run(1);
		Host.applicationPause(true);
		foreach (string stat in new[] { "GameStarts", "GameEnds", "SessionTime", "AverageLifespan" }) {
			Assert.Contains("GA submit: SessionStats_b001:" + stat, console.ToString());
		}
	}

	[Fact]
	public void debugHudShowsOnlyInDebug() {
		load(debug: true);
		run(.5f);
		Assert.EndsWith(" fps", hud("fps").text);
		Assert.Equal("Neutral", hud("debug").text);
		Assert.True(hud("fps").enabled && hud("debug").enabled);
		load();
		run(.5f);
		// The debug texts are disabled again after a plain load, so debug mode does not carry
		// across loads.
		Assert.False(hud("fps").enabled || hud("debug").enabled);
	}

	[Fact]
	public void fontScaleFollowsTheDpi() {
		load();
		Screen.dpi = 320;
		Assert.Equal(2, game.getScaleByDpi());
		Screen.dpi = 0;
		Assert.Equal(1, game.getScaleByDpi());
	}

	class Listener : IAdListener {
		public List<string> failures = new List<string>();
		public void FireAdLoaded() { }
		public void FireAdFailedToLoad(string message) { failures.Add(message); }
		public void FireAdOpened() { }
		public void FireAdClosing() { }
		public void FireAdClosed() { }
		public void FireAdLeftApplication() { }
	}

	[Fact]
	public void adsReportNoAdLoaded() {
		Listener listener = new Listener();
		IGoogleMobileAdsBannerClient banner = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(listener);
		IGoogleMobileAdsInterstitialClient interstitial = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(listener);
		Assert.IsType<AndroidBannerClient>(banner);
		Assert.IsType<AndroidInterstitialClient>(interstitial);
		banner.LoadAd(new AdRequest());
		interstitial.LoadAd(new AdRequest());
		Assert.False(interstitial.IsLoaded());
		// Both clients are the Android ones. Each load reports one failure, two in all, and the
		// interstitial stays unloaded.
		Assert.Equal(2, listener.failures.Count);
	}

	[Fact]
	public void unitStateIsReadFromTheChunkDefinition() {
		load();
		run(.1f);
		// z 54 lies in a log unit of the chunk definition and z 56 in a normal one.
		Assert.Equal(Chunk.UnitStateType.log, game.getMapManager().getUnitStateAtPlayer(54).type);
		Assert.Equal(Chunk.UnitStateType.normal, game.getMapManager().getUnitStateAtPlayer(56).type);
	}
}
