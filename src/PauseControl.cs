/*
 * Pauses the game when this object is tapped. Show disables the object's collider so it cannot be
 * tapped again, opens PauseMenu with "Unpause" as the message to send back, and sets timeScale to
 * 0. Unpause restores both.
 */
using UnityEngine;

[System.Serializable]
public class PauseControl : MonoBehaviour
{
	private 	TouchController 		tc;
	
	public void Awake()
	{
		tc = TouchController.New();
		useGUILayout = false;
	}
	
	public void Start()
	{
		// timeScale carries across level loads, so it is reset here in case the scene was reloaded
		// while paused.
		Time.timeScale 		= 1.0f;
	}
	
	public void Update()
	{
		if(tc.Tap(gameObject))
			Show();
	}
	
	public void Unpause()
	{
		Time.timeScale = 1;
		gameObject.collider.enabled = true;
	}
	
	public void Show()
	{
		gameObject.collider.enabled = false;
		PauseMenu.Show(ScreenOrientation.Portrait, "Unpause", gameObject);
		Time.timeScale	= 0.0f;
	}
	
	public void Main(){}
}
