// Stand-in for the Unity engine: audio as plain state; nothing is heard.
namespace UnityEngine;

public sealed class AudioClip : Object { }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1;
	public float pitch = 1;
	public bool loop;
	public bool mute;

	public void Play() { }
}
