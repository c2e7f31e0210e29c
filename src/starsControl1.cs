/*
 * Moves a group of stars among three lanes. The group steps 10000 further along z each time the
 * Armature touches it or it falls behind the destroyer, which is polled every 0.1 s.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class starsControl1 : MonoBehaviour {
	
	private int dir;
	private float[] pos;
	public Transform destroyer;
	public Transform start;
	public Transform end;
	public Renderer[] starsRenderer;
	private GameObject coins;
	private int layerMask;
	
	public starsControl1()  {
		this.pos = (new float[]{-85, 0, 85});
		this.layerMask = 2048;
	}
	
	public virtual void Start () {
		Vector3 newPos;
		newPos = this.transform.position;
		newPos.x = this.pos[UnityEngine.Random.Range(0, 3)];
		this.transform.position = newPos;
		base.InvokeRepeating("Updates", 0.1f, 0.1f);
	}
	
	public virtual IEnumerator OnTriggerEnter (Collider coll) {
		if ((coll.name == "Armature")) {
			this.Reposition();
			yield return new WaitForSeconds(0.3f);
			// Resets the touching object's audio pitch 0.3 s after the pickup.
			coll.audio.pitch = 1;
		}
	}
	
	public virtual void Updates () {
		if ((this.transform.position.z < this.destroyer.position.z)) {
			this.Reposition();
		}
	}
	
	public virtual void Reposition () {
		// Reactivates the object and its children and re-enables every listed renderer, so any
		// stars hidden earlier show again at the new spot.
		this.gameObject.SetActiveRecursively(true);
		this.transform.position = new Vector3(this.pos[UnityEngine.Random.Range(0, 3)], 22, (this.transform.position.z + 10000));
		foreach (Renderer r in this.starsRenderer) {
			r.enabled = true;
		}
	}
}
