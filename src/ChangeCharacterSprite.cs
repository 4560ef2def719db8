/*
 * This shows the character sprite indexed by CharacterSelection.CharacterSelected, once in Start
 * and again each time OnCharacterSelected fires. The enum value must be a valid index into
 * characters.
 */
using UnityEngine;

public class ChangeCharacterSprite : MonoBehaviour 
{
    public Sprite[] characters;

	void OnDestroy ()
	{
		CharacterSelection.OnCharacterSelected -= Change;
	}

	// Use this for initialization
	void Start () 
    {
		CharacterSelection.OnCharacterSelected += Change;
        Change ();
	}
	
	void Change ()
	{
		GetComponent<SpriteRenderer> ().sprite = characters[(int)CharacterSelection.CharacterSelected];
	}
}
