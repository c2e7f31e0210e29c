/*
 * Turns touches reported by NewTouchController into swipes that drive CarController1. The first
 * touch that begins starts the run, and that handler then removes itself. Each touch that begins
 * records its start point and time and registers Moved and Ended handlers. A swipe counts once the
 * touch travels farther than swipeThreshold within swipeTimeThreshold seconds, judged either while
 * it moves or when it ends. Both handlers are removed after a swipe so that one touch yields at
 * most one swipe.
 */
using UnityEngine;

[System.Serializable]
public class InputController : MonoBehaviour 
{
	public 			Camera renderCam;
	public 			float swipeTimeThreshold 		= 0.7f;
	public 			float swipeDistanceThreshold 	= 1f;
	
	public 			CarController1 carController;
	
	private 		Vector2 beganPos 				= Vector2.zero;
	private 		Vector2 endedPos 				= Vector2.zero;
	private 		Vector2 movedPos 				= Vector2.zero;
	private 		float beganTime;
	private 		float swipeThreshold;
	private 		System.Action<TouchData> startGame;
	
	public void Start ()
	{
		// Sets the threshold in pixels. At 326 dpi and 1 inch it is 326 px. When the dpi is
		// unknown it falls back to a quarter of the width, so a 1080 px screen gives 270.
		if(Screen.dpi > 0)
			swipeThreshold = Screen.dpi * swipeDistanceThreshold;
		else
			swipeThreshold = Screen.width/4.0f;
	}
	
	public void OnEnable()
	{
		NewTouchController.AddLayer(this.gameObject, 31, renderCam, true );
		NewTouchController.AddCallback(TouchPhase.Began, TouchBegan);
		// The delegate is kept in startGame so that the same reference can be passed to
		// RemoveCallback later.
		NewTouchController.AddCallback(TouchPhase.Began, startGame = delegate(TouchData td) { StartGame(); });
	}
	
	public void OnDisable()
	{
		NewTouchController.RemoveLayer(this.gameObject);
	}
	
	public void StartGame()
	{
		carController.StartRun();
		NewTouchController.RemoveCallback(TouchPhase.Began, startGame);
	}
	
	public void TouchBegan(TouchData td)
	{
		beganPos = td.pos;
		beganTime = Time.realtimeSinceStartup;
		// Registered afresh for every touch and removed when a swipe is found or the touch ends.
		NewTouchController.AddCallback(TouchPhase.Ended, TouchEnded);
		NewTouchController.AddCallback(TouchPhase.Moved, TouchMoved);
	}
	
	public void TouchMoved(TouchData td)
	{
		movedPos = td.pos;
		// Real time is used, so the swipe window ignores Time.timeScale.
		if(Vector2.Distance(movedPos, beganPos) > swipeThreshold && (Time.realtimeSinceStartup - beganTime) < swipeTimeThreshold)
		{
			endedPos = movedPos;
			CheckSwipeDirection();
			// Removing the Ended handler here keeps the end of the same touch from firing a second
			// swipe.
			NewTouchController.RemoveCallback(TouchPhase.Ended, TouchEnded);
			NewTouchController.RemoveCallback(TouchPhase.Moved, TouchMoved);
		}
	}
	
	public void TouchEnded(TouchData td)
	{
		endedPos = td.pos;
		NewTouchController.RemoveCallback(TouchPhase.Ended, TouchEnded);
		NewTouchController.RemoveCallback(TouchPhase.Moved, TouchMoved);
		// Handlers are removed before the test, so a slow or short touch still clears them.
		if((Time.realtimeSinceStartup - beganTime) < swipeTimeThreshold && Vector2.Distance(endedPos, beganPos) > swipeThreshold)
			CheckSwipeDirection();
	}
	
	public void CheckSwipeDirection()
	{
		float deltaX = endedPos.x - beganPos.x;
		float deltaY = endedPos.y - beganPos.y;
		// The dominant axis wins. For example, (300, -100) is a right swipe and (50, -400) is a
		// down swipe, which does nothing. When both sizes are equal the swipe counts as vertical.
		if(Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
			if(deltaX > 0)
				SwipeRight();
			else
				SwipeLeft();
		else if(deltaY > 0)
			SwipeUp();
		else
			SwipeDown();
	}
	
	public void SwipeUp()
	{
		carController.Jump();
	}
	
	public void SwipeDown()
	{
	}
	
	public void SwipeLeft()
	{
		carController.TurnLeft();
	}
	
	public void SwipeRight()
	{
		carController.TurnRight();
	}
	
	public void Main(){}
}
