using System;
using UnityEngine;

[Serializable]
public class ZombieAttackActivator : MonoBehaviour {
	
	/// <summary>
	/// Plays attack1 or attack2: Random.Range with ints excludes the upper bound 3.
	/// </summary>
	public void OnTriggerEnter(Collider coll) {
		coll.animation.CrossFade("attack" + UnityEngine.Random.Range(1,3));
		
		// Shamble is queued to follow once the attack ends, blending in over 0.09 s.
		coll.animation.CrossFadeQueued("shamble", .09f, QueueMode.CompleteOthers);
	}
}
