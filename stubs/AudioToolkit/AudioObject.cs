// Stand-in for the audio toolkit's AudioObject: one sound being played, on its own object. The
// sound files are not here, so a sound is silent and takes no time: it plays out after its delay,
// except music, which plays until stopped.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	public float volume = 1f;

	internal string audioID;
	internal bool isMusic;
	internal float delay;
	internal bool paused;

	void Update()
	{
		if (paused) return;
		delay -= Time.deltaTime;
		if (delay <= 0f && !isMusic) Stop();
	}

	internal void Stop()
	{
		AudioController.playing.Remove(this);
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		AudioController.playing.Remove(this);
	}
}
