/*
 * Leapfrogs two track sections. When the armature reaches this trigger, it waits 0.6 s and then
 * moves the next section and this trigger to the z of the current section's "end" child. It then
 * swaps which section counts as current, so the track continues endlessly. Each pass also raises
 * the car's maxSpeed by 3.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MapControlJousting : MonoBehaviour {
	
	public Transform current;
	public Transform next;
	public Transform currEnd;
	public Transform nextStart;
	public CarControllerJousting cc;
	
	public MapControlJousting () {
	}
	
	public void Start () {
		currEnd = current.FindChild("end");
		nextStart = next.FindChild("start");
	}
	
	public void OnTriggerEnter (Collider coll) {
		// Only an object named "Armature" triggers the swap.
		if(coll.name == "Armature") {
			StartCoroutine(ApplyMap());
			cc.maxSpeed = cc.maxSpeed + 3;			
		}
	}
	
	/// <summary>
	/// Both the next section and this trigger move to the old end z. The trigger therefore fires
	/// again when the armature reaches the new section.
	/// </summary>
	public IEnumerator ApplyMap () {
		yield return new WaitForSeconds(0.6f);
		float newZ = currEnd.position.z;
		Vector3 oldPos = next.position;
		oldPos.z = newZ;
		next.position = oldPos;
		
		float newZ2 = currEnd.position.z;
		Vector3 newPos = transform.position;
		newPos.z = newZ2;
		transform.position = newPos;
		
		Swap();
	}
	
	/// <summary>
	/// After the swap, the "end" and "start" child lookups are refreshed for the new roles.
	/// </summary>
	public void Swap () {
		Transform temp = null;
		temp = next;
		next = current;
		current = temp;
		currEnd = current.FindChild("end");
		nextStart = next.FindChild("start");
	}
}
