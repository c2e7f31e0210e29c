/*
 * Recycles an obstacle ahead of the car. Start puts it on a random lane, chosen by its name. Once
 * the run has started it checks every 0.1 s whether it has fallen behind the destroyer's z and
 * jumps it forward to a new lane. While it overlaps a star it either changes lane or hides until
 * its next jump.
 */
using UnityEngine;

[System.Serializable]
public class Obstacle : MonoBehaviour
{
	public 			CarController1 cc;
	
	/// <summary>
	/// Three lane x values serve ordinary obstacles, and two serve those named "2pos".
	/// </summary>
	private float[] 			pos 				= {-90, 0, 90};
	private float[] 			pos2				= {-40,40};
	private Transform 			thisTransform;
	private int 				layerMask 			= 8192;
	private int					currPos;
	
	public 			Transform destroyer;
	public			GameObject		shadow;
	public void Start ()
	{
		thisTransform = transform;
		// The name decides the kind. "2pos" uses two lanes, "hurdle" keeps its x, and every other
		// name uses three lanes.
		if(gameObject.name == "2pos")
		{
			Vector3 newPos 		= thisTransform.localPosition;
			// The integer form of Random.Range excludes its maximum, so this yields 0 or 1.
			newPos.x			= pos2[Random.Range(0,2)];
			thisTransform.localPosition = newPos;
		}
		else if(gameObject.name != "hurdle")
		{
			Vector3 newPos 		= thisTransform.localPosition;
			newPos.x			= pos[Random.Range(0,3)];
			thisTransform.localPosition = newPos;
		}
		
		// Polling by method name every 0.1 s, starting after 0.1 s, instead of every frame.
		InvokeRepeating("Updates", 0.1f, 0.1f);
	}
	
	
	
	public void Updates()
	{
		if(!cc.started)
			return;
		
		// The obstacle counts as passed once its z is below the destroyer's.
		if(thisTransform.position.z < destroyer.position.z)
		{
			Reposition();
		}	
	}
	
	public void Reposition ()
	{
		if(thisTransform.name == "2pos")
		{
			// Restores what OnTriggerStay hid after an overlap with a star.
			renderer.enabled 	= true;
			collider.enabled	= true;
			shadow.SetActive(true);
			currPos = Random.Range(0,2);
			thisTransform.position = new Vector3(pos2[currPos], thisTransform.position.y, thisTransform.position.z + 6800);		
		}
		else if(thisTransform.name == "hurdle")
		{
			renderer.enabled 	= true;
			collider.enabled	= true;
			shadow.SetActive(true);
			// The hurdle keeps its lane and jumps 33000 ahead, where other kinds jump 6800.
			thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z + 33000);
		}
		else
		{
			// This branch does not re-enable the renderer or collider, since only "2pos" and
			// hurdle obstacles get hidden.
			currPos = Random.Range(0,3);
			thisTransform.position = new Vector3(pos[currPos], thisTransform.position.y, thisTransform.position.z + 6800);
		}
	}
	
	public void Reposition (int exemptPos)
	{
		// Rerolls until the lane differs from exemptPos. Called with currPos, it always changes
		// lane, so from 1 it goes to 0 or 2.
		while(exemptPos == currPos)
		{
			currPos = Random.Range(0,3);
		}
		
		Vector3 position 			= thisTransform.position;
		position.x					= pos[currPos];
		
		thisTransform.position		= position;
	}
	
	public void OnTriggerStay(Collider coll)
	{
		// An obstacle overlapping a star moves lane, while a "2pos" obstacle or the hurdle is hidden
		// until its next reposition.
		if(coll.gameObject.CompareTag("star"))
			if(thisTransform.name != "2pos" && thisTransform.name != "hurdle")
				Reposition(currPos);
			else{
				// Both branches do the same thing: they hide the obstacle and its shadow and stop
				// its collisions.
				if(thisTransform.name != "hurdle")
				{
					renderer.enabled 	= false;
					collider.enabled	= false;
				shadow.SetActive(false);
				}
				else
				{
					renderer.enabled 	= false;
					collider.enabled	= false;
				shadow.SetActive(false);
				}
			}
	}
	
	public void Main(){}
}
