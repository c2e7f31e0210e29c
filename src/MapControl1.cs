/*
 * Leapfrogs two track segments. When the object named Armature enters this trigger, after 0.6 s
 * the waiting segment and the trigger itself move to the z of the current segment's end. The
 * references are then swapped so the next pass repeats the cycle, and each pass raises the car's
 * maxSpeed by 3.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MapControl1 : MonoBehaviour {
	
	public CarController1 cc;
	public Accelerometer1 accel;
	public Transform current;
	public Transform next;
	public Transform currEnd;
	public Transform nextStart;
	// Use this for initialization
	public virtual void Start () {
		this.currEnd = this.current.FindChild("end");
		this.nextStart = this.next.FindChild("start");
	}

	public virtual void OnTriggerEnter (Collider coll) {
		if ((coll.name == "Armature")) {
			this.StartCoroutine(this.ApplyMap());
			this.cc.maxSpeed = (this.cc.maxSpeed + 3);
		}
	}
	
	/// <summary>
	/// Example: if current's end is at z 1000, then next and this trigger both move to z 1000,
	/// keeping their own x and y.
	/// </summary>
	public virtual IEnumerator ApplyMap () {
		yield return new WaitForSeconds(0.6f);
		Vector3 newPos;
		newPos = this.next.position;
		newPos.z = this.currEnd.position.z;
		this.next.position = newPos;
		newPos = this.transform.position;
		newPos.z = this.currEnd.position.z;
		this.transform.position = newPos;
		this.Swap();
	}
	
	public virtual void Swap () {
		Transform tempMap;
		tempMap = null;
		tempMap = this.next;
		this.next = this.current;
		this.current = tempMap;
		this.currEnd = this.current.FindChild("end");
		this.nextStart = this.next.FindChild("start");
	}
}
