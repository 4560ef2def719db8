/*
 * Turns the character's 2D trigger and collision contacts into gameplay effects by checking the
 * other object's tag. Water kills, enemy weak points are kept in the character's enemyTouching
 * list, shields set a side reversal and moss slows the character. A solid collision with an
 * obstacle or barrel drops the character. During a dash the collider becomes a trigger, so
 * obstacles, barrels and enemies arrive in OnTriggerEnter2D instead, where they are broken or
 * knocked off, counted for missions and shake the camera. Leaving a trigger removes the moss slow,
 * forgets a weak point or scores a near miss.
 */
using UnityEngine;

public class CharacterCollision : MonoBehaviour
{	
	private Character character;
	private CameraShake cameraShake;

	private void OnDestroy ()
	{
		// The dash events are static, so without these removals they would keep calling handlers
		// of a destroyed component.
		Character.OnStartDash -= DashStarted;
		Character.OnStopDash -= DashStopped;
	}

	private void OnDisable () {
		// Resets the list, because a weak point left while this component is disabled would
		// otherwise stay counted as touching.
		character.enemyTouching = new System.Collections.Generic.List<Enemy>();
	}

	// Use this for initialization
	void Start ()
	{
		character = GetComponentInParent<Character>();

		cameraShake = FindObjectOfType(typeof(CameraShake)) as CameraShake;

		Character.OnStartDash += DashStarted;
		Character.OnStopDash += DashStopped;
	}
	
	private void DashStarted() {
		//Destroy enemy touching
		character.enemyTouching = new System.Collections.Generic.List<Enemy>();
		// As a trigger, the collider no longer raises OnCollisionEnter2D, which drops the
		// character. Hits then go to OnTriggerEnter2D, where the dash branch breaks them.
		GetComponent<Collider2D>().isTrigger = true;
	}

	private void DashStopped() {
		GetComponent<Collider2D>().isTrigger = false;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Game Over")
		{
			// Game Over.
			Debug.Log("GAME OVER!!!");
			character.Drop(Character.Death.Water);
		}

		if (col.gameObject.tag == "EnemyWeakness") {
			// The Enemy component sits on the parent of the weakness collider. The exit handler
			// removes the same parent's Enemy.
			character.enemyTouching.Add(col.transform.parent.GetComponent<Enemy>());
		}

		if (col.gameObject.tag == "Shield") {
			// Change the side.
			character.reverseChangeSide = true;
		}

		if (col.gameObject.tag == "Moss") {
			SoundController.PlaySound(SoundFX.Moss);
			character.ApplySlow(col.gameObject.GetComponentInParent<Moss>().slowAmount);
		}

		#region Support dash
		// Resto de trigger sólo cuando el personaje presenta Dash.
		if (Character.IsDashing) {
			if (col.gameObject.tag == "Enemy") {
				col.transform.parent.GetComponent<Enemy>().Drop(true);

				// Missions.
				MissionsController.KnockOffEnemies++;
				MissionsController.KnockOffEnemiesCumulative++;
				MissionsController.KnockOffEnemiesSuperDash++;
				MissionsController.KnockOffEnemiesSuperDashCumulative++;

				cameraShake.Shake(0.2f, 0.1f);
			}

			if (col.gameObject.tag == "Obstacle") {
				col.transform.GetComponent<BreakableObject>().Break();

				// Missions.
				MissionsController.DestroyObstaclesSuperDash++;
				MissionsController.DestroyObstaclesSuperDashCumulative++;

				cameraShake.Shake(0.2f, 0.1f);
			}

			if (col.gameObject.tag == "Barrel") {
				col.transform.GetComponentInChildren<BreakableObject>().Break();
				cameraShake.Shake(0.2f, 0.1f);
			}
		}
		#endregion
	}

	void OnTriggerExit2D(Collider2D col) {
		if (col.gameObject.tag == "EnemyWeakness") {
			character.enemyTouching.Remove(col.transform.parent.GetComponent<Enemy>());
		}

		if (col.gameObject.tag == "Moss") {
			character.RemoveSlow();
		}

		if (col.gameObject.tag == "NearMiss") {
			NearMiss nearMiss = col.gameObject.GetComponent<NearMiss>();
			NearMiss.Obstacles n = nearMiss.obstacle;

			if (n == NearMiss.Obstacles.Single) {
				// Missions.
				MissionsController.NearMissObstacle++;
				MissionsController.NearMissObstacleCumulative++;
			}

			if (n == NearMiss.Obstacles.Barrel) {
				// Missions.
				MissionsController.NearMissBarrel++;
				MissionsController.NearMissBarrelCumulative++;
			}

			nearMiss.ShowIcon();

			Debug.Log("Permormed a near miss on " + n);
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		Debug.Log(" ON COLLISION: " + col.gameObject.tag);

		// Runs only while the collider is solid, that is, outside a dash.
		if (col.gameObject.tag == "Obstacle" || col.gameObject.tag == "Barrel")
		{
			// Game Over.
			character.Drop();

			// Play FX.
			cameraShake.Shake(0.3f);
			SoundController.PlaySound(SoundFX.WoodBreaking);

			if (col.gameObject.tag == "Barrel") {
				col.transform.GetComponentInChildren<BreakableObject>().Break();
			}
		}
	}

}
