/*
 * Moves a zombie obstacle one unit along its local forward on each physics step. Every 0.1 s after
 * the run starts, it is recycled once it is behind destroyer: it goes to a random lane at x -80, 0
 * or 80, faces yaw 180, and is moved ahead by transferDistance plus a random offset within
 * transferRandomRange. A lance contact knocks it back, stops its walking and adds hitScore, while
 * any other trigger contact plays an attack.
 */
using System;
using UnityEngine;

[Serializable]
public class ZombieObstacle : MonoBehaviour {
	public CarControllerJousting cc;
	float[] pos = new float[]{-80, 0, 80};
	float[] pos2 = new float[]{-40, 40};
	Transform thisTransform;
	int layerMask = 8192;
	int currPos;
	
	public Transform destroyer;
	public float transferDistance;
	public float transferRandomRange;
	
	public Animation anim;
	public ParticleSystem deathParticle;
	public GameObject cam;
	public AudioClip deathSound;
	public AudioClip hitSound;
	public ScoreJousting score;
	public int hitScore;
	
	bool isHit;
	
	public void Start() {
		thisTransform = transform;
		thisTransform.position = new Vector3(pos[UnityEngine.Random.Range(0,3)], thisTransform.position.y, thisTransform.position.z);
		
		// Both attacks play at half speed.
		anim["attack2"].speed = .5f;
		anim["attack1"].speed = .5f;
		
		InvokeRepeating("Updates", .1f, .1f);
		
	}
	
	public void FixedUpdate() {
		if(!isHit)
			thisTransform.Translate(Vector3.forward);
	}
	
	public void Updates() {
		if(cc.started) {
			if(transform.position.z < destroyer.position.z)
				Reposition();
		}
	}
	
	public void Reposition() {
		anim.CrossFade("shamble");
		// Re-enables the collider that Jousted turned off, so a recycled zombie can be hit again.
		collider.enabled = true;
		currPos = UnityEngine.Random.Range(0,3);
		thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 180, thisTransform.eulerAngles.z);
		thisTransform.position = new Vector3(pos[currPos], thisTransform.position.y, thisTransform.position.z + transferDistance + UnityEngine.Random.Range(-transferRandomRange, transferRandomRange));
		isHit = false;
	}
	
	public void OnTriggerEnter(Collider coll) {
		if(coll.CompareTag("lance")) {
			Jousted();
		}
		else {
			anim.CrossFade("attack2");
		}
	}
	
	public void Jousted() {
		deathParticle.Play(true);
		anim.CrossFade("fallBack");
		// Disabling the collider at once keeps a second lance contact from scoring the same zombie
		// twice.
		collider.enabled = false;
		Sounds.Play(deathSound);
		Sounds.Play(hitSound);
		iTween.MoveBy(thisTransform.gameObject, new Vector3(0, 0,-200), .3f);
		isHit = true;
		thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, UnityEngine.Random.Range(160f,200f), thisTransform.eulerAngles.z);
		score.AddScore(hitScore);
	}
}
