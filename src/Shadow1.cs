using UnityEngine;
using System;

[System.Serializable]
public class Shadow1 : MonoBehaviour {
	
	public Transform target;
	
	// Update is called once per frame
	public virtual void Update () {
		Vector3 newPos;
		newPos = this.transform.position;
		newPos.x = this.target.position.x;
		this.transform.position = newPos;
	}
}
