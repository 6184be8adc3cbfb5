// Stand-ins for device plugins: local notifications (NativeToolkit), the official community
// (CommunityBridge), native dialogs (DialogManager), sharing (SocialConnector), the launch URL
// (CustomUrlSchemeAndroid), installed apps (AppInstallCheck) and permissions (AndroidPlugin).
// Each call is recorded in Engine.Log; device facts are public static fields a host sets.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeToolkit
{
	// Scheduled notifications: id -> message.
	public static Dictionary<int, string> Notifications = new Dictionary<int, string>();
	static NativeToolkit() { Engine.Resetting += () => Notifications.Clear(); }

	public static void ScheduleLocalNotification(string title, string message, int id, int delayMinutes, string sound, bool vibrate, string smallIcon, string largeIcon)
	{
		Notifications[id] = message;
		Engine.Record("Notification schedule " + id + " in " + delayMinutes + " min: " + title + " / " + message);
	}

	public static void ClearLocalNotification(int id)
	{
		Notifications.Remove(id);
		Engine.Record("Notification clear " + id);
	}
}

public static class CommunityBridge
{
	public static void officialCommunityHandler() { Engine.Record("Community open"); }
}

// The host answers a shown dialog by calling Callback(true/false).
public class DialogManager : MonoBehaviour
{
	static DialogManager mInstance;
	public static DialogManager Instance
	{
		get
		{
			if (mInstance == null) mInstance = new GameObject("DialogManager").AddComponent<DialogManager>();
			return mInstance;
		}
	}

	public string YesLabel, NoLabel, CloseLabel, Message;
	public Action<bool> Callback;

	void Awake() { mInstance = this; }

	public void SetLabel(string yes, string no, string close) { YesLabel = yes; NoLabel = no; CloseLabel = close; }

	public void ShowSubmitDialog(string message, Action<bool> callback)
	{
		Message = message;
		Callback = callback;
		Engine.Record("Dialog " + message);
	}
}

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath) { Engine.Record("Share " + text + " " + url + " " + imagePath); }
}

public static class CustomUrlSchemeAndroid
{
	// The URL the app was launched with (e.g. "scheme://host/path"); none: null.
	public static string LaunchedUrl;
	static CustomUrlSchemeAndroid() { Engine.Resetting += () => LaunchedUrl = null; }

	public static string GetLaunchedUrlHost(bool clear)
	{
		string host = LaunchedUrl == null ? null : new Uri(LaunchedUrl).Host;
		if (clear) LaunchedUrl = null;
		Engine.Record("LaunchUrl host " + (host ?? "(none)"));
		return host;
	}
}

public static class AppInstallCheck
{
	public static HashSet<string> InstalledPackages = new HashSet<string>();
	static AppInstallCheck() { Engine.Resetting += () => InstalledPackages.Clear(); }

	public static bool CheckInstalledPackage(string package)
	{
		Engine.Record("AppInstallCheck " + package);
		return InstalledPackages.Contains(package);
	}
}

public static class AndroidPlugin
{
	public static HashSet<string> GrantedPermissions = new HashSet<string>();
	static AndroidPlugin() { Engine.Resetting += () => GrantedPermissions.Clear(); }

	public static bool CheckPermission(string permission)
	{
		Engine.Record("CheckPermission " + permission);
		return GrantedPermissions.Contains(permission);
	}
}
