// Stands in for the Chartboost ad plugin: prints what it caches and shows; a shown page closes on the next frame.
using System;
using UnityEngine;

public static class Chartboost
{
	public static event Action<string> didFinishMoreAppsEvent;
	public static event Action<string> didFinishInterstitialEvent;

	public static void init(string androidAppId, string androidAppSignature, string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Host.Print("Chartboost init " + androidAppId + " " + androidAppSignature + " " + appId + " " + appSignature + " " + shouldRequestInterstitialsInFirstSession);
	}

	public static void cacheMoreApps()
	{
		Host.Print("Chartboost cacheMoreApps");
	}

	public static void showMoreApps()
	{
		Host.Print("Chartboost showMoreApps");
		Show(null);
	}

	public static void cacheInterstitial(string location)
	{
		Host.Print("Chartboost cacheInterstitial " + location);
	}

	public static void showInterstitial(string location)
	{
		Host.Print("Chartboost showInterstitial " + location);
		Show(location);
	}

	// The page closes on the frame after it is shown, once its caller's OnEnable has subscribed.
	static void Show(string location)
	{
		GameObject page = new GameObject("Chartboost page");
		UnityEngine.Object.DontDestroyOnLoad(page);
		page.AddComponent<Page>().location = location;
	}

	class Page : MonoBehaviour
	{
		public string location;

		void Update()
		{
			Destroy(gameObject);
			Host.Print("Chartboost " + (location == null ? "more apps" : "interstitial " + location) + " closed");
			if (location == null && didFinishMoreAppsEvent != null)
				didFinishMoreAppsEvent(string.Empty);
			else if (location != null && didFinishInterstitialEvent != null)
				didFinishInterstitialEvent(location);
		}
	}
}
