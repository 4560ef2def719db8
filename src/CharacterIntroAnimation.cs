/*
 * Plays the level intro by freezing the character's animator and shaking the camera. At 90% of the
 * shake's duration it either starts the tutorial and waits for it to finish before showing the HUD
 * and missions, or starts the game and shows them at once, then disables itself.
 */
using UnityEngine;
using System.Collections;

public class CharacterIntroAnimation : MonoBehaviour
{
	public CameraShake cameraShake;

	private void OnDestroy() {
		CharacterTutorial.OnFinished -= ShowMissions;
	}

	private IEnumerator Start ()
	{
		Character character = GetComponent<Character>();
		character.myAnimator.speed = 0;
		cameraShake.Shake();

		yield return new WaitForSeconds(cameraShake.duration * 0.9f);

		Debug.Log("Should run tutorial? " + CharacterTutorial.ShouldRun);

		if (CharacterTutorial.ShouldRun) {
			CharacterTutorial.Run();
			// ShowMissions removes itself from this event, so it runs only once.
			CharacterTutorial.OnFinished += ShowMissions;
			character.myAnimator.speed = 1;
			character.enabled = true;
		} else {
			character.GameStarted();
			ShowMissions();
		}

		enabled = false;
	}

	private void ShowMissions() {
		CharacterTutorial.OnFinished -= ShowMissions;
		HUDController.Instance.Show();
		GameController.Instance.ShowMissions();
	}
}
