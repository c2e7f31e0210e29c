/*
 * Holds the run's score, starting at zero, and mirrors it to scoreGUI on each AddScore;
 * highScoreGUI shows the stored record once, at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreJousting : MonoBehaviour {
	
	Vector3 startPos;
	public int score;
	public TextMesh scoreGUI;
	public TextMesh highScoreGUI;
	
	public void Start() {
		score = 0;
		startPos = transform.position;
		highScoreGUI.text = PlayerPrefs.GetInt("highScore").ToString();
	}
	
	public void UpdateGUI() {
			scoreGUI.text = score.ToString();
	}
	
	public void AddScore(int scoreToAdd) {
		score += scoreToAdd;
		UpdateGUI();
	}
}
