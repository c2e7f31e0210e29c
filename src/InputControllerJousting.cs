/*
 * Turns touch input into actions on the mount and the lance. The first touch starts the run
 * through a one-time delegate. Each touch records where and when it began and registers Moved and
 * Ended handlers. A swipe is recognised once it is far enough and fast enough, on either a move or
 * a release. Its dominant axis then picks the action: right or left changes lane, up jumps, and
 * down jousts.
 */
using UnityEngine;

[System.Serializable]
public class InputControllerJousting : MonoBehaviour {
	
	public Camera renderCam;
	public float swipeTimeThreshold;
	public float swipeDistanceThreshold;
	public CarControllerJousting carController;
	public LanceController lance;
	private Vector2 beganPos;
	private Vector2 endedPos;
	private Vector2 movedPos;
	private float beganTime;
	private float swipeThreshold;
	private System.Action<TouchData> startGame;
	
	public InputControllerJousting () {
		swipeTimeThreshold = 0.7f;
		swipeDistanceThreshold = 1;
		beganPos = Vector2.zero;
		endedPos = Vector2.zero;
		movedPos = Vector2.zero;
	}
	
	/// <summary>
	/// The swipe distance is swipeDistanceThreshold inches converted with the screen DPI. When the
	/// DPI is unknown (0), a quarter of the screen width is used instead.
	/// </summary>
	public void Start () {
		if(Screen.dpi > 0)
			swipeThreshold = Screen.dpi * swipeDistanceThreshold;
		else
			swipeThreshold = Screen.width/4f;
	}
	
	public void OnEnable () {
		NewTouchController.AddLayer(gameObject, 31, renderCam, true);
		NewTouchController.AddCallback(TouchPhase.Began,TouchBegan);
		// The delegate is kept in startGame so StartGame can remove this exact callback.
		NewTouchController.AddCallback(TouchPhase.Began, startGame = delegate (TouchData td) {
			StartGame();
		});
	}
	
	public void OnDisable () {
		NewTouchController.RemoveLayer(gameObject);
	}
	
	public void StartGame () {
		carController.StartRun();
		// Removes the delegate that OnEnable added, so later touches no longer call this.
		NewTouchController.RemoveCallback(TouchPhase.Began, startGame);
	}
	
	/// <summary>
	/// Moved and Ended handlers are attached only after a touch begins. Whichever handler
	/// recognises the swipe first removes both.
	/// </summary>
	public void TouchBegan (TouchData td) {
		beganPos = td.pos;
		beganTime = Time.realtimeSinceStartup;
		NewTouchController.AddCallback(TouchPhase.Ended, TouchEnded);
		NewTouchController.AddCallback(TouchPhase.Moved,TouchMoved);
	}
	
	public void TouchMoved (TouchData td) {
		movedPos = td.pos;
		// A swipe can fire before the finger lifts, once the distance exceeds the threshold within
		// swipeTimeThreshold seconds.
		if(Vector2.Distance(movedPos,beganPos) > swipeThreshold && Time.realtimeSinceStartup - beganTime < swipeTimeThreshold) {
			endedPos = movedPos;
			CheckSwipeDirection();
			NewTouchController.RemoveCallback(TouchPhase.Ended, TouchEnded);
			NewTouchController.RemoveCallback(TouchPhase.Moved, TouchMoved);
		}
	}
	
	public void TouchEnded (TouchData td) {
		endedPos = td.pos;
		NewTouchController.RemoveCallback(TouchPhase.Ended, TouchEnded);
		NewTouchController.RemoveCallback(TouchPhase.Moved, TouchMoved);
		// A release that was too slow or too short is ignored, though the handlers are still
		// removed.
		if(Time.realtimeSinceStartup - beganTime < swipeTimeThreshold && Vector2.Distance(endedPos,beganPos) > swipeThreshold) {
			CheckSwipeDirection();	
		}
	}
	
	public void CheckSwipeDirection () {
		float xDif = endedPos.x - beganPos.x;
		float yDif = endedPos.y - beganPos.y;
		// The larger axis wins. For example, a move of (120, -40) gives a right swipe, and a move
		// of (30, -90) gives a down swipe, which jousts.
		if(Mathf.Abs(xDif) > Mathf.Abs(yDif)) {		
			if(xDif > 0) {
				SwipeRight();
			}
			else {
				SwipeLeft();
			}
		}
		else {
			if(yDif > 0) {
				SwipeUp();
			}
			else {
				SwipeDown();
			}
		}	
	}
	
	public void SwipeUp () {
		carController.Jump();
	}
	
	public void SwipeDown () {
		lance.Joust();
	}
	
	public void SwipeLeft () {
		carController.TurnLeft();
	}
	
	public void SwipeRight () {
		carController.TurnRight();
	}
		
}
