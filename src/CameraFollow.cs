/*
 * Forces this object's x position to zero every frame, because clamping between 0 and 0 always
 * yields 0.
 */
using UnityEngine;

[System.Serializable]
public class CameraFollow : MonoBehaviour 
{
	public Transform target;
	
	// Update is called once per frame
	public void Update () 
	{
		float clampedX = Mathf.Clamp(transform.position.x, 0, 0);
		
		Vector3 temp = transform.position;
		temp.x = clampedX;
		transform.position = temp;
	}
	
	public void Main(){}
}
