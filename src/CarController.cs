/*
 * Runs the player car. The first touch in the shared TouchController sets started and turns on the
 * car's animation. From then on FixedUpdate moves it forward at currSpeed, which climbs by one per
 * step up to maxSpeed. A trigger with an enemy, when canBeHit is set, marks it hit, drops its
 * speed by 15 per step and brings up the Results panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarController : MonoBehaviour
{
	
	private 	TouchController		tc;
	private 	Score				myScore;
	private 	starsControl		sc;
	private 	Results 			result;
	
	public		bool				canBeHit			= false;
	public		bool 				isHit				= false;
	public		bool				started				= false;
	public 		Transform			carTransform;
	public 		int 				maxSpeed 			= 0;
	public 		int					currSpeed			= 0;
	public		ParticleEmitter		smoke 				= null;
	
	public		GameObject			TapToStart;

	public		AudioClip[]			clips;
	public		AudioClip			bgm;
	
	public		GameObject			tutsHolder;			
	public void Awake()
	{
		// Taken in Awake so the shared touch poller exists before Update first calls Began.
		tc = TouchController.New();
	}
	
	// Use this for initialization
	public void Start () 
	{
		carTransform				= transform;
		currSpeed					= 0;
		myScore						= gameObject.GetComponent(typeof(Score)) as Score;
		// GameObject.Find needs objects named "Coins" and "Results" in the scene, or GetComponent
		// is called on null.
		sc							= GameObject.Find("Coins").GetComponent(typeof(starsControl)) as starsControl;
		result						= GameObject.Find("Results").GetComponent(typeof(Results)) as Results;
	}
	
	public void OnTriggerEnter(Collider coll)
	{
		// Crash to the enemey
		if(coll.tag == "enemy" && canBeHit)
		{
			// Accelerometer reads this flag to stop steering, and FixedUpdate reads it to brake.
			isHit = true;
			gameObject.animation.enabled = false;
	
			smoke.Emit();
			Sounds.Play(clips[1]);
			// Run as a coroutine because Total waits two seconds before it lets a tap restart the
			// level.
			StartCoroutine(result.Total());
			result.Show();
			result.UpdateGUI();
		}
		
		// Star pickups count only on the object named "Car".
		if(gameObject.name == "Car")
		{
			if(coll.tag == "star")
			{
				audio.clip = clips[0];
				if(Sounds.ShouldPlaySFX()) audio.Play();
				// Pitch rises by 0.2 for each star and is not reset here, so five stars raise it
				// by 1.0.
				audio.pitch  += 0.2f;
			}
		}
	}
	
	public void Update()
	{
		if(tc.Began())
		{
			started						= true;
			Animate();
		}
	}
	
	public void Animate()
	{
		gameObject.animation.enabled = true;
	}
	
	public void FixedUpdate () 
	{
			
			if(started)
			{
				
				// Inside FixedUpdate this is the fixed step. With a 0.02 s step it gives 0.2, so a
				// speed of 50 moves the car 10 units per step.
				float deltaTime = Time.deltaTime*10;
		
				if(!isHit)
				{
					currSpeed++;
					currSpeed = Mathf.Clamp(currSpeed, 0,maxSpeed);				
				}
				else
				{
					// After a hit the speed falls quickly. From 40 it goes to 25, then 10, then 0.
					currSpeed -= 15;
					currSpeed = Mathf.Clamp(currSpeed, 0,maxSpeed);	
				}
				
				carTransform.Translate(Vector3.forward*(deltaTime * currSpeed));
				// Starts a new coroutine every physics step while running; each one hides
				// TapToStart 1.5 s later.
				StartCoroutine(HideGUI());
			}
		
			Debug.DrawRay(transform.position, Vector3.forward * 7500, Color.cyan);
	}
	
	public IEnumerator HideGUI()
	{
		yield return new WaitForSeconds(1.5f);
		TapToStart.SetActive(false);
	}
	
	public void Main(){}
}
