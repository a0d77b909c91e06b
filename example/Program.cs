/*
 * Drives the game from a console: it loads the scene, advances it in fixed steps of one thirtieth
 * of a second through Host.step, and reads one command per line until end of input. A recognised
 * command changes input or scene state and is followed by one status line; anything else prints
 * the usage text instead. status is public because the tests call it to check the same line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: loads the game's scene, runs its frames and takes typed commands, one a line.
/// </summary>
public static class Program {
	const float FRAME = 1 / 30f;
	const string USAGE = "commands: tilt X Z | jump | tap | pause | background | foreground | run SECONDS";

	public static void Main(string[] args) {
		GameScene.load(args.Contains("--debug"));
		Host.step(FRAME);
		status();
		string line;
		// Blank or space-only lines give no words after RemoveEmptyEntries and are skipped without
		// any output.
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (command(words)) {
				status();
			} else {
				Console.WriteLine(USAGE);
			}
		}
	}

	static bool command(string[] words) {
		float x, z;
		switch (words[0]) {
			// A tilt with the wrong word count or an unparsable value fails the when guard and
			// falls through to return false, leaving the acceleration unchanged.
			case "tilt" when words.Length == 3 && number(words[1], out x) && number(words[2], out z):
				Input.acceleration = new Vector3(x, 0, z);
				return true;
			case "jump":
				MBGameGraph.getInstance().getInputService().jumpKeyPressed = true;
				return true;
			case "tap":
				Host.pressMouse();
				return true;
			case "pause":
				Host.click(GameObject.Find("playPause"));
				return true;
			case "background":
			case "foreground":
				Host.applicationPause(words[0] == "background");
				return true;
			case "run" when words.Length == 2 && number(words[1], out x):
				// For example, run 2 gives 60 frames and run 0.01 rounds to 0. A negative time
				// steps nothing but still counts as a valid command.
				int frames = (int)Math.Round(x / FRAME);
				for (int i = 1; i <= frames; i++) {
					Host.step(FRAME);
					// Main prints a line after the command returns, so the last frame is skipped
					// here; run 2 prints at frame 30 and once more at the end.
					if (i % 30 == 0 && i < frames) {
						status();
					}
				}
				return true;
		}
		return false;
	}

	/// <summary>
	/// The invariant culture makes the dot the decimal separator on every locale.
	/// </summary>
	static bool number(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// The time, what the screen shows, the player with its lean, the nearest obstacle and zombie
	/// ahead, the lights, and running or paused.
	/// </summary>
	public static void status() {
		MBGameGraph game = MBGameGraph.getInstance();
		MBPlayerCtrl player = game.getPlayerCtrl();
		string hud = string.Join(", ", game.getGuiTexts().Where(t => t.enabled && t.color.a > 0).Select(t => t.name + " " + t.text));
		string modal = string.Join(" ", Host.drawnTextures.Select(t => t.name));
		GUITexture button = (GUITexture)GameObject.Find("playPause").GetComponent(typeof(GUITexture));
		Color light = game.getLightManager().lights[0].color;
		// Zombies are among these, since MBZombieCtrl converts to MBObstacleCtrl, so the obstacle
		// column takes the nearest one that is not a zombie.
		MBObstacleCtrl[] ahead = UnityEngine.Object.FindObjectsOfType(typeof(MBObstacleCtrl)).Cast<MBObstacleCtrl>()
			.Where(o => o.transform.position.z >= player.getZ()).OrderBy(o => o.transform.position.z).ToArray();
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
			"t={0:F1}s | {1} | modal: {2} | button: {3} | z={4:F1} y={5:F2} hp={6} lean {7}/{8} | ahead: obstacle {9}, zombie {10} | lights {11:F1} {12:F1} {13:F1} | {14}",
			Time.time, hud, modal.Length > 0 ? modal : "none", button.texture.name, player.getZ(), player.getY(), player.hitPoints,
			(int)Math.Round(player.mLeanLeftAnchor.transform.eulerAngles.z), (int)Math.Round(player.mLeanRightAnchor.transform.eulerAngles.z),
			place(ahead.FirstOrDefault(o => !(o is MBZombieCtrl))), place(ahead.OfType<MBZombieCtrl>().FirstOrDefault()),
			light.r, light.g, light.b, MBGameGraph.isRunning() ? "running" : "paused"));
	}

	/// <summary>The object's x and z, or none; an x that rounds to zero shows 0.0, not -0.0.</summary>
	static string place(MBObstacleCtrl found) {
		// Adding 0.0 turns a rounded -0.0 into +0.0 under IEEE addition.
		return found == null ? "none" : string.Format(CultureInfo.InvariantCulture, "{0:F1}/{1:F1}",
			Math.Round(found.transform.position.x, 1) + 0.0, found.transform.position.z);
	}
}
