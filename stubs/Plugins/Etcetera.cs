// Stands in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager).
using System;
using System.Collections.Generic;

/// <summary>
/// Native dialogs and activities. Nothing is shown: each call records what it was given in public static
/// fields that the host and tests read. The open alert is answered with EtceteraAndroidManager.answerAlert.
/// </summary>
public class EtceteraAndroid
{
	// ---- the alert ----------------------------------------------------------------------------------
	/// <summary>True while an alert is open (shown and not yet answered).</summary>
	public static bool alertOpen;
	public static string lastAlertTitle;
	public static string lastAlertMessage;
	/// <summary>The open (or last) alert's buttons in order: positive, then negative when it has one.</summary>
	public static string[] lastAlertButtons = new string[0];
	/// <summary>How many alerts have been shown.</summary>
	public static int alertCount;

	// ---- the web view -------------------------------------------------------------------------------
	public static string lastWebViewUrl;
	public static int webViewCount;

	// ---- the mail composer --------------------------------------------------------------------------
	public static string lastEmailTo;
	public static string lastEmailBody;
	public static int emailCount;

	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, string.Empty);
	}

	/// <summary>An empty negative button means the alert has only the positive one.</summary>
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		var buttons = new List<string>();
		if (!string.IsNullOrEmpty(positiveButton)) buttons.Add(positiveButton);
		if (!string.IsNullOrEmpty(negativeButton)) buttons.Add(negativeButton);

		lastAlertTitle = title;
		lastAlertMessage = message;
		lastAlertButtons = buttons.ToArray();
		alertOpen = true;
		alertCount++;
	}

	public static void showWebView(string url)
	{
		lastWebViewUrl = url;
		webViewCount++;
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		lastEmailTo = toAddress;
		lastEmailBody = text;
		emailCount++;
	}

	/// <summary>Host/test hook: forgets everything recorded (the open alert too).</summary>
	public static void resetRecorded()
	{
		alertOpen = false;
		lastAlertTitle = null;
		lastAlertMessage = null;
		lastAlertButtons = new string[0];
		alertCount = 0;
		lastWebViewUrl = null;
		webViewCount = 0;
		lastEmailTo = null;
		lastEmailBody = null;
		emailCount = 0;
	}
}

/// <summary>
/// The plug-in's events. In the real plug-in the Java side reports through this manager; here the host does,
/// with answerAlert (a button pressed).
/// </summary>
public class EtceteraAndroidManager
{
	/// <summary>Raised with the text of the button pressed on an alert.</summary>
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>
	/// Host/test hook: presses the button with this text on the open alert. The alert closes first, then
	/// alertButtonClickedEvent is raised with the button's own text. Returns false (and changes nothing)
	/// when no alert is open or it has no such button. An exact match wins; otherwise case is ignored.
	/// </summary>
	public static bool answerAlert(string text)
	{
		if (!EtceteraAndroid.alertOpen || text == null) return false;

		string pressed = null;
		foreach (string button in EtceteraAndroid.lastAlertButtons)
		{
			if (button == text) { pressed = button; break; }
		}
		if (pressed == null)
		{
			foreach (string button in EtceteraAndroid.lastAlertButtons)
			{
				if (string.Equals(button, text.Trim(), StringComparison.OrdinalIgnoreCase)) { pressed = button; break; }
			}
		}
		if (pressed == null) return false;

		EtceteraAndroid.alertOpen = false;
		Action<string> handler = alertButtonClickedEvent;
		if (handler != null) handler(pressed);
		return true;
	}

	/// <summary>Host hook: a fresh start of the player: no listeners left from the last run, nothing recorded.</summary>
	public static void StandInReset()
	{
		alertButtonClickedEvent = null;
		EtceteraAndroid.resetRecorded();
	}
}
