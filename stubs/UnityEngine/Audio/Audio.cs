// Stand-in for the Unity engine: audio as plain state; nothing is heard.
namespace UnityEngine;

public sealed class AudioClip : Object { }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1;
	public float pitch = 1;
	public bool loop;
	public bool mute;
	public bool playOnAwake = true;

	// From Play until Stop or Pause. A source with no clip, or disabled, does not play.
	public bool isPlaying { get; private set; }

	public void Play() => isPlaying = clip != null && isActiveAndEnabled;
	public void Stop() => isPlaying = false;
	public void Pause() => isPlaying = false;
	public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
}
