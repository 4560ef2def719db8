/*
 * Records this object's position every frame, from the character's death (OnDied) until its drop
 * stops (OnStopDrop). Rewind then plays the recording backwards. It grows a revive beam over the
 * sprite, replays positions from newest to oldest with each frame's original delay, eases the
 * object to x = 0, then widens and hides the beam. OnStarted and OnFinished mark the start and end
 * of playback. The step list is created only by a recording, so Rewind must come after one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewindEffect : MonoBehaviour
{
	public static System.Action OnStarted;
	public static System.Action OnFinished;

	public Transform reviveBeam;
	public Transform sprite;

	private Transform myTransform;

	private bool isRewinding;
	private bool isRecording;

	/// <summary>
	/// Static, so all instances share it, and each new recording replaces it.
	/// </summary>
	private static List<RewindData> rewindSteps;

	public bool IsRewinding {
		get { 
			return isRewinding;
		}
	}

	public bool IsRecording {
		get { 
			return isRecording;
		}
	}

	private void OnDestroy() {
		Character.OnDied -= StartRecord;
		Character.OnStopDrop -= StopRecord;
	}

	// Use this for initialization
	void Start ()
	{
		myTransform = transform;

		reviveBeam.gameObject.SetActive(false);

		Character.OnDied += StartRecord;
		Character.OnStopDrop += StopRecord;

		isRewinding = false;
		isRecording = false;
	}

	private void StartRecord(Character.Death cause, bool canRevive, int deathCount) {
		StartCoroutine(RecordMovement());
	}

	private void StopRecord() {
		isRecording = false;
	}

	private IEnumerator RecordMovement () {
		isRecording = true;
		rewindSteps = new List<RewindData>();

		// The loop ends at the first check after StopRecord clears the flag.
		while (isRecording) {
			RewindData step = new RewindData();
			step.deltaTime = Time.deltaTime;
			step.position = transform.position;
			rewindSteps.Add(step);

			yield return null;
		}
	}

	public void Rewind() {
		StartCoroutine(DoRewind());
	}

	public IEnumerator DoRewind() {
		isRewinding = true;

		if (OnStarted != null) {
			OnStarted();
		}

		reviveBeam.position = new Vector3(
			sprite.position.x,
			Camera.main.transform.position.y,
			reviveBeam.position.z
		);

		reviveBeam.gameObject.SetActive(true);
		reviveBeam.localScale = new Vector3(0, 1, 1);
		Vector3 vel = new Vector3(2, 0, 0);
		// At 2 units per second, the beam's x scale grows from 0 to 1 in about half a second, then
		// is set to exactly 1.
		while (reviveBeam.localScale.x < 1) {
			reviveBeam.localScale += vel * Time.deltaTime;
			yield return null;
		}

		reviveBeam.localScale = new Vector3(1, 1, 1);

		// After reversing, index 0 is the last recorded frame, and the loop takes steps from the
		// front.
		rewindSteps.Reverse();

		while (rewindSteps.Count > 0) {
			RewindData step = rewindSteps[0];

			reviveBeam.position = new Vector3(
				sprite.position.x,
				Camera.main.transform.position.y,
				reviveBeam.position.z
			);

			myTransform.position = step.position;
			// Waits about as long as the recorded frame took, so playback runs at roughly
			// recording speed.
			yield return new WaitForSeconds(step.deltaTime);
			rewindSteps.RemoveAt(0);
		}

		Vector3 finalPos = myTransform.position;
		finalPos.x = 0;

		while (Vector3.Distance(myTransform.position, finalPos) > 0.05f) {
			// Each frame removes 30% of the remaining distance, for example 1.0, then 0.7, then
			// 0.49, until it is within 0.05. The position is then snapped.
			myTransform.position = Vector3.Lerp(myTransform.position, finalPos, 0.3f);
			yield return null;
		}

		myTransform.position = finalPos;

		vel = new Vector3(15, 0, 0);
		// At 15 units per second, the beam widens from 1 to 10 in about 0.6 seconds.
		while (reviveBeam.localScale.x < 10) {
			reviveBeam.localScale += vel * Time.deltaTime;
			yield return null;
		}

		reviveBeam.localScale = new Vector3(10, 1, 1);

		reviveBeam.gameObject.SetActive(false);

		isRewinding = false;

		if (OnFinished != null) {
			OnFinished();
		}
	}
}
