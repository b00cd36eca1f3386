// Stand-in for the Unity engine (UnityEngine): the player loop that the program's start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal const double frame = 1.0 / 60.0;
		internal static double now;
		internal static bool building;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static string pendingLevel;
		internal static bool quitRequested;
		internal static bool quitPending;

		public static bool Quitting { get { return quitRequested; } }

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static void RegisterAsset(string name, Object asset) {
			assets[name] = asset;
		}

		/// <summary>Builds assets as a scene is built: nothing in them wakes.</summary>
		public static void BuildAssets(Action build) {
			building = true;
			build();
			building = false;
		}

		/// <summary>Takes a built object out of the running scene: it stays an asset to clone.</summary>
		public static GameObject Prefab(GameObject root) {
			foreach (GameObject g in Subtree(root)) {
				g.isAsset = true;
				objects.Remove(g);
			}
			return root;
		}

		public static void LoadLevel(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject g in objects.ToArray()) {
				if (!g.keepOnLoad && !g.destroyed && g.transform.parent == null) DestroyNow(g);
			}
			Console.WriteLine("level " + name);
			building = true;
			int first = objects.Count;
			scenes[name]();
			building = false;
			foreach (GameObject g in objects.Skip(first).ToArray()) {
				if (g.transform.parent == null && g.activeInHierarchy) Activate(g);
			}
		}

		internal static void RequestLevel(string name) {
			pendingLevel = name;
		}

		/// <summary>
		/// Time moves only in whole frames of 1/60 s, so Wait(0.5) runs 30 frames and Wait(0.005)
		/// rounds to none.
		/// </summary>
		public static void Wait(float seconds) {
			int frames = (int)Math.Round(seconds / frame);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		public static void Tap(float x, float y) {
			Input.mouseDown = true;
			Input.mousePosition = new Vector3(x, y, 0f);
			Frame();
		}

		public static void Key(KeyCode key) {
			Input.held.Add(key);
			Frame();
		}

		public static void Type(string text) {
			TouchScreenKeyboard.Finish(text);
			Frame();
		}

		/// <summary>What a button of the scene does: the message to its target object.</summary>
		public static bool Send(string objectName, string message, string arg) {
			GameObject g = GameObject.Find(objectName);
			if (g == null) return false;
			if (!g.components.Any(c => c is MonoBehaviour && Methods(c.GetType(), message).Length > 0)) Console.WriteLine("error SendMessage " + message + " has no receiver!");
			g.SendMessage(message, arg);
			Frame();
			return true;
		}

		/// <summary>The app closes: every live script gets OnApplicationQuit once.</summary>
		public static void Quit() {
			if (quitRequested) return;
			quitRequested = true;
			foreach (MonoBehaviour mb in Behaviours()) Message(mb, "OnApplicationQuit");
			Console.WriteLine("quit");
		}

		/// <summary>The screen rectangle of the named object's GUITexture, for a tap on it.</summary>
		public static Rect? ScreenRectOf(string objectName) {
			GameObject g = GameObject.Find(objectName);
			if (g == null || g.guiTexture == null) return null;
			return g.guiTexture.ScreenRect();
		}

		/// <summary>
		/// Unlike Unity's player loop, one call is exactly one frame of 1/60 s with no FixedUpdate
		/// or LateUpdate. Triggers are checked before Start and Update, and coroutines resume after
		/// Update.
		/// </summary>
		public static void Frame() {
			Physics();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.started && mb.awoken && mb.enabled && Live(mb)) {
					mb.started = true;
					object r = Message(mb, "Start");
					if (r is IEnumerator routine) mb.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started && mb.enabled && Live(mb)) Message(mb, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.finished || !Live(c.owner)) {
					c.finished = true;
				} else if (c.Ready) {
					try {
						c.Step();
					} catch (Exception e) {
						c.finished = true;
						Report(e);
					}
				}
			}
			coroutines.RemoveAll(c => c.finished);
			foreach (AudioSource source in Components<AudioSource>()) source.Sound();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.awoken && mb.enabled && Live(mb)) Message(mb, "OnGUI");
			}
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			Input.mouseDown = false;
			Input.held.Clear();
			TouchScreenKeyboard.EndFrame();
			now += frame;
			if (quitPending) {
				Quit();
			} else if (pendingLevel != null) {
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevel(name);
			}
		}

		static bool Live(MonoBehaviour mb) {
			return !mb.destroyed && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours() {
			return Components<MonoBehaviour>();
		}

		static List<T> Components<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (GameObject g in objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is T t) list.Add(t);
				}
			}
			return list;
		}

		/// <summary>
		/// Unity needs a trigger collider and a Rigidbody on one side. Here any two enabled
		/// colliders on different objects get OnTriggerEnter once when they start to overlap, and
		/// no Stay or Exit message is ever sent.
		/// </summary>
		static void Physics() {
			List<Collider> live = Components<Collider>().Where(c => c.enabled).ToList();
			HashSet<Collider> alive = new HashSet<Collider>(live);
			touching.RemoveWhere(p => !alive.Contains(p.Item1) || !alive.Contains(p.Item2) || !p.Item1.Overlaps(p.Item2));
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || touching.Contains((a, b)) || !a.Overlaps(b)) continue;
					touching.Add((a, b));
					Enter(a, b);
					Enter(b, a);
				}
			}
		}

		static void Enter(Collider self, Collider other) {
			foreach (Component c in self.gameObject.components.ToArray()) {
				if (c is MonoBehaviour mb && Live(mb)) Invoke(c, "OnTriggerEnter", other);
			}
		}

		internal static IEnumerable<GameObject> Subtree(GameObject root) {
			yield return root;
			foreach (Transform child in root.transform.children.ToArray()) {
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
			}
		}

		internal static void Wake(MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Message(mb, "Awake");
			}
			if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) {
				mb.enabledCalled = true;
				Message(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject root) {
			foreach (GameObject g in Subtree(root).ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour mb) Wake(mb);
				}
			}
		}

		internal static void Deactivate(GameObject root) {
			foreach (GameObject g in Subtree(root).ToArray()) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.enabledCalled) {
						mb.enabledCalled = false;
						Message(mb, "OnDisable");
					}
				}
			}
		}

		internal static void Destroy(Object o) {
			if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is Component comp) {
				// A script destroyed on its own gets OnDisable but no OnDestroy here, where Unity
				// also sends OnDestroy to a script that has woken.
				if (comp is MonoBehaviour mb && mb.enabledCalled) Message(mb, "OnDisable");
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			if (!(o is GameObject root)) {
				o.destroyed = true;
				return;
			}
			if (root.activeInHierarchy) Deactivate(root);
			foreach (GameObject g in Subtree(root).ToArray()) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
		}

		internal static Object Clone(Object original, Vector3? position) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}
			if (position.HasValue) copy.transform.position = position.Value;
			building = wasBuilding;
			if (!building && copy.activeInHierarchy) Activate(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.activeSelfValue = source.activeSelfValue;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.parent = parent;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>
		/// Every instance field is copied, private ones included, where Unity's Instantiate copies
		/// only serialised fields and leaves the rest at their defaults.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Transform ft) {
				Transform tt = (Transform)to;
				tt.localPosition = ft.localPosition;
				tt.localScale = ft.localScale;
				tt.rotation = ft.rotation;
				return;
			}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// Only Object references and arrays of them are pointed into the copy. Other reference
		/// fields, lists among them, stay shared with the original, where Unity's serialised copy
		/// gives the clone its own.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static object Message(MonoBehaviour mb, string name) {
			return Invoke(mb, name, null);
		}

		internal static object Invoke(Component target, string name, object arg) {
			MethodInfo[] found = Methods(target.GetType(), name);
			if (found.Length == 0) return null;
			int wanted = arg != null ? 1 : 0;
			MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == wanted) ?? found[0];
			object[] args = null;
			if (m.GetParameters().Length == 1) {
				Type type = m.GetParameters()[0].ParameterType;
				args = new object[] { arg == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : Convert(arg, type) };
			}
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
				return null;
			}
		}

		internal static void Report(Exception e) {
			Console.WriteLine("error " + e.GetType().Name + ": " + e.Message);
			if (Environment.GetEnvironmentVariable("ENGINE_TRACE") != null) Console.WriteLine(e.StackTrace);
		}

		static object Convert(object arg, Type type) {
			if (arg is string s && type != typeof(string) && type != typeof(object)) {
				if (type == typeof(bool)) return bool.Parse(s);
				return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			return arg;
		}

		static MethodInfo[] Methods(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo[] found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
					}
					if (list.Count > 0) break;
				}
				found = list.ToArray();
				methods[(type, name)] = found;
			}
			return found;
		}
	}
}
