/*
 * Tracks whether a dashing character overlaps anything on the "Blocker" layer. Its collider is
 * enabled only during a dash, and it keeps a list of blockers that have entered and not yet left.
 * character.canExitDash stays false while that list has any entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DashSafeTrigger : MonoBehaviour
{
	private Collider2D myCollider;
	private Character character;
	private List<Collider2D> blockers;

	private void OnDestroy() {
		Character.OnStartDash -= DashStarted;
		Character.OnStopDash -= DashStopped;
	}

	// Use this for initialization
	void Start () {
		blockers = new List<Collider2D>();

		myCollider = GetComponent<Collider2D>();
		character = GetComponentInParent<Character>();

		Character.OnStartDash += DashStarted;
		Character.OnStopDash += DashStopped;
	}

	private void DashStarted() {
		// Clears the list at dash start, so entries from an earlier dash are not counted.
		blockers.Clear();

		myCollider.enabled = true;
	}

	private void DashStopped() {
		myCollider.enabled = false;
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (!myCollider.enabled) {
			return;
		}

		if (LayerMask.LayerToName(col.gameObject.layer) == "Blocker") {
			character.canExitDash = false;
			blockers.Add(col);
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		if (LayerMask.LayerToName(col.gameObject.layer) == "Blocker") {
			blockers.Remove(col);
			// For example, with two blockers entered, the first exit leaves one and gives false;
			// the second exit leaves none and gives true.
			character.canExitDash = blockers.Count == 0;
		}
	}
}
