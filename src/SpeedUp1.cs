/*
 * Places a speed pickup in one of three lanes far ahead of the car, and respawns it ahead whenever
 * it falls behind the destroyer mark, checked every 0.2 s. When the Armature hits it, the car
 * cannot be hit and its top speed becomes its current speed plus 200. The model shows the ghost
 * material for 8 s, then ReturnToNormal flashes it for about 2 s and allows hits again. Touching a
 * star shifts the pickup one lane over.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class SpeedUp1 : MonoBehaviour {
	
	/// <summary>
	/// Lane x positions, indexed by dir.
	/// </summary>
	private float[] pos = (new float[]{-80, 0, 80});
	private int dir;
	private float oldSpeed;
	public CarController1 cc;
	public Transform destroyer;
	public AudioClip clip;
	public Renderer[] renderers;
	public Material ghostMaterial;
	/// <summary>
	/// Each renderer's own material, cached by index in Start so SetToNormal can put it back after
	/// the ghost swap.
	/// </summary>
	private Material[] materials;
	// Use this for initialization
	public virtual void Start () {
		int lane = UnityEngine.Random.Range(0, 3);
		this.transform.position = new Vector3(this.pos[lane], 22, (this.transform.position.z + UnityEngine.Random.Range(25000, 30000)));
		this.dir = lane;
		base.InvokeRepeating("Updates", 0.2f, 0.2f);
		this.materials = new Material[this.renderers.Length];
		for (int i = 0; (i < this.renderers.Length); i++) {
			this.materials[i] = this.renderers[i].material;
		}
	}
	
	public virtual IEnumerator OnTriggerEnter (Collider coll) {
		int oldDir;
		int i;
		Vector3 newPos;
		if ((coll.tag == "star")) {
			oldDir = this.dir;
			i = 0;
			// Moves one lane over with wrap-around: dir 0 becomes 1, 1 becomes 2, and 2 becomes 0,
			// so x 80 jumps to -80.
			while ((i < 3)) {
				if ((i == oldDir)) {
					if (((i == 0) || (i == 1))) {
						this.dir++;
					}
					if ((i == 2)) {
						this.dir = 0;
					}
				}
				i++;
			}
			this.dir = Mathf.Clamp(this.dir, 0, 2);
			newPos = this.transform.position;
			newPos.x = this.pos[this.dir];
			this.transform.position = newPos;
			yield break;
		}
		
		if ((coll.name == "Armature")) {
			this.cc.carColl.canBeHit = false;
			this.oldSpeed = this.cc.currSpeed;
			Sounds.Play(this.clip);
			this.cc.maxSpeed = (int)((this.oldSpeed + 200));
			// Respawns the pickup in a random lane, 50000 to 85000 ahead of the car's z.
			this.gameObject.transform.position = new Vector3(this.pos[UnityEngine.Random.Range(0, 3)], 22, (coll.transform.position.z + UnityEngine.Random.Range(50000, 85000)));
			this.SetToGhost();
			yield return new WaitForSeconds(8);
			this.StartCoroutine(this.ReturnToNormal());
		}
		
	}
	
	public virtual void Updates () {
		if ((this.transform.position.z < this.destroyer.position.z)) {
			int lane = UnityEngine.Random.Range(0, 3);
			this.transform.position = new Vector3(this.pos[lane], 22, (this.destroyer.transform.position.z + UnityEngine.Random.Range(40000, 60000)));
			this.dir = lane;
		}
	}
	
	public virtual IEnumerator ReturnToNormal () {
		// Top speed settles at 5 above the speed at pickup time, not at the maxSpeed held before
		// the boost.
		this.cc.maxSpeed = (int)((this.oldSpeed + 5));
		bool ghostForm = false;
		// Toggles every 0.1 s while i counts down from 2, giving about 20 flashes.
		float i = 2;
		while ((i > 0)) {
			if (ghostForm) {
				this.SetToNormal();
			} else {
				this.SetToGhost();
			}
			ghostForm = !(ghostForm);
			yield return new WaitForSeconds(0.1f);
			i = (i - (0.1f));
		}
		this.SetToNormal();
		this.cc.carColl.canBeHit = true;
	}
	
	public virtual void SetToGhost () {
		for (int i = 0; (i < this.renderers.Length); i++) {
			this.renderers[i].material = this.ghostMaterial;
		}
	}
	
	public virtual void SetToNormal () {
		for (int i = 0; (i < this.renderers.Length); i++) {
			this.renderers[i].material = this.materials[i];
		}
	}
}
