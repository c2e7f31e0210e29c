/*
 * Reacts to trigger contacts. An enemy hit while canBeHit ends the run with effects and the
 * results screen, and a star touching the Armature object plays a pickup sound.
 */
using System;
using UnityEngine;

[Serializable]
public class CarCollider1 : MonoBehaviour
{
	public Results1 result;

	public bool canBeHit;

	public bool isHit;

	public ParticleSystem smoke;

	public AudioClip[] clips;

	public AudioClip thudSound;

	public Material carLights;

	public AudioClip clip;

	public CarController1 cc;

	public GameObject smokeParticle;

	public Animation jockeyAnim;

	public GameObject carCam;

	public virtual void Start()
	{
		iTween.Init(carCam);
	}

	public virtual void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("enemy") && canBeHit)
		{
			// Accelerometer1 reads isHit to stop steering after the crash.
			isHit = true;
			cc.IsHit();
			jockeyAnim.CrossFade("idle");
			iTween.ShakePosition(carCam, new Vector3(20f, 20f, 20f), .3f);
			smoke.Play(true);
			Sounds.Play(clips[1]);
			Sounds.Play(thudSound);
			gameObject.SendMessageUpwards("StopSound");
			smokeParticle.SetActive(false);
			StartCoroutine(result.Total());
			result.Show();
			result.UpdateGUI();
		}
		else if (gameObject.name == "Armature" && coll.tag == "star")
		{
			audio.clip = clips[0];
			if (Sounds.ShouldPlaySFX())
			{
				audio.Play();
				// Pitch rises by 0.2 on each star and is not reset here, so consecutive pickups
				// climb in tone.
				audio.pitch += .2f;
			}
		}
	}
}
