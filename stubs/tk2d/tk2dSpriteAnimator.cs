// Stand-in for tk2d's tk2dSpriteAnimator: plays clips frame by frame in Update. A frame that
// raises an event calls AnimationEventTriggered; a Once clip that reaches its end stops and calls
// AnimationCompleted; other clips loop. A clip asked for by name that the animator does not hold
// yet is a blank one of that name (one frame, looping), kept for the next time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	// The clips it holds are part of its art, copied with it.
	[SerializeField] List<tk2dSpriteAnimationClip> mClips = new List<tk2dSpriteAnimationClip>();
	tk2dSpriteAnimationClip mCurrentClip;
	float mClipTime = 0f;
	int mFrame = -1;
	bool mPlaying = false;
	bool mPaused = false;

	public tk2dSpriteAnimationClip CurrentClip { get { return mCurrentClip; } }

	/// <summary>
	/// Plays the current clip again (at first, a blank one).
	/// </summary>
	public void Play()
	{
		Play(mCurrentClip != null ? mCurrentClip : GetClip(""));
	}

	public void Play(string name)
	{
		Play(GetClip(name));
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		mCurrentClip = clip;
		mClipTime = 0f;
		mFrame = -1;
		mPlaying = true;
		mPaused = false;
		SetFrame(0);
	}

	public void Stop()
	{
		mPlaying = false;
	}

	public void Pause()
	{
		mPaused = true;
	}

	public void Resume()
	{
		mPaused = false;
	}

	tk2dSpriteAnimationClip GetClip(string name)
	{
		foreach (tk2dSpriteAnimationClip c in mClips)
		{
			if (c.name == name) return c;
		}
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = name;
		mClips.Add(clip);
		return clip;
	}

	void Update()
	{
		if (!mPlaying || mPaused) return;

		tk2dSpriteAnimationClip clip = mCurrentClip;
		int frameCount = clip.frames.Length;
		mClipTime += Time.deltaTime * clip.fps;
		int frame = (int)mClipTime;
		if (frame < frameCount)
		{
			SetFrame(frame);
		}
		else if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
		{
			SetFrame(frameCount - 1);
			mPlaying = false;
			if (AnimationCompleted != null) AnimationCompleted(this, clip);
		}
		else
		{
			mClipTime -= frameCount * (frame / frameCount);
			mFrame = -1;
			SetFrame((int)mClipTime);
		}
	}

	void SetFrame(int frame)
	{
		if (frame == mFrame) return;
		mFrame = frame;
		if (mCurrentClip.frames[frame].triggerEvent && AnimationEventTriggered != null)
		{
			AnimationEventTriggered(this, mCurrentClip, frame);
		}
	}
}
