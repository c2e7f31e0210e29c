/*
 * Shows a distance-based score on a TextMesh. Start loads the stored high score and resets the
 * score. Update derives the score each frame from how far this object has moved since Start.
 */
using UnityEngine;

[System.Serializable]
public class Score : MonoBehaviour {

	private Vector3 startPos;
	public int score;
	public TextMesh scoreGUI;
	public TextMesh highScoreGUI;
	
	public Score () {
	}
	
	public void Start () {
		score = 0;
		startPos = transform.position;
		highScoreGUI.text = PlayerPrefs.GetInt("highScore").ToString();
		if(PlayerPrefs.GetInt("isFirstRun") == 0)
			ShowTutorials();
	}
	
	public void Update () {
		// Three points per 100 units travelled, truncated. For example, 1000 units gives
		// 1000/100*3 = 30.
		score = (int) (Vector3.Distance(transform.position, startPos) / 100 * 3);			
		UpdateGUI();
	}
	
	public void UpdateGUI () {
		scoreGUI.text = score.ToString();
	}
	
	public void ShowTutorials () {
	}
}
