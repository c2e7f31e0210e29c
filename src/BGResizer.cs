/*
 * Fits the object once at start to the main camera's visible width, keeping its authored X:Y scale
 * ratio.
 */
using UnityEngine;

public class BGResizer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		float scaleRatio = transform.localScale.x/transform.localScale.y;
		
		float leftScreenExtents = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		float rightScreenExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
		
		float screenWidth = rightScreenExtents - leftScreenExtents;
		// A scale of 2x1 gives a ratio of 2, so a visible width of 10 yields a scale of (10, 5, 1)
		// and an x position of -5.
		float newScaleY = screenWidth/scaleRatio;
		
		Vector3 newScale = new Vector3(screenWidth,newScaleY,1.0f);
		transform.localScale = newScale;
		
		Vector3 newPos = new Vector3(-screenWidth/2,0,0);
		transform.localPosition = newPos;
	}
}
