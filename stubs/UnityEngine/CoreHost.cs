// Stand-in for the Unity player loop: one scene of GameObjects, its lifecycle (Awake, OnEnable,
// Start, the fixed step of FixedUpdate and the physics contacts, none at Time.timeScale 0, Update,
// coroutines and invokes, OnGUI, end-of-frame destruction), scene loading, prefabs and Instantiate.
// Host is what the example and the tests drive; Time and Application are the engine's own statics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building, prefabs;

		/// <summary>Makes the scene for a level name; set by the host, used by Application.LoadLevel.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Ends the current scene and builds a new one: objects made in build do not wake until it returns.</summary>
		public static void LoadScene(string name, Action build)
		{
			EndScene();
			Application.loadedLevelName = name;
			building = true;
			try { build?.Invoke(); }
			finally { building = false; }
			foreach (var g in scene.ToList())
				if (g.transform.parent == null && g.activeInHierarchy) Wake(g);
		}

		/// <summary>Makes an object outside the scene (no lifecycle, not found by Find), for Instantiate to copy.</summary>
		public static GameObject Prefab(string name, Action<GameObject> fill = null)
		{
			bool was = prefabs;
			prefabs = true;
			try
			{
				var g = new GameObject(name);
				fill?.Invoke(g);
				return g;
			}
			finally { prefabs = was; }
		}

		/// <summary>Runs one frame of dt seconds (scaled by Time.timeScale), with one fixed step (FixedUpdate, then
		/// the contacts that Physics reports) unless the time scale is 0; what the step made starts before Update.</summary>
		public static void Frame(float dt = 0.02f)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			StartPending();
			// One FixedUpdate step runs in every frame, using that frame's own deltaTime; Unity
			// instead runs as many fixed steps as its fixed timestep fits into the time that has
			// passed, which may be none or several.
			if (Time.timeScale > 0f)
			{
				foreach (var b in Live()) if (b.started) Call(b, "FixedUpdate");
				Physics.Contacts();
				StartPending();
			}
			foreach (var b in Live()) if (b.started) Call(b, "Update");
			RunCoroutines();
			RunInvokes();
			// OnGUI is called once per frame here; Unity calls it once per GUI event, so several
			// times in a frame.
			foreach (var b in Live()) if (b.started) Call(b, "OnGUI");
			EndOfFrame();
			Input.EndFrame();
			GUI.EndFrame();
		}

		public static void Frames(int count, float dt = 0.02f) { for (int i = 0; i < count; i++) Frame(dt); }

		/// <summary>Forgets the scene, the saved values in memory and the clocks: a fresh start of the player.</summary>
		public static void Reset()
		{
			EndScene();
			Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			Application.loadedLevelName = "";
			SceneBuilder = null;
			Input.Reset();
		}

		static void EndScene()
		{
			// As in Unity, the scene's live behaviours get OnDisable before OnDestroy.
			foreach (var g in scene.ToList()) foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) if (b.awoken && b.isEnabled && g.activeInHierarchy) Call(b, "OnDisable");
			foreach (var g in scene.ToList()) foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) if (b.awoken) Call(b, "OnDestroy");
			foreach (var g in scene) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			scene.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
		}

		internal static IEnumerable<GameObject> Objects() { return scene.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Component> AllComponents() { return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && (!(c is Behaviour b) || b.isEnabled)); }
		static List<MonoBehaviour> Live() { return AllComponents().OfType<MonoBehaviour>().ToList(); }

		internal static void Register(GameObject g)
		{
			if (prefabs) return;
			g.inScene = true;
			scene.Add(g);
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in Objects().Where(g => g.name == parts[0] && g.activeInHierarchy))
				{
					var t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		static void Call(MonoBehaviour b, string name)
		{
			if (b.destroyed) return;
			var m = FindMethod(b.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			var result = Invoke(m, b, null);
			if (result is IEnumerator e) StartCoroutine(b, e);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		static void Wake(GameObject g)
		{
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) WakeBehaviour(b);
			foreach (var c in g.transform.children.ToList()) if (c.gameObject.activeInHierarchy) Wake(c.gameObject);
		}

		static void WakeBehaviour(MonoBehaviour b)
		{
			if (b.destroyed || !b.go.inScene || !b.go.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.isEnabled && !b.destroyed) Call(b, "OnEnable");
		}

		static void StartPending()
		{
			for (var list = Live().Where(b => !b.started).ToList(); list.Count > 0; list = Live().Where(b => !b.started).ToList())
				foreach (var b in list) { b.started = true; Call(b, "Start"); }
		}

		internal static void Added(Component c)
		{
			if (!building && c is MonoBehaviour b) WakeBehaviour(b);
		}

		internal static void ActiveChanged(GameObject g, bool active)
		{
			if (building || !g.inScene) return;
			if (active) { Wake(g); return; }
			foreach (var t in g.transform.Hierarchy())
				foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (b.awoken && b.isEnabled) Call(b, "OnDisable");
					coroutines.RemoveAll(c => c.owner == b);
				}
		}

		internal static void EnabledChanged(Behaviour c)
		{
			if (building || !(c is MonoBehaviour b) || !b.go.inScene || !b.go.activeInHierarchy) return;
			if (b.isEnabled) WakeBehaviour(b);
			else if (b.awoken) Call(b, "OnDisable");
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, bool require = true)
		{
			bool received = false;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.destroyed) continue;
				var m = FindMethod(b.GetType(), name);
				if (m == null) continue;
				received = true;
				var result = Invoke(m, b, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator e) StartCoroutine(b, e);
			}
			// Unity reports a missing receiver as an error; this only writes a log line.
			if (!received && require) Debug.Log("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs a coroutine until its next yield; the yielded value says when it goes on.
		static void Step(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; break; }
				var top = c.stack.Peek();
				if (!top.MoveNext()) { c.stack.Pop(); continue; }
				var y = top.Current;
				if (y is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; return; }
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				if (y is Coroutine other) { c.resumeAt = float.NaN; c.waitFor = other; return; }
				c.resumeAt = Time.time;
				return;
			}
			c.done = true;
		}

		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.waitFor != null) { if (!c.waitFor.done) continue; c.waitFor = null; }
				else if (Time.time < c.resumeAt) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Schedule(MonoBehaviour b, string method, float time, float repeat) { invokes.Add((b, method, Time.time + time, repeat)); }

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
			{
				invokes.Remove(i);
				if (i.owner.destroyed) continue;
				if (i.repeat >= 0) invokes.Add((i.owner, i.method, i.at + Math.Max(i.repeat, 1e-4f), i.repeat));
				if (i.owner.isEnabled && i.owner.go.activeInHierarchy) Call(i.owner, i.method);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

		static void EndOfFrame()
		{
			foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-5f).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				var all = g.transform.Hierarchy().Select(t => t.gameObject).ToList();
				foreach (var o in all) foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
						if (b.awoken && b.isEnabled && o.activeInHierarchy) Call(b, "OnDisable");
				foreach (var o in all) foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
						if (b.awoken) Call(b, "OnDestroy");
				g.transform.SetParentLocal(null);
				foreach (var o in all)
				{
					o.destroyed = true;
					foreach (var c in o.components) c.destroyed = true;
					scene.Remove(o);
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.isEnabled && b.go.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static void Quit()
		{
			// Only these messages are sent: the scene and the program go on afterwards, unlike a
			// Unity player, which closes.
			foreach (var b in Live()) Call(b, "OnApplicationQuit");
		}

		// Instantiate: copies the object with its children, components and field values; references into
		// the copied hierarchy point at the copy. The copy wakes before it is returned.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
			var map = new Dictionary<Object, Object>();
			bool was = prefabs, wasBuilding = building;
			prefabs = false;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (var pair in map) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			}
			finally { building = wasBuilding; prefabs = was; }
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy && !building) Wake(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.selfActive = source.selfActive;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.SetParentLocal(parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			// Every field is copied here, private and non-serialized ones too; Unity's Instantiate
			// copies only serialized fields and leaves the others at their defaults.
			for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) n.Add(CopyValue(item, map));
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		/// <summary>
		/// These are plain fields that Host writes; in Unity they are read-only properties.
		/// </summary>
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		/// <summary>The build's scene list for LoadLevel by index; set by the host.</summary>
		public static string[] levels = new string[0];
		public static SystemLanguage systemLanguage { get { return LanguageFromEnvironment(); } }

		public static void LoadLevel(string name)
		{
			Debug.Log("LoadLevel " + name);
			// The new scene is built inside this call, so the caller goes on running with the new
			// scene already in place; Unity loads the level only after the current frame ends.
			Host.LoadScene(name, Host.SceneBuilder == null ? (Action)null : () => Host.SceneBuilder(name));
		}
		public static void LoadLevel(int index) { LoadLevel(levels[index]); }
		public static void Quit() { Host.Quit(); }
		/// <summary>
		/// This only logs the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		static SystemLanguage LanguageFromEnvironment()
		{
			// The language comes from the LANGUAGE, LC_ALL and LANG variables, in that order, with
			// C and POSIX read as English; Unity asks the operating system instead.
			var lang = Environment.GetEnvironmentVariable("LANGUAGE");
			if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LC_ALL");
			if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
			if (string.IsNullOrEmpty(lang) || lang == "C" || lang.StartsWith("C.") || lang == "POSIX") return SystemLanguage.English;
			var code = lang.Split(':')[0].Split('_', '.', '-')[0].ToLowerInvariant();
			return code == "ru" ? SystemLanguage.Russian : code == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
		}
	}

	/// <summary>
	/// Only three values exist here; Unity's SystemLanguage names many more languages.
	/// </summary>
	public enum SystemLanguage { English, Russian, Unknown }
}
