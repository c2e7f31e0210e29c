// Stands in for the Etcetera Android plugin (web view and native alerts); the host presses the alert's buttons.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showWebView(string url)
	{
		Host.Print("EtceteraAndroid showWebView " + url);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		EtceteraAndroidManager.Show(title, message, positiveButton, negativeButton);
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		EtceteraAndroidManager.Show(title, message, positiveButton);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	static string[] alertButtons;

	static EtceteraAndroidManager()
	{
		Host.OnReset += () => alertButtons = null;
	}

	internal static void Show(string title, string message, params string[] buttons)
	{
		alertButtons = buttons;
		Host.Print("EtceteraAndroid showAlert \"" + title + "\" \"" + message + "\" [" + string.Join("] [", buttons) + "]");
	}

	// Host only: presses a button of the alert shown, which closes it.
	public static void PressAlertButton(string label)
	{
		if (alertButtons == null || Array.IndexOf(alertButtons, label) < 0)
		{
			Host.Print("EtceteraAndroid alert has no button " + label);
			return;
		}
		alertButtons = null;
		Host.Print("EtceteraAndroid alert button pressed: " + label);
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(label);
	}
}
