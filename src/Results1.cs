/*
 * Runs the end-of-run results panel: fills the text fields, slides the panel in, counts the total
 * score up on screen, reports it, and keeps the best in PlayerPrefs under highScore. Update waits
 * for a touch once Total has finished, then shows an ad and reloads the current scene.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Results1 : MonoBehaviour {
	
	private TouchController tc;
	public Score myScore;
	public StarCollect1 sc;
	private int fadeCounter;
	public TextMesh starsGUI;
	public TextMesh multiplier;
	public TextMesh distanceGUI;
	public TextMesh totalScore;
	/// <summary>
	/// Within this class only Total sets this, and only once the count-up has ended.
	/// </summary>
	public bool readyToTap;
	public Transform[] objectsToHide;
	public GameObject fadingTap;
	
	public virtual void Awake () {
		this.tc = TouchController.New();
	}
	
	public virtual void Start () {
		PluginsController.CacheAds("game");
	}
	
	public virtual void Update () {
		if ((this.tc.Began() && this.readyToTap)) {
			PluginsController.ShowAds("game");
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	public virtual void UpdateGUI () {
		for (int i = 0; (i < this.objectsToHide.Length); i++) {
			this.objectsToHide[i].gameObject.SetActive(false);
		}
		this.starsGUI.text = this.sc.totalStars.ToString();
		this.distanceGUI.text = "Distance : " + this.myScore.score.ToString();
		this.multiplier.text = "Multiplier : " + this.sc.multiplier.ToString();
	}
	
	public virtual IEnumerator Total () {
		int total;
		Hashtable parms;
		// Stars and distance are summed before multiplying: multiplier 3, 40 stars and distance
		// 500 give 3 × 540 = 1620.
		total = (this.sc.multiplier * (this.sc.totalStars + this.myScore.score));
		PluginsController.ReportScore(total, "YOUR_LEADERBOARD_ID");
		parms = new Hashtable();
		parms.Add("from", 0);
		parms.Add("to", total);
		// iTween calls updateFromValue with each step of the 0-to-total count over 2 seconds.
		parms.Add("onupdate", "updateFromValue");
		parms.Add("time", 2);
		iTween.ValueTo(this.gameObject, parms);
		if (total > PlayerPrefs.GetInt("highScore")) {
			PlayerPrefs.SetInt("highScore", total);
		}
		// Waits as long as the count-up lasts, so the tap prompt appears once the full total is
		// shown.
		yield return new WaitForSeconds(2);
		this.fadingTap.animation.CrossFade("fade_Anim", 0);
		this.readyToTap = true;
	}
	
	public virtual void updateFromValue (int newValue) {
		this.totalScore.text = newValue.ToString();
	}
	
	public virtual void Show () {
		Hashtable parms;
		parms = new Hashtable();
		parms.Add("position", new Vector3(532, 36, 0));
		parms.Add("easetype", "easeInOutQuart");
		parms.Add("time", 0.6f);
		parms.Add("islocal", true);
		iTween.MoveTo(this.gameObject, parms);
	}
}
