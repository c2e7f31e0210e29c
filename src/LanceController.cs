/*
 * Animates the lance between its rest pose and a jousting pose. Start records the rest pose, then
 * disables the collider and this component. Joust turns on the pose easing, the particle and the
 * collider, and schedules Revert after 2 s. Revert eases the lance back, and DisableScript stops
 * FixedUpdate 1 s later. Both poses are local transforms eased by the factor t, which increases
 * every step.
 */
using UnityEngine;

[System.Serializable]
public class LanceController : MonoBehaviour {
	
	public bool jousting;
	private float t;
	public GameObject lanceParticle;
	public Vector3 lanceJoustAngle;
	public Vector3 lanceJoustPos;
	private Vector3 originalAngle;
	private Vector3 originalPos;
	public Collider lanceCollider;
	private Transform thisTransform;
	
	public LanceController () {
		lanceJoustAngle = Vector3.zero;
		lanceJoustPos = Vector3.zero;
	}
	
	public void Start () {
		thisTransform = transform;
		originalAngle = thisTransform.localEulerAngles;
		originalPos = thisTransform.localPosition;
		lanceCollider.enabled = false;
		// The component stays disabled until Joust, so FixedUpdate does not run at rest.
		enabled = false;
	}
	
	public void FixedUpdate () {
		if(jousting) {
			Vector3 angles = thisTransform.localEulerAngles;
			// Each axis is eased with LerpAngle so the rotation takes the short way across the
			// 0/360 wrap.
			angles.x = Mathf.LerpAngle(thisTransform.localEulerAngles.x, lanceJoustAngle.x, t);
			thisTransform.localEulerAngles = angles;
			angles = thisTransform.localEulerAngles;
			angles.y = Mathf.LerpAngle(thisTransform.localEulerAngles.y, lanceJoustAngle.y, t);
			thisTransform.localEulerAngles = angles;
			angles = thisTransform.localEulerAngles;
			angles.z = Mathf.LerpAngle(thisTransform.localEulerAngles.z, lanceJoustAngle.z, t);
			thisTransform.localEulerAngles = angles;
			thisTransform.localPosition = Vector3.Slerp(thisTransform.localPosition, lanceJoustPos, t);
		}
		else {
			Vector3 angles = thisTransform.localEulerAngles;
			angles.x = Mathf.LerpAngle(thisTransform.localEulerAngles.x, originalAngle.x, t);
			thisTransform.localEulerAngles = angles;
			angles = thisTransform.localEulerAngles;
			angles.y = Mathf.LerpAngle(thisTransform.localEulerAngles.y, originalAngle.y, t);
			thisTransform.localEulerAngles = angles;
			angles = thisTransform.localEulerAngles;
			angles.z = Mathf.LerpAngle(thisTransform.localEulerAngles.z, originalAngle.z, t);
			thisTransform.localEulerAngles = angles;
			thisTransform.localPosition = Vector3.Slerp(thisTransform.localPosition, originalPos, t);
		}
		// t is not clamped. After 50 steps it reaches 1, and from then on each Lerp snaps straight
		// to its target.
		t += 0.02f;
	}
	
	/// <summary>
	/// Cancelling pending Revert and DisableScript restarts the 2 s joust window on every swipe
	/// down.
	/// </summary>
	public void Joust () {
		if(IsInvoking("Revert"))
			CancelInvoke("Revert");
		if(IsInvoking("DisableScript"))
			CancelInvoke("DisableScript");
		t = 0;
		jousting = true;
		enabled = true;
		lanceParticle.SetActive(true);
		lanceCollider.enabled = true;
		Invoke("Revert", 2f);
	}
	
	/// <summary>
	/// Turns off the hit collider immediately while the pose eases back. The script stays enabled
	/// for 1 s to finish the motion.
	/// </summary>
	public void Revert () {
		t = 0;
		jousting = false;
		lanceParticle.SetActive(false);
		lanceCollider.enabled = false;
		Invoke("DisableScript", 1f);
	}
	
	public void DisableScript () {
		enabled = false;
	}
}
