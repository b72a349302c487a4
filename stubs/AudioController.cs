// Stand-in for the audio toolkit's AudioController: there is no sound; it records what plays and stops.
using System.Collections.Generic;

public static class AudioController
{
	public static readonly List<string> Played = new List<string>();
	public static void Play(string audioID) { Played.Add(audioID); }
	public static void Stop(string audioID) { Played.Add("stop " + audioID); }
}
