/*
 * On screens narrower than 0.6 width-to-height, such as 640x1136, shrinks the object to 0.85
 * scale.
 */
using UnityEngine;

public class PauseMenuButtonResizer : MonoBehaviour
{
	void Start ()
	{
		float thisRatio = (float)Screen.width / Screen.height;
		if (thisRatio < 0.6f)
		{
			transform.localScale = new Vector3(0.85f,0.85f,0.85f);
		}
	}
}
