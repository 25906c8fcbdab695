// Stand-in for the Unity engine: the entry that host/ and tests/ call (scenes, frame loop, input, printed lines).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine {
	public static class Engine {
		public static float frameStep = 1f / 30f;
		public static bool quit;
		public static string lastURL;
		public static Action<string> output = Console.WriteLine;
		public static List<string> log = new List<string>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static bool building;
		internal static int pendingLoad = -1;
		static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		public static void RegisterScene(int index, Action builder) { _builders[index] = builder; }
		public static void LoadScene(int index) {
			pendingLoad = -1;
			foreach (var go in objects.ToArray()) if (!go.isAsset) Kill(go);
			destroys.Clear();
			Application.loadedLevel = index;
			Print("Loaded scene " + index);
			building = true;
			try {
				if (_builders.TryGetValue(index, out var builder)) builder();
				else Debug.LogError("Scene " + index + " is not registered");
			} finally { building = false; }
			foreach (var go in objects.ToArray()) WakeObject(go);
		}
		public static void Step() {
			Input.Edges();
			Time.Advance();
			Triggers();
			foreach (var c in Live()) if (c is MonoBehaviour && !c.started && c.awoken && On(c)) { c.started = true; Send(c, "Start"); }
			foreach (var c in Live()) if (c is MonoBehaviour && c.started && On(c)) Send(c, "Update");
			Coroutine.Tick(false);
			foreach (var c in Live()) if (On(c)) try { c.EngineTick(); } catch (Exception e) { Report(e); }
			foreach (var c in Live()) if (c is MonoBehaviour && c.started && On(c)) Send(c, "LateUpdate");
			foreach (var cam in Live().OfType<Camera>().ToArray()) if (On(cam)) foreach (var mb in cam.GetComponents<MonoBehaviour>()) Send(mb, "OnPostRender");
			Coroutine.Tick(true);
			for (List<KeyValuePair<Object, double>> due; (due = destroys.FindAll(d => d.Value <= Time._time)).Count > 0; ) {
				destroys.RemoveAll(d => d.Value <= Time._time);
				foreach (var d in due) Kill(d.Key);
			}
			if (pendingLoad >= 0) LoadScene(pendingLoad);
		}
		public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void SetJoysticks(int count) { Input.joysticks = count; }
		public static void MakeAsset(GameObject go) {
			go.isAsset = true;
			foreach (var ch in go.transform.children) MakeAsset(ch.gameObject);
		}
		public static void Reset() {
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear();
			destroys.Clear();
			Coroutine.running.Clear();
			_touching.Clear();
			pendingLoad = -1;
			building = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			quit = false;
			lastURL = null;
			log.Clear();
			Application.loadedLevel = -1;
		}

		internal static void Print(string line) {
			output?.Invoke(line);
			log.Add(line);
		}
		internal static void Report(Exception e) {
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}
		internal static List<Component> Live() {
			var list = new List<Component>();
			foreach (var go in objects) if (!go.isAsset && go.activeInHierarchy) list.AddRange(go.components);
			return list;
		}
		static bool On(Component c) { return !c.destroyed && c.isOn && c.gameObject.activeInHierarchy; }
		internal static IEnumerable<Object> Found(Type type) {
			foreach (var go in objects.ToArray())
				if (!go.isAsset && go.activeInHierarchy) {
					if (type.IsInstanceOfType(go)) yield return go;
					foreach (var c in go.components) if (type.IsInstanceOfType(c)) yield return c;
				}
		}

		// Messages: found by name at any access level, inherited ones too; only MonoBehaviours receive them.
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool Send(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour mb) || c.destroyed) return false;
			Type type = c.GetType();
			if (!_methods.TryGetValue((type, name), out var m)) {
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				_methods[(type, name)] = m;
			}
			if (m == null) return false;
			try {
				if (m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null) is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			} catch (Exception e) { Report(e); }
			return true;
		}

		// Activation: Awake and OnEnable on creation or first activation (deferred while a builder runs), OnDisable on the way out.
		internal static void WakeComponent(Component c) {
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (!c.enabledSent && On(c)) { c.enabledSent = true; Send(c, "OnEnable"); }
		}
		static void WakeObject(GameObject go) {
			foreach (var c in go.components.ToArray())
				if (!building && !go.isAsset && !go.destroyed && go.activeInHierarchy && !c.destroyed) WakeComponent(c);
		}
		internal static void Wake(GameObject go) {
			WakeObject(go);
			foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject._active) Wake(ch.gameObject);
		}
		internal static void Disable(Component c, bool stop) {
			if (stop && c is MonoBehaviour mb) Coroutine.Stop(mb);
			if (c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable"); }
		}
		static void Sleep(GameObject go) {
			foreach (var c in go.components.ToArray()) Disable(c, true);
			foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject._active) Sleep(ch.gameObject);
		}
		internal static void ActiveChanged(GameObject go) {
			if (go.activeInHierarchy) Wake(go);
			else Sleep(go);
		}
		/// <summary>
		/// No OnDestroy message is ever sent here, unlike Unity, which calls OnDestroy on the
		/// scripts of a destroyed object or on a destroyed script.
		/// </summary>
		internal static void Kill(Object o) {
			if (!o) return;
			if (o is GameObject go) {
				if (go.activeInHierarchy) Sleep(go);
				var t = go.transform;
				if ((object)t._parent != null) { t._parent.children.Remove(t); t._parent = null; }
				KillTree(go);
			} else if (o is Component c) {
				// Destroying a Transform is silently ignored here, whereas Unity refuses it and
				// logs an error.
				if (c is Transform) return;
				Disable(c, true);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else o.destroyed = true;
		}
		static void KillTree(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) Coroutine.Stop(mb); }
			foreach (var ch in go.transform.children) KillTree(ch.gameObject);
		}

		// Triggers: world bounds of enabled colliders compared each frame.
		static void Triggers() {
			var cols = Live().OfType<Collider>().Where(c => c.enabled).ToArray();
			var bounds = cols.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++) {
					Collider a = cols[i], b = cols[j];
					// Trigger messages go to any pair where one collider is a trigger and the
					// world bounding boxes overlap, unlike Unity, which also needs a Rigidbody on
					// one of them and tests the collider shapes rather than their boxes.
					if ((a.isTrigger || b.isTrigger) && !Under(a.transform, b.transform) && !Under(b.transform, a.transform) && bounds[i].Intersects(bounds[j]))
						now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			var old = _touching;
			_touching = now;
			foreach (var p in now) if (!old.Contains(p)) Touch(p.Item1, p.Item2, "OnTriggerEnter");
			foreach (var p in old) if (!now.Contains(p)) Touch(p.Item1, p.Item2, "OnTriggerExit");
		}
		static bool Under(Transform t, Transform p) {
			for (; (object)t != null; t = t._parent) if ((object)t == p) return true;
			return false;
		}
		static void Touch(Collider a, Collider b, string message) {
			if (!On(a) || !On(b)) return;
			foreach (var mb in a.GetComponents<MonoBehaviour>()) Send(mb, message, b);
			if (On(a) && On(b)) foreach (var mb in b.GetComponents<MonoBehaviour>()) Send(mb, message, a);
		}
	}
}
