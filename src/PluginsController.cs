/*
 * Keeps one persistent object that starts Chartboost and Game Center and offers static wrappers
 * for ads, more-apps, leaderboards, web views and alerts. Awake keeps the first instance across
 * scene loads and destroys later copies. While enabled, it re-caches more-apps and interstitials
 * after each one finishes. It also routes alert button clicks to the callback stored by the most
 * recent ShowAlert.
 */
using UnityEngine;

public class PluginsController : MonoBehaviour
{
	public static PluginsController instance;

	public string chartBoostAppID;
	public string chartBoostAppSignature;
	public string chartBoostAppID_android;
	public string chartBoostAppSignature_android;
	public string iTunesID;
	
	/// <summary>
	/// Holds one callback at a time, and each ShowAlert call replaces it.
	/// </summary>
	public static System.Action<string> alertCallback;

	// Use this for initialization
	void Awake()
	{
		if (instance)
		{
			// Destroys the whole duplicate object, so only the first controller's initialisation
			// runs.
			Destroy(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
			instance = this;
			InitChartBoost();
			InitLeaderBoards();
		}
	}

	void OnEnable()
	{
	    Chartboost.didFinishMoreAppsEvent += CacheMoreApps;
	    Chartboost.didFinishInterstitialEvent += CacheAds;
	    EtceteraAndroidManager.alertButtonClickedEvent += AlertClicked;
	}
	
	void OnDisable()
	{
	    Chartboost.didFinishMoreAppsEvent -= CacheMoreApps;
	    Chartboost.didFinishInterstitialEvent -= CacheAds;
	    EtceteraAndroidManager.alertButtonClickedEvent -= AlertClicked;
	}
	
	void InitChartBoost()
	{
		// Passes the Android credentials first, then the other pair; it then caches more-apps and
		// shows the "onboot" interstitial.
		Chartboost.init(chartBoostAppID_android,chartBoostAppSignature_android,chartBoostAppID,chartBoostAppSignature,true);
		
		Chartboost.cacheMoreApps();
		
		ShowAds("onboot");
	}

	public static void ShowMoreGames()
	{
		Chartboost.showMoreApps();
	}
	public static void CacheMoreApps(string e)
	{
		Chartboost.cacheMoreApps();
	}
	
	public static void ShowAds(string location)
	{
		Chartboost.showInterstitial(location);
	}
	public static void CacheAds(string location)
	{
		Chartboost.cacheInterstitial(location);
	}
	
	void InitLeaderBoards()
	{
		GameCenter.Authenticate();
	}
	public static void ShowLeaderboards()
	{
		GameCenter.ShowLeaderboards();
	}
	public static void ShowAchievements()
	{
		GameCenter.ShowAchievements();
	}
	public static void ReportScore(long score,string leaderboardID)
	{
		GameCenter.ReportScore(score,leaderboardID);
	}
	public static void ShowWebPage(string url)
	{
		EtceteraAndroid.showWebView(url);
	}

	public static void ShowAlert(string title, string message, string positiveButton, string negativeButton,System.Action<string> alertButtonClickedEvent)
	{
		alertCallback = alertButtonClickedEvent;
		EtceteraAndroid.showAlert(title,message,positiveButton,negativeButton);
	}

	public static void ShowAlert(string title, string message, string button, System.Action<string> alertButtonClickedEvent)
	{
		alertCallback = alertButtonClickedEvent;
		EtceteraAndroid.showAlert(title,message,button);
	}
	
	public void AlertClicked(string label)
	{
		// Clicks with no stored callback are ignored.
		if (alertCallback != null)
			alertCallback(label);
	}
}
