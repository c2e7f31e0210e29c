/*
 * Prints "test" on start and, while a collider on layer 13 stays in this trigger, prints that
 * collider's name.
 */
using UnityEngine;

[System.Serializable]
public class StarObstaclePositioner : MonoBehaviour
{
	public void Start()
	{
		print("test");
	}
	
	public void OnTriggerStay(Collider coll)
	{
		if(coll.gameObject.layer == 13)
		{
			print(coll.transform.name);
		}
	}
	
	public void Main(){}
}
