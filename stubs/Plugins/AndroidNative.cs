// Stand-in for the Android Native plug-in (SA.*): notifications, permissions and the package
// check. No device: calls are logged and kept so they can be read back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Models
{
	public class Result
	{
		public bool IsSucceeded { get; protected set; }
	}
}

public class AN_PackageCheckResult : SA.Common.Models.Result
{
	public string packageName;
	public AN_PackageCheckResult(string name, bool found) { packageName = name; IsSucceeded = found; }
}

public static class AndroidNativeUtility
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };
	/// <summary>
	/// Always reports the package missing; the plug-in checks the packages installed on the device.
	/// </summary>
	public static void CheckForPackage(string name) { OnPackageCheckResult(new AN_PackageCheckResult(name, false)); }
}

public class AndroidNotificationManager
{
	public static readonly AndroidNotificationManager Instance = new AndroidNotificationManager();
	public readonly List<string> Scheduled = new List<string>();
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		Debug.Log("Notification in " + seconds + "s: " + title + " / " + message);
		Scheduled.Add(title + "|" + message + "|" + seconds);
		return Scheduled.Count;
	}
	public void CancelAllLocalNotifications() { Debug.Log("Notifications cancelled: " + Scheduled.Count); Scheduled.Clear(); }
}

public enum AN_Permission { WRITE_EXTERNAL_STORAGE }

public class PermissionsManager
{
	public static readonly PermissionsManager Instance = new PermissionsManager();
	static readonly HashSet<AN_Permission> granted = new HashSet<AN_Permission>();
	public static bool IsPermissionGranted(AN_Permission permission) { return granted.Contains(permission); }
	/// <summary>
	/// Grants each permission at once; Android asks the user, who may refuse.
	/// </summary>
	public void RequestPermissions(AN_Permission[] permissions) { foreach (var p in permissions) granted.Add(p); }
}
