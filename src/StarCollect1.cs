/*
 * Counts the stars the car touches and fills a bar toward the next multiplier. Each star eases the
 * bar's y scale toward stars/starsRequired of its full size for 0.6 s. When the bar reaches full
 * size it empties, the multiplier rises by one, and the next fill needs 3 more stars.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class StarCollect1 : MonoBehaviour {
	
	private bool grow;
	private float valToAdd;
	public int multiplier;
	public TextMesh multiplierGUI;
	public int stars;
	public int totalStars;
	public TextMesh starsGUI;
	public Transform starsBar;
	/// <summary>
	/// The bar's full y scale, read from the bar in Start; every fill target is a fraction of it.
	/// </summary>
	public float starsGUIRatio;
	public int starsRequired;
	public ParticleEmitter starBurst;
	public AudioClip clip;
	
	public StarCollect1()  {
		this.multiplier = 1;
		this.starsRequired = 30;
	}
	
	public virtual void Start () {
		this.starsGUIRatio = this.starsBar.localScale.y;
		Vector3 scale;
		scale = this.starsBar.localScale;
		// Example: a full scale of 2 with 15 of 30 stars gives a y scale of 1.
		scale.y = (this.starsGUIRatio * this.stars / this.starsRequired);
		this.starsBar.localScale = scale;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		Vector3 scale;
		if (this.grow) {
			if ((this.starsBar.localScale.y >= this.starsGUIRatio)) {
				this.stars = 0;
				this.valToAdd = 0;
				scale = this.starsBar.localScale;
				scale.y = 0;
				this.starsBar.localScale = scale;
				this.multiplier++;
				// The requirement grows 30, 33, 36 and so on with each multiplier step.
				this.starsRequired = (this.starsRequired + 3);
				this.multiplierGUI.text = "x " + this.multiplier.ToString();
				Sounds.Play(this.clip);
				this.starBurst.Emit();
				return;
			}
			
			scale = this.starsBar.localScale;
			// Eases toward the target at a rate scaled by frame time, then clamps the result
			// between 0 and full size.
			scale.y = Mathf.Lerp(this.starsBar.localScale.y, this.valToAdd, (4 * Time.deltaTime));
			this.starsBar.localScale = scale;
			scale = this.starsBar.localScale;
			scale.y = Mathf.Clamp(this.starsBar.localScale.y, 0, this.starsGUIRatio);
			this.starsBar.localScale = scale;
		}
	}
	
	public virtual void OnTriggerEnter (Collider coll) {
		if (coll.CompareTag("star")) {
			this.totalStars++;
			this.stars++;
			this.StartCoroutine(this.UpdateGUI());
			// Only the star's renderer is hidden; its object stays active.
			coll.renderer.enabled = false;
		}
	}
	
	public virtual IEnumerator UpdateGUI () {
		this.grow = true;
		this.valToAdd = (this.starsGUIRatio * this.stars / this.starsRequired);
		this.starsGUI.text = this.totalStars.ToString();
		yield return new WaitForSeconds(0.6f);
		this.grow = false;
	}
}
