/*
 * Leapfrogs two track segments. When the object named "Car" and tagged "player" enters this
 * trigger, it raises both speed caps. After 0.6 s it moves the next segment and this trigger to
 * the z of the current segment's "end" marker, then swaps which segment is current.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MapControl : MonoBehaviour
{
	private CarController cc;
	private Accelerometer accel;
	public Transform current;
	public Transform next;
	
	public Transform currEnd;
	public Transform nextStart;
	// Use this for initialization
	public void Start () 
	{
		// Both segments need children named "end" and "start", and Swap looks them up again.
		currEnd 	= current.FindChild("end");
		nextStart	= next.FindChild("start");

		cc = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(CarController)) as CarController;
		accel = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(Accelerometer)) as Accelerometer;
	}
	
	public void OnTriggerEnter(Collider coll)
	{
		if(coll.name == "Car" && coll.tag == "player")
			{
				StartCoroutine(ApplyMap());
				// Each pass adds 3 to the car's speed cap and 0.5 to the accelerometer's maxSpeed,
				// so the run speeds up segment by segment.
				cc.maxSpeed += 3;
				accel.maxSpeed += .5f;
			}
	}
		
	public IEnumerator ApplyMap()
	{
		yield return new WaitForSeconds(0.6f);
		// The next segment's pivot is placed at the current segment's end, so the track continues
		// there.
		float newZ 				 	= currEnd.position.z;
		Vector3 oldPos 				= next.position;
		oldPos.z					= newZ;
		next.position				= oldPos;
		
		// This reads the same end point again. The trigger moves to the join, so the car meets it
		// again when it reaches the segment just placed.
		float newZ2					= currEnd.position.z;
		Vector3 oldPos2				= transform.position;
		oldPos2.z 					= newZ2;
		transform.position			= oldPos2;
		Swap();
	}
	
	public void Swap()
	{
		// Example: with current A and next B, afterwards current is B, next is A, and currEnd is
		// B's end marker, ready for the next pass.
		Transform tempMap = null;
	
		tempMap					= next;
		next 					= current;
		current					= tempMap;
		
		// reassign the ends
		currEnd = current.FindChild("end");
		nextStart				= next.FindChild("start");
	}
		
	public void Main(){}
}
