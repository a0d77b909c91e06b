using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The scene is one world per process, as in Unity.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the program's scene through the engine stand-in and steps it frame by frame.
/// </summary>
static class Play {
	public static StringWriter console;

	public static MBGameGraph game { get { return MBGameGraph.getInstance(); } }
	public static MBPlayerCtrl player { get { return game.getPlayerCtrl(); } }

	public static void load(bool debug = false, bool firstStart = false) {
		PlayerPrefs.SetInt("firstStart", firstStart ? 1 : 0);
		console = new StringWriter();
		Console.SetOut(console);
		GameScene.load(debug);
		// Seeded after UTL.init, so that every run lays out the same map.
		UnityEngine.Random.seed = 7;
	}

	public static void run(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 30); i++) {
			Host.step(1 / 30f);
		}
	}

	public static void tilt(float x, float z) {
		Input.acceleration = new Vector3(x, 0, z);
	}

	public static void moveTo(float z) {
		player.transform.localPosition = new Vector3(0, 0, z);
	}

	/// <summary>A copy of the prefab put on the player, for one frame.</summary>
	public static void hit(MBObstacleCtrl prefab) {
		((MBObstacleCtrl)UnityEngine.Object.Instantiate(prefab)).setPosition(0, 0, (int)Math.Round(player.getZ()));
		run(1 / 30f);
	}

	public static GUIText hud(string name) {
		return (GUIText)GameObject.Find(name).GetComponent(typeof(GUIText));
	}

	public static Color lights() {
		return game.getLightManager().lights[0].color;
	}

	public static bool shows(string textureName) {
		return Host.drawnTextures.Any(t => t.name == textureName);
	}

	public static string button() {
		return ((GUITexture)GameObject.Find("playPause").GetComponent(typeof(GUITexture))).texture.name;
	}
}
