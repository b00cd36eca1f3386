// Stands in for the sound manager plug-in: prints the music switch and the sound effects it would play.
using System;
using UnityEngine;

public static class SoundManager {

	public static void MuteMusic(bool mute) {
		Console.WriteLine(mute ? "music off" : "music on");
	}

	public static AudioClip Load(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	public static void PlaySFX(AudioClip clip) {
		if (clip == null)
			return;
		Console.WriteLine("sound " + clip.name);
	}
}
