using UnityEngine;

/// <summary>
/// What NewTouchController passes to a callback: the touch's screen position.
/// </summary>
public class TouchData
{
	public Vector2 pos;
}
