/*
 * Drives the menu scene through a Session: Menu() loads it, then tests activate screens, center
 * carousels and click buttons by object and method name, checking the wallet, selections, popups,
 * sounds and shown text. It also covers the daily reward, the lottery, the shop, localization by
 * the LANG variable and that every text key looked up has an entry.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Returns a session already on the Menu scene after a 0.1 second wait.
		/// </summary>
		static Session Menu()
		{
			Session s = new Session();
			s.Run("load Menu", "wait 0.1");
			return s;
		}

		[Fact]
		public void TheWalletFollowsTheFundsAndScreensGoBackToTheMainMenu()
		{
			using Session s = Menu();
			s.Run("prefs FUNDS=120");
			Wallet.AddFunds(5);
			// 120 from prefs plus 5 added gives the 125 the wallet shows.
			Assert.Contains("Funds: \"125\"", s.Show("Wallet"));

			s.Run("activate Shop", "click MenuController MenuController.BackToMainMenu");
			Assert.Contains("Shop inactive", s.Show("Shop"));
			Assert.Contains("MainMenu active", s.Show("MainMenu"));

			// gotoScreen set before loading Menu makes it open straight on the Lottery instead of
			// the main menu.
			MenuController.gotoScreen = MenuController.Screens.Lottery;
			s.Run("load Menu", "wait 0.1");
			Assert.Contains("Lottery active", s.Show("Lottery"));
			Assert.Contains("MainMenu inactive", s.Show("MainMenu"));
		}

		[Fact]
		public void TheDailyRewardPaysTheDayAndWaitsADay()
		{
			using Session s = Menu();
			Assert.Contains("Current day reward: 1", s.Output);
			Assert.Contains("DailyReward active", s.Show("DailyReward"));
			s.Run("click DailyRewardController DailyRewardController.CollectReward", "wait 0.1");
			// Collecting the day-1 reward spawns 20 coin objects, and the funds reach 50.
			Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<DailyRewardCoin>().Length);

			Assert.Equal(50, Wallet.TotalFunds);
			Assert.Equal(1, DailyRewardController.DailyRewardDay);
			// The next reward is due 24 hours after collection, allowing for the time the test
			// itself took.
			Assert.InRange((DailyRewardController.RewardCooldownTime - DateTime.UtcNow).TotalHours, 23.9, 24);
			s.Run("wait 2");
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<DailyRewardCoin>());
			Assert.Contains("Sound: CollectCoin", s.Output);
			// Reloading within the cooldown leaves the reward screen hidden.
			s.Run("load Menu", "wait 0.1");
			Assert.Contains("DailyReward inactive", s.Show("DailyReward"));
		}

		[Fact]
		public void TheCarouselShowsEachCharacterAndSelectsAnUnlockedOne()
		{
			using Session s = Menu();
			s.Run("activate CharacterSelection", "center CharacterSelection MasterPanda");
			string shown = s.Show("CharacterSelection");
			Assert.Contains("Name: \"Master Panda\"", shown);
			// Carriage returns are stripped so the line end matches on any platform.
			Assert.Contains("LockText/Text: \"Collect the 7th daily reward\"\n", shown.Replace("\r", ""));
			Assert.Contains("SelectButton inactive", s.Show("CharacterSelection/SelectButton"));
			Assert.Contains("Panda/Sprite: sprite hero_locked_Panda", shown);
			Assert.Contains("Sound: CharacterCenter", s.Output);

			// Viking is unlocked in code so it can be selected without buying.
			CharacterSelection.UnlockCharacter(CharacterSelection.Characters.Viking);
			s.Run("center CharacterSelection Viking", "click CharacterSelection CharacterSelection.SelectBuy");
			Assert.Equal(CharacterSelection.Characters.Viking, CharacterSelection.CharacterSelected);
			Assert.Contains("Hero: sprite hero_Viking", s.Show("Hero"));
			Assert.Contains("CharacterSelection inactive", s.Show("CharacterSelection"));
			Assert.Contains("MainMenu active", s.Show("MainMenu"));
			s.Run("activate CharacterSelection");
			int before = s.Output.Length;
			s.Run("center CharacterSelection MasterPanda");
			// Centering an item after the carousel is reopened must play the center sound exactly
			// once.
			Assert.Single(Regex.Matches(s.Output.Substring(before), "Sound: CharacterCenter"));
		}

		[Fact]
		public void ALockedBackgroundIsBoughtWhenTheFundsCoverItsPrice()
		{
			using Session s = Menu();
			s.Run("activate BackgroundSelection", "center BackgroundSelection ChineseFestival");
			Assert.Contains("BuyButton/Price: \"500\"", s.Show("BackgroundSelection"));
			// 499 is one short of the 500 price, so the purchase fails with the popup and leaves
			// the funds alone.
			s.Run("prefs FUNDS=499", "click BackgroundSelection BackgroundSelection.SelectBuy");
			Assert.Contains("Description: \"You don't have enough coins!\"", s.Show("Popup"));
			Assert.Equal(499, Wallet.TotalFunds);

			s.Run("prefs FUNDS=600", "click BackgroundSelection BackgroundSelection.SelectBuy");
			// 600 - 500 = 100 left, and the bought background now shows the select button.
			Assert.Equal(100, Wallet.TotalFunds);
			Assert.Contains("SelectButton active", s.Show("BackgroundSelection/SelectButton"));
			// A second click on the now-owned background selects it.
			s.Run("click BackgroundSelection BackgroundSelection.SelectBuy");

			Assert.Equal(BackgroundSelection.Backgrounds.ChineseFestival, BackgroundSelection.BackgroundSelected);
			Assert.Contains("Background: sprite background_ChineseFestival", s.Show("Background"));
			s.Run("activate BackgroundSelection");
			int before = s.Output.Length;
			s.Run("center BackgroundSelection SkullIsland");
			// Centering another background must also sound once, and the select button stays shown
			// for it.
			Assert.Single(Regex.Matches(s.Output.Substring(before), "Sound: CharacterCenter"));
			Assert.Contains("SelectButton active", s.Show("BackgroundSelection/SelectButton"));
		}

		[Fact]
		public void TheShopTabsSwitchAndConsumablesAreBought()
		{
			using Session s = Menu();
			s.Run("activate Shop", "click Shop Shop.ActivateSpecificTab Premium");
			Assert.Contains("Premium/Scroll View active", s.Show("Shop/Premium/Scroll View"));
			// Opening the Premium tab leaves the Consumables tag marked inactive;
			// SelectConsumables then hides the Premium list.
			Assert.Contains("Tag/active inactive", s.Show("Shop/Consumables/Tag/active"));
			s.Run("click Shop Shop.SelectConsumables");
			Assert.Contains("Scroll View inactive", s.Show("Shop/Premium/Scroll View"));

			s.Run("prefs FUNDS=160", "click \"Shop/Consumables/Scroll View/Magnet\" ItemConsumable.Buy");
			Assert.Equal(1, Global.Magnet);
			// The magnet costs 150 here: 160 - 150 = 10, and the buy counts toward the BuyItem
			// mission.
			Assert.Equal(10, Wallet.TotalFunds);
			Assert.Equal(1, MissionsController.BuyItem);
			// With 10 left a second buy fails, the magnet stock stays 1 and the popup asks for
			// coins.
			s.Run("click \"Shop/Consumables/Scroll View/Magnet\" ItemConsumable.Buy");
			Assert.Equal(1, Global.Magnet);
			Assert.Contains("enough coins", s.Show("Popup"));
		}

		[Fact]
		public void TheLotteryUnlocksACharacterForItsPrice()
		{
			using Session s = Menu();
			s.Run("activate Lottery", "prefs FUNDS=499", "click Lottery Lottery.Unlock");
			Assert.Contains("enough coins", s.Show("Popup"));
			// OkClicked closes the not-enough popup before the retry at exactly the 500 price,
			// which leaves 0.
			s.Run("click Popup Popup.OkClicked", "prefs FUNDS=500", "click Lottery Lottery.Unlock");
			Assert.Equal(0, Wallet.TotalFunds);
			Assert.Equal(1, MissionsController.UseLottery);
			Assert.Contains("Sound: ChestOpening", s.Output);
			Assert.Contains("Buttons inactive", s.Show("Lottery/Unlocked/Buttons"));
			// The result buttons appear only after the chest-opening delay, here under 1.1
			// seconds.
			s.Run("wait 1.1");
			Assert.Contains("Buttons active", s.Show("Lottery/Unlocked/Buttons"));
			string shown = s.Show("Lottery/Unlocked");
			Assert.Contains("New: \"New character!\"", shown);
			// The won character is read from the text between the quotes after Name: and parsed to
			// the enum, so the shown name must match an enum member.
			CharacterSelection.Characters won = (CharacterSelection.Characters)Enum.Parse(typeof(CharacterSelection.Characters), shown.Split("Name: \"")[1].Split('"')[0]);

			s.Run("click Lottery Lottery.Select");
			Assert.Equal(won, CharacterSelection.CharacterSelected);
			Assert.Contains("MainMenu active", s.Show("MainMenu"));
		}

		[Fact]
		public void ADuplicateGivesHalfThePriceBack()
		{
			using Session s = Menu();
			foreach (CharacterSelection.Characters c in Enum.GetValues(typeof(CharacterSelection.Characters))) CharacterSelection.UnlockCharacter(c);
			s.Run("activate Lottery", "prefs FUNDS=600", "click Lottery Lottery.Unlock", "click Lottery Lottery.ShowCharacter");

			// With everything unlocked the draw is a duplicate: 600 - 500 + 250 back = 350.
			Assert.Equal(350, Wallet.TotalFunds);
			Assert.Contains("You already have this one: 250 coins back!", s.Show("Lottery/Unlocked"));
		}

		[Fact]
		public void ThePopupShowsItsMessageAndRunsItsActionOnce()
		{
			using Session s = Menu();
			int runs = 0;
			// Each later Show call replaces the popup's buttons and action, so only the ok action
			// runs and runs ends at 1.
			Popup.ShowVideo("video?", () => runs++);
			Assert.Contains("VideoButton active", s.Show("Popup/VideoButton"));
			Assert.Contains("OkButton inactive", s.Show("Popup/OkButton"));
			Popup.ShowGetCoins("coins?");
			Assert.Contains("GetCoinsButton active", s.Show("Popup/GetCoinsButton"));
			Popup.ShowOk("ok?", () => runs++);
			Assert.Contains("Description: \"ok?\"", s.Show("Popup"));
			s.Run("click Popup Popup.OkClicked");

			Assert.Equal(1, runs);
			Assert.False(Popup.IsShow);
		}

		[Fact]
		public void TheMenuSpeaksPortugueseOnAPortugueseDevice()
		{
			// LANG is read before and restored in finally, so a failing assertion cannot leave the
			// process in Portuguese for other tests.
			string lang = Environment.GetEnvironmentVariable("LANG");
			try
			{
				Environment.SetEnvironmentVariable("LANG", "pt_BR.UTF-8");
				using Session s = Menu();
				s.Run("activate CharacterSelection", "center CharacterSelection Captain");
				Assert.Contains("Name: \"Capitão\"", s.Show("CharacterSelection/Name"));
				s.Run("center CharacterSelection MasterPanda");
				Assert.Contains("Text: \"Colete a 7ª recompensa diária\"", s.Show("CharacterSelection/LockButton"));
				s.Run("prefs RUN_TUTORIAL=0", "load Game", "wait 1.2", "click GameController GameController.Pause");
				Assert.Contains("Title: \"Pausa\"", s.Show("Pause"));
			}
			finally
			{
				Environment.SetEnvironmentVariable("LANG", lang);
			}
			using Session english = Menu();
			english.Run("activate CharacterSelection", "center CharacterSelection Captain");
			Assert.Contains("Name: \"Captain\"", english.Show("CharacterSelection/Name"));
		}

		[Fact]
		public void EveryTextTheScreensAskForIsThere()
		{
			using Session s = Menu();
			foreach (Mission mission in MissionsController.Instance.missions)
			{
				// Each description is checked at its default amount and again at 1; a result still
				// holding MISSION_ means a missing entry.
				Assert.DoesNotContain("MISSION_", mission.Description);
				mission.amount = 1;
				Assert.DoesNotContain("MISSION_", mission.Description);
			}
			// A lookup that returns its own key counts as a missing entry, for levels, characters,
			// backgrounds and the listed keys alike.
			foreach (Level level in MissionsController.AllPlayerLevel) Assert.NotEqual(level.name, Localization.Get(level.name));
			// screens[0] holds the character carousel and screens[1] the background one; true
			// includes inactive children.
			foreach (CharacterSelect c in UnityEngine.Object.FindObjectOfType<MenuController>().screens[0].GetComponentsInChildren<CharacterSelect>(true)) Assert.NotEqual(c.name, Localization.Get(c.name));
			foreach (BackgroundSelect b in UnityEngine.Object.FindObjectOfType<MenuController>().screens[1].GetComponentsInChildren<BackgroundSelect>(true)) Assert.NotEqual(b.name, Localization.Get(b.name));
			foreach (string key in new[] { "NOT_ENOUGH_COINS", "COINS_TO_REVIVE", "VIDEO_TO_REVIVE", "VIDEO_NOT_READY", "VIDEO_COIN", "REWARD_COIN", "PURCHASE_FAILED",
				"ERROR_FETCH_FROM_STORE", "BOUGHT_DOUBLE_COINS", "BOUGHT_REMOVE_ADS", "CHARACTER_NEW", "CHARACTER_DUPLICATED", "TUTORIAL_1", "TUTORIAL_2", "TUTORIAL_3", "TUTORIAL_4", "TUTORIAL_5", "TUTORIAL_6" })
				Assert.NotEqual(key, Localization.Get(key));
		}
	
		[Fact]
		public void ButtonsClickChestsGlowHintsAnimateAndIconsPulse()
		{
			using Session s = Menu();
			s.Run("click PlayButton PlaySound.Play");
			Assert.Contains("Sound: Click on SoundController", s.Output);
			s.Run("activate Lottery", "prefs FUNDS=500", "click Lottery Lottery.Unlock", "wait 0.9");
			// After 0.9 seconds the chest glow must have turned about its z axis.
			Assert.StartsWith("(0.0, 0.0, 4", Example.Host.Find("Glow").transform.localRotation.ToString());

			s.Run("load Game", "wait 1");
			GameObject hint = CharacterTutorial.Instance.rightTap;
			hint.SetActive(true);
			UISprite finger = hint.GetComponentInChildren<UISprite>();
			s.Run("wait 0.1");
			// The tap hint's finger sprite switches from up to down within the next half second.
			Assert.Equal("finger_up", finger.spriteName);
			s.Run("wait 0.5");
			Assert.Equal("finger_down", finger.spriteName);

			GameObject unlock = HUDController.Instance.gameOverScreen.transform.Find("UnlockCharacter").gameObject;
			HUDController.Instance.gameOverScreen.SetActive(true);
			unlock.SetActive(true);
			s.Run("wait 0.25");
			// Within 0.25 seconds of activation the unlock prompt pulses to between 1.05 and 1.15
			// scale.
			Assert.InRange(unlock.transform.localScale.x, 1.05f, 1.15f);
		}
	}
}
