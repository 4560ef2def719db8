/*
 * Play sends the SoundFX chosen on this component to SoundController, for anything that calls it.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour 
{

	public SoundFX sound;

	public void Play ()
	{
		SoundController.PlaySound (sound);
	}
}
