/*
 * Keeps one AudioManager reachable through Instance and plays clips on AudioSources. A source's
 * mute is set from soundOn whenever a clip is played on it or it is handed over through
 * AddSources. Within this class, changing soundOn later does not touch a source until its next
 * PlaySoundUsingSource.
 */
using UnityEngine;

/// <summary>
/// Holds the game's sound effects and plays them. Sources handed over by AddSources follow the
/// sound setting like the game's own.
/// </summary>
public class AudioManager : MonoBehaviour {
	private static AudioManager mInstance;

	/// <summary>
	/// Before any Awake has run, or after the stored manager is destroyed, this searches the scene
	/// and caches what it finds, which may be null.
	/// </summary>
	public static AudioManager Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType<AudioManager> ();
			}
			return mInstance;
		}
	}

	[Header("Menus")]
	public AudioClip purchase;
	public AudioClip postcardSelect;
	public AudioClip postcardUnlock;

	[Header("Race")]
	public AudioClip countdown1;
	public AudioClip countdown2;
	public AudioClip countdown3;
	public AudioClip countdown4;
	public AudioClip countdown5;
	public AudioClip countdownGo;
	public AudioClip boostUse;
	public AudioClip bikeLand;

	[Header("Results")]
	public AudioClip reward;
	public AudioClip trophy1;
	public AudioClip trophy2;
	public AudioClip trophy3;
	public AudioClip trophyNegative;
	public AudioClip scoreboardPointsAdd;
	public AudioClip scoreboardPositionMoveStart;
	public AudioClip scoreboardPositionMoveEnd;

	public AudioSource effectsSource;
	public bool soundOn = true;

	void Awake () {
		// With two managers, the last one to wake replaces the first.
		mInstance = this;
	}

	public bool IsSoundOn () {
		return this.soundOn;
	}

	public void PlaySound (AudioClip clip, bool loop = false, float volume = 1f) {
		PlaySoundUsingSource (this.effectsSource, clip, loop, volume);
	}

	/// <summary>
	/// Every call overwrites the clip, loop and volume on the given source, so a second PlaySound
	/// on effectsSource replaces the sound already playing there.
	/// </summary>
	public void PlaySoundUsingSource (AudioSource source, AudioClip clip, bool loop, float volume = 1f) {
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.mute = !this.soundOn;
		source.Play ();
	}

	/// <summary>
	/// Nothing is played here; only mute is set on each source.
	/// </summary>
	public void AddSources (AudioSource[] newSources) {
		foreach (AudioSource source in newSources) {
			source.mute = !this.soundOn;
		}
	}
}
