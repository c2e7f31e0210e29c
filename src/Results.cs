/*
 * Shows the end-of-run panel. CarController calls Total, Show and UpdateGUI on a crash. Total
 * computes and reports the score, counts the display up to it over two seconds, saves a new high
 * score and then sets readyToTap. After that, Update shows an ad on the next touch that begins and
 * reloads the current level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Results : MonoBehaviour
{
	private 	TouchController 		tc;
	
	private 	Score					myScore;
	private		StarCollect 			sc;
	
	private		int 					fadeCounter 			       		= 0;

	
	public 		TextMesh 				starsGUI;
	public 		TextMesh 				multiplier;
	public 		TextMesh				distanceGUI;
	public 		TextMesh				totalScore;
	public		bool					readyToTap 						= false;
	public 		Transform[] 			objectsToHide;
	
	public		GameObject				fadingTap;

	public void Awake()
	{
		tc = TouchController.New();
	}
	
	public void Start()
	{
		// Both lookups need an object named "Car" that carries Score and StarCollect.
		myScore     = GameObject.Find("Car").GetComponent(typeof(Score)) as Score;
		sc		    = GameObject.Find("Car").GetComponent(typeof(StarCollect)) as StarCollect;
	    PluginsController.CacheAds("onnewturn");  
	}
	
	// Update is called once per frame
	public void Update()
	{
		if(tc.Began() && readyToTap)
		{
		    PluginsController.ShowAds("onnewturn");  
			// Reloading the same level resets the whole run.
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	public void UpdateGUI()
	{
		// Hides the in-run HUD objects before the results are filled in.
		for(int i = 0; i < objectsToHide.Length; i++)
			objectsToHide[i].gameObject.SetActive(false);
		
		starsGUI.text 			= sc.totalStars.ToString();
		distanceGUI.text 		= "Distance : " + myScore.score.ToString();
		multiplier.text 		= "Multiplier : " + sc.multiplier.ToString();			
	}
	
	public IEnumerator Total()
    {
		// Example: a multiplier of 2 with 30 stars and a distance of 500 gives 2 × 530 = 1060.
		int total = sc.multiplier * (sc.totalStars + myScore.score);
		

		PluginsController.ReportScore(total, "com.elvomex.score");		
		
		Hashtable  _params = new Hashtable ();
		_params.Add("from",0);
		_params.Add("to",total);
		// iTween calls updateFromValue by name with each value as it counts from 0 to total over 2
		// seconds.
		_params.Add("onupdate","updateFromValue");
		_params.Add("time",2);
	
		iTween.ValueTo(gameObject, _params);
		// GetInt returns 0 for a missing key, so the first positive total is saved.
		if(total > PlayerPrefs.GetInt("highScore"))
		    PlayerPrefs.SetInt("highScore", total);            	
		yield return new WaitForSeconds(2);
		// The wait matches the two-second count-up, so tapping only becomes possible after the
		// full score is shown.
		fadingTap.animation.CrossFade("fade_Anim", 0);
		readyToTap = true;

	}
	
	public void updateFromValue(int newValue)
	{
		totalScore.text = newValue.ToString();
	}
	
	public void Show()
	{
		Hashtable _params = new Hashtable();
		// Moves the panel to this local position over 0.6 s, easing in and out.
		_params.Add("position", new Vector3(532,36,0));
		_params.Add("easetype", "easeInOutQuart");
		_params.Add("time", 0.6f);
		_params.Add("islocal", true);
		
		iTween.MoveTo(gameObject, _params);	
	}
	
	public void Main(){}
}
