/*
 * Runs the character chest: paying price draws a random character from charactersToSort and
 * unlocks it, and a duplicate refunds priceForDuplicated. The chest animation plays first,
 * ShowCharacter then reveals the character and the buttons, and Select makes that character the
 * active one. A rewarded video also gives goldForVideo coins.
 */
using UnityEngine;

public class Lottery : MonoBehaviour {

	public static int price = 500;
	private static int priceForDuplicated = 250;

	private CharacterSelection.Characters sortedCharacter;

	[Header("BUY Section")]
	public GameObject buyScreen;
	public UILabel priceLabel;

	[Header("UNLOCKED Section")]
	public GameObject unlockedScreen;
	public TweenRotation locker;
	public TweenAlpha whiteScreen;
	public GameObject unlockBau;
	public GameObject characterUnlocked;
	public GameObject newLabel;
	public GameObject buttons;
	public UILabel characterName;
	public UI2DSprite spriteUnlocked;
	public Sprite[] spritesToUnlock;

	public CharacterSelection.Characters[] charactersToSort;

	public int goldForVideo = 10;

	void OnEnable() {
		buyScreen.SetActive(true);
		unlockedScreen.SetActive(false);
	}

	void Start() {
		priceLabel.text = Lottery.price.ToString();
	}

	public void Unlock() {
		if(Wallet.TotalFunds < Lottery.price) {
			Popup.ShowOk(Localization.Get("NOT_ENOUGH_COINS"));
			return;
		}//if

		// The same index picks the sprite, so spritesToUnlock must line up with charactersToSort.
		int randomCharacter = Random.Range(0, charactersToSort.Length);
		sortedCharacter = charactersToSort[randomCharacter];
		bool alreadyUnlocked = CharacterSelection.UnlockCharacter(sortedCharacter);

		spriteUnlocked.sprite2D = spritesToUnlock[randomCharacter];

		newLabel.GetComponent<UILabel>().text = string.Format(Localization.Get(alreadyUnlocked 
										                                ? "CHARACTER_DUPLICATED" 
										                                : "CHARACTER_NEW"), priceForDuplicated);

		characterName.text = sortedCharacter.ToString();

		// Refund for a repeat draw: with price 500, a duplicate costs 250 in total.
		if(alreadyUnlocked) {
			Wallet.AddFunds(priceForDuplicated);
		}//if

		buyScreen.SetActive(false);
		unlockedScreen.SetActive(true);
		unlockBau.SetActive(true);
		buttons.SetActive(false);
		characterUnlocked.SetActive(false);

		// Reset first, so the lock tween replays from its start on every draw.
		locker.ResetToBeginning();
		locker.PlayForward();

		SoundController.PlaySound(SoundFX.ChestOpening);
		// Funds are taken after the draw, and MissionsController's lottery-use count goes up by
		// one.
		Wallet.RemoveFunds(Lottery.price);		
		MissionsController.UseLottery++;
	}

	public void WatchVideo() {
		Popup.ShowVideo(string.Format("Do you want to watch a video to earn {0} G?", goldForVideo), RewardVideo);
	}

	void RewardVideo() {
		Wallet.AddFunds(goldForVideo);
		Popup.ShowOk(string.Format("You were just rewarded with {0} G", goldForVideo));
	}

	public void Select() {
		CharacterSelection.Select(sortedCharacter);
		MenuController.Instance.BackToMainMenu();
	}

	public void ShowCharacter() {
		// Plays the white overlay flash from its start, covering the change from chest to
		// character.
		whiteScreen.ResetToBeginning();
		whiteScreen.PlayForward();

		unlockBau.SetActive(false);
		characterUnlocked.SetActive(true);
		buttons.SetActive(true);
		SoundController.PlaySound(SoundFX.UnlockCharacter);
	}
}
