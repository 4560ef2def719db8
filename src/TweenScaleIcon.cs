/*
 * After startAt seconds, repeatedly grows the object from its starting scale to targetScale over
 * duration, shrinks it back, then waits runWhitin seconds.
 */
using UnityEngine;
using System.Collections;

public class TweenScaleIcon : MonoBehaviour
{
	public float startAt;
	public float runWhitin = 10;

	public Vector3 targetScale = Vector3.one;
	public float duration = 0.5f;

	Vector3 initialScale;

	void Awake ()
	{
		initialScale = transform.localScale;
	}

	/// <summary>
	/// Stopping on disable and restarting on enable replays the startAt delay each time.
	/// </summary>
	void OnDisable ()
	{
		StopAllCoroutines ();
	}

	void OnEnable ()
	{
		StartCoroutine (WaitToAnimate ());
	}

	IEnumerator WaitToAnimate ()
	{
		yield return new WaitForSeconds(startAt);

		StartCoroutine (Animate ());
	}

	IEnumerator Animate()
	{

		while (true) {
			float counter = 0.0f;
			while(counter < duration)
			{
				counter += Time.deltaTime;
				// Lerp clamps counter / duration to 1, so overshooting on the last frame cannot
				// pass targetScale.
				Vector3 scale = Vector3.Lerp(initialScale, targetScale, counter / duration);
				transform.localScale = scale;
				
				yield return null;
			}
			
			while(counter > 0)
			{
				counter -= Time.deltaTime;
				
				Vector3 scale = Vector3.Lerp(initialScale, targetScale, counter / duration);
				transform.localScale = scale;
				
				yield return null;
			}

			yield return new WaitForSeconds(runWhitin);
		}
	}
}
