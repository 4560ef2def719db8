using UnityEngine;

/// <summary>
/// Plays the clips it is given: music on one source, effects on another, each of which can be
/// switched off. Lives across scenes.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioSource musicSource;
	public AudioSource sfxSource;

	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (Instance != this)
		{
			Destroy (gameObject);
		}
	}

	public void SwitchMusic (bool switchOn)
	{
		musicSource.mute = !switchOn;
	}

	public void SwitchSfx (bool switchOn)
	{
		sfxSource.mute = !switchOn;
	}

	public void PlayMusic (AudioClip clip)
	{
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play ();
	}

	public void PlaySfx (AudioClip clip)
	{
		sfxSource.PlayOneShot (clip);
	}
}
