/*
 * This shows the background sprite indexed by BackgroundSelection.BackgroundSelected, once in
 * Start and again each time OnBackgroundSelected fires. The enum value must be a valid index into
 * backgrounds.
 */
using UnityEngine;

public class ChangeBackgroundSprite : MonoBehaviour {
    
    public Sprite[] backgrounds;

	void OnDestroy ()
	{
		BackgroundSelection.OnBackgroundSelected -= Change;
	}
    // Use this for initialization
    void Start () {

		BackgroundSelection.OnBackgroundSelected += Change;
        Change ();
    }

	void Change ()
	{
		GetComponent<SpriteRenderer> ().sprite = backgrounds[(int)BackgroundSelection.BackgroundSelected];
	}
}
