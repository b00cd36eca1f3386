// Stands in for 2D Toolkit (tk2d): the sprite animator, which prints the clip it starts and times its clips.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {

	public tk2dSpriteAnimationClip[] clips;

	// Called once when a non-looping clip has run its length.
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip currentClip;
	private float clipTime;
	private bool playing;

	public void Play(string name) {
		tk2dSpriteAnimationClip clip = FindClip(name);
		if (clip == null) {
			// A clip the scene does not list plays as a one-shot of length 0.
			clip = new tk2dSpriteAnimationClip();
			clip.name = name;
			clip.length = 0f;
			clip.loop = false;
		}
		currentClip = clip;
		clipTime = 0f;
		playing = true;
		Console.WriteLine("anim " + gameObject.name + ": " + name);
	}

	void Update() {
		if (!playing || currentClip.loop)
			return;

		clipTime += Time.deltaTime;
		// The small tolerance keeps summed frame times from missing the end by a rounding error.
		if (clipTime + 0.0001f < currentClip.length)
			return;

		// Cleared before the callback, which may start another clip.
		playing = false;
		tk2dSpriteAnimationClip finished = currentClip;
		if (AnimationCompleted != null)
			AnimationCompleted(this, finished);
	}

	private tk2dSpriteAnimationClip FindClip(string name) {
		return clips == null ? null : Array.Find(clips, c => c != null && c.name == name);
	}
}
