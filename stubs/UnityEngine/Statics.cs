// Stand-in for Unity's engine (UnityEngine): time, input, screen, application, preferences, log,
// random numbers, GUI drawing and raycasts. Input and screen values are what the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Host.clock; } }
		public static float realtimeSinceStartup { get { return (float)Host.clock; } }
	}

	public static class Input {
		/// <summary>The device's tilt.</summary>
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseDown;

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}
	}

	public static class Screen {
		/// <summary>0 when unknown, as on some devices.</summary>
		public static float dpi;
		public static int width = 800;
		public static int height = 480;
	}

	public static class Application {
		public static bool isEditor;
		/// <summary>The game is built for Android.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads the level again at the end of the frame, as in Unity.</summary>
		public static void LoadLevel(string name) {
			Host.pendingLevel = name;
		}
	}

	/// <summary>Kept for the process.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key) { int value; ints.TryGetValue(key, out value); return value; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) {
			Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	/// <summary>There is no renderer: what is drawn in a frame is recorded for the host.</summary>
	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) {
			Host.drawn.Add(image);
		}
	}

	public static class Physics {
		/// <summary>The nearest collider box of the scene that the ray enters within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			foreach(Collider collider in Host.live<Collider>()) {
				Vector3 low = collider.transform.position - collider.size * .5f, high = low + collider.size;
				float near = 0, far = distance;
				if(slab(ray.origin.x, ray.direction.x, low.x, high.x, ref near, ref far)
						&& slab(ray.origin.y, ray.direction.y, low.y, high.y, ref near, ref far)
						&& slab(ray.origin.z, ray.direction.z, low.z, high.z, ref near, ref far)) {
					hitInfo.collider = collider;
					distance = near;
				}
			}
			return hitInfo.collider != null;
		}

		static bool slab(float origin, float direction, float low, float high, ref float near, ref float far) {
			if(direction == 0) { return origin >= low && origin <= high; }
			float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
