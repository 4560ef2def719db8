/*
 * Drives the background-picker menu: when the carousel centers a child, the BackgroundSelect on it
 * is read, and the name label and the select or buy buttons are refreshed. Unlock state is kept in
 * PlayerPrefs under the enum name plus "_unlocked", and the chosen background under an int key.
 * Buying spends Wallet funds and unlocks the background. Selecting stores the choice, raises
 * OnBackgroundSelected and returns to the main menu.
 */
using System;
using UnityEngine;
using SmartLocalization;

public class BackgroundSelection : MonoBehaviour {

	/// <summary>
	/// Values are saved as ints, so reordering or inserting members changes which background a
	/// saved selection points to.
	/// </summary>
	public enum Backgrounds {
		SkullIsland,
		ChineseFestival,
		PlumberForest,
		GreatKingdom,
		MysteryGraveyard,
	}

	public static Action OnBackgroundSelected;

	private const string BACKGROUND_SELECTED = "backgroundSelected";
	public const string UNLOCKED = "_unlocked";

	public GameObject selectButton;
	public GameObject buyButton;
	public UILabel backgroundName;

	private UIScaleOnCenter scaleOnCenter;
	private UICenterOnChild centerOnChild;
	private BackgroundSelect centeredBackground;

	/// <summary>
	/// Returns 0, SkullIsland, when nothing has ever been selected.
	/// </summary>
	public static Backgrounds BackgroundSelected {
		get {
			return (Backgrounds)PlayerPrefs.GetInt(BACKGROUND_SELECTED, 0);
		}
	}

	void OnDestroy() {
		if(centerOnChild != null) {
			centerOnChild.onCenter -= NewBackgroundCentered;
		}//if
	}

	void OnEnable() {
		if(scaleOnCenter == null) {
			scaleOnCenter = GetComponentInChildren<UIScaleOnCenter>();
		}//if
		// Removing before adding keeps a single subscription even when the object is enabled many
		// times.
		scaleOnCenter.OnNewObjectCentered -= NewObjectCentered;
		scaleOnCenter.OnNewObjectCentered += NewObjectCentered;
	}

	void Start() {
		centerOnChild = GetComponentInChildren<UICenterOnChild>();
		centerOnChild.onCenter += NewBackgroundCentered;
	}

	void NewObjectCentered() {
		SoundController.PlaySound(SoundFX.CharacterCenter);
	}

	void NewBackgroundCentered(GameObject centeredObject) {
		centeredBackground = centeredObject.GetComponent<BackgroundSelect>();
		backgroundName.text = Localization.Get(centeredBackground.name);
		UpdateButton();
	}

	void UpdateButton() {
		if(centeredBackground == null) {
			return;
		}//if

		if(centeredBackground.IsUnlocked) {
			selectButton.SetActive(true);
			buyButton.SetActive(false);
		} else {
			selectButton.SetActive(false);
			buyButton.SetActive(true);
			buyButton.GetComponentInChildren<UILabel>().text = centeredBackground.Price.ToString();
		}//else
	}

	public static bool UnlockBackground(Backgrounds backgroundToUnlock) {
		// Returns the state before this call, so a caller can tell a repeat unlock from a new one;
		// the flag is written as 1 either way, and an unset key reads as 0.
		bool alreadyUnlocked = PlayerPrefs.GetInt(backgroundToUnlock.ToString() + UNLOCKED) == 1;

		PlayerPrefs.SetInt(backgroundToUnlock.ToString() + UNLOCKED, 1);
		return alreadyUnlocked;
	}

	public void SelectBuy() {
		if(centeredBackground.IsUnlocked) {
			Select(centeredBackground.type);
			UpdateButton();
			return;
		}//if

		// A purchase unlocks the background but does not select it; the refreshed buttons then
		// show Select.
		if(!centeredBackground.IsUnlocked) {
			if(Wallet.TotalFunds >= centeredBackground.Price) {
				Wallet.RemoveFunds(centeredBackground.Price);
				BuyBackground(centeredBackground.type);
			} else {
				Popup.ShowOk(Localization.Get("NOT_ENOUGH_COINS"));
			}//else
		}//if
	}

	public static void Select(Backgrounds backgroundSelected) {
		PlayerPrefs.SetInt(BACKGROUND_SELECTED, (int)backgroundSelected);
		if(OnBackgroundSelected != null) {
			OnBackgroundSelected();
		}//if
		MenuController.Instance.BackToMainMenu();
	}

	void BuyBackground(Backgrounds background) {
		UnlockBackground(background);
		UpdateButton();
	}
}
