/*
 * Sends gameplay analytics as GA design events, each keyed as category_version:name. Static
 * counters of game starts and ends build up over the app's life. On pause, the counters are sent
 * together with the time since the last resume and the average time per ended game, and the GA
 * queue is then forced to submit. Awake stores the instance in a static field, which trackGameEnd
 * uses to read the player's distance, so Awake must run before any game end is tracked.
 */
using UnityEngine;

public class Tracker : BaseMonoBehaviour {
	private const string ver = "b001";
	/// <summary>
	/// These counters are never reset, so each pause reports totals since launch.
	/// </summary>
	private static int gameEnds;
	private static int gameStarts;
	/// <summary>
	/// This stays 0 until the first resume, so the first session is measured from startup.
	/// </summary>
	private float unPauseTime;

	private static Tracker self = null;

	void Awake() {
		self = this;
	}

	void OnApplicationPause(bool paused) {
		SLog.d("OnApplicationPause {0}", paused);
		if (!paused) {
			unPauseTime = Time.realtimeSinceStartup;
		} else {
			float sessionElapsed = Time.realtimeSinceStartup - unPauseTime;
			trackGameEvent(key("SessionStats", "GameStarts"), gameStarts);
			trackGameEvent(key("SessionStats", "GameEnds"), gameEnds);
			trackGameEvent(key("SessionStats", "SessionTime"), sessionElapsed);
			// When no game has ended, the divisor is 1: 120 s with 0 ends gives 120, and 120 s
			// with 4 ends gives 30.
			trackGameEvent(key("SessionStats", "AverageLifespan"), sessionElapsed / (gameEnds == 0 ? 1 : gameEnds));

			GA_Queue.ForceSubmit();
		}
	}

	public static void trackGameEnd() {
		gameEnds++;
		float distance = self.getGraph().getPlayerCtrl().getZ();
		trackGameEvent(key("PlayerStats", "GameEnd"));
		trackGameEvent(key("PlayerStats", "Distance"), distance);

		GA_Queue.ForceSubmit();
	}

	public static void trackGameStart() {
		gameStarts++;
		trackGameEvent(key("PlayerStats", "GameStart"));
	}

	public static void trackPlayerHitObstacle() {
		trackGameEvent(key("PlayerEvent", "HitObstacle"));
	}

	public static void trackPlayerHitZombie() {
		trackGameEvent(key("PlayerEvent", "HitZombie"));
	}

	public static void trackPlayerGotCoin() {
		trackGameEvent(key("PlayerEvent", "GotCoin"));
	}

	public static void trackPlayerGotStar() {
		trackGameEvent(key("PlayerEvent", "GotStar"));
	}

	private static void trackGameEvent(string metric) {
		GA.API.Design.NewEvent(metric);
		SLog.d("track: {0}", metric);
	}

	private static void trackGameEvent(string metric, float val) {
		GA.API.Design.NewEvent(metric, val);
		SLog.d("track: {0}, {1:N3}", metric, val);
	}

	private static string key(string cat, string sub) {
		// For example, key("PlayerStats", "GameStart") yields "PlayerStats_b001:GameStart".
		return cat + "_" + ver + ":" + sub;
	}
}
