// Stand-in for Unity's engine (UnityEngine): Object and GameObject, the scene's objects with their
// children and components, Instantiate, Destroy, FindObjectsOfType and Unity's null comparison for
// destroyed objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		public string name;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Copies a GameObject with its children and components into the scene, the copy named
		/// "name(Clone)"; given a component, returns the copy's matching component.
		/// </summary>
		public static Object Instantiate(Object original) {
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			GameObject copy = source.copy(null);
			copy.name += "(Clone)";
			copy.awake();
			return component != null ? copy.components[source.components.IndexOf(component)] : copy;
		}

		/// <summary>The scripts and components of that type on active objects.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			return Host.live<Component>().Where(type.IsInstanceOfType).ToArray();
		}

		public static void Destroy(Object obj) {
			if(obj != null) { obj.destroy(); }
		}

		internal virtual void destroy() { destroyed = true; }
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal readonly List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		internal bool prefab;
		public readonly Transform transform = new Transform();
		public bool activeSelf { get; private set; }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform.gameObject = this;
			all.Add(this);
		}

		/// <summary>Prefabs, kept out of the scene, are never active.</summary>
		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && ((object)parent != null ? parent.activeInHierarchy : !prefab); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			awake();
		}

		public static GameObject Find(string name) {
			return all.Find(go => go.name == name && go.activeInHierarchy);
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			add(component);
			awake();
			return component;
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			Host.broadcast(this, methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			Host.broadcast(this, methodName, parameter, options);
		}

		internal void add(Component component) {
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			Component.all.Add(component);
		}

		internal void setParent(GameObject value) {
			if((object)parent != null) { parent.children.Remove(this); }
			parent = value;
			if(value != null) { value.children.Add(this); }
		}

		/// <summary>Awake for the components not yet awoken, once the object is active.</summary>
		internal void awake() {
			if(!activeInHierarchy) { return; }
			foreach(Component component in components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if(behaviour != null && !behaviour.awoken && activeInHierarchy) {
					behaviour.awoken = true;
					Host.send(behaviour, "Awake", null);
				}
			}
			foreach(GameObject child in children.ToArray()) { child.awake(); }
		}

		internal GameObject copy(GameObject parent) {
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.setParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach(Component component in components) { copy.add(component.copy()); }
			foreach(GameObject child in children) { child.copy(copy); }
			return copy;
		}

		internal override void destroy() {
			destroyed = true;
			all.Remove(this);
			if(parent != null) { parent.children.Remove(this); }
			foreach(Component component in components) { component.destroyed = true; }
			foreach(GameObject child in children.ToArray()) { child.destroy(); }
		}
	}
}
