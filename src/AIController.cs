/*
 * Declares inspector-set references, audio clips, materials and three lane x positions (-70, 0,
 * 70) for a car, but defines no behaviour, since Main is empty.
 */
using UnityEngine;

[System.Serializable]
public class AIController : MonoBehaviour 
{
	public		Transform carTransform;
	public		float clampLimit;
	public		bool canMove			= false;
	public		Transform destroyer;
	public		bool canPlaySound		= false;
	public		AudioClip[] clips;
	public		Material[] mats;
	
	private		float speed				= 0.0f;
	private 	CarController1 cc;
	private 	float[] pos 			= {-70,0,70};	
	private		int dir					= 0;
	
	public void Main(){}
}
