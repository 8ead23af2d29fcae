// Stand-in for tk2d's tk2dSpriteAnimationClip: a named run of frames played at fps. The sprite
// art is not here, so a frame holds only whether it raises an animation event.
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name;
	public WrapMode wrapMode = WrapMode.Loop;
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = { new tk2dSpriteAnimationFrame() };
}

[System.Serializable]
public class tk2dSpriteAnimationFrame
{
	public bool triggerEvent = false;
}
