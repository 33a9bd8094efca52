// Stand-in for the engine's player loop (stand-in API, not the engine's): the scene's objects,
// deferred Awake while a scene is built, messages by method name, Invoke on scaled time and
// coroutines by frame, deferred Destroy, level loading, and the frame step that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		private class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float due;
			public int frame;
		}

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Component> toWake = new List<Component>();
		private static readonly List<Object> toDestroy = new List<Object>();
		private static readonly List<Pending> invokes = new List<Pending>();
		private static readonly List<Pending> routines = new List<Pending>();
		private static readonly List<Action> later = new List<Action>();
		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		private static bool building;
		private static bool loadingTemplate;
		private static string levelToLoad;

		/// <summary>Called with a level's name to build that level's objects.</summary>
		public static Action<string> SceneBuilder;
		private static int frameCount;

		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed) yield return go;
			}
		}

		/// <summary>A fresh world: no objects, time at zero, empty prefs, plug-in events cleared.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			toWake.Clear();
			toDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			later.Clear();
			levelToLoad = null;
			frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			Resources.Clear();
			Application.loadedLevelName = string.Empty;
			iPhoneInput.touches = new iPhoneTouch[0];
			iPhoneKeyboard.current = null;
			foreach (Type t in typeof(Engine).Assembly.GetTypes())
				if (t != typeof(Engine))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(null, null);
		}

		/// <summary>Builds objects as a scene does: Awake waits until every object exists.</summary>
		public static void Build(Action build)
		{
			building = true;
			try { build(); }
			finally { building = false; }
			Component[] waking = toWake.ToArray();
			toWake.Clear();
			foreach (Component c in waking) WakeNow(c);
		}

		/// <summary>One frame of the given real length.</summary>
		public static void Step(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action answer in answers) answer();
			foreach (Pending p in invokes.ToArray())
			{
				if (p.due > Time.time) continue;
				invokes.Remove(p);
				if (p.owner) Call(p.owner, p.method, null, true);
			}
			foreach (Pending p in routines.ToArray())
			{
				if (p.frame > frameCount) continue;
				routines.Remove(p);
				// A coroutine whose owner is deactivated or disabled but not destroyed still
				// resumes here, whereas the engine stops an object's coroutines when that object
				// is deactivated.
				if (p.owner) Resume(p);
			}

			foreach (MonoBehaviour b in Behaviours())
				if (!b.started) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per Step, before Update, whatever the frame length;
			// the engine instead runs it zero or more times a frame on its fixed timestep.
			foreach (string phase in new string[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Behaviours())
					if (b.started) Call(b, phase);

			foreach (Object o in toDestroy.ToArray())
			{
				toDestroy.Remove(o);
				if (o) DestroyNow(o);
			}
			if (levelToLoad != null) LoadNow();
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && ((MonoBehaviour)c).awake) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void LoadLevel(string name) { levelToLoad = name; }

		private static void LoadNow()
		{
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in SceneObjects)
				if (go.transform.parent == null && !go.kept) DestroyNow(go);
			Application.loadedLevelName = name;
			if (SceneBuilder != null) Build(delegate { SceneBuilder(name); });
		}

		internal static void Register(GameObject go)
		{
			if (loadingTemplate) return;
			go.inScene = true;
			objects.Add(go);
		}

		internal static GameObject LoadTemplate(Func<GameObject> load)
		{
			loadingTemplate = true;
			try { return load(); }
			finally { loadingTemplate = false; }
		}

		internal static void Wake(Component c)
		{
			if (building) toWake.Add(c);
			else WakeNow(c);
		}

		private static void WakeNow(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			// Awake and OnEnable run even when the object is inactive, unlike the engine, which
			// waits until the object is first active; this covers Instantiate and AddComponent
			// alike.
			if (b == null || b.awake || c.destroyed) return;
			b.awake = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void Destroy(Object o)
		{
			if (o) toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go is null)
			{
				Component c = (Component)o;
				Disable(c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			// Each component gets OnDisable if it was awake and enabled, but OnDestroy is never
			// called, unlike the engine, which calls OnDestroy on scripts that were awake.
			foreach (Component c in go.components.ToArray()) { Disable(c); c.destroyed = true; }
			go.transform.parent = null;
			go.destroyed = true;
			objects.Remove(go);
		}

		private static void Disable(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awake && b.enabled && !b.destroyed) Call(b, "OnDisable");
		}

		internal static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, copies);
			foreach (Object o in copies.Values)
				if (o is Component) Wake((Component)o);
			return copy;
		}

		private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.active = original.active;
			go.transform.position = original.transform.position;
			go.transform.rotation = original.transform.rotation;
			go.transform.localScale = original.transform.localScale;
			go.transform.parent = parent;
			copies[original] = go;
			copies[original.transform] = go.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				go.components.Add(n);
				copies[c] = n;
			}
			foreach (Transform child in original.transform) Copy(child.gameObject, go.transform, copies);
			return go;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every field is copied, private and unserialized ones included, and lists and
					// arrays are shared by reference with the original; the engine clones
					// serialized data only, so its clones get their own collections and default
					// values elsewhere.
					object value = f.GetValue(from);
					Object o = value as Object;
					if (!(o is null) && copies.ContainsKey(o)) value = copies[o];
					f.SetValue(to, value);
				}
		}

		internal static Type FindType(string className)
		{
			Type found;
			if (types.TryGetValue(className, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = a.GetType(className) ?? a.GetType("UnityEngine." + className);
				if (found != null) break;
			}
			if (found == null) throw new ArgumentException("No component class named " + className);
			types[className] = found;
			return found;
		}

		private static MethodInfo FindMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) return m;
					if (ps.Length <= 1 && best == null) best = m;
				}
				if (best != null) return best;
			}
			return null;
		}

		private static void Run(MethodInfo m, object target, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[0];
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				args = new object[] { value != null || !p.IsValueType ? value : Activator.CreateInstance(p) };
			}
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		/// <summary>Calls a method by name as the engine's lifecycle and Invoke do; an exception is
		/// logged as an error and the frame goes on.</summary>
		internal static void Call(MonoBehaviour target, string name, object value = null, bool mustExist = false)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value);
			if (m == null)
			{
				if (mustExist) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			try { Run(m, target, value); }
			catch (Exception e) { Debug.LogError(e.ToString()); }
		}

		/// <summary>SendMessage to one object: every MonoBehaviour with the method gets it.</summary>
		internal static int Send(GameObject go, string name, object value)
		{
			int received = 0;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value);
				if (m == null) continue;
				received++;
				Run(m, c, value);
			}
			return received;
		}

		/// <summary>A plug-in's native side answers on the next frame, not inside the call.</summary>
		internal static void Later(Action answer) { later.Add(answer); }

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Pending { owner = owner, method = method, due = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(p => p.owner == owner && p.method == method);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Resume(new Pending { owner = owner, routine = routine });
			return new Coroutine();
		}

		private static void Resume(Pending p)
		{
			bool more;
			try { more = p.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); return; }
			if (!more) return;
			// Whatever the routine yielded (null, WaitForSeconds, another Coroutine) is ignored:
			// the routine always resumes on the next Step, so waits take one frame here rather
			// than their set time.
			p.frame = frameCount + 1;
			routines.Add(p);
		}
	}
}
