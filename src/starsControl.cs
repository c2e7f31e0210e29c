/*
 * Recycles a group of star pickups along the lanes. It starts in a random lane. When the player
 * enters it, it reactivates its children, jumps 10000 units ahead into a random lane, and after
 * 0.3 s resets the pitch of the entering object's audio source. It also respawns ahead of
 * destroyer once it falls behind.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class starsControl : MonoBehaviour {
	
	int dir;
	public Transform destroyer;
	private float[] pos;
	public float spawnPoint;
	GameObject coins;
	
	public starsControl () {
		pos = new float[] { -85, 0, 85 };
	}
	
	public void Start () {
		Vector3 newPos = transform.position;
		newPos.x = pos[Random.Range(0, 3)];
		transform.position = newPos;
	}
	
	public IEnumerator OnTriggerEnter (Collider coll) {
		if(coll.tag == "player") {
			// Reactivating recursively brings back stars that StarCollect hid after they were
			// collected.
			gameObject.SetActiveRecursively(true);
			spawnPoint = Random.Range(0, 3);
			transform.position = new Vector3
							   (
							   		pos[(int) spawnPoint],
							   		22,
							   		transform.position.z + 10000
							   );
			yield return new WaitForSeconds(0.3f);
			coll.audio.pitch = 1;
		}
	}
	
	public void FixedUpdate () {
		// Falling behind destroyer respawns it 10000 units ahead in a random lane at y 10. A
		// player pass uses y 22 instead.
		if(transform.position.z < destroyer.position.z)
			transform.position = new Vector3
							    (
							   		pos[Random.Range(0, 3)],
							   		10,
						   			destroyer.position.z + 10000
							    );
	}
}
