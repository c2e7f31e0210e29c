// Stand-in for Unity's engine for this project: the frame loop, messages, coroutines, invokes, triggers, loading, Time, Input, Screen, PlayerPrefs, Application, Resources, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Each frame advances game time by exactly a sixtieth of a second, whatever the wall clock
		/// does, whereas in Unity frame length varies with the device and load.
		/// </summary>
		internal const double FrameTime = 1.0 / 60, FixedStep = 0.02, Epsilon = 1e-6;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> resources = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<(string name, bool additive)> loads = new List<(string, bool)>();
		static readonly Dictionary<(Type, string), List<Message>> messages = new Dictionary<(Type, string), List<Message>>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<GameObject> built;
		static bool buildingScene, inFrame, inFixed, inEndOfFrame;
		static int buildDepth;

		internal static int frameCount;
		internal static double frameTime, fixedTime, realTime;
		internal static float deltaTime = (float)FrameTime, timeScale = 1;

		internal static double Now => inFixed ? fixedTime : frameTime;

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool done;
		}

		sealed class Message
		{
			public MethodInfo method;
			public Type parameter;
		}

		internal static void Step()
		{
			inFrame = true;
			frameCount++;
			realTime += FrameTime;
			double scaled = FrameTime * timeScale;
			frameTime += scaled;
			while (fixedTime + FixedStep <= frameTime + Epsilon)
			{
				fixedTime += FixedStep;
				inFixed = true;
				deltaTime = (float)FixedStep;
				RunStarts();
				foreach (MonoBehaviour b in Behaviours())
					if (Runs(b))
						Call(b, "FixedUpdate");
				Triggers();
				inFixed = false;
			}
			deltaTime = (float)scaled;
			Input.Apply();
			RunStarts();
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b))
					Call(b, "Update");
			RunInvokes();
			RunRoutines(false);
			RunRoutines(true);
			FlushDestroys();
			while (loads.Count > 0)
			{
				(string name, bool additive) = loads[0];
				loads.RemoveAt(0);
				Load(name, additive);
				FlushDestroys();
			}
			Input.Advance();
			inFrame = false;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour b)
						list.Add(b);
			return list;
		}

		static bool Runs(MonoBehaviour b) => b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour b in Behaviours())
					if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					{
						b.started = again = true;
						Call(b, "Start");
					}
			}
		}

		// Messages: found by name on the script's own classes, whatever their access; one argument at most.
		internal static bool Call(MonoBehaviour b, string name, object argument = null, bool hasArgument = false)
		{
			Message m = Lookup(b.GetType(), name, hasArgument);
			if (m == null)
				return false;
			try
			{
				object[] args = m.parameter == null ? null : new[] { Argument(argument, m.parameter) };
				if (m.method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
					StartCoroutine(b, routine);
			}
			catch (Exception e)
			{
				LogException(e, m.method.DeclaringType.Name + "." + name);
			}
			return true;
		}

		static Message Lookup(Type type, string name, bool hasArgument)
		{
			if (!messages.TryGetValue((type, name), out List<Message> list))
			{
				messages[(type, name)] = list = new List<Message>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] p = method.GetParameters();
						if (method.Name == name && p.Length <= 1 && !method.ContainsGenericParameters)
							list.Add(new Message { method = method, parameter = p.Length == 1 ? p[0].ParameterType : null });
					}
			}
			return list.Find(m => (m.parameter != null) == hasArgument) ?? (list.Count > 0 ? list[0] : null);
		}

		static object Argument(object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (!type.IsInstanceOfType(value) && type.IsPrimitive && value is IConvertible)
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			return value;
		}

		internal static void LogException(Exception e, string where)
		{
			Host.Print("Exception: " + e.GetType().Name + ": " + e.Message + " (in " + where + ")");
		}

		// SendMessage: every script on an active object that has the method gets it, enabled or not.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool found = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed)
						found |= Call(b, name, value, value != null);
			return found;
		}

		internal static void Register(GameObject go)
		{
			go.inScene = buildDepth == 0 || buildingScene;
			if (go.inScene)
				objects.Add(go);
			if (buildDepth > 0)
			{
				built.Add(go);
				go.pending = go.inScene;
			}
		}

		// Awake once, then OnEnable, for a script on an active object (not while its level is being built).
		internal static void Wake(MonoBehaviour b)
		{
			GameObject go = b.gameObject;
			if (b.destroyed || go.pending || !go.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.enableCalled && !b.destroyed && go.activeInHierarchy)
			{
				b.enableCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (b.enabled)
				Wake(b);
			else if (b.enableCalled)
			{
				b.enableCalled = false;
				Call(b, "OnDisable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
					Wake(b);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy)
					Activate(child.gameObject);
		}

		// OnDisable, and the object's coroutines stop, for it and its children that were active.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.enableCalled)
				{
					b.enableCalled = false;
					Call(b, "OnDisable");
				}
			foreach (Coroutine co in routines)
				if (co.owner.gameObject == go)
					co.done = true;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.self)
					Deactivate(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (b.destroyed || !b.gameObject.activeInHierarchy)
			{
				Host.Print("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = b, routine = routine };
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Type t = co.routine.GetType();
				string n = t.Name;
				int open = n.IndexOf('<'), close = n.IndexOf('>');
				LogException(e, t.DeclaringType?.Name + "." + (open >= 0 && close > open ? n.Substring(open + 1, close - open - 1) : n));
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			co.frame = frameCount + 1;
			co.until = current is WaitForSeconds wait ? Now + wait.seconds : 0;
			co.endOfFrame = current is WaitForEndOfFrame;
			if (co.endOfFrame && !inEndOfFrame)
				co.frame = frameCount;
		}

		static void RunRoutines(bool endOfFrame)
		{
			inEndOfFrame = endOfFrame;
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && co.endOfFrame == endOfFrame && co.frame <= frameCount && frameTime + Epsilon >= co.until)
					Advance(co);
			routines.RemoveAll(c => c.done);
			inEndOfFrame = false;
		}

		// Due invokes in order of time; they run on disabled scripts and inactive objects too, as in Unity.
		static void RunInvokes()
		{
			List<Invocation> due = invokes.FindAll(i => !i.done);
			while (true)
			{
				Invocation next = null;
				foreach (Invocation i in due)
					if (!i.done && i.due <= frameTime + Epsilon && (next == null || i.due < next.due))
						next = i;
				if (next == null)
					break;
				if (next.rate > 0)
					next.due += next.rate;
				else
					next.done = true;
				if (!next.owner.destroyed && !Call(next.owner, next.name))
					Host.Print("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.name + " couldn't be called.");
			}
			invokes.RemoveAll(i => i.done);
		}

		// Pairs of enabled colliders on active objects, one a trigger at least, whose world boxes overlap.
		static void Triggers()
		{
			List<Collider> colliders = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider k && k.enabled)
						{
							colliders.Add(k);
							boxes.Add(k.bounds);
						}
			// Pairs that stop overlapping simply drop out of touching, with no OnTriggerExit,
			// which Unity would send; unlike Unity, neither side needs a Rigidbody, and only the
			// world-space bounding boxes are compared, not the colliders' real shapes.
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, bool)> events = new List<(Collider, Collider, bool)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !a.isTrigger && !b.isTrigger
						|| Physics.Ignored(a.gameObject.layer, b.gameObject.layer) || !boxes[i].Intersects(boxes[j]))
						continue;
					(Collider, Collider) pair = a.id < b.id ? (a, b) : (b, a);
					now.Add(pair);
					events.Add((a, b, touching.Contains(pair)));
				}
			touching = now;
			foreach ((Collider a, Collider b, bool stay) in events)
			{
				string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(a.gameObject, message, b);
				SendTrigger(b.gameObject, message, a);
			}
		}

		static void SendTrigger(GameObject go, string message, Collider other)
		{
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed)
						Call(b, message, other, true);
		}

		internal static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject go)
					DestroyNow(go);
				else if (o is Component c && !(o is Transform) && !c.destroyed)
				{
					c.gameObject.components.Remove(c);
					if (c is MonoBehaviour b && b.enableCalled)
					{
						b.enableCalled = false;
						Call(b, "OnDisable");
					}
					c.destroyed = true;
				}
				else if (!(o is Component))
					o.destroyed = true;
			}
			Sweep();
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			if (go.activeInHierarchy)
				Deactivate(go);
			go.transform.parent?.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		static void Sweep()
		{
			objects.RemoveAll(go => go.destroyed);
			foreach (Coroutine co in routines)
				co.done |= co.owner.destroyed;
			routines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.done || i.owner.destroyed);
		}

		internal static void RequestLoad(string name, bool additive)
		{
			if (inFrame)
				loads.Add((name, additive));
			else
			{
				Load(name, additive);
				FlushDestroys();
			}
		}

		static void Load(string name, bool additive)
		{
			if (!levels.TryGetValue(name, out Action build))
			{
				Host.Print("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.keep)
						DestroyNow(go);
				Sweep();
				Application.loadedLevelName = name;
			}
			Host.Print("Loaded level " + name + (additive ? " (additive)" : ""));
			Build(() =>
			{
				build();
				return null;
			}, true, null);
		}

		// Objects made inside build() wait for their Awake and OnEnable until it returns, as in a scene load.
		static GameObject Build(Func<GameObject> build, bool scene, Action<GameObject> place)
		{
			List<GameObject> outer = built, made = new List<GameObject>();
			bool outerScene = buildingScene;
			built = made;
			buildingScene = scene;
			buildDepth++;
			GameObject root;
			try
			{
				root = build();
			}
			finally
			{
				buildDepth--;
				built = outer;
				buildingScene = outerScene;
			}
			if (root != null && place != null)
				place(root);
			if (buildDepth > 0)
				outer.AddRange(made);
			else if (scene)
			{
				foreach (GameObject go in made)
					go.pending = false;
				foreach (GameObject go in made)
					if (go.activeInHierarchy)
						foreach (Component c in go.components.ToArray())
							if (c is MonoBehaviour b)
								Wake(b);
			}
			return root;
		}

		// A resource is built once, out of the scene: never updated nor found, and its scripts never wake.
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject root))
				return root;
			if (!resources.TryGetValue(path, out Func<GameObject> build))
				return null;
			return prefabs[path] = Build(build, false, null);
		}

		/// <summary>
		/// Unity can copy any object; here only the root of a resource is rebuilt from its
		/// registered builder, and anything else prints a line and gives null.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			foreach (KeyValuePair<string, GameObject> prefab in prefabs)
				if (go != null && ReferenceEquals(prefab.Value, go))
				{
					GameObject copy = Build(resources[prefab.Key], true, root =>
					{
						root.name = go.name + "(Clone)";
						root.transform.position = position;
						root.transform.rotation = rotation;
					});
					return original is GameObject ? copy : copy.GetComponent(original.GetType());
				}
			Host.Print("Instantiate: only a resource's root can be copied here, not " + original);
			return null;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			foreach (GameObject prefab in prefabs.Values)
				MarkDestroyed(prefab);
			prefabs.Clear();
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loads.Clear();
			touching.Clear();
			Physics.ignored.Clear();
			inFrame = inFixed = inEndOfFrame = false;
			frameCount = 0;
			frameTime = fixedTime = realTime = 0;
			deltaTime = (float)FrameTime;
			timeScale = 1;
			Input.Clear();
			Screen.Set(640, 960, 0);
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Random.generator = new System.Random(0);
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = "";
			Application.targetFrameRate = -1;
		}
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;
		public static float fixedDeltaTime => (float)Engine.FixedStep;
		public static float time => (float)Engine.Now;
		/// <summary>
		/// Grows by the fixed sixtieth on every Step, not with the wall clock as Unity's does.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.realTime;
		public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = Math.Max(0, value); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Touches come from the host; there is no mouse.
	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		static readonly List<(int finger, TouchPhase phase, Vector2 position)> queue = new List<(int, TouchPhase, Vector2)>();

		public static Vector3 acceleration { get; internal set; }
		public static int touchCount => current.Count;
		/// <summary>
		/// The mouse always reads zero and unpressed here, whereas Unity by default mimics the
		/// mouse with the first touch.
		/// </summary>
		public static Vector3 mousePosition => Vector3.zero;

		public static Touch GetTouch(int index) => current[index];
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;

		internal static void Queue(int finger, TouchPhase phase, Vector2 position) => queue.Add((finger, phase, position));

		// One queued change per finger a frame, so a press and a release sent together take two frames.
		internal static void Apply()
		{
			HashSet<int> seen = new HashSet<int>();
			for (int i = 0; i < queue.Count; i++)
			{
				(int finger, TouchPhase phase, Vector2 position) = queue[i];
				if (!seen.Add(finger))
					continue;
				queue.RemoveAt(i--);
				int k = current.FindIndex(t => t.fingerId == finger);
				if (phase == TouchPhase.Began)
				{
					Touch touch = new Touch { fingerId = finger, position = position, phase = phase };
					if (k < 0)
						current.Add(touch);
					else
						current[k] = touch;
				}
				else if (k >= 0)
				{
					Touch touch = current[k];
					touch.deltaPosition = phase == TouchPhase.Moved ? position - touch.position : Vector2.zero;
					if (phase == TouchPhase.Moved)
						touch.position = position;
					touch.phase = phase;
					current[k] = touch;
				}
			}
		}

		internal static void Advance()
		{
			current.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < current.Count; i++)
			{
				Touch touch = current[i];
				touch.phase = TouchPhase.Stationary;
				touch.deltaPosition = Vector2.zero;
				current[i] = touch;
			}
		}

		internal static void Clear()
		{
			current.Clear();
			queue.Clear();
			acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Unity reports the device's real screen; here the size is whatever the host last set, 640
		/// by 960 after a reset, with dpi 0.
		/// </summary>
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		public static float dpi { get; private set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void Set(int width, int height, float dpi)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints exist, held in memory and wiped by each host reset, whereas Unity keeps prefs
		/// on disk between runs and also stores floats and strings.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Only stored: frames here always advance by a fixed sixtieth of a second, whereas Unity
		/// paces its real frames by this value.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) => Engine.RequestLoad(name, false);
		public static void LoadLevelAdditive(string name) => Engine.RequestLoad(name, true);
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.Prefab(path);

		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject root = Engine.Prefab(path);
			if (root == null || systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(root))
				return root;
			return root.GetComponent(systemTypeInstance);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message == null ? "Null" : message.ToString());
		/// <summary>
		/// Draws nothing, whereas Unity shows the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
	}
}
