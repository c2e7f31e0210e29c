/*
 * Detects collisions on the horse. Hitting an enemy while canBeHit is set, and only the first
 * time, stops the run and shows the results. It shakes the camera, plays the hit sounds and
 * effects, and starts the result tally. Touching a star plays the first clip and raises this
 * source's pitch.
 */
using UnityEngine;

[System.Serializable]
public class HorseCollider : MonoBehaviour {
	
	public bool canBeHit;
	public bool isHit;
	public ResultsJousting result;
	public ParticleSystem smoke;
	public CarControllerJousting cc;
	public AudioClip[] clips;
	public AudioClip thudSound;
	public AudioClip clip;
	public Animation jockeyAnim;
	public GameObject smokeParticle;
	public GameObject carCam;
	public Material carLights;
	
	public HorseCollider () {
	}
	
	public void Start () {
		iTween.Init(carCam);
	}
	
	public void OnTriggerEnter (Collider coll) {
		// isHit latches true, so a single enemy contact triggers the whole hit sequence once. It
		// also makes CarControllerJousting begin slowing down.
		if(coll.CompareTag("enemy") && canBeHit && !isHit) {
			isHit = true;
			cc.IsHit();
			jockeyAnim.CrossFade("idle");
			iTween.ShakePosition(carCam, new Vector3(20, 20, 20), 0.3f);
			smoke.Play(true);
			Sounds.Play(clips[1]);
			Sounds.Play(thudSound);
			gameObject.SendMessageUpwards("StopSound");
			smokeParticle.SetActive(false);
			StartCoroutine(result.Total());
			result.Show();
			result.UpdateGUI();
		}
		else if(coll.CompareTag("star")) {
			// Each star raises the pitch by 0.2. The pitch only changes when sound effects are
			// allowed.
			audio.clip = clips[0];
			if(Sounds.ShouldPlaySFX()) {
				audio.Play();
				audio.pitch += 0.2f;
			}
		}
	}
}
