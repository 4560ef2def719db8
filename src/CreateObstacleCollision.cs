/*
 * Any trigger entering this collider, whatever its tag, tells the character it reached the end of
 * its block.
 */
using UnityEngine;

public class CreateObstacleCollision : MonoBehaviour
{
	public Character character; 

	void OnTriggerEnter2D(Collider2D col)
	{
		// Create new pattern.
		character.ReachedEndOfBlock();
	}
}
