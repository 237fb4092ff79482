// Stand-in for UnityEngine (Unity 4): the player loop. Engine is the small stepping entry the host and
// the tests drive (Load a scene, Step frames, Reset); it calls Awake/OnEnable/Start/FixedUpdate/Update/
// OnDisable/OnDestroy in Unity's order, runs coroutines and Invoke, and logs an exception in a callback
// and goes on, as Unity's console does. Time, Input, Debug, Application and WaitForSeconds live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Component> components = new List<Component>();
		static List<Routine> routines = new List<Routine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
		static List<Object> pendingDestroys = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;
		internal static double clock;
		static int frame;

		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; internal set; }

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public double wakeAt;
			public int frame;
			public bool done;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool done;
		}

		// Builds a scene as Unity loads one: what build creates is woken (Awake, OnEnable) only when it is
		// done, and what it registers with Resources.Register stays an asset that nothing wakes.
		public static void Load(Action build)
		{
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && !mb.gameObject.asset && mb.gameObject.activeInHierarchy)
				{
					Wake(mb);
				}
			}
		}

		// Runs one frame of dt seconds.
		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			clock += dt;
			frame++;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Live(mb) && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start", null, true);
				}
			}
			// FixedUpdate runs exactly once per Step and sees Time.deltaTime as the frame's dt.
			// Unity runs it zero or more times per frame on a fixed timestep and reports
			// fixedDeltaTime there.
			Message("FixedUpdate");
			// LateUpdate is never sent here, unlike Unity, which calls it after every Update.
			Message("Update");
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.asset)
				{
					c.Tick(dt);
				}
			}
			RunInvokes();
			RunRoutines();
			foreach (KeyValuePair<double, Object> d in timedDestroys.ToArray())
			{
				if (d.Key <= clock + 1e-6)
				{
					timedDestroys.Remove(d);
					pendingDestroys.Add(d.Value);
				}
			}
			FlushDestroys();
			Input.EndFrame();
		}

		// Runs frames of dt seconds for the given time.
		public static void Run(float seconds, float dt = 0.02f)
		{
			int n = (int)Math.Round(seconds / dt);
			for (int i = 0; i < n && !QuitRequested; i++)
			{
				Step(dt);
			}
		}

		// Ends the current scene: every object is destroyed (OnDisable, OnDestroy) and the engine's state,
		// Resources' registry, PlayerPrefs (in memory) and Input start empty.
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray())
			{
				if (!o.destroyed && o.transform.parent == null)
				{
					DestroyNow(o);
				}
			}
			objects.Clear();
			components.Clear();
			routines.Clear();
			invokes.Clear();
			timedDestroys.Clear();
			pendingDestroys.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			clock = 0;
			Time.deltaTime = 0f;
			Resources.registry.Clear();
			PlayerPrefs.Clear();
			Input.Clear();
		}

		internal static void Quit()
		{
			Message("OnApplicationQuit");
			QuitRequested = true;
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.awoken && !mb.gameObject.asset && mb.gameObject.activeInHierarchy;
		}

		static void Message(string name)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Live(mb) && mb.started)
				{
					Call(mb, name, null, true);
				}
			}
		}

		internal static void Log(Exception e)
		{
			Exceptions.Add(e);
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod)
						{
							m = candidate;
							break;
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}

		// Calls a script's method by name, with the value if it takes one; an exception is logged.
		internal static object Call(MonoBehaviour mb, string name, object value, bool optional)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null)
			{
				if (!optional)
				{
					Debug.Log("Method " + name + " not found on " + mb.GetType().Name);
				}
				return null;
			}
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Find(mb.GetType(), name) != null)
				{
					received = true;
					Call(mb, name, value, true);
				}
			}
			if (!received)
			{
				Debug.Log("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void Added(Component c)
		{
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !loading && !c.gameObject.asset && c.gameObject.activeInHierarchy)
			{
				Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, true);
			}
			if (!mb.live && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.live = true;
				Call(mb, "OnEnable", null, true);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable", null, true);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && go.activeInHierarchy)
				{
					Wake((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active)
				{
					Activate(child.gameObject);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Sleep(mb);
					StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.active == value)
			{
				return;
			}
			bool was = go.activeInHierarchy;
			go.active = value;
			if (go.asset)
			{
				return;
			}
			if (!was && go.activeInHierarchy && !loading)
			{
				Activate(go);
			}
			else if (was && !go.activeInHierarchy)
			{
				Deactivate(go);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject.asset || !mb.awoken || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled && !loading)
			{
				Wake(mb);
			}
			else
			{
				Sleep(mb);
			}
		}

		internal static void StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null)
			{
				return;
			}
			Routine r = new Routine();
			r.owner = mb;
			r.name = name;
			r.stack.Push(routine);
			Advance(r);
			if (!r.done)
			{
				routines.Add(r);
			}
		}

		static void Advance(Routine r)
		{
			while (true)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Log(e);
					r.done = true;
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0)
					{
						r.done = true;
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator)
				{
					r.stack.Push((IEnumerator)top.Current);
					continue;
				}
				WaitForSeconds w = top.Current as WaitForSeconds;
				r.wakeAt = clock + (w == null ? 0 : w.seconds);
				r.frame = frame;
				return;
			}
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.done && (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy))
				{
					r.done = true;
				}
				if (!r.done && r.frame < frame && clock >= r.wakeAt - 1e-6)
				{
					Advance(r);
				}
			}
			routines.RemoveAll(r => r.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Routine r in routines)
			{
				if (r.owner == mb && (name == null || r.name == name))
				{
					r.done = true;
				}
			}
		}

		internal static void Invoke(MonoBehaviour mb, string name, float time, float rate)
		{
			Invocation i = new Invocation();
			i.owner = mb;
			i.name = name;
			i.due = clock + time;
			i.rate = rate;
			invokes.Add(i);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (Invocation i in invokes)
			{
				if (i.owner == mb && i.name == name)
				{
					i.done = true;
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed)
				{
					i.done = true;
				}
				if (i.done || !i.owner.gameObject.activeInHierarchy || clock < i.due - 1e-6)
				{
					continue;
				}
				if (i.rate < 0)
				{
					i.done = true;
				}
				else
				{
					i.due += i.rate;
				}
				Call(i.owner, i.name, null, false);
			}
			invokes.RemoveAll(i => i.done);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			if (t > 0)
			{
				timedDestroys.Add(new KeyValuePair<double, Object>(clock + t, obj));
			}
			else
			{
				pendingDestroys.Add(obj);
			}
		}

		static void FlushDestroys()
		{
			while (pendingDestroys.Count > 0)
			{
				Object o = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c == null)
				{
					obj.destroyed = true;
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Sleep(mb);
					StopCoroutines(mb, null);
					if (mb.awoken)
					{
						Call(mb, "OnDestroy", null, true);
					}
				}
				c.gameObject.components.Remove(c);
				components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy && !go.asset)
			{
				Deactivate(go);
			}
			Finish(go);
			if (go.transform.parent != null)
			{
				go.transform.parent.children.Remove(go.transform);
			}
		}

		static void Finish(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !go.asset)
				{
					StopCoroutines(mb, null);
					Call(mb, "OnDestroy", null, true);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Finish(child.gameObject);
			}
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				components.Remove(c);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// A fresh copy of a prefab (or of a live object), with the references inside it pointing at the copy.
		internal static Object Instantiate(Object original, Vector3 position)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
			{
				return original.ShallowCopy();
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			foreach (object c in map.Values)
			{
				if (c is Component)
				{
					Remap(c, map);
					((Component)c).Cloned();
				}
			}
			bool wasLoading = loading;
			loading = true;
			foreach (object c in map.Values)
			{
				if (c is Component)
				{
					Added((Component)c);
				}
			}
			loading = wasLoading;
			copy.transform.parent = null;
			copy.transform.position = position;
			if (!loading && copy.active)
			{
				Activate(copy);
			}
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject Copy(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.active = source.active;
			map[source] = go;
			foreach (Component c in source.components)
			{
				// Every field is copied, private ones included, and Remap then retargets any field
				// that points into the source. Unity copies only serialized fields, so in a Unity
				// clone a private or NonSerialized field starts at its initializer value.
				Component k = (Component)c.ShallowCopy();
				k.gameObject = go;
				go.components.Add(k);
				map[c] = k;
			}
			go.transform = (Transform)map[source.transform];
			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, map);
			}
			return go;
		}

		static void Remap(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					if (v != null)
					{
						f.SetValue(target, Remapped(v, map));
					}
				}
			}
		}

		static object Remapped(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v is Object)
			{
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!a.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < a.Length; i++)
					{
						object e = a.GetValue(i);
						a.SetValue(e == null ? null : Remapped(e, map), i);
					}
				}
				return a;
			}
			if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v)
				{
					copy.Add(e == null ? null : Remapped(e, map));
				}
				return copy;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static System.IO.TextWriter Out = Console.Out;

		public static void Log(object message)
		{
			Out.WriteLine(message);
		}
	}

	/// <summary>
	/// Twelve languages numbered 0 to 11; Unity's list is longer and starts with Afrikaans, so the
	/// numeric values differ.
	/// </summary>
	public enum SystemLanguage
	{
		Arabic,
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Turkish
	}

	public static class Application
	{
		// The device's language; the host or a test may set it.
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>
		/// OnApplicationQuit is sent at once and Run stops stepping, but the program itself is not
		/// ended, whereas a built Unity player does close.
		/// </summary>
		public static void Quit()
		{
			Engine.Quit();
		}

		// Nothing is drawn, so there is no picture to write: the capture stays a blank placeholder.
		public static void CaptureScreenshot(string filename)
		{
		}
	}

	/// <summary>
	/// Only four keys, numbered 0 to 3; Unity numbers A as 97, D as 100, J as 106 and Escape as 27,
	/// so casting to int gives different values here.
	/// </summary>
	public enum KeyCode
	{
		A,
		D,
		J,
		Escape
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();

		// The host or a test presses and releases keys; there is no mouse.
		public static void Press(KeyCode key)
		{
			held.Add(key);
			down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
			up.Add(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			EndFrame();
		}
	}
}
