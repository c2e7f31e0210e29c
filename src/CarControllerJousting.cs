/*
 * Drives the player's mount along the track and animates its lane changes and jumps. StartRun
 * begins the run, and FixedUpdate then moves the car forward while gradually easing the armature's
 * sideways position and yaw toward the current lane. Jump, Drop and ResumeGallop form a timed
 * chain through Invoke, and they step the isJumping state through IsJumping, AboutToLand and
 * NotJumping. Each step resets the shared factor t, which the height and roll easing in
 * FixedUpdate uses. TurnLeft and TurnRight are refused while airborne. IsHit is called by the
 * horse collider, and it halts the gallop.
 */
using UnityEngine;

[System.Serializable]
public class CarControllerJousting : MonoBehaviour {

	bool played;
	public bool started;
	
	/// <summary>
	/// Jump phase read by FixedUpdate. Jump sets IsJumping, Drop sets AboutToLand after 0.4 s, and
	/// ResumeGallop sets NotJumping after a further 0.3 s.
	/// </summary>
	enum IsJump{
		IsJumping,
		AboutToLand,
		NotJumping
	}
	private IsJump isJumping;
	
	/// <summary>
	/// Easing factor in the range 0 to 1 for the jump phases. Because it feeds Lerp from the
	/// current value rather than a fixed start, each step covers a growing fraction of the
	/// remaining gap.
	/// </summary>
	float t;
	float originalY;
	
	public int maxSpeed;
	public int currSpeed;
	
	Lane lane;
	/// <summary>
	/// Target yaw angles for Left, Center and Right. While a turn is in progress the armature leans
	/// 20 degrees toward the new lane, and otherwise it faces 90.
	/// </summary>
	private float[] rotatePos;
	/// <summary>
	/// Target world x positions for the Left, Center and Right lanes.
	/// </summary>
	private float[] pos;

	public Transform carTransform;
	private bool isTurning;
	private bool isHit;
	public HorseCollider carColl;
	
	public GameObject TapToStart;

	public Animation gallopAnim;
	public Animation jockeyAnim;
	public GameObject smoke;
	public Transform armature;
	
	public ShadowController shadow;
	
	public CarControllerJousting () {
		lane = Lane.Center;
		rotatePos = new float[] {70, 90, 110} ;
		pos = new float[] {-70, 0, 70};
		isJumping = IsJump.NotJumping;
		t = 1f;
	}
	
	public void Awake () {
		Application.targetFrameRate = 60;
	}
	
	public void Start () {
		currSpeed = 0;
		originalY = armature.position.y;
	}
	
	/// <summary>
	/// Runs only once, because played latches. Later calls do nothing.
	/// </summary>
	public void StartRun () {
		if(!played) {
			started = true;
			gallopAnim.CrossFade("gallop");
			jockeyAnim.CrossFade("gallop");
			gameObject.SendMessage("StartSound");
			played = true;
			smoke.SetActive(true);
		}
	}
	
	public void FixedUpdate () {
		
		if(started) {
			// Forward distance per step is deltaTime*10*currSpeed. For example, a deltaTime of
			// 0.02 and a currSpeed of 30 move the car 6 units.
			float moveSpeed = Time.deltaTime * 10;
			if(!carColl.isHit) {
				// When not hit, the speed rises by one each physics step up to maxSpeed. Once hit,
				// it decays toward 0, and the gallop animation slows with it.
				currSpeed++;
				currSpeed = Mathf.Clamp(currSpeed, 0, maxSpeed);
			}
			else {
				currSpeed = (int) Mathf.Lerp(currSpeed, 0, Time.deltaTime);
				gallopAnim["gallop"].speed = Mathf.Lerp(gallopAnim["gallop"].speed, 0, Time.deltaTime);
			}
		
			carTransform.Translate(Vector3.forward * (moveSpeed * currSpeed));
		}
		
		if(isJumping == IsJump.NotJumping) {
			// Lane easing scales with speed. At currSpeed 30 the Lerp factor is deltaTime*2, so at
			// rest (speed 0) the armature never moves sideways.
			float speed = currSpeed/15f;
			if(lane == Lane.Left) {
				float x = Mathf.Lerp(armature.position.x, pos[0], Time.deltaTime * speed);
				Vector3 leftPos = armature.position;
				leftPos.x = x;
				armature.position = leftPos;
				if(!isTurning) {
					float y = Mathf.Lerp(armature.eulerAngles.y, rotatePos[1], Time.deltaTime * speed);
					Vector3 leftAngles = armature.eulerAngles;
					leftAngles.y = y;
					armature.eulerAngles = leftAngles;
				}
				else {
					float y = Mathf.Lerp(armature.eulerAngles.y, rotatePos[0], Time.deltaTime * speed);
					Vector3 leftAngles = armature.eulerAngles;
					leftAngles.y = y;
					armature.eulerAngles = leftAngles;
				}
			}
			else if(lane == Lane.Right) {
				float x = Mathf.Lerp(armature.position.x, pos[2], Time.deltaTime * speed);
				Vector3 rightPos = armature.position;
				rightPos.x = x;
				armature.position = rightPos;
				if(!isTurning) {
					float y = Mathf.Lerp(armature.eulerAngles.y, rotatePos[1], Time.deltaTime * speed);
					Vector3 rightAngles = armature.eulerAngles;
					rightAngles.y = y;
					armature.eulerAngles = rightAngles;
				}
				else {
					float y = Mathf.Lerp(armature.eulerAngles.y, rotatePos[2], Time.deltaTime * speed);
					Vector3 rightAngles = armature.eulerAngles;
					rightAngles.y = y;
					armature.eulerAngles = rightAngles;
				}
			}
			else if(lane == Lane.Center) {
				// In the center lane during a turn, the yaw is left untouched, so it holds
				// whatever lean it had.
				if(!isTurning) {
					float y = Mathf.Lerp(armature.eulerAngles.y, rotatePos[1], Time.deltaTime * speed);
					Vector3 centerAngles = armature.eulerAngles;
					centerAngles.y = y;
					armature.eulerAngles = centerAngles;
				}
				float x = Mathf.Lerp(armature.position.x, pos[1], Time.deltaTime * speed);
				Vector3 centerPos = armature.position;
				centerPos.x = x;
				armature.position = centerPos;
			}
			// On the ground, roll is forced to 0 and height to originalY every step. This undoes
			// anything the jump phases left behind.
			Vector3 angles = armature.eulerAngles;
			angles.z = 0;
			armature.eulerAngles = angles;
			Vector3 position = armature.position;
			position.y = originalY;
			armature.position = position;
			t = Mathf.Clamp01(t + Time.deltaTime);
		}
		else if(isJumping == IsJump.AboutToLand) {
			Vector3 position = armature.position;
			position.y = Mathf.Lerp(armature.position.y, originalY, t);
			armature.position = position;
			Vector3 angles = armature.eulerAngles;
			angles.z = Mathf.LerpAngle(armature.eulerAngles.z, 20, t);
			armature.eulerAngles = angles;
			t = Mathf.Clamp01(t + Time.deltaTime * 0.6f);
		}
		else if(isJumping == IsJump.IsJumping) {
			Vector3 angles = armature.eulerAngles;
			angles.z = Mathf.LerpAngle(armature.eulerAngles.z, -15, t);
			armature.eulerAngles = angles;
			Vector3 position = armature.position;
			position.y = Mathf.Lerp(armature.position.y, 70, t);
			armature.position = position;
			t = Mathf.Clamp01(t + Time.deltaTime);
		}
	}
		
	/// <summary>
	/// Jumping is accepted only from the ground. The yaw snaps to 90 so the jump starts straight,
	/// and Drop is scheduled for the same 0.4 s the shadow uses to shrink.
	/// </summary>
	public void Jump () {
		if(isJumping == IsJump.NotJumping) {
			t = 0;
			float time = 0.4f;
			isJumping = IsJump.IsJumping;
			gallopAnim.CrossFade("jump");
			jockeyAnim.CrossFade("jump");
			smoke.SetActive(false);
			shadow.ScaleDown(time);
			gameObject.SendMessage("StopSound");
			Invoke("Drop", time);
			Vector3 angles = armature.eulerAngles;
			angles.y = 90;
			armature.eulerAngles = angles;
		}
	}
		
		/// <summary>
		/// Starts the landing. It restores the shadow over 0.3 s and schedules ResumeGallop to
		/// match.
		/// </summary>
		public void Drop () {
			iTween.Stop(armature.gameObject);
			t = 0;
			float time = 0.3f;
			shadow.ScaleOrig(time);
			gallopAnim.CrossFade("land");
			Invoke("ResumeGallop", time);
			isJumping = IsJump.AboutToLand;
		}
		
		/// <summary>
		/// Back on the ground, the gallop animation always resumes. The smoke, the sound and the
		/// jockey's gallop return only if the horse has not been hit.
		/// </summary>
		public void ResumeGallop () {
			t = 0;
			isJumping = IsJump.NotJumping;
			if(!carColl.isHit) {
				smoke.SetActive(true);
				gameObject.SendMessage("StartSound");
				jockeyAnim.CrossFade("gallop");
			}
			gallopAnim.CrossFade("gallop");
		}
		
		/// <summary>
		/// Moves one lane left; from Left it stays put but still flags a turn. isTurning is cleared
		/// after 0.2 s, which ends the lean.
		/// </summary>
		public void TurnLeft () {
			if(isJumping == IsJump.NotJumping) {
				isTurning = true;
				if(lane == Lane.Center)
					lane = Lane.Left;
				else if(lane == Lane.Right)
					lane = Lane.Center;
				Invoke("ReturnToCorrectOrientation", 0.2f);
			}
		}
		
		public void TurnRight () {
			if(isJumping == IsJump.NotJumping) {
				isTurning = true;
				if(lane == Lane.Center)
					lane = Lane.Right;
				else if(lane == Lane.Left)
					lane = Lane.Center;
				Invoke("ReturnToCorrectOrientation", 0.2f);
			}	
		}
		
		/// <summary>
		/// Cancels a pending ResumeGallop so the gallop cannot restart after a hit. It then
		/// crossfades the horse to idle 0.7 s later.
		/// </summary>
		public void IsHit () {
			isHit = true;
			if(IsInvoking("ResumeGallop"))
				CancelInvoke("ResumeGallop");
			Invoke("PlayIdle", 0.7f);
		}
		
		public void ReturnToCorrectOrientation () {
			isTurning = false;
		}
		
		public void PlayIdle () {
			gallopAnim.CrossFade("idle");
		}
	}
