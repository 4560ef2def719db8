/*
 * Spins the object by axis, in Euler degrees per second, each frame.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 axis;

	void Update ()
	{
		transform.Rotate(axis * Time.deltaTime);
	}
}
