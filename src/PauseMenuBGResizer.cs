/*
 * Scales the object once at start to the main camera's visible width, keeping its authored X:Y
 * ratio. It then shifts the object left by half that width and down by its full new height.
 */
using UnityEngine;

public class PauseMenuBGResizer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		float scaleRatio = transform.localScale.x/transform.localScale.y;
		
		float leftScreenExtents = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		float rightScreenExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
		
		float screenWidth = rightScreenExtents - leftScreenExtents;
		float newScaleY = screenWidth/scaleRatio;
		
		Vector3 newScale = new Vector3(screenWidth,newScaleY,1.0f);
		transform.localScale = newScale;
		
		Vector3 newPos = new Vector3(-screenWidth/2,-newScaleY,0);
		transform.localPosition = newPos;
	}
}
