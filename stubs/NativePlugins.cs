// Stand-ins for the two native plug-ins: NativeAlertObject (the review alert) records what it shows;
// InstallCheckPlugin answers from the list of installed packages that the host fills (empty by default).
using System.Collections.Generic;
using UnityEngine;

public static class NativeAlertObject
{
	public static readonly List<string> Shown = new List<string>();
	public static void ShowAlert(string message) { Shown.Add(message); }
}

public class InstallCheckPlugin : MonoBehaviour
{
	public static readonly List<string> Installed = new List<string>();
	public bool isInstalled(string packageName) { return Installed.Contains(packageName); }
}
