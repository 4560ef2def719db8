/*
 * Mirrors the background picker for characters as a singleton: centering a carousel child reads
 * its CharacterSelect, updates the name label and toggles the select and lock buttons. Characters
 * are not bought here; Lottery and the Panda daily reward unlock them through UnlockCharacter, and
 * SelectBuy acts only on an unlocked one. A selection is saved as the enum's int, raises
 * OnCharacterSelected and returns to the main menu.
 */
using System;
using UnityEngine;
using SmartLocalization;

public class CharacterSelection : Singleton<CharacterSelection> {
	/// <summary>
	/// Saved by int value, so member order matters; 0, Captain, is the default selection.
	/// </summary>
	public enum Characters {
		Captain,
		CaptainSpooky,
		BlueBeard,
		BountyHunter,
		MadKing,
		MasterPanda,
		MonkeyBoy,
		Panda,
		SkeletonWarrior,
		StrawHat,
		Thief,
		Viking,
	}

	public static Action OnCharacterSelected;

	private const string CHARACTER_SELECTED = "characterSelected";
	public const string UNLOCKED = "_unlocked";

	public GameObject selectButton;
	public GameObject lockButton;
	public GameObject lockText;
	public UILabel characterName;

	private UIScaleOnCenter scaleOnCenter;
	private UICenterOnChild centerOnChild;
	private CharacterSelect centeredCharacter;

	public static Characters CharacterSelected {
		get {
			return (Characters)PlayerPrefs.GetInt(CHARACTER_SELECTED, 0);
		}
	}

	void OnDestroy() {
		if(centerOnChild != null) {
			centerOnChild.onCenter -= NewCharacterCentered;
		}//if
		if(scaleOnCenter != null) {
			scaleOnCenter.OnNewObjectCentered -= NewObjectCentered;
		}//if
	}

	void OnEnable() {
		if(scaleOnCenter == null) {
			scaleOnCenter = GetComponentInChildren<UIScaleOnCenter>();
		}//if
		// Removing before adding avoids stacking handlers across repeated enables; OnDestroy
		// removes the handler.
		scaleOnCenter.OnNewObjectCentered -= NewObjectCentered;
		scaleOnCenter.OnNewObjectCentered += NewObjectCentered;
	}

	void Start() {
		centerOnChild = GetComponentInChildren<UICenterOnChild>();
		centerOnChild.onCenter += NewCharacterCentered;
	}

	void NewObjectCentered() {
		SoundController.PlaySound(SoundFX.CharacterCenter);
	}

	void NewCharacterCentered(GameObject centeredObject) {
		centeredCharacter = centeredObject.GetComponent<CharacterSelect>();
		characterName.text = Localization.Get(centeredCharacter.name);
		UpdateButton();
	}

	void UpdateButton() {
		if(centeredCharacter == null) {
			return;
		}//if

		if(centeredCharacter.IsUnlocked) {
			selectButton.SetActive(true);
			lockButton.SetActive(false);			
		} else {
			selectButton.SetActive(false);
			lockButton.SetActive(true);
			// The extra lock text appears only for MasterPanda, the character that DayReward's
			// Panda reward unlocks.
			bool isMasterPanda = centeredCharacter.type == Characters.MasterPanda;
			lockText.SetActive(isMasterPanda);
		}//else
	}

	public static bool UnlockCharacter(Characters characterToUnlock) {
		// Returns the prior state, where an unset key reads as 0; the flag is written as 1
		// regardless.
		bool alreadyUnlocked = PlayerPrefs.GetInt(characterToUnlock.ToString() + UNLOCKED) == 1;

		PlayerPrefs.SetInt(characterToUnlock.ToString() + UNLOCKED, 1);
		return alreadyUnlocked;
	}

	public void SelectBuy() {
		if(centeredCharacter.IsUnlocked) {
			Select(centeredCharacter.type);
			UpdateButton();
			return;
		}//if
	}

	public static void Select(Characters characterSelected) {
		PlayerPrefs.SetInt(CHARACTER_SELECTED, (int)characterSelected);
		if(OnCharacterSelected != null) {
			OnCharacterSelected();
		}//if
		MenuController.Instance.BackToMainMenu();
	}

	void BuyCharacter() {
		UnlockCharacter(centeredCharacter.type);
		Instance.UpdateButton();
	}
}
