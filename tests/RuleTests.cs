using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the game's play rests on.</summary>
public class RuleTests {

	[Fact]
	public void collisionsNeedTagsAndThePlayer() {
		load();
		game.chanceOfNoObstacle = 1;
		run(1.1f);
		GameObject stray = new GameObject("stray");
		stray.AddComponent(typeof(Collider));
		stray.transform.position = player.transform.position;
		run(.1f);
		Assert.Contains("ERR-Collider without Tags Component", console.ToString());
		Assert.Equal(3, player.hitPoints);
		// An obstacle put on a coin ahead: neither side is the player, so nothing happens.
		MBObstacleCtrl obstacle = (MBObstacleCtrl)Object.Instantiate(game.getObstaclePrefabs()[0]);
		obstacle.setPosition(0, 0, 22);
		run(.1f);
		Assert.NotNull(GameObject.Find("coin"));
		Assert.Equal(3, player.hitPoints);
		// A zombie costs a hit point too.
		hit(game.getZombiePrefabs()[0]);
		Assert.Equal(2, player.hitPoints);
		Assert.Contains("track: PlayerEvent_b001:HitZombie", console.ToString());
		// A coin that the cart and a zombie reach in the same frame: the cart takes it, and the
		// zombie gets no message from the coin taken.
		int errors = console.ToString().Split("Error:").Length;
		GameObject coin = GameObject.Find("coin");
		moveTo(coin.transform.position.z);
		hit(game.getZombiePrefabs()[0]);
		Assert.True(coin == null);
		Assert.Equal(errors, console.ToString().Split("Error:").Length);
	}

	[Fact]
	public void chunksNeedAnIdAndAreParsedOnce() {
		load();
		run(.1f);
		MBChunk chunk = (MBChunk)Object.Instantiate(game.getMapManager().mbChunkCache[0]);
		chunk.chunkId = -1;
		run(.1f);
		Assert.Contains("chunkId is invalid", console.ToString());
		Assert.Null(chunk.chunk);
		Chunk first = Chunk.attainChunk(1, "not parsed again");
		Assert.Same(first, Chunk.attainChunk(1, ""));
		Assert.Throws<System.ArgumentException>(() => Chunk.attainChunk(99, "normal\nwall"));
		// A z whose part is not loaded is logged and reads as normal.
		Assert.Equal(Chunk.UnitStateType.normal, game.getMapManager().getUnitStateAtPlayer(5000).type);
		Assert.Contains("NullReferenceException", console.ToString());
	}

	[Fact]
	public void leanCurveAndVelocityCap() {
		Assert.Equal(0, UTL.pointOfBasicCurve(0, .5f, 35));
		Assert.Equal(35, UTL.pointOfBasicCurve(.25f, .5f, 35), 4);
		Assert.Equal(0, UTL.pointOfBasicCurve(.5f, .5f, 35));
		Vector3 capped = UTL.capv(new Vector3(-20, 3, 12), new Vector3(10, 10, 7));
		Assert.Equal(new Vector3(-10, 3, 7), capped);
		for (int i = 0; i < 50; i++) {
			Assert.InRange(UTL.rand(0, 2), 0, 1);
		}
	}

	[Fact]
	public void checkpointStepsGrow() {
		load();
		run(.1f);
		MBCheckpointMgr checkpoints = game.getCheckpointMgr();
		checkpoints.onBroadcastPlayerZintChanged(150);
		checkpoints.onBroadcastPlayerZintChanged(330);
		Assert.Equal(540, checkpoints.checkpointZ);
		Assert.Equal(3, checkpoints.checkpointNum);
		Assert.Equal(90, checkpoints.checkpointTimeSec);
		// Short of the checkpoint nothing changes.
		checkpoints.onBroadcastPlayerZintChanged(539);
		Assert.Equal(540, checkpoints.checkpointZ);
	}

	[Fact]
	public void noSecondJumpInTheAir() {
		load();
		run(.1f);
		game.getInputService().jumpKeyPressed = true;
		run(.3f);
		game.getInputService().jumpKeyPressed = true;
		run(.1f);
		// A second thrust would have put the upward speed back near 5.
		Assert.True(player.velocity.y < 2);
	}

	[Fact]
	public void lerpRunsUntilDoneOrFinished() {
		load();
		run(.1f);
		Lerp lerp = new Lerp();
		List<int> intervals = new List<int>();
		lerp.lerp(game, .5f, .1f, (interval, total, step) => { intervals.Add(interval); return interval == 2; });
		run(.3f);
		Assert.True(lerp.isInProgress());
		Assert.Empty(intervals);
		run(.6f);
		Assert.Equal(new[] { 0, 1, 2 }, intervals);
		Assert.False(lerp.isInProgress());
		lerp.lerp(game, 0, .1f, (interval, total, step) => { intervals.Add(interval); return false; });
		lerp.finish();
		run(.5f);
		Assert.Equal(new[] { 0, 1, 2, 0 }, intervals);
		Assert.False(lerp.isInProgress());
	}

	[Fact]
	public void editorKeysDriveTheCart() {
		load();
		Application.isEditor = true;
		try {
			Input.axes["Accelerate"] = 1;
			Input.axes["Horizontal"] = -1;
			run(.1f);
			Assert.Equal(9, player.velocity.z);
			Assert.True(game.getInputService().isLeanLeft());
		} finally {
			Application.isEditor = false;
			Input.axes.Clear();
		}
	}
}
