/*
 * Counts collected stars and fills a progress bar. Each star hides its object, updates the
 * counters and opens a 0.6 s window in which Update eases the bar toward stars/starsRequired of
 * its full height. When the bar reaches full height, the multiplier goes up, the count resets, the
 * next fill needs 3 more stars, and a burst plays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StarCollect : MonoBehaviour {
	
	bool grow;
	float valToAdd;
		
	public int multiplier;
	public TextMesh multiplierGUI;
	
	public int stars;				//current star count
	public int totalStars;			//total star collect in game
	public TextMesh starsGUI;
	public Transform starsBar;
	public float starsGUIRatio;		//ratio to star bar of gui
	public int starsRequired;		//star need to reach the rato in bar
	public ParticleEmitter starBurst;
	public AudioClip clip;
	
	public StarCollect () {
	}
	
	public void Start () {
		// The bar's starting height is taken as its full height, and the bar is then rescaled to
		// the current fraction.
		starsGUIRatio = starsBar.localScale.y;
		Vector3 scale = starsBar.localScale;
		scale.y = starsGUIRatio * stars / starsRequired;
		starsBar.localScale = scale;
	}
	
	public void Update () {
		if(grow) {
			// Bar full: everything resets, and starsRequired grows by 3 for the next round.
			if(starsBar.localScale.y >= starsGUIRatio) {
				stars = 0;
				valToAdd = 0;
				Vector3 scale = starsBar.localScale;
				scale.y = 0;
				starsBar.localScale = scale;
				multiplier++;
				starsRequired += 3;
				multiplierGUI.text = "x " + multiplier.ToString();
				Sounds.Play(clip);
				starBurst.Emit();
			}
			else {
				Vector3 scale = starsBar.localScale;
				// Example: with stars 2, starsRequired 5 and a full height of 1, the target is
				// 0.4. Each frame closes 4*deltaTime of the remaining gap, and the result is
				// clamped to full height.
				scale.y = Mathf.Lerp(starsBar.localScale.y, valToAdd, 4 * Time.deltaTime);
				starsBar.localScale = scale;
				scale = starsBar.localScale;
				scale.y = Mathf.Clamp(starsBar.localScale.y, 0, starsGUIRatio);
				starsBar.localScale = scale;
			}
		}
	}
	
	public void OnTriggerEnter (Collider coll) {
		if(coll.tag == "star") {
			totalStars++;
			stars++;
			StartCoroutine(UpdateGUI());
			coll.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The bar grows only during this 0.6 s window. A new star restarts the coroutine, which sets
	/// grow again.
	/// </summary>
	public IEnumerator UpdateGUI () {
		grow = true;
		valToAdd = starsGUIRatio * stars / starsRequired;
		starsGUI.text = totalStars.ToString();
		yield return new WaitForSeconds(0.6f);
		grow = false;
	}
}
