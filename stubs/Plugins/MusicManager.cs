// Stand-in for the MusicManager plugin (background music with fades): prints `music PATH VOLUME` via Engine.Print.
using System.Globalization;
using UnityEngine;

public class MusicManager
{
	private static string FPath;
	private static float FVolume = 1f;

	// Fades are not modelled: the new music starts at once at the current volume.
	public static void play(string path, float fadeOutTime, float fadeInTime, bool loop)
	{
		FPath = path;
		Print();
	}

	public static void setVolume(float volume, float fadeTime = 0)
	{
		if (volume == FVolume) return;
		FVolume = volume;
		if (FPath != null) Print();
	}

	private static void Print()
	{
		Engine.Print("music " + FPath + " " + FVolume.ToString(CultureInfo.InvariantCulture));
	}
}
