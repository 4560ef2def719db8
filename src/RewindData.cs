/*
 * Holds one recorded frame of movement, a position and that frame's deltaTime, for RewindEffect to
 * play back.
 */
using UnityEngine;

class RewindData {
	public Vector3 position;
	public float deltaTime;

	public string ToString() {
		return string.Format("Delta Time: {0} | Position: {1}", deltaTime, position);
	}
}
