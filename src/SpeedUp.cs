/*
 * Runs a speed-boost pickup. It places itself in a random lane far ahead. It shifts lanes when it
 * overlaps a star. On contact with the player it raises the player's maxSpeed for 9 s and jumps
 * further ahead. It also respawns ahead of destroyer once it falls behind.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpeedUp : MonoBehaviour {

	private float[] pos;
	private int dir;
	public Transform destroyer;
	public AudioClip clip;
	private CarController cc;
	
	public SpeedUp () {
		pos = new float[] {-80, 0, 80} ;
	}
	
	public void Start () {
		// Placed 25000 to 30000 units ahead of its own starting z, at y 22, in one of the three
		// lanes.
		transform.position = new Vector3
						  (
						  		pos[Random.Range(0, 3)],
						  		22,
						  		transform.position.z + Random.Range(25000, 30000)
						  );
		cc = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(CarController)) as CarController;
		// dir is the lane index of the world x, as the star branch below reads it.
		dir = System.Array.IndexOf(pos, transform.position.x);
	}
	
	public IEnumerator OnTriggerEnter (Collider coll) {
		if(coll.tag == "star") {
			// Overlapping a star moves the pickup one lane over: 0 becomes 1, 1 becomes 2, and 2
			// wraps to 0.
			int oldDir = dir;
			for(int i = 0; i < 3; i++)
				if(i == oldDir) {
					if(i == 0 || i == 1)
						dir++;
					if(i == 2)
						dir = 0;
				} 
			dir = Mathf.Clamp(dir, 0, 2);
			Vector3 newPos = transform.position;
			newPos.x = pos[dir];
			transform.position = newPos;
		}
		if(coll.tag == "player") {
			// The boost sets maxSpeed 60 above the current speed. After 9 s it is set to that same
			// speed plus 5, not back to the old maxSpeed.
			int oldSpeed = cc.currSpeed;
			Sounds.Play(clip);
			cc.maxSpeed = oldSpeed + 60;
			gameObject.transform.position = new Vector3
						  (
						  		pos[Random.Range(0, 3)],
						  		22,
						  		coll.transform.position.z + Random.Range(50000, 85000)
						  );			
			yield return new WaitForSeconds(9);
			cc.maxSpeed = oldSpeed + 5;
		}
	}
	
	public void Update () {
		// Once behind destroyer, it respawns 40000 to 60000 units ahead of it. dir is then
		// recomputed to match the new lane.
		if(transform.position.z < destroyer.position.z) {
			transform.position = new Vector3
						  (
						  		pos[Random.Range(0, 3)],
						  		22,
						  		destroyer.position.z + Random.Range(40000, 60000)
						  );
			dir = System.Array.IndexOf(pos, transform.position.x);
		}
	}
}
