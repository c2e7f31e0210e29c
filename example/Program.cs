/*
 * Drives the game from a script read on standard input. After registering the levels, setting a
 * 640 by 960 screen and loading Boot, each remaining line is echoed and dispatched by Run. Touch
 * commands go to Host as down, move and up events, each followed by one Host.Step so every event
 * gets its own frame. Taps aim at an object by name through ScreenPosition. show prints an
 * object's transform, public fields and a fixed set of properties, through Format.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The start: registers the levels, loads "Boot" and plays one typed command a line, printing what happens.
public static class Program
{
	public static void Main()
	{
		// The invariant culture keeps decimal points as dots in parsed numbers and printed
		// vectors.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		Host.SetScreen(640, 960, 0);
		Host.LoadLevel("Boot");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			Run(line);
		}
	}

	public static void Run(string line)
	{
		// The line splits at the first space only, so "tap Play Button" gives tap and "Play
		// Button"; with no argument, rest is null.
		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0])
		{
			case "load": Host.LoadLevel(rest); break;
			case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
			case "tap": Press(rest); Release(); break;
			case "press": Press(rest); break;
			case "release": Release(); break;
			case "swipe": Swipe(rest); break;
			case "tilt": Host.SetTilt(float.Parse(rest, CultureInfo.InvariantCulture)); break;
			case "show": Show(rest); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static void Press(string name)
	{
		// Without a name the press lands on the screen centre, (320, 480) on this screen.
		Vector2? pos = name == null ? new Vector2(Screen.width / 2f, Screen.height / 2f) : ScreenPosition(name);
		if (pos == null)
		{
			Console.WriteLine("no camera sees " + name);
			return;
		}
		Host.TouchDown(pos.Value);
		Host.Step();
	}

	static void Release()
	{
		Host.TouchUp();
		Host.Step();
	}

	static void Swipe(string direction)
	{
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// Any word other than left, right or up swipes down.
		Vector2 way = direction == "left" ? new Vector2(-1, 0) : direction == "right" ? new Vector2(1, 0) : direction == "up" ? new Vector2(0, 1) : new Vector2(0, -1);
		Host.TouchDown(centre);
		Host.Step();
		for (int i = 1; i <= 4; i++)
		{
			// There are four moves of a quarter of a third of the width each, reaching 53.3,
			// 106.7, 160 and 213.3 pixels out on a 640-wide screen; vertical swipes use the width
			// too.
			Host.TouchMove(centre + way * (Screen.width / 3f * i / 4));
			Host.Step();
		}
		Release();
	}

	// The screen point of the object's collider centre, through the first camera whose ray from it hits the collider.
	public static Vector2? ScreenPosition(string name)
	{
		// Active objects are looked up first, then Host.FindAny is tried.
		GameObject target = GameObject.Find(name) ?? Host.FindAny(name);
		if (target == null)
			return null;
		Vector3 world = target.collider != null ? target.collider.bounds.center : target.transform.position;
		foreach (Camera camera in Host.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).Where(c => c != null && c.enabled))
		{
			Vector3 screen = camera.WorldToScreenPoint(world);
			RaycastHit hit;
			// A camera counts only if the point lands on screen and, when there is a collider, a
			// ray through that point hits it within 100000 units.
			if (screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height
				&& (target.collider == null || target.collider.Raycast(camera.ScreenPointToRay(screen), out hit, 100000f)))
				return new Vector2(screen.x, screen.y);
		}
		return null;
	}

	static void Show(string name)
	{
		GameObject go = GameObject.Find(name) ?? Host.FindAny(name);
		if (go == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		Transform t = go.transform;
		Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + t.position + ", rotation " + t.eulerAngles + ", scale " + t.localScale);
		foreach (Component component in go.GetComponents<Component>())
		{
			if (component is Transform)
				continue;
			Type type = component.GetType();
			var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + " " + Format(f.GetValue(component)));
			// Only these property names are tried, and only those the type declares are printed.
			var properties = new[] { "enabled", "isPlaying", "playing", "text", "material", "isTrigger", "pitch", "clip", "loop" }
				.Select(p => type.GetProperty(p, BindingFlags.Public | BindingFlags.Instance))
				.Where(p => p != null)
				.Select(p => p.Name + " " + Format(p.GetValue(component)));
			Console.WriteLine("  " + type.Name + ": " + string.Join(", ", fields.Concat(properties)));
		}
	}

	static string Format(object value)
	{
		// Unity objects print by name; the bool test is false for a destroyed object, which prints
		// null.
		if (value is UnityEngine.Object unityObject)
			return unityObject ? unityObject.name : "null";
		// Strings are checked before IEnumerable, so a string is quoted rather than listed as
		// characters.
		if (value is string text)
			return "\"" + text + "\"";
		if (value is IEnumerable list)
			return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		return value == null ? "null" : value.ToString();
	}
}
