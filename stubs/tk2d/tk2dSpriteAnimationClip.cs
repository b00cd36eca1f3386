// Stands in for 2D Toolkit (tk2d): a sprite animation clip, reduced to its name, length and looping.
public class tk2dSpriteAnimationClip {

	public string name;
	// Seconds.
	public float length;
	public bool loop;
}
