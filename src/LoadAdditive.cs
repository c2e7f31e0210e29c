/*
 * Loads the scene "Main Menu (Portrait)" additively on start, keeping the current scene's objects.
 */
using UnityEngine;

[System.Serializable]
public class LoadAdditive : MonoBehaviour 
{
	public GameObject obj;
	
	public void Start () 
	{
		Application.LoadLevelAdditive("Main Menu (Portrait)");
	}
	
	public void Main(){}
}
