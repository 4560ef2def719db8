/*
 * In Start this destroys its object after the length of the current layer-0 state. The length
 * comes from its own Animator, or from the first child Animator when it has none of its own.
 */
using UnityEngine;

public class DestroyOnAnimationEnd : MonoBehaviour {

	// Use this for initialization
	void Start () {
        float time = 0;

        if (GetComponent<Animator>() != null)
        {
            time = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        }
        else
        {
            time = GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).length;
        }

        Destroy (gameObject, time);
	}
}
