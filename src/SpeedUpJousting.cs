/*
 * Places a speed-up pickup far ahead in a random lane and recycles it once it falls behind
 * destroyer. When the Armature object touches it, the car becomes unhittable and gets a maxSpeed
 * 200 above its current speed, with ghost materials, for eight seconds. It then blinks for about
 * two seconds at 5 above the old speed before hits are allowed again. A star touching the pickup
 * shifts it to the next lane in pos, wrapping from the last lane to the first.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SpeedUpJousting : MonoBehaviour {
	public CarControllerJousting cc;
	float[] pos = new float[]{-80, 0, 80};
	int dir;
	float oldSpeed;
	
	public Transform destroyer;
	
	public AudioClip clip;
	
	public void Start() {
		transform.position = new Vector3(pos[UnityEngine.Random.Range(0,3)], 22, transform.position.z + UnityEngine.Random.Range(25000, 30000));
		// dir holds the lane index of the x coordinate, as the star branch reads it.
		dir = Array.IndexOf(pos, transform.position.x);
		InvokeRepeating("Updates", .2f, .2f);
		
		// Materials are cached before any ghost swap, so SetToNormal restores the originals by
		// matching renderer index.
		materials = new Material[renderers.Length];
		for(int i = 0 ; i != renderers.Length ; i++) {
			materials[i] = renderers[i].material;
		}
	}
	
	public IEnumerator OnTriggerEnter(Collider coll) {
			if(coll.tag == "star") {
				
				int oldDir = dir;
				// Only the iteration matching oldDir acts: 0 becomes 1, 1 becomes 2, and 2 wraps
				// to 0.
				for(int i = 0 ; i < 3 ; i++) {
					if(i == oldDir) {
						if(i == 0 || i == 1)
							dir++;
						if(i == 2)
							dir = 0;
					}
				}
				
				dir = Mathf.Clamp(dir, 0, 2);
				transform.position = new Vector3(pos[dir], transform.position.y, transform.position.z);
			}
			else if(coll.name == "Armature") {
				cc.carColl.canBeHit = false;
				oldSpeed = cc.currSpeed;
				Sounds.Play(clip);
				cc.maxSpeed = (int)(oldSpeed + 200);
				gameObject.transform.position = new Vector3(pos[UnityEngine.Random.Range(0,3)], 22, coll.transform.position.z + UnityEngine.Random.Range(50000, 85000));
				SetToGhost();
				yield return new WaitForSeconds(8);
				StartCoroutine(ReturnToNormal());
				
			}
	}
	
	public void Updates() {
		if(transform.position.z < destroyer.position.z) {
			transform.position = new Vector3(pos[UnityEngine.Random.Range(0,3)], 22, destroyer.position.z + UnityEngine.Random.Range(40000, 60000));
			dir = Array.IndexOf(pos, transform.position.x);
		}
		
	}
	
	public Renderer[] renderers;
	public Material ghostMaterial;
	Material[] materials;
	public IEnumerator ReturnToNormal() {
		cc.maxSpeed = (int)(oldSpeed + 5);
		bool ghostForm = false;
		// Stepping from 2 down by 0.1 gives about twenty flips at 0.1 s each, roughly two seconds
		// of blinking.
		for(float i = 2 ; i > 0 ; i-= .1f) {
			if(ghostForm)
				SetToNormal();
			else {
				SetToGhost();
			}
			ghostForm = !ghostForm;
			yield return new WaitForSeconds(.1f);
		}
		SetToNormal();
		cc.carColl.canBeHit = true;
	}
	
	public void SetToGhost() {
			for(int i = 0 ; i != renderers.Length ; i++) {
				renderers[i].material = ghostMaterial;
			}
	}
	
	public void SetToNormal() {
			for(int i = 0 ; i != renderers.Length ; i++) {
				renderers[i].material = materials[i];
			}
	}
}
