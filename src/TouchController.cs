using UnityEngine;

[System.Serializable]
public class TouchController : MonoBehaviour
{
	public 							bool getLastTouch 			= false;
	
	public 							Vector2 pos 				= Vector2.zero;
	public 							TouchPhase phase 			= TouchPhase.Canceled;
	public 							Vector2 delta 				= Vector2.zero;
	public							int touchCount 				= 0;
		
	private 							bool touchBegan 			= false;
	private 							GameObject aboutToTap;
		
	/// <summary>
	/// One shared instance per run; New() creates it on first use and later callers get the same
	/// object.
	/// </summary>
	[System.NonSerialized] 				public static TouchController instance;
	[System.NonSerialized] public static GameObject tcObj;
	[System.NonSerialized] public static AudioClip tapSound;
	
	
	/// <summary>
	/// Get a static instance of the touch controller. Create
	/// one if one doesn't already exist.
	/// </summary>
	public static TouchController New()
	{
		// Uses the UnityEngine.Object bool conversion, so an instance that has been destroyed also
		// counts as missing.
		if(instance)
		{
			return instance;
		}
		else
		{
			tcObj = new GameObject("TouchController");
			instance = tcObj.AddComponent(typeof(TouchController)) as TouchController;
			return instance;
		}
	}
	
	
	public void Awake()
	{
		// Keeps the controller across scene loads so the static instance stays valid after
		// LoadLevel.
		DontDestroyOnLoad(transform);
	}
	
	
	/// <summary>
	/// Update all touch variables for every frame.
	/// </summary>
	public void Update()
	{
		// An Ended phase lasts exactly one frame, then falls back to Canceled so the release is
		// not read twice.
		if(touchBegan && phase == TouchPhase.Ended){
			touchBegan = false;
			phase = TouchPhase.Canceled;
		}
			
		Touch touch = new Touch();
		// iPhone(or any screen that supports multi-touch) touches
		if(Input.touchCount > 0)
		{
			// With several fingers down, getLastTouch picks the newest touch instead of the first
			// one.
			if(getLastTouch)
				touch = Input.GetTouch(Input.touchCount - 1);
			else
				touch = Input.GetTouch(0);
					
			pos   = touch.position;
			phase = touch.phase;
			delta = touch.deltaPosition;
			touchCount = Input.touchCount;
		}
		// mouse input
		else if(Input.GetMouseButtonDown(0))
		{
			phase = TouchPhase.Began;
			pos = Input.mousePosition;
			delta = Vector2.zero;
			touchBegan = true;
			touchCount = 1;
		}
		else if(touchBegan && Input.GetMouseButtonUp(0))
		{
			phase = TouchPhase.Ended;
			pos = Input.mousePosition;
			delta = Vector2.zero;
			touchCount = 0;
		}
		else if(touchBegan && pos != (Vector2)Input.mousePosition)
		{
			phase = TouchPhase.Moved;
			delta = (Vector2)Input.mousePosition - pos;
			pos = Input.mousePosition;
			touchCount = 1;
		}
		else if(touchBegan && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0))
		{
			phase = TouchPhase.Stationary;
			pos = Input.mousePosition;
			delta = Vector2.zero;
			touchCount = 1;
		}
		else
		{
			// touch is a default struct here, so pos is reset to its zero position.
			pos = touch.position;
			phase = TouchPhase.Canceled;
			delta = Vector2.zero;
			touchCount = 0;	
		}
		
		// Guarantees delta is nonzero only in the Moved phase, whatever branch ran above.
		if(phase != TouchPhase.Moved)
			delta = Vector2.zero;
	}
		
	/// <summary>
	/// Handles tap detection.
	/// </summary>
	public bool Tap(GameObject obj)
	{
		// A tap needs the press to start on obj and the release to land on it again; dragging off
		// cancels it.
		if(Began() && CheckHit(obj)) aboutToTap = obj;
		
		if(Ended() && aboutToTap == obj) 
		{
			aboutToTap = null;
			bool tap = CheckHit(obj);
			
			return tap;
		}
		
		return false;
	}
	
	/// <summary>
 	/// Querys if when the touch began the object was hit.
 	/// </summary>
	/// <returns>
	/// True if the touch began hit the gameobject.
	/// </returns>
	public bool BeganHit(GameObject obj)
	{
		return Began() ? CheckHit(obj) : false;
	}
	
	/// <summary>
 	/// Querys if when the touch ended the object was hit.
 	/// </summary>
	/// <returns>
	/// True if the touch ended on the gameobject.
	/// </returns>
	public bool EndedHit(GameObject obj)
	{
		return Ended() ? CheckHit(obj) : false;
	}
	
	/// <summary>
 	/// Querys if the touch moved on the object.
 	/// </summary>
	/// <returns>
	/// True if the moving touch hit the gameobject.
	/// </returns>
	public bool MovedHit(GameObject obj)
	{
		return Moved() ? CheckHit(obj) : false;
	}
	
	/// <summary>
 	/// Querys if when the touch is stationary it hit the object.
 	/// </summary>
	/// <returns>
	/// True if the stationary touch hit the gameobject.
	/// </returns>
	public bool StationaryHit(GameObject obj)
	{
		return Stationary() ? CheckHit(obj) : false;
	}
	
	/// <summary>
	  /// Is touch began.
	  /// </summary>
	public bool Began()
	{
		return phase == TouchPhase.Began;
	}
	
	/// <summary>
	  /// Is touch ended.
	  /// </summary>
	public bool Ended()
	{
		return phase == TouchPhase.Ended;
	}
	
	/// <summary>
 	/// Is touch moved.
	  /// </summary>
	public bool Moved()
	{
		return phase == TouchPhase.Moved;
	}
	
	/// <summary>
  	/// Is touch stationary.
 	/// </summary>
	public bool Stationary()
	{
		return phase == TouchPhase.Stationary;
	}
	
	/// <summary>
	  /// Cancelled. This shouldn't occur! (touch ended without generating an ended phase)
  	/// </summary>
	public bool Cancelled()
	{
		return phase == TouchPhase.Canceled;
	}
	
	/// <summary>
	/// Check if the screen position of this touch hits the object
	/// using a ray cast
	/// </summary>
	public bool CheckHit(GameObject obj)
	{
		if(!obj.activeInHierarchy) return false;
		// Needs a camera tagged MainCamera; the ray is tested only against obj's own collider, up
		// to 1000 units.
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		return obj.collider.Raycast(ray, out hit, 1000.0f);
	}
	
	
	
	
	
	public void Main(){}
}
