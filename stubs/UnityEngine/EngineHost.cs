// The stand-in engine's driver, for the host program that plays the engine's part (not a member of
// the real engine): it runs the frames, sets the input, registers the scene builders, the build
// order and the prefabs, and prints the events a person would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameStep = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly HashSet<long> touching = new HashSet<long>();
		static bool loading;
		static string levelToLoad;

		/// <summary>Scene names by build index.</summary>
		public static readonly List<string> BuildOrder = new List<string>();
		/// <summary>Every line printed, for tests to read.</summary>
		public static readonly List<string> Lines = new List<string>();
		/// <summary>Where printed lines go besides Lines; null keeps them quiet.</summary>
		public static TextWriter Output = Console.Out;
		public static bool QuitRequested;
		public static int FrameCount;

		/// <summary>Forgets every object, scene, prefab and setting: a fresh engine.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && go.InScene) DestroyNow(go);
			}
			objects.Clear();
			scenes.Clear();
			prefabs.Clear();
			toDestroy.Clear();
			pendingAwake.Clear();
			touching.Clear();
			BuildOrder.Clear();
			Lines.Clear();
			levelToLoad = null;
			loading = false;
			QuitRequested = false;
			FrameCount = 0;
			Time.Reset();
			Input.Reset();
			Application.Reset(persistentDataPath);
			PlayerPrefs.Reset();
			Resources.Reset();
			Screen.Reset();
		}

		public static void RegisterScene(string name, Action builder)
		{
			scenes[name] = builder;
		}

		/// <summary>Keeps the object out of the scene as a prefab that Resources.Load(path) hands out (null: a pool's prefab only).</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefab.transform.root.gameObject.isPrefab = true;
			pendingAwake.RemoveAll(delegate(MonoBehaviour b) { return b.gameObject.transform.root == prefab.transform.root; });
			if (path != null)
			{
				prefabs[path] = prefab;
			}
		}

		/// <summary>The scene object of that name, active or not.</summary>
		public static GameObject FindAny(string name)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.name == name) return go;
			}
			return null;
		}

		/// <summary>Loads the scene at once, as the engine does at its start.</summary>
		public static void Open(string sceneName)
		{
			levelToLoad = sceneName;
			LoadPendingLevel();
		}

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Output != null)
			{
				Output.WriteLine(line);
			}
		}

		/// <summary>Runs frames for the given time at FrameStep each, stopping early on quit.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Frame();
			}
		}

		/// <summary>One frame: triggers, Start, Update, invokes, coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Frame()
		{
			// Every frame is exactly FrameStep long here, and FixedUpdate is never called; in
			// Unity frame times vary and FixedUpdate runs on its own fixed timestep.
			Time.Advance(FrameStep);
			CheckTriggers();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.startPending && Live(b)) RunStart(b);
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!Live(b)) continue;
				if (b.startPending) RunStart(b);
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in Behaviours()) RunInvokes(b);
			foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, false);
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!Live(b)) continue;
				if (b.startPending) RunStart(b);
				Call(b, "LateUpdate");
			}
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is ITick && ((Behaviour)c).enabledField && !c.destroyed) ((ITick)c).Tick();
				}
			}
			Event.current = Event.ForFrame();
			// OnGUI runs once a frame here, with the single Event that ForFrame built; Unity calls
			// OnGUI once for each GUI event, at least once for layout and once for repaint.
			foreach (MonoBehaviour b in Behaviours())
			{
				if (Live(b)) Call(b, "OnGUI");
			}
			foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, true);
			RunDestroys();
			LoadPendingLevel();
			Input.EndFrame();
			FrameCount++;
		}

		// ---- objects and lifecycle ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (go.InScene) list.Add(go);
			}
			return list;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				if (!go.InScene) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) list.Add(b);
				}
			}
			return list;
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabledField && b.awoken && b.gameObject.InScene && b.gameObject.activeInHierarchy;
		}

		static void RunStart(MonoBehaviour b)
		{
			b.startPending = false;
			b.started = true;
			object result = Call(b, "Start");
			if (result is IEnumerator)
			{
				StartCoroutine(b, (IEnumerator)result, null);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !c.gameObject.InScene) return;
			if (loading)
			{
				pendingAwake.Add(b);
			}
			else if (c.gameObject.activeInHierarchy)
			{
				Wake(b);
			}
		}

		internal static void ObjectCreated(GameObject root)
		{
			if (!root.InScene) return;
			foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (loading)
				{
					pendingAwake.Add(b);
				}
				else if (b.gameObject.activeInHierarchy && !b.destroyed)
				{
					Wake(b);
				}
			}
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				Call(b, "OnEnable");
				if (!b.started) b.startPending = true;
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (nowActive)
				{
					if (b.gameObject.activeInHierarchy) Wake(b);
				}
				else if (b.awoken && b.enabledField && WasActiveUnder(b.gameObject, go))
				{
					foreach (CoroutineState s in b.coroutines) s.stopped = true;
					Call(b, "OnDisable");
				}
			}
		}

		// True when the object is active but for the deactivated ancestor.
		static bool WasActiveUnder(GameObject g, GameObject deactivated)
		{
			for (Transform t = g.transform; t != null; t = t.parent)
			{
				if (t.gameObject == deactivated) continue;
				if (!t.gameObject.activeSelfField) return false;
			}
			return true;
		}

		internal static void EnabledChanged(Behaviour behaviour, bool value)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null) return;
			if (value)
			{
				Wake(b);
			}
			else if (b.awoken)
			{
				Call(b, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = toDestroy.FindAll(delegate(KeyValuePair<Object, float> p) { return p.Value <= Time.time + 1e-4f; });
			toDestroy.RemoveAll(delegate(KeyValuePair<Object, float> p) { return p.Value <= Time.time + 1e-4f; });
			foreach (KeyValuePair<Object, float> p in due)
			{
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				bool active = go.activeInHierarchy;
				foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
				{
					if (active && b.awoken && b.enabledField && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
					if (b.awoken) Call(b, "OnDestroy");
				}
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					foreach (Component c in t.gameObject.components) c.destroyed = true;
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.SetParentOnly(null);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null && b.awoken)
				{
					if (b.enabledField && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		// ---- levels ----

		internal static void LoadLevel(string name)
		{
			levelToLoad = name;
		}

		static void LoadPendingLevel()
		{
			while (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in SceneObjects())
				{
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				}
				toDestroy.Clear();
				Print("level: " + name);
				loading = true;
				Action builder;
				// The old scene was already destroyed above, so an unregistered name leaves an
				// empty scene here; Unity logs an error and keeps the current scene.
				if (scenes.TryGetValue(name, out builder))
				{
					builder();
				}
				loading = false;
				List<MonoBehaviour> wake = new List<MonoBehaviour>(pendingAwake);
				pendingAwake.Clear();
				foreach (MonoBehaviour b in wake)
				{
					if (!b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy) Wake(b);
				}
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) return m;
				}
			}
			return null;
		}

		static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return null;
			return Invoke(b, m, new object[0]);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(b.GetType().Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		internal static bool CallMessage(Component c, string name, object value)
		{
			MonoBehaviour b = c as MonoBehaviour;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (b == null || m == null) return false;
			object result = Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
			if (result is IEnumerator)
			{
				StartCoroutine(b, (IEnumerator)result, null);
			}
			return true;
		}

		static void RunInvokes(MonoBehaviour b)
		{
			if (b.invokes.Count == 0 || !Live(b)) return;
			foreach (InvokeState i in b.invokes.ToArray())
			{
				if (i.at > Time.time + 1e-4f || !b.invokes.Contains(i)) continue;
				if (i.repeat > 0f)
				{
					i.at += i.repeat;
				}
				else
				{
					b.invokes.Remove(i);
				}
				CallMessage(b, i.methodName, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			CoroutineState s = new CoroutineState();
			s.owner = owner;
			s.methodName = name;
			s.stack.Push(routine);
			owner.coroutines.Add(s);
			Step(s);
			Coroutine c = new Coroutine();
			c.state = s;
			return c;
		}

		static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
		{
			if (b.coroutines.Count == 0) return;
			foreach (CoroutineState s in b.coroutines.ToArray())
			{
				if (s.stopped || s.done || b.destroyed || !b.gameObject.activeInHierarchy) continue;
				if (s.endOfFrame != endOfFrame) continue;
				if (s.yieldFrame >= FrameCount && !endOfFrame) continue;
				if (s.resumeAt >= 0f && Time.time + 1e-4f < s.resumeAt) continue;
				if (s.waitingFor != null && !s.waitingFor.done && !s.waitingFor.stopped) continue;
				Step(s);
			}
			b.coroutines.RemoveAll(delegate(CoroutineState s) { return s.done || s.stopped; });
		}

		static void Step(CoroutineState s)
		{
			s.resumeAt = -1f;
			s.endOfFrame = false;
			s.waitingFor = null;
			while (s.stack.Count > 0 && !s.stopped)
			{
				IEnumerator e = s.stack.Peek();
				bool moved;
				try
				{
					moved = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogError("Coroutine " + s.owner.GetType().Name + "." + s.methodName + ": " + ex);
					s.done = true;
					return;
				}
				if (!moved)
				{
					s.stack.Pop();
					continue;
				}
				object y = e.Current;
				s.yieldFrame = FrameCount;
				if (y is WaitForSeconds)
				{
					s.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					s.endOfFrame = true;
					return;
				}
				if (y is Coroutine)
				{
					CoroutineState other = ((Coroutine)y).state;
					if (other != null && !other.done && !other.stopped)
					{
						s.waitingFor = other;
						return;
					}
					continue;
				}
				if (y is IEnumerator)
				{
					s.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WWW)
				{
					// A WWW has already read its file when it is constructed here, so the
					// coroutine goes on at once; Unity waits until the download is done.
					continue;
				}
				return;
			}
			s.done = true;
		}

		// ---- triggers ----

		static void CheckTriggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && col.enabled) colliders.Add(col);
				}
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Pairs are tested only with Overlaps, and no Rigidbody is needed here; Unity
					// sends trigger messages only when one collider of the pair has a Rigidbody.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					long key = PairKey(a, b);
					now.Add(key);
					string message = touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (long key in touching)
			{
				if (now.Contains(key)) continue;
				Collider a = Collider.ById((int)(key >> 32)), b = Collider.ById((int)(key & 0xffffffff));
				if (a != null && b != null)
				{
					a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static long PairKey(Collider a, Collider b)
		{
			return ((long)a.id << 32) | (uint)b.id;
		}
	}
}
