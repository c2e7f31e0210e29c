/*
 * Maps each level and resource name to its builder and holds the small factories every builder
 * uses. Make creates, parents, places and tags a named object. Box, Shape, Text and MakeCamera
 * call Make and then add a collider and renderer, a renderer alone, a TextMesh, or a camera. The
 * menus' level fields use the same strings registered here.
 */
using UnityEngine;

// The host's part: builds each level as its scene would hold it, from the game's own components on blank
// placeholder objects (box colliders and renderers, no meshes).
public static partial class Levels
{
	/// <summary>
	/// Horse and Horse Tilt share one builder and differ only by the tilt flag; the pause menu is a
	/// resource whose builder returns its root.
	/// </summary>
	public static void Register()
	{
		Host.RegisterLevel("Boot", BuildBoot);
		Host.RegisterLevel("Main Menu (Portrait)", BuildMainMenu);
		Host.RegisterResource("Pause Menu (Portrait)", BuildPauseMenu);
		Host.RegisterLevel("Car", BuildCar);
		Host.RegisterLevel("Horse", () => BuildHorse(false));
		Host.RegisterLevel("Horse Tilt", () => BuildHorse(true));
		Host.RegisterLevel("Jousting", BuildJousting);
	}

	static void BuildBoot()
	{
		PluginsController plugins = Make("PluginsController", null, Vector3.zero).AddComponent<PluginsController>();
		plugins.chartBoostAppID = "sample-app-id";
		plugins.chartBoostAppSignature = "sample-app-signature";
		plugins.chartBoostAppID_android = "sample-android-app-id";
		plugins.chartBoostAppSignature_android = "sample-android-app-signature";
		plugins.iTunesID = "sample-itunes-id";
		Make("LoadAdditive", null, Vector3.zero).AddComponent<LoadAdditive>();
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to that parent, or a
	/// world position when there is none. A null tag leaves the default.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		if (tag != null)
			go.tag = tag;
		return go;
	}

	/// <summary>
	/// trigger chooses between a trigger and a solid collider; the renderer's material takes the
	/// object's name.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, bool trigger, string tag = null)
	{
		GameObject go = Make(name, parent, localPosition, tag);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		go.AddComponent<MeshRenderer>().material = new Material(name);
		return go;
	}

	static GameObject Shape(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = new Material(name);
		return go;
	}

	// A track piece with the "start" and "end" children that the map controls look for.
	static Transform Track(string name, Vector3 position, float length)
	{
		Transform piece = Shape(name, null, position).transform;
		Make("start", piece, Vector3.zero);
		// For the car's TrackB, placed at z -10000 with length 10000, start lies at -10000 and end
		// at 0.
		Make("end", piece, new Vector3(0, 0, length));
		return piece;
	}

	static TextMesh Text(string name, Transform parent, Vector3 localPosition, string text = "")
	{
		TextMesh mesh = Make(name, parent, localPosition).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static Camera MakeCamera(string name, Transform parent, Vector3 localPosition, float orthographicSize, string tag = null)
	{
		Camera camera = Make(name, parent, localPosition, tag).AddComponent<Camera>();
		// With size 480 the view is 960 units tall, one unit per pixel on the 960-pixel screen.
		camera.orthographic = true;
		camera.orthographicSize = orthographicSize;
		return camera;
	}
}
