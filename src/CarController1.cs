using UnityEngine;

[System.Serializable]
public class CarController1 : MonoBehaviour {
	
	//Score
	public Score myScore;
	
	//CarCollider
	public CarCollider1 carColl;
	
	//isHit
	bool isHit;
	
	//Bool if car started running or not
	public bool started;
	
	//Reference to the car
	public Transform carTransform;
	
	//MaxSpeed of the car
	public int maxSpeed;
	
	//Curr Speed of the car.
	//Used for changing the speeds dynamically
	public int currSpeed;
	
	//TapToStart UI
	public GameObject TapToStart;
		
	//The gallop anim - To be played from the stratspots
	public Animation gallopAnim;
	
	//Jocky anim - to be played from the start spot..
	public Animation jockeyAnim;
	
	//Smoke effect is to be played from the start spot
	public GameObject smoke;
	
	//OfficeBoy's armature to be affected by the script
	public Transform armature;
	
	//Shadow to be affected
	public ShadowController shadow;
	
	
	//Enumerator
	Lane lane = Lane.Center;
	
	//The x's our armature will take
	float[] rotatePos = new float[] { 70f, 90f, 110f };
	float[] pos = new float[] { -70f, 0f, 70f };
	
	//Jump value
	IsJump isJumping =  IsJump.NotJumping;	
	
	
	//The armature will have tilt on turning left or right
	bool isTurning;
	
	/// <summary>
	/// The original y position.
	/// <remarks>The track isn't plain its form is some mountain, so it messes up with the y position, so, here, we store the original y,
	///  - so, that we can get back</remarks>
	/// </summary>
	float originalY;
	
	//Lerp Value - Dynamically changing
	float t = 1f;
	
	bool played = false;
	
	public void Awake() {
		Application.targetFrameRate = 60;
	}
	
	public void Start() {
		currSpeed = 0;
		originalY = armature.position.y;
		
		Sounds.StopAllBGM();
	}
	
	//To be called externally - when someone clicks on the screen..
	public void StartRun() {
		// The played flag means that only the first call has any effect, and later taps do
		// nothing.
		if(!played) {
			started = true;
			gallopAnim.CrossFade ("gallop");
			jockeyAnim.CrossFade ("gallop");
			gameObject.SendMessage ("StartSound");
			played = true;
			smoke.SetActive (true);
		}
	}
	
	public void FixedUpdate() {
		if( started ) {
			// Forward distance per step is deltaTime*10*currSpeed; at 60 fps with maxSpeed 30,
			// that is about 5 units per step.
			float z = Time.deltaTime * 10;
			
			if(!carColl.isHit) {
				currSpeed += 1;
				currSpeed = Mathf.Clamp (currSpeed, 0, maxSpeed);
			} else {
				// Integer truncation makes this decay fast: (int)Lerp(currSpeed, 0, dt) drops at
				// least 1 per step while currSpeed is positive, e.g. 30 at dt 0.02 gives 29.4,
				// truncated to 29, so the car always reaches a full stop.
				currSpeed = (int)Mathf.Lerp (currSpeed, 0, Time.deltaTime );
				gallopAnim["gallop"].speed = Mathf.Lerp (gallopAnim["gallop"].speed, 0, Time.deltaTime);
			}
			
			carTransform.Translate (Vector3.forward * ( z * currSpeed) );
			
		}	
		
		if (isJumping == IsJump.NotJumping) {
			
			float speed = currSpeed / 15f;
			if (lane == Lane.Left) {
	
				
				float x = Mathf.Lerp ( armature.position.x , pos [0], Time.deltaTime * speed);
				
				armature.position = new Vector3 (x, armature.position.y, armature.position.z);
				
				if (!isTurning) {
					
					float y = Mathf.Lerp ( armature.eulerAngles.y, rotatePos [1], Time.deltaTime * speed);
										
					armature.eulerAngles = new Vector3 (armature.eulerAngles.x, y, armature.eulerAngles.z);
					
				} else {
					
					float y = Mathf.Lerp ( armature.eulerAngles.y, rotatePos [0], Time.deltaTime * speed);
										
					armature.eulerAngles = new Vector3 (armature.eulerAngles.x, y, armature.eulerAngles.z);
					
				}
				
			} else if (lane == Lane.Right) {
	
				float x = Mathf.Lerp ( armature.position.x , pos [2], Time.deltaTime * speed);
				
				armature.position = new Vector3 (x, armature.position.y, armature.position.z);
				
				if (!isTurning) {
					
					float y = Mathf.Lerp ( armature.eulerAngles.y, rotatePos [1], Time.deltaTime * speed);
					armature.eulerAngles = new Vector3 (armature.eulerAngles.x, y, armature.eulerAngles.z);
					
				} else {
					
					float y = Mathf.Lerp ( armature.eulerAngles.y, rotatePos [2], Time.deltaTime * speed);
										
					armature.eulerAngles = new Vector3 (armature.eulerAngles.x, y, armature.eulerAngles.z);
				}
				
			} else if (lane == Lane.Center) {
	
				if (!isTurning) {
					
					float y = Mathf.Lerp ( armature.eulerAngles.y, rotatePos [1], Time.deltaTime * speed);
					armature.eulerAngles = new Vector3 (armature.eulerAngles.x, y, armature.eulerAngles.z);
					
				}
				float x = Mathf.Lerp ( armature.position.x , pos [1], Time.deltaTime * speed);
				armature.position = new Vector3 (x, armature.position.y, armature.position.z);
			}
			
			
			
			// While running on the ground the roll is forced to zero, which wipes out any tilt
			// left over from the jump or landing.
			armature.eulerAngles = new Vector3 (armature.eulerAngles.x, armature.eulerAngles.y, 0);
			
			
			// The y position is snapped back every grounded step because the uneven track would
			// otherwise pull the armature's height away from the value stored in Start.
			armature.position = new Vector3 (armature.position.x, originalY, armature.position.z);
		
			// t climbs back toward 1 on the ground, but Jump, Drop and ResumeGallop all reset it
			// to 0 before using it.
			t = Mathf.Clamp01 (t + Time.deltaTime);
		} else if (isJumping == IsJump.AboutToLand) {
			
			// Lerping from the current value with a rising t eases the armature toward originalY
			// and a 20 degree roll; at Clamp01 with a 0.6 rate, t reaches 1 after about 1.7 s.
			float y = Mathf.Lerp ( armature.position.y, originalY, t);
			
			armature.position = new Vector3 (armature.position.x, y, armature.position.z);
			
			
			float z = Mathf.LerpAngle ( armature.eulerAngles.z , 20, t );
			
			armature.eulerAngles = new Vector3 (armature.eulerAngles.x, armature.eulerAngles.y, z);
				
			t = Mathf.Clamp01 (t + Time.deltaTime*0.6f);	
		}
		else if (isJumping == IsJump.IsJumping) {
			
			float z = Mathf.LerpAngle ( armature.eulerAngles.z , -15 , t );
			
			armature.eulerAngles = new Vector3 (armature.eulerAngles.x, armature.eulerAngles.y, z);	
			
			// 70 is the target jump height in world y, and it is a fixed value that does not
			// depend on originalY.
			float y = Mathf.Lerp ( armature.position.y, 70, t);
			
			armature.position = new Vector3 (armature.position.x, y, armature.position.z);
			
			t = Mathf.Clamp01 (t + Time.deltaTime);	
		}

	}
	public void Jump() {
		
		// This ignores new jumps until ResumeGallop sets the state back to NotJumping, so
		// overlapping Invoke chains cannot start.
		if (isJumping != IsJump.NotJumping)
			return;
		
		t = 0;
		
		float time = 0.4f;
		
		isJumping = IsJump.IsJumping;
		
		gallopAnim.CrossFade ("jump");
		jockeyAnim.CrossFade ("jump");
		
		smoke.SetActive (false);
		shadow.ScaleDown (time);
		gameObject.SendMessage ("StopSound");
		
		// The sequence runs Jump, then Drop after 0.4 s, then ResumeGallop after another 0.3 s,
		// and this matches the shadow scale durations.
		Invoke ("Drop", time);
		
		armature.eulerAngles = new Vector3 (armature.eulerAngles.x, 90f, armature.eulerAngles.z);
	}
	public void Drop() {
		
		iTween.Stop (armature.gameObject);
		t = 0;
		float time = 0.3f;
		
		shadow.ScaleOrig (time);
		
		gallopAnim.CrossFade ("land");
		
		Invoke ("ResumeGallop", time);
		
		isJumping = IsJump.AboutToLand;
			
	}	
	
	public void ResumeGallop() {
		t = 0;
		isJumping = IsJump.NotJumping;
	
		// When the car was hit mid-air, smoke, sound and the jockey gallop are not restarted; only
		// the mount's animation goes back to gallop.
		if (!carColl.isHit) {
			smoke.SetActive (true);
			gameObject.SendMessage ("StartSound");
			jockeyAnim.CrossFade ("gallop");
		}
		
		gallopAnim.CrossFade ("gallop");
	}
	
	public void TurnLeft() {
		// Lane changes are ignored while airborne so that the x lerp, which only runs when
		// grounded, never has its target change mid-jump.
		if (isJumping != IsJump.NotJumping)
			return;
		
		isTurning = true;
		
		if (lane == Lane.Center)
			lane = Lane.Left;
		else if (lane == Lane.Right)
			lane = Lane.Center;
		
		// The tilt lasts 0.2 s; during it the y rotation lerps toward 70 or 110 instead of 90.
		Invoke ("ReturnToCorrectOrientation", 0.2f);
	}
	
	public void TurnRight() {
		if (isJumping != IsJump.NotJumping)
			return;
		
		isTurning = true;
		
		if (lane == Lane.Center)
			lane = Lane.Right;
		else if (lane == Lane.Left)
			lane = Lane.Center;
		
		Invoke ("ReturnToCorrectOrientation", 0.2f);
		
	}
	
	public void IsHit() {
		isHit = true;
		
		// Cancelling this stops a jump that is already underway from restarting the gallop effects
		// after a hit.
		if (IsInvoking ("ResumeGallop"))
			CancelInvoke ("ResumeGallop");
		
		Invoke ("PlayIdle", 0.7f);
	}
	
	public void ReturnToCorrectOrientation() {
		isTurning = false;
	}
	
	
	public void PlayIdle() {
		gallopAnim.CrossFade ("idle");
	}
}
