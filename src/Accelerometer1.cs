/*
 * Steers the car between three lanes from the device's sideways tilt, but only while cc reports
 * started and carColl reports no hit. A strong tilt eases x toward the outer lane on that side,
 * and a near-level device eases it back to the middle. The rotation's y component is eased
 * alongside to lean the car.
 */
using System;
using UnityEngine;

[Serializable]
public class Accelerometer1 : MonoBehaviour
{
	Vector2 acceleration = Vector2.zero;

	float[] pos = new float[]{-70, 0, 70};

	bool played;
	float[] rotatePos = new float[]{.5f, .7f, .9f};

	public Transform carTransform;

	public float clampLimit;

	public float maxSpeed;

	public float speed;

	public float currSpeed;

	public CarCollider1 carColl;

	public CarController1 cc;

	public void Awake()
	{
		carTransform = transform;
		currSpeed = maxSpeed;
		// Keeps the screen from sleeping, since play is by tilt with no touches.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void Update()
	{
		Vector2 acc = Vector2.zero;
		acc.x = Input.acceleration.x;
		if (cc.started && !carColl.isHit)
		{
			// Between 0.16 and 0.21 of tilt in either direction no branch runs, so the car keeps
			// its x and its lean.
			if (acc.x < -.21f)
			{
				// With speed 10 and a 0.02 s frame the factor is 0.2, so a car at x 0 moves to -14
				// this frame.
				float x = Mathf.Lerp(carTransform.position.x, pos[0], Time.deltaTime * speed);
				carTransform.position = new Vector3(x, carTransform.position.y, carTransform.position.z);
				// Past x -50 the lean eases back toward straight at a third of the rate.
				if (transform.position.x < -50)
				{
					float y = Mathf.Lerp(carTransform.rotation.y, rotatePos[1], Time.deltaTime * (speed / 3));
					carTransform.rotation = new Quaternion(carTransform.rotation.x, y, carTransform.rotation.z, carTransform.rotation.w);
				}
				else
				{
					float y = Mathf.Lerp(carTransform.rotation.y, rotatePos[0], Time.deltaTime * speed);
					carTransform.rotation = new Quaternion(carTransform.rotation.x, y, carTransform.rotation.z, carTransform.rotation.w);
				}
			}
			if (acc.x > .21f)
			{
				float x = Mathf.Lerp(carTransform.position.x, pos[2], Time.deltaTime * speed);
				carTransform.position = new Vector3(x, carTransform.position.y, carTransform.position.z);
				if (transform.position.x > 50)
				{
					float y = Mathf.Lerp(carTransform.rotation.y, rotatePos[1], Time.deltaTime * (speed / 3));
					carTransform.rotation = new Quaternion(carTransform.rotation.x, y, carTransform.rotation.z, carTransform.rotation.w);
				}
				else
				{
					float y = Mathf.Lerp(carTransform.rotation.y, rotatePos[2], Time.deltaTime * speed);
					carTransform.rotation = new Quaternion(carTransform.rotation.x, y, carTransform.rotation.z, carTransform.rotation.w);
				}
			}
			else if (acc.x > -.16f && acc.x < .16f)
			{
				// This else pairs with the right-tilt check, but a left tilt below -0.21 never
				// falls in this range.
				float x = Mathf.Lerp(carTransform.position.x, pos[1], Time.deltaTime * speed);
				carTransform.position = new Vector3(x, carTransform.position.y, carTransform.position.z);
				float y = Mathf.Lerp(carTransform.rotation.y, rotatePos[1], Time.deltaTime * speed);
				carTransform.rotation = new Quaternion(carTransform.rotation.x, y, carTransform.rotation.z, carTransform.rotation.w);
			}
		}
	}
}
