/*
 * On screens whose width-to-height ratio is above 0.6, scales the object to the main camera's
 * visible width with its authored X:Y ratio, then offsets it by half its new size on both axes.
 */
using UnityEngine;

public class BGResizerCenterPivot : MonoBehaviour
{

	void Start ()
	{
		float thisRatio = (float)Screen.width / Screen.height;
		// 768x1024 gives 0.75 and is resized; 640x1136 gives about 0.56 and keeps its authored
		// scale and position.
		if (thisRatio > 0.6f)
		{
			float scaleRatio = transform.localScale.x/transform.localScale.y;
		
			float leftScreenExtents = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
			float rightScreenExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
			
			float screenWidth = rightScreenExtents - leftScreenExtents;
			float newScaleY = screenWidth/scaleRatio;
			
			Vector3 newScale = new Vector3(screenWidth,newScaleY,1.0f);
			transform.localScale = newScale;
			
			Vector3 newPos = new Vector3(-screenWidth/2,-newScaleY/2,0);
			transform.localPosition = newPos;
		}
	}
}
