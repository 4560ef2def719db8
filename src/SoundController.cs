using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's sound effects and music by name and lives across scenes. The clips are listed
/// in the order of SoundFX and Music; two music sources take turns so one can fade into the other.
/// </summary>
public class SoundController : MonoBehaviour
{
	private static SoundController instance;

	public AudioClip[] sounds;
	public AudioClip[] musics;
	public AudioSource sfxSource;
	public AudioSource[] musicSources;

	private Music musicPlaying = Music.None;
	private int currentMusicSource;

	public static Music MusicPlaying
	{
		get { return instance == null ? Music.None : instance.musicPlaying; }
	}

	void Awake ()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (instance != this)
		{
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Plays on the given source, or on the shared effects source when it is null.
	/// </summary>
	public static void PlaySound (SoundFX sound, AudioSource source = null)
	{
		if (instance == null || sound == SoundFX.None)
			return;

		(source != null ? source : instance.sfxSource).PlayOneShot (instance.sounds[(int)sound]);
	}

	public static void PlayMusic (Music music)
	{
		if (instance == null)
			return;

		instance.StopAllCoroutines ();
		instance.musicPlaying = music;
		foreach (AudioSource source in instance.musicSources)
			source.Stop ();

		AudioSource current = instance.musicSources[instance.currentMusicSource];
		current.volume = 1;
		instance.Play (current, music);
	}

	/// <summary>
	/// Fades the music playing out and the new one in over duration seconds.
	/// </summary>
	public static void MusicCrossFade (Music music, float duration)
	{
		if (instance == null)
			return;

		instance.StopAllCoroutines ();
		instance.musicPlaying = music;
		instance.StartCoroutine (instance.CrossFade (music, duration));
	}

	IEnumerator CrossFade (Music music, float duration)
	{
		AudioSource from = musicSources[currentMusicSource];
		currentMusicSource = 1 - currentMusicSource;
		AudioSource to = musicSources[currentMusicSource];

		to.volume = 0;
		Play (to, music);

		float counter = 0;
		while (counter < duration)
		{
			counter += Time.unscaledDeltaTime;
			to.volume = Mathf.Clamp01 (counter / duration);
			from.volume = 1 - to.volume;
			yield return null;
		}

		from.Stop ();
	}

	void Play (AudioSource source, Music music)
	{
		source.clip = musics[(int)music];
		source.loop = true;
		source.Play ();
	}
}
