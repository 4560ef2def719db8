/*
 * Marks one character entry in the selection carousel and shows its unlocked or locked sprite each
 * time it is enabled.
 */
using UnityEngine;

public class CharacterSelect : MonoBehaviour {

	public CharacterSelection.Characters type;
	public UnityEngine.Sprite unlockedSprite;
	public UnityEngine.Sprite lockedSprite;
	public string name;

	public bool IsUnlocked {
		get {
			// Captain is unlocked in every case; any other character reads its "<type>_unlocked"
			// PlayerPrefs flag.
			return type == CharacterSelection.Characters.Captain
					? true
					: PlayerPrefs.GetInt(type.ToString() + CharacterSelection.UNLOCKED, 0) == 1;
		}
	}

	public void OnEnable() {
		UI2DSprite childImage = GetComponentInChildren<UI2DSprite>();
		// A sprite left unassigned falls back to whatever the child image already shows.
		if(unlockedSprite == null) {
			unlockedSprite = childImage.sprite2D;
		}//if
		if(lockedSprite == null) {
			lockedSprite = childImage.sprite2D;
		}//if
		childImage.sprite2D = IsUnlocked ? unlockedSprite : lockedSprite;
	}
}
