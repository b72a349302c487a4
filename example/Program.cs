using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for the title scene. It starts the game-server stand-in, builds the
/// title, runs it for a few seconds, taps each object named on the command line, and prints what happened.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host.Proxy = GameServer.Start();
		Host.SceneBuilder = level => { if (level == "Title") TitleScene.Build(); };
		Host.Build("Title", TitleScene.Build);
		Host.Run(3f);

		foreach (string name in args)
		{
			if (GameObject.Find(name) == null)
			{
				Console.WriteLine("nothing named " + name + " to tap in " + Application.loadedLevelName);
				return 1;
			}
			Console.WriteLine("tap " + name);
			Host.Tap(name);
			Host.Run(3f);
			Console.WriteLine("level: " + Application.loadedLevelName);
		}

		foreach (string key in new[] { "adEnable", "actadPackage", "hintreview", "reviewurl", "lineurl", "StartEnquete" })
			Console.WriteLine("setting " + key + " = " + PlayerPrefs.GetString(key));
		foreach (string key in new[] { "actadRate", "MyScore", "myHash", "os" })
			Console.WriteLine("setting " + key + " = " + PlayerPrefs.GetInt(key));
		lock (GameServer.Received)
			foreach (var r in GameServer.Received)
				Console.WriteLine("server got " + r.Key + " " + string.Join("&", r.Value.Select(f => f.Key + "=" + f.Value)));
		foreach (string line in Host.Log) Console.WriteLine("log: " + line);
		foreach (string url in Host.OpenedUrls) Console.WriteLine("opened: " + url);
		foreach (string error in Host.Errors) Console.WriteLine("error: " + error);
		return 0;
	}
}
