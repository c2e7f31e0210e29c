using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Layered touch dispatcher: layers get the touch by depth, highest first, each firing the elements
/// its touch hits, then its screen-wide callbacks.
/// </summary>
public class NewTouchController : MonoBehaviour
{
	class Element
	{
		public GameObject gameObject;
		public TCPhase phase;
		public System.Action<TouchData> callback;
		public bool began;
	}

	class Callback
	{
		public TouchPhase phase;
		public System.Action<TouchData> callback;
	}

	class Layer
	{
		public GameObject owner;
		public int depth;
		public Camera camera;
		public bool lastTouch;
		public List<Element> elements = new List<Element>();
		public List<Callback> callbacks = new List<Callback>();
	}

	static NewTouchController instance;

	List<Layer> layers = new List<Layer>();
	Layer lastAdded;

	/// <summary>
	/// Made on first use and kept across level loads, as TouchController.New does.
	/// </summary>
	static NewTouchController New()
	{
		if (!instance)
		{
			GameObject tcObj = new GameObject("NewTouchController");
			DontDestroyOnLoad(tcObj);
			instance = tcObj.AddComponent<NewTouchController>();
		}
		return instance;
	}

	/// <summary>
	/// lastTouch: with several fingers down the layer follows the newest one, else the first.
	/// </summary>
	public static void AddLayer(GameObject owner, int depth, Camera camera, bool lastTouch)
	{
		RemoveLayer(owner);
		Layer layer = new Layer();
		layer.owner = owner;
		layer.depth = depth;
		layer.camera = camera;
		layer.lastTouch = lastTouch;
		List<Layer> layers = New().layers;
		// Of equal depths, the layer added last comes first.
		int index = 0;
		while (index < layers.Count && layers[index].depth > depth)
			index++;
		layers.Insert(index, layer);
		instance.lastAdded = layer;
	}

	public static void RemoveLayer(GameObject owner)
	{
		if (instance)
			instance.layers.RemoveAll(layer => layer.owner == owner);
	}

	public static void AddLayerElement(GameObject element, TCPhase phase, System.Action<TouchData> callback)
	{
		Element added = new Element();
		added.gameObject = element;
		added.phase = phase;
		added.callback = callback;
		New().lastAdded.elements.Add(added);
	}

	/// <summary>
	/// The callback joins the layer of the object whose method it is, else the last layer added.
	/// </summary>
	public static void AddCallback(TouchPhase phase, System.Action<TouchData> callback)
	{
		Layer layer = New().lastAdded;
		Component owner = callback.Target as Component;
		if (owner)
			layer = instance.layers.Find(found => found.owner == owner.gameObject) ?? layer;
		Callback added = new Callback();
		added.phase = phase;
		added.callback = callback;
		layer.callbacks.Add(added);
	}

	public static void RemoveCallback(TouchPhase phase, System.Action<TouchData> callback)
	{
		if (!instance)
			return;
		foreach (Layer layer in instance.layers)
		{
			int index = layer.callbacks.FindIndex(found => found.phase == phase && found.callback == callback);
			if (index >= 0)
			{
				layer.callbacks.RemoveAt(index);
				return;
			}
		}
	}

	void Update()
	{
		if (Input.touchCount == 0)
			return;
		// Handlers may add or remove layers and callbacks: copies are walked, skipping what went.
		foreach (Layer layer in layers.ToArray())
		{
			Touch touch = Input.GetTouch(layer.lastTouch ? Input.touchCount - 1 : 0);
			TouchData touchData = new TouchData();
			touchData.pos = touch.position;
			foreach (Element element in layer.elements.ToArray())
			{
				if (!layers.Contains(layer))
					break;
				if (element.phase == TCPhase.Tap)
				{
					// A tap needs the touch to begin on the element and end on it.
					if (touch.phase == TouchPhase.Began)
						element.began = Hit(layer, element.gameObject, touch.position);
					else if (touch.phase == TouchPhase.Ended && element.began)
					{
						element.began = false;
						if (Hit(layer, element.gameObject, touch.position))
							element.callback(touchData);
					}
				}
				// Began, Moved, Stationary and Ended are named alike in TCPhase and TouchPhase.
				else if (element.phase.ToString() == touch.phase.ToString() && Hit(layer, element.gameObject, touch.position))
					element.callback(touchData);
			}
			foreach (Callback callback in layer.callbacks.ToArray())
			{
				if (callback.phase == touch.phase && layers.Contains(layer) && layer.callbacks.Contains(callback))
					callback.callback(touchData);
			}
		}
	}

	static bool Hit(Layer layer, GameObject element, Vector2 pos)
	{
		if (!element || !element.activeInHierarchy || !element.collider || !element.collider.enabled)
			return false;
		RaycastHit hit;
		return element.collider.Raycast(layer.camera.ScreenPointToRay(pos), out hit, float.MaxValue);
	}
}
