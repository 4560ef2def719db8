/*
 * Plays the mission payout each time this object is enabled. For each of the three missions that
 * MissionsController reports completed, in order, every active skull in that mission's MissionMenu
 * row flies to the next empty slot and adds one to PlayerSkulls. On a level-up, the payout halts
 * until the level-up screen is closed. Each finished mission is then re-sorted and animated. If
 * all three mission IDs end up -1, the missions are refilled and rebuilt, and OnCompleted fires
 * last.
 */
using UnityEngine;
using System.Collections;

public class CompleteMissionsHandler : MonoBehaviour {

	public static System.Action OnCompleted;

	public GameObject levelUpScreen;
	public float initialWaitTime = 1f;
	public float skullWaitTime = .5f;
	public float skullTweenTime = .5f;

	void OnEnable() {
		StartCoroutine(CompleteMissions());
	}

	IEnumerator CompleteMissions() {
		// Needs a MissionMenu on the same object; its missions array is indexed 0 to 2.
		MissionMenu missionMenu = GetComponent<MissionMenu>();
		
		if(MissionsController.FirstMissionCompleted) {

			yield return new WaitForSeconds(initialWaitTime);

			// Only active skulls count: a mission row with three skull children, two of them
			// active, awards two skulls.
			for(byte i = 0; i < missionMenu.missions[0].skulls.childCount; i++) {
				Transform skull = missionMenu.missions[0].skulls.GetChild(i);
				if(skull.gameObject.activeInHierarchy) {
					TweenPosition tween = skull.GetComponent<TweenPosition>();
					tween.from = skull.localPosition;
					// The slot's world position is converted into the skull parent's space,
					// because the tween starts from localPosition.
					tween.to = skull.parent.InverseTransformPoint(missionMenu.GetNextEmptySpacePosition());
					tween.duration = skullTweenTime;
					tween.PlayForward();

					// Waiting for the tween's length makes the sound and the counter update happen
					// as the skull arrives.
					yield return new WaitForSeconds(skullTweenTime);
					SoundController.PlaySound(SoundFX.SkullFit);

					MissionsController.PlayerSkulls++;
					if(MissionsController.PlayerLevelUp) {
						levelUpScreen.SetActive(true);
						SoundController.PlaySound(SoundFX.LevelUp);
						// After this frame, the loop polls every frame until something else
						// deactivates levelUpScreen, which pauses all remaining skulls.
						yield return new WaitForEndOfFrame();
						while(levelUpScreen.activeSelf) {
							yield return null;
						}
					}

					skull.gameObject.SetActive(false);
					// Hides the skull that arrived and rebuilds the level display so it includes
					// that skull.
					missionMenu.BuildLevel();
				}//if
			}//for

			// Draws a replacement first mission with sounds, then waits for its animation before
			// the next mission is handled.
			MissionsController.SortFirstMission(sounds: true);
			yield return StartCoroutine(missionMenu.AnimateFirstMission());
		}//if

		if(MissionsController.SecondMissionCompleted) {

			yield return new WaitForSeconds(initialWaitTime);

			for(byte i = 0; i < missionMenu.missions[1].skulls.childCount; i++) {
				Transform skull = missionMenu.missions[1].skulls.GetChild(i);
				if(skull.gameObject.activeInHierarchy) {
					TweenPosition tween = skull.GetComponent<TweenPosition>();
					tween.from = skull.localPosition;
					tween.to = skull.parent.InverseTransformPoint(missionMenu.GetNextEmptySpacePosition());
					tween.duration = skullTweenTime;
					tween.PlayForward();

					yield return new WaitForSeconds(skullTweenTime);
					SoundController.PlaySound(SoundFX.SkullFit);

					MissionsController.PlayerSkulls++;
					if(MissionsController.PlayerLevelUp) {
						levelUpScreen.SetActive(true);
						SoundController.PlaySound(SoundFX.LevelUp);
						yield return new WaitForEndOfFrame();
						while(levelUpScreen.activeSelf) {
							yield return null;
						}
					}

					skull.gameObject.SetActive(false);
					missionMenu.BuildLevel();
				}//if
			}//for
			
			MissionsController.SortSecondMission(sounds: true);
			yield return StartCoroutine(missionMenu.AnimateSecondMission());
		}//if

		if(MissionsController.ThirdMissionCompleted) {

			yield return new WaitForSeconds(initialWaitTime);

			for(byte i = 0; i < missionMenu.missions[2].skulls.childCount; i++) {
				Transform skull = missionMenu.missions[2].skulls.GetChild(i);
				if(skull.gameObject.activeInHierarchy) {
					TweenPosition tween = skull.GetComponent<TweenPosition>();
					tween.from = skull.localPosition;
					tween.to = skull.parent.InverseTransformPoint(missionMenu.GetNextEmptySpacePosition());
					tween.duration = skullTweenTime;
					tween.PlayForward();

					yield return new WaitForSeconds(skullTweenTime);
					SoundController.PlaySound(SoundFX.SkullFit);

					MissionsController.PlayerSkulls++;
					if(MissionsController.PlayerLevelUp) {
						levelUpScreen.SetActive(true);
						SoundController.PlaySound(SoundFX.LevelUp);
						yield return new WaitForEndOfFrame();
						while(levelUpScreen.activeSelf) {
							yield return null;
						}
					}

					skull.gameObject.SetActive(false);
					missionMenu.BuildLevel();
				}//if
			}//for

			MissionsController.SortThirdMission(sounds: true);
			yield return StartCoroutine(missionMenu.AnimateThirdMission());
			yield return new WaitForSeconds(initialWaitTime);
		}//if

		// When all three IDs are -1, a full set is refilled and each slot is re-sorted before the
		// menu is rebuilt.
		if(MissionsController.FirstMissionID == -1 && MissionsController.SecondMissionID == -1 && MissionsController.ThirdMissionID == -1) {
			MissionsController.RefillMissions();
			MissionsController.SortFirstMission(sounds: true);
			MissionsController.SortSecondMission(sounds: true);
			MissionsController.SortThirdMission(sounds: true);
			missionMenu.BuildMissions();
			yield return new WaitForSeconds(initialWaitTime);
		}//if

		// Fires after all payout and refill steps, including when no mission was completed.
		if(OnCompleted != null) {
			OnCompleted();
		}//if
	}
}
