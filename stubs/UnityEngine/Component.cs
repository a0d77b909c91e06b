// Stand-in for Unity's engine (UnityEngine): components, the transform, scripts with their invokes
// and coroutines, and the plain components the game holds (collider, light, camera, GUI elements).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal static readonly List<Component> all = new List<Component>();
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public void BroadcastMessage(string methodName) {
			gameObject.BroadcastMessage(methodName, SendMessageOptions.RequireReceiver);
		}

		/// <summary>The fields copied; the copy is new to the engine.</summary>
		internal virtual Component copy() {
			Component copy = (Component)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}

		internal override void destroy() {
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public sealed class Transform : Component {
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Transform parent {
			get { GameObject parent = gameObject.parent; return parent == null ? null : parent.transform; }
			set { gameObject.setParent(value == null ? null : value.gameObject); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>The facing about y, as the zombie walks it.</summary>
		public Vector3 forward {
			get {
				double yaw = eulerAngles.y * Math.PI / 180;
				return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) {
			Host.timers.Add(new Host.Timer(this, methodName, null, time, -1));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.timers.Add(new Host.Timer(this, methodName, null, time, repeatRate));
		}

		public void CancelInvoke(string methodName) {
			Host.timers.RemoveAll(timer => timer.owner == this && timer.method == methodName);
		}

		/// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Host.Timer timer = new Host.Timer(this, null, routine, 0, -1);
			Host.timers.Add(timer);
			Host.resume(timer);
			return new Coroutine();
		}

		internal override Component copy() {
			MonoBehaviour copy = (MonoBehaviour)base.copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	/// <summary>An axis-aligned box around its object's position.</summary>
	public class Collider : Component {
		public Vector3 size = Vector3.one;
	}

	public class Light : Behaviour {
		public Color color;
	}

	public class Camera : Behaviour {
	}

	public class GUIText : Behaviour {
		public string text;
		public Color color;
	}

	public class GUITexture : Behaviour {
		public Texture texture;
	}

	/// <summary>Missing art: a blank placeholder with a name.</summary>
	public class Texture : Object {
	}

	public class TextAsset : Object {
		public string text;
	}

	public sealed class Coroutine {
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
