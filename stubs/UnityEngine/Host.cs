// Stand-in for Unity's engine for this project: what the host (example/ and tests) drives it with.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Output = Console.WriteLine;
		public static List<string> Lines = new List<string>();

		public static event Action OnReset;

		public static void RegisterLevel(string name, Action build) => Engine.levels[name] = build;
		public static void RegisterResource(string name, Func<GameObject> build) => Engine.resources[name] = build;
		public static void LoadLevel(string name) => Engine.RequestLoad(name, false);

		public static void SetScreen(int width, int height, float dpi) => Screen.Set(width, height, dpi);
		public static void SetSeed(int seed) => Random.generator = new System.Random(seed);
		public static void SetTilt(float x) => Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z);

		public static void TouchDown(Vector2 pos, int fingerId = 0) => Input.Queue(fingerId, TouchPhase.Began, pos);
		public static void TouchMove(Vector2 pos, int fingerId = 0) => Input.Queue(fingerId, TouchPhase.Moved, pos);
		public static void TouchUp(int fingerId = 0) => Input.Queue(fingerId, TouchPhase.Ended, Vector2.zero);

		public static void Step() => Engine.Step();

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
				Engine.Step();
		}

		public static void Print(string line)
		{
			Lines.Add(line);
			Output?.Invoke(line);
		}

		public static void Reset()
		{
			Engine.Reset();
			OnReset?.Invoke();
			Lines.Clear();
		}

		public static IEnumerable<GameObject> AllObjects() => Engine.objects.ToArray();
		public static GameObject FindAny(string name) => Engine.objects.Find(go => go.name == name);
	}
}
