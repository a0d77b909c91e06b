// Stand-in for Unity's engine (UnityEngine): the host's side, which Unity's player plays. It keeps
// prefabs out of the scene, loads levels, steps frames (Start, Update, invokes and coroutines,
// triggers, OnGUI) on one simulated clock, and sends the host's messages. Nothing in src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static double clock;
		internal static string pendingLevel;
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Texture> drawn = new List<Texture>();
		static readonly Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static HashSet<long> overlaps = new HashSet<long>();
		static bool mousePressed;

		/// <summary>What GUI.DrawTexture drew in the last frame.</summary>
		public static IList<Texture> drawnTextures { get { return drawn.AsReadOnly(); } }

		/// <summary>Keeps the object out of the scene: not updated, not found, never colliding.</summary>
		public static void keepAsPrefab(GameObject prefab) {
			prefab.prefab = true;
		}

		public static void registerLevel(string name, System.Action loader) {
			levels[name] = loader;
		}

		/// <summary>Destroys every object and loads the level through its loader.</summary>
		public static void loadLevel(string name) {
			foreach(GameObject go in GameObject.all.ToArray()) { go.destroy(); }
			Component.all.Clear();
			timers.Clear();
			overlaps.Clear();
			Application.loadedLevelName = name;
			levels[name]();
		}

		/// <summary>Mouse button 0 goes down for the next frame.</summary>
		public static void pressMouse() {
			mousePressed = true;
		}

		public static void click(GameObject target) {
			sendTo(target, "OnMouseDown", null);
		}

		public static void applicationPause(bool paused) {
			foreach(MonoBehaviour behaviour in live<MonoBehaviour>()) {
				send(behaviour, "OnApplicationPause", paused);
			}
		}

		public static void step(float seconds) {
			clock += seconds;
			Time.deltaTime = seconds;
			Input.mouseDown = mousePressed;
			mousePressed = false;
			foreach(MonoBehaviour behaviour in live<MonoBehaviour>()) {
				if(!behaviour.started && isLive(behaviour) && behaviour.enabled) {
					behaviour.started = true;
					send(behaviour, "Start", null);
				}
			}
			call("Update");
			tick();
			trigger();
			drawn.Clear();
			call("OnGUI");
			if(pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				loadLevel(level);
			}
		}

		internal static T[] live<T>() where T : Component {
			Component.all.RemoveAll(component => component.destroyed);
			return Component.all.OfType<T>().Where(isLive).ToArray();
		}

		static bool isLive(Component component) {
			return !component.destroyed && component.gameObject.activeInHierarchy;
		}

		static void call(string message) {
			foreach(MonoBehaviour behaviour in live<MonoBehaviour>()) {
				if(behaviour.started && behaviour.enabled && isLive(behaviour)) { send(behaviour, message, null); }
			}
		}

		/// <summary>Invokes, repeats and coroutines that are due; those of dead objects stop.</summary>
		static void tick() {
			foreach(Timer timer in timers.ToArray()) {
				if(!timers.Contains(timer) || timer.due > clock) { continue; }
				if(!isLive(timer.owner)) {
					timers.Remove(timer);
				} else if(timer.routine != null) {
					resume(timer);
				} else {
					if(timer.repeatRate < 0) { timers.Remove(timer); } else { timer.due += timer.repeatRate; }
					send(timer.owner, timer.method, null);
				}
			}
		}

		internal static void resume(Timer timer) {
			try {
				if(timer.routine.MoveNext()) {
					WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
					timer.due = clock + (wait != null ? wait.seconds : 0);
					return;
				}
			} catch(Exception ex) {
				Debug.LogException(ex);
			}
			timers.Remove(timer);
		}

		/// <summary>
		/// OnTriggerEnter on both objects in the frame two boxes begin to overlap; nothing for a pair
		/// once either object is no longer live by its turn.
		/// </summary>
		static void trigger() {
			Collider[] all = live<Collider>();
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			for(int i = 0; i < all.Length; i++) {
				for(int j = i + 1; j < all.Length; j++) {
					Vector3 distance = all[i].transform.position - all[j].transform.position;
					Vector3 reach = (all[i].size + all[j].size) * .5f;
					if(Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z) {
						long pair = (long)Math.Min(all[i].id, all[j].id) << 32 | (long)Math.Max(all[i].id, all[j].id);
						now.Add(pair);
						if(!overlaps.Contains(pair)) { entered.Add(new Collider[] { all[i], all[j] }); }
					}
				}
			}
			overlaps = now;
			foreach(Collider[] pair in entered) {
				if(!isLive(pair[0]) || !isLive(pair[1])) { continue; }
				sendTo(pair[0].gameObject, "OnTriggerEnter", pair[1]);
				sendTo(pair[1].gameObject, "OnTriggerEnter", pair[0]);
			}
		}

		/// <summary>The message to each script of the object, while the object is live.</summary>
		static void sendTo(GameObject target, string name, object parameter) {
			foreach(MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray()) {
				if(isLive(behaviour)) { send(behaviour, name, parameter); }
			}
		}

		internal static void broadcast(GameObject target, string name, object parameter, SendMessageOptions options) {
			if(!deliver(target, name, parameter) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
			}
		}

		static bool deliver(GameObject target, string name, object parameter) {
			bool received = false;
			foreach(MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray()) {
				received |= !behaviour.destroyed && send(behaviour, name, parameter);
			}
			foreach(GameObject child in target.children.ToArray()) {
				received |= child.activeSelf && deliver(child, name, parameter);
			}
			return received;
		}

		/// <summary>
		/// Calls the method of that name, public or private, on the script's class or a base class;
		/// what it throws is logged and the frame goes on. False when the script has no such method.
		/// </summary>
		internal static bool send(MonoBehaviour target, string name, object parameter) {
			MethodInfo method = find(target.GetType(), name);
			if(method == null) { return false; }
			try {
				method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { parameter } : null);
			} catch(TargetInvocationException ex) {
				Debug.LogException(ex.InnerException);
			}
			return true;
		}

		static MethodInfo find(Type type, string name) {
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if(methods.TryGetValue(key, out found)) { return found; }
			for(Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return methods[key] = found;
		}

		internal sealed class Timer {
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly IEnumerator routine;
			internal readonly float repeatRate;
			internal double due;

			internal Timer(MonoBehaviour owner, string method, IEnumerator routine, float time, float repeatRate) {
				this.owner = owner;
				this.method = method;
				this.routine = routine;
				this.repeatRate = repeatRate;
				due = clock + time;
			}
		}
	}
}
