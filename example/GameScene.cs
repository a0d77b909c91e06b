/*
 * Builds the game's scene in code. load sets the starting tilt, registers build as the loader of
 * level "Game" and loads it, so every later load of that level reruns build with the same debug
 * flag. build puts every scene object under one root: HUD texts, player, play/pause button and
 * lights. It then makes obstacle, zombie and chunk prefabs outside the scene and wires them all
 * into MBGameGraph and the managers. The helpers create named children and components, and read
 * level text from the Levels folder beside the program.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's scene, built in code as Unity would load it with its inspector values, and
/// registered as the level "Game" so that a restart builds it afresh.
/// </summary>
public static class GameScene {
	public const string LEVEL = "Game";
	/// <summary>The chunk that holds a star beside its coins.</summary>
	const int STAR_CHUNK = 1;

	public static void load(bool debug) {
		// The device starts held at normal speed; a level load leaves the tilt as it is.
		Input.acceleration = new Vector3(0, 0, -.4f);
		Host.registerLevel(LEVEL, () => build(debug));
		// Host.loadLevel destroys every object and clears timers and overlaps before calling
		// build, so a restart starts from nothing.
		Host.loadLevel(LEVEL);
	}

	static void build(bool debug) {
		GameObject root = new GameObject("__ROOT__");
		// While the root is inactive, each AddComponent below finds it not active in the hierarchy
		// and wakes nothing.
		root.SetActive(false);

		// The HUD first: MBCheckpointMgr broadcasts checkpoint 1 from its Start, and MBFlashyText
		// must have started by then.
		GUIText[] texts = {
			hud<MBDistanceCounterText>("distance", root), hud<MBChkDistText>("checkpointDistance", root),
			hud<MBChkTimeText>("checkpointTime", root), hud<MBCoinText>("coins", root),
			hud<MBHitPointText>("hitPoints", root), hud<MBFPSText>("fps", root),
			hud<MBDebugText>("debug", root), hud<MBFlashyText>("flashy", root)
		};

		GameObject player = child("player", root);
		MBPlayerCtrl playerCtrl = add<MBPlayerCtrl>(player);
		playerCtrl.velocity.z = playerCtrl.velocityNorm;
		playerCtrl.maxVelocity = new Vector3(10, 10, 10);
		playerCtrl.gravity = playerCtrl.gravityNorm;
		playerCtrl.jumpThrust = playerCtrl.jumpNorm;
		playerCtrl.mLeanLeftAnchor = child("leanLeft", player);
		playerCtrl.mLeanRightAnchor = child("leanRight", player);
		GameObject body = child("body", player);
		add<Collider>(body);
		add<Tags>(body).collideType = MBCollisionHandler.TAG_playerBody;

		GameObject button = child("playPause", root);
		MBPlayPauseCtrl playPause = add<MBPlayPauseCtrl>(button);
		// The chained assignment shows "pause" at once and keeps the same texture as
		// defaultTexture, matching the button's starting default state.
		playPause.defaultTexture = add<GUITexture>(button).texture = texture("pause");
		playPause.flippedTexture = texture("play");

		Light[] lights = { light("light0", root), light("light1", root) };

		GameObject obstacle = prefab("obstacle", MBCollisionHandler.TAG_obstacle);
		GameObject zombie = prefab("zombie", MBCollisionHandler.TAG_enemy);
		int chunkCount = 0;
		// Counts files from chunk0.txt up to the first gap: with chunk0, chunk1, chunk2 and
		// chunk4, chunkCount is 3. With no chunk0.txt the cache is empty.
		while (File.Exists(levelFile("chunk" + chunkCount + ".txt"))) {
			chunkCount++;
		}
		MBChunk[] chunks = new MBChunk[chunkCount];
		for (int id = 0; id < chunkCount; id++) {
			GameObject chunk = new GameObject("chunk" + id);
			// Set before any component is added; its pickups, as children of a prefab, are
			// inactive too.
			Host.keepAsPrefab(chunk);
			chunks[id] = add<MBChunk>(chunk);
			chunks[id].chunkId = id;
			chunks[id].chunkDef = text("chunk" + id + ".txt");
			// With CHUNK_DEPTH 10 this places pickups at z 2, 4, 6 and 8. Chunk 1 gets three coins
			// and its star at z 8; every other chunk gets four coins.
			for (int z = 2; z < Chunk.CHUNK_DEPTH; z += 2) {
				bool star = id == STAR_CHUNK && z == 8;
				GameObject pickUp = child(star ? "star" : "coin", chunk);
				tagged(pickUp, star ? MBCollisionHandler.TAG_powerUpStar : MBCollisionHandler.TAG_powerUpCoin);
				pickUp.transform.localPosition = new Vector3(0, 0, z);
				if (!star) {
					add<MBCoinCtrl>(pickUp);
				}
			}
		}

		MBGameGraph game = add<MBGameGraph>(root);
		game.player = player;
		// GameObject.copy does not carry the prefab flag, so copies made by Instantiate join the
		// scene and awake there.
		game.zombiePrefabs = new MBZombieCtrl[] { add<MBZombieCtrl>(zombie) };
		game.obstaclesPrefabs = new MBObstacleCtrl[] { add<MBObstacleCtrl>(obstacle) };
		game.chanceOfNoObstacle = .5f;
		game.guiTexts = texts;
		// This third light is not in lights, so MBLightManager does not get it.
		game.previewLight = light("previewLight", root);
		game.debug = debug;
		add<MBInputService>(root);
		MBMapManager mapManager = add<MBMapManager>(root);
		// File.ReadAllText throws if level0.txt is missing, which ends build with the root still
		// inactive.
		mapManager.levels = new TextAsset[] { text("level0.txt") };
		mapManager.mbChunkCache = chunks;
		MBModalsMgr modals = add<MBModalsMgr>(root);
		modals.onInstructionPageTexture = texture("instructions");
		modals.onDeathTexture = texture("death");
		add<MBCollisionHandler>(root);
		add<MBLightManager>(root).lights = lights;
		add<MBCheckpointMgr>(root);
		add<MBObstacleMgr>(root);
		add<Tracker>(root);
		// Activated last, so that every Awake sees the whole scene.
		root.SetActive(true);
	}

	static T add<T>(GameObject go) where T : Component {
		return (T)go.AddComponent(typeof(T));
	}

	static GameObject child(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GUIText hud<T>(string name, GameObject root) where T : Component {
		GameObject go = child(name, root);
		GUIText text = add<GUIText>(go);
		// Opaque white.
		text.color = new Color(1, 1, 1, 1);
		add<T>(go);
		return text;
	}

	static Light light(string name, GameObject root) {
		Light light = add<Light>(child(name, root));
		light.color = new Color(1, 1, 1, 1);
		return light;
	}

	static void tagged(GameObject go, string collideType) {
		add<Collider>(go);
		add<Tags>(go).collideType = collideType;
	}

	/// <summary>Kept out of the scene before any component is added, so that none awakes.</summary>
	static GameObject prefab(string name, string collideType) {
		GameObject go = new GameObject(name);
		Host.keepAsPrefab(go);
		tagged(go, collideType);
		return go;
	}

	static string levelFile(string name) {
		return Path.Combine(AppContext.BaseDirectory, "Levels", name);
	}

	static TextAsset text(string file) {
		return new TextAsset { name = file, text = File.ReadAllText(levelFile(file)) };
	}

	static Texture texture(string name) {
		// Only a name; no image is loaded.
		return new Texture { name = name };
	}
}
