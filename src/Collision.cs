/*
 * Destroys this object when it enters a trigger tagged "Enemy" or "Destroy". An object named
 * "rock(Clone)" is destroyed on any trigger.
 */
using UnityEngine;

[System.Serializable]
public class Collision : MonoBehaviour 
{
	public void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Enemy")
		{
			Destroy (gameObject);
		}
		else if (collider.gameObject.tag == "Destroy")
		{
			Destroy (gameObject);
		}
		
		if(gameObject.name == "rock(Clone)")
		{
			Destroy(gameObject);
		}
	}
	public void Main(){}
}
