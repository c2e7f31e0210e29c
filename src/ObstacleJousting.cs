/*
 * Recycles an obstacle across three lanes at x -80, 0 and 80. Every 0.1 s after the run starts, an
 * obstacle that is behind destroyer jumps forward by transferDistance into a random lane. When a
 * star overlaps it, it moves sideways to another lane, unless its name is 2pos, in which case it
 * is hidden.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleJousting : MonoBehaviour {
	public CarControllerJousting cc;
	float[] pos = new float[]{-80, 0, 80};
	float[] pos2 = new float[]{-40, 40};
	Transform thisTransform;
	int layerMask = 8192;
	int currPos;
	
	public Transform destroyer;
	public GameObject shadow;
	public float transferDistance;
	
	public void Start() {
		thisTransform = transform;
		thisTransform.position = new Vector3(pos[UnityEngine.Random.Range(0,3)], thisTransform.position.y, thisTransform.position.z);
		InvokeRepeating("Updates", .1f, .1f);
	}
			
	public void Updates() {
		if(cc.started) {
			if(transform.position.z < destroyer.position.z)
				Reposition();
		}
	}
	
	public void Reposition() {
			currPos = UnityEngine.Random.Range(0,3);
			thisTransform.position = new Vector3(pos[currPos], thisTransform.position.y, thisTransform.position.z + transferDistance);
	}
	
	public void Reposition(int exemptPos) {
			// Rerolls until the lane differs from exemptPos; since it is called with currPos, the
			// obstacle always changes lane, and its z stays put.
			while(exemptPos == currPos)
				currPos = UnityEngine.Random.Range(0,3);
			thisTransform.position = new Vector3(pos[currPos], thisTransform.position.y, thisTransform.position.z);	
	}
	
	public void OnTriggerStay(Collider coll) {
			if(coll.gameObject.CompareTag("star")) {
			
					if(transform.name != "2pos")
						Reposition(currPos);
					else {
						if(transform.name != "hurdle")
						{
							renderer.enabled = false;
							collider.enabled = false;
							shadow.SetActive(false);
						}
						else {
							renderer.enabled = false;
							collider.enabled = false;
							shadow.SetActive(false);
						}
					}
			}
	}
}
