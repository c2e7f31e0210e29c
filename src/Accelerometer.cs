/*
 * Steers this car sideways from the device's tilt, easing its x toward one of three lane positions
 * while the CarController on the same object reports started and not hit. Start caches the
 * transform and that controller and stops the screen from sleeping. Update reads the tilt's x each
 * frame and picks the left lane, the right lane or the centre lane.
 */
using UnityEngine;

[System.Serializable]
public class Accelerometer : MonoBehaviour 
{
	private 		Vector2 acceleration 	= Vector2.zero;
	private 		CarController cc;
	/// <summary>
	/// Lane x positions, in order left, centre and right.
	/// </summary>
	private			float[] pos				= {-85,0,85};
	public			Transform carTransform;
	public			float clampLimit;
	public			float maxSpeed;
	public			float currSpeed;
	
	public void Start()
	{
		carTransform = transform;
		currSpeed = maxSpeed;
		cc = gameObject.GetComponent(typeof(CarController)) as CarController;
		// Keeps the display awake for as long as the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	//Update is called ONCE per frame
	public void Update()
	{
		Vector2 moveVector = Vector2.zero;
		moveVector.x = Input.acceleration.x;
		// Steering stops once the car is hit and does not begin before the run has started.
		if(cc.started && !cc.isHit)
		{
			if(moveVector.x < -.21f)
			{
				// Each frame covers a share of the remaining distance. At 60 fps the factor is
				// about 0.15, so from x 0 the car moves to about -12.75.
				float newX = Mathf.Lerp(carTransform.position.x, pos[0], Time.deltaTime * 9);
				Vector3 newPos = carTransform.position;
				newPos.x = newX;
				carTransform.position = newPos;
			}
			// Tilts between 0.16 and 0.21 in either direction match no branch, so the car keeps
			// its current x there.
			if(moveVector.x > .21f)
			{
				float newX = Mathf.Lerp(carTransform.position.x, pos[2], Time.deltaTime * 9);
				Vector3 newPos = carTransform.position;
				newPos.x = newX;
				carTransform.position = newPos;
			}
			else if(moveVector.x > -.16f && moveVector.x < .16f)
			{
				float newX = Mathf.Lerp(carTransform.position.x, pos[1], Time.deltaTime * 9);
				Vector3 newPos = carTransform.position;
				newPos.x = newX;
				carTransform.position = newPos;
			}
			
		}
	}
	
	public void Main(){}
}
