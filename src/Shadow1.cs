using UnityEngine;
using System;

[System.Serializable]
public class Shadow1 : MonoBehaviour {
	
	public Transform target;
	
	// Update is called once per frame
	public virtual void Update () {
		float num;
		Vector3 vector3;
		num = this.target.position.x;
		vector3 = this.transform.position;
		vector3.x = num;
		this.transform.position = vector3;
	}
}
