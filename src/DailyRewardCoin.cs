/*
 * Animates one daily-reward coin: after a random 0.5 to 1.5 second stagger it tweens to the
 * Wallet's position, plays a sound and destroys itself.
 */
using System;
using UnityEngine;

public class DailyRewardCoin : MonoBehaviour {

	System.Collections.IEnumerator Start() {
		if(wallet == null) {
			wallet = FindObjectOfType<Wallet>().transform;
		}//if
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));

		TweenPosition tween = GetComponent<TweenPosition>();
		tween.from = transform.localPosition;
		tween.to = transform.parent.InverseTransformPoint(wallet.position);
		tween.PlayForward();

		yield return new WaitForSeconds(tween.duration);

		SoundController.PlaySound(SoundFX.CollectCoin);
		Destroy(gameObject);
	}

	/// <summary>
	/// Shared by all coins, so the Wallet lookup runs only while this is unset.
	/// </summary>
	private static Transform wallet;
}
