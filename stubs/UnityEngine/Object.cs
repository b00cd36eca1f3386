// Stand-in for the Unity engine (UnityEngine): objects, components and the hierarchy, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public static Object Instantiate(Object original) {
			return Host.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object clone = Host.Clone(original, position);
			GameObject g = clone as GameObject ?? ((Component)clone).gameObject;
			g.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object o) {
			Host.Destroy(o);
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			g.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			Host.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value) {
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (isAsset || Host.building) return;
			if (!was && activeInHierarchy) Host.Activate(this);
			else if (was && !activeInHierarchy) Host.Deactivate(this);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return null;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class {
			List<T> found = new List<T>();
			foreach (GameObject g in Host.Subtree(this)) {
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is T t) found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string typeName) {
			foreach (Type t in typeof(GameObject).Assembly.GetTypes()) {
				if (t.Name == typeName && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			}
			throw new ArgumentException("No component type " + typeName);
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset && !Host.building && activeInHierarchy && c is MonoBehaviour mb) Host.Wake(mb);
			return c;
		}

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName) {
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A message that no script receives passes silently here, where Unity's default options
		/// log an error for it.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) Host.Invoke(c, methodName, value);
			}
		}

		/// <summary>
		/// Matches the whole name only, where Unity's GameObject.Find also takes a hierarchy path
		/// with slashes.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject g in Host.objects) {
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public GUITexture guiTexture { get { return owner.guiTexture; } }

		public T GetComponent<T>() where T : class {
			return owner.GetComponent<T>();
		}

		public void SendMessage(string methodName) {
			owner.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value) {
			owner.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (value == enabledValue) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && mb.awoken && owner.activeInHierarchy && !Host.building) {
					Host.Message(mb, value ? "OnEnable" : "OnDisable");
					mb.enabledCalled = value;
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool enabledCalled;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public sealed class Transform : Component {
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// Adds parent positions only, ignoring parent rotation and scale, which Unity applies to
		/// the world position.
		/// </summary>
		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
			set { localPosition = parentValue == null ? value : value - parentValue.position; }
		}

		public Transform parent {
			get { return parentValue; }
			set {
				Vector3 world = position;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.name == part) { next = c; break; }
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// Adds straight to localPosition and ignores the object's rotation, which Unity's
		/// Translate applies by default.
		/// </summary>
		public void Translate(Vector3 translation) {
			localPosition += translation;
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		double resumeAt;
		Coroutine waitingFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready {
			get { return !finished && Host.now >= resumeAt && (waitingFor == null || waitingFor.finished); }
		}

		internal void Step() {
			waitingFor = null;
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) {
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				resumeAt = Host.now + Host.frame / 2;
				if (y is WaitForSeconds w) resumeAt = Host.now + w.seconds - Host.frame / 2;
				if (y is Coroutine other) waitingFor = other;
				return;
			}
			finished = true;
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
