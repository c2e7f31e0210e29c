/*
 * Runs the end-of-run results panel. Show slides the panel into place, and UpdateGUI hides in-game
 * objects and shows the stored high score. Total reports the score, counts it up on totalScore
 * over two seconds and saves any new record. A tap shows an ad and reloads the level, but only
 * after Total's two-second wait has passed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ResultsJousting : MonoBehaviour {
	TouchController tc;
	public ScoreJousting myScore;
	public StarCollect1 sc;
	int fadeCounter;
	public TextMesh highScore;
	public TextMesh totalScore;
	public bool readyToTap;
	public Transform[] objectsToHide;
	public GameObject fadingTap;
	
	public void Awake() {
		tc = TouchController.New();
	}
	
	public void Start() {
		PluginsController.CacheAds("game");
	}
	
	public void Update() {
		if(tc.Began() && readyToTap) {
			PluginsController.ShowAds("game");
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	public void UpdateGUI() {
			for(int i = 0 ; i < objectsToHide.Length ; i++) {
				objectsToHide[i].gameObject.SetActive(false);
			}
		
			// If Total was started first, the record is already saved, since Total writes it
			// before its first yield.
			highScore.text = PlayerPrefs.GetInt("highScore").ToString();
	}
	
	public IEnumerator Total() {
		int total = myScore.score;
		
		PluginsController.ReportScore(total, "YOUR_LEADERBOARD_ID");
		
		Hashtable parms = new Hashtable();
		parms.Add("from", 0);
		parms.Add("to", total);
		// iTween calls updateFromValue on this object with each interpolated value.
		parms.Add("onupdate", "updateFromValue");
		parms.Add("time", 2);
		iTween.ValueTo(this.gameObject, parms);
		
		if(total > PlayerPrefs.GetInt("highScore"))
			PlayerPrefs.SetInt("highScore", total);
		yield return new WaitForSeconds(2);
			fadingTap.animation.CrossFade("fade_Anim", 0);
		readyToTap = true;
	}
	
	public void updateFromValue(int newValue) {
		totalScore.text = newValue.ToString();
	}
	
	public void Show() {
		Hashtable parms = new Hashtable();
		parms.Add("position", new Vector3(532, 36, 0));
		parms.Add("easetype", "spring");
		parms.Add("time", .6f);
		parms.Add("islocal", true);
		iTween.MoveTo(this.gameObject, parms);
	}
}
