// Stand-in for the audio toolkit's AudioController: plays sounds by audio ID (each an AudioObject),
// keeps the volume of each category (1 until set) and which sounds and music are playing.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	static Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	internal static List<AudioObject> playing = new List<AudioObject>();
	static AudioObject music;

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1f, 0f, 0f);
	}

	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		AudioObject audioObject = new GameObject("AudioObject:" + audioID).AddComponent<AudioObject>();
		audioObject.audioID = audioID;
		audioObject.volume = volume;
		audioObject.delay = delay;
		playing.Add(audioObject);
		return audioObject;
	}

	/// <summary>
	/// Plays the music, in place of any music playing.
	/// </summary>
	public static AudioObject PlayMusic(string audioID)
	{
		StopMusic();
		music = Play(audioID);
		music.isMusic = true;
		return music;
	}

	public static bool IsPlaying(string audioID)
	{
		return playing.Exists(a => a.audioID == audioID);
	}

	public static void Stop(string audioID)
	{
		foreach (AudioObject audioObject in playing.FindAll(a => a.audioID == audioID))
		{
			audioObject.Stop();
		}
	}

	public static void StopMusic()
	{
		if (music != null && playing.Contains(music)) music.Stop();
		music = null;
	}

	public static void StopAll()
	{
		foreach (AudioObject audioObject in playing.ToArray())
		{
			audioObject.Stop();
		}
		music = null;
	}

	public static void PauseAll(float fadeOut)
	{
		foreach (AudioObject audioObject in playing) audioObject.paused = true;
	}

	public static void UnpauseAll(float fadeIn)
	{
		foreach (AudioObject audioObject in playing) audioObject.paused = false;
	}

	public static float GetCategoryVolume(string name)
	{
		float volume;
		return categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		categoryVolumes[name] = volume;
	}
}
