// The start of the game: plays the host's part. It registers the scenes and prefabs that the editor would
// hold, builds the boot scene, runs frames and passes typed commands on to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static readonly List<string> printed = new List<string>();

	/// <summary>A fresh start of the player: scenes and prefabs registered, the boot scene built.</summary>
	public static void Start()
	{
		Engine.Reset();
		PhotonNetwork.StandInReset();
		EtceteraAndroidManager.StandInReset();
		GoogleIABManager.StandInReset();
		// The store console: the gem products listed for sale, at the product table's prices.
		GoogleIAB.listed.AddRange(new[] { new GoogleSkuInfo("gem_1", "$0.99", 990000, "USD"), new GoogleSkuInfo("gem_2", "$2.99", 2990000, "USD"),
			new GoogleSkuInfo("gem_3", "$4.99", 4990000, "USD"), new GoogleSkuInfo("gem_4", "$9.99", 9990000, "USD"), new GoogleSkuInfo("gem_5", "$19.99", 19990000, "USD") });
		PlayerPrefs.Reload();
		Engine.SceneLoaded += name => Print("scene: " + name);
		Scenes.Register();
		Engine.OpenScene("Boot");
	}

	public static void Print(string line) { printed.Add(line); Console.WriteLine(line); }

	/// <summary>Runs one typed command; false when it is not known.</summary>
	public static bool Command(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
			case "scene": Print("scene: " + Application.loadedLevelName); return true;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Step(); return true;
			case "axis":
				{
					string[] p = arg.Split(' ');
					Input.SetAxis(string.Join(" ", p.Take(p.Length - 1)), float.Parse(p[p.Length - 1], CultureInfo.InvariantCulture));
					return true;
				}
			case "click": return Send(arg, "OnClick", null);
			case "press": return Send(arg, "OnPress", true);
			case "release": return Send(arg, "OnPress", false);
			case "type":
				{
					int s = arg.IndexOf(' ');
					GameObject go = Find(s < 0 ? arg : arg.Substring(0, s));
					if (go == null) return Missing(arg);
					UIInput input = go.GetComponent<UIInput>();
					input.value = s < 0 ? "" : arg.Substring(s + 1);
					input.Submit();
					Engine.Step();
					return true;
				}
			case "answer":
				if (!EtceteraAndroidManager.answerAlert(arg)) Print("no alert button: " + arg);
				Engine.Step();
				return true;
			case "keyboard":
				if (!TouchScreenKeyboard.Finish(arg)) Print("no keyboard open");
				Engine.Step();
				return true;
			case "show": Show(); return true;
			case "pick":
				{
					int s = arg.IndexOf(' ');
					GameObject go = Find(s < 0 ? arg : arg.Substring(0, s));
					if (go == null) return Missing(arg);
					UIPopupList popup = go.GetComponent<UIPopupList>();
					if (!popup.items.Contains(arg.Substring(s + 1))) Print("no item: " + arg);
					else popup.value = arg.Substring(s + 1);
					Engine.Step();
					return true;
				}
			case "remote": return Scenes.Remote(arg);
			case "disconnect": PhotonNetwork.StandInConnectionLost(); Engine.Step(); return true;
		}
		return false;
	}

	static bool Send(string path, string message, object value)
	{
		GameObject go = Find(path);
		if (go == null) return Missing(path);
		// A disabled NGUI button has its collider off, so the tap reaches nothing.
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) { Print("disabled: " + path); return true; }
		if (value == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		return true;
	}

	static bool Missing(string path) { Print("not found: " + path); return true; }

	/// <summary>An active object by "/"-separated path from a root, or by bare name.</summary>
	public static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null && path.Contains("/"))
		{
			// A path may also start below a root: the first name is then looked up anywhere.
			string[] parts = path.Split('/');
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == parts[0]))
			{
				Transform c = t.FindChild(string.Join("/", parts.Skip(1)));
				if (c != null && c.gameObject.activeInHierarchy) return c.gameObject;
			}
		}
		return go;
	}

	public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static void Show()
	{
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled)) Print(PathOf(l.transform) + ": " + l.text);
		foreach (UISprite s in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.enabled)) Print(PathOf(s.transform) + ": [" + s.spriteName + "]");
		foreach (UISlider s in UnityEngine.Object.FindObjectsOfType<UISlider>()) Print(PathOf(s.transform) + ": <" + s.value.ToString("0.00", CultureInfo.InvariantCulture) + ">");
	}

	public static int Main(string[] args)
	{
		Start();
		Engine.Run(0.05f);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (!Command(line)) Print("unknown command: " + line);
			PrintPlugins();
		}
		return 0;
	}

	static int alerts, webViews, mails;

	/// <summary>What the plug-ins were given since the last command: an alert, the web view, the mail composer.</summary>
	static void PrintPlugins()
	{
		if (EtceteraAndroid.alertCount != alerts && EtceteraAndroid.alertOpen)
			Print("alert: " + EtceteraAndroid.lastAlertTitle + " " + EtceteraAndroid.lastAlertMessage + " [" + string.Join("/", EtceteraAndroid.lastAlertButtons) + "]");
		if (EtceteraAndroid.webViewCount != webViews) Print("web view: " + EtceteraAndroid.lastWebViewUrl);
		if (EtceteraAndroid.emailCount != mails) Print("mail to " + EtceteraAndroid.lastEmailTo + ": " + EtceteraAndroid.lastEmailBody);
		alerts = EtceteraAndroid.alertCount; webViews = EtceteraAndroid.webViewCount; mails = EtceteraAndroid.emailCount;
	}
}
