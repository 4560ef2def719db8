/*
 * Tests the store, ads, Play Games sign-in, cross-promotion, localization, audio and the example
 * screens in the Menu scene. Each test drives the UI through session commands and then checks two
 * things: the UI text dumps from Show, and the output log where these services record what they
 * did. Most tests begin with Menu, which loads the scene, waits one short step and can open a
 * named screen. A few build their own session so they can change the setup before the menu loads.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using GooglePlayGames;
using Velnotia.CrossPromo;
using Xunit;

namespace Tests
{
	public class ServiceTests
	{
		static Session Menu(string screen = null)
		{
			Session s = new Session();
			s.Run("load Menu", "wait 0.1");
			if (screen != null) s.Run("activate " + screen);
			return s;
		}

		[Fact]
		public void PremiumItemsShowTheStorePriceAndUnpaidPurchasesGiveNothing()
		{
			using Session s = Menu("Shop");
			// A purchase that was not approved is logged as not paid, shows the failure popup and
			// gives no reward.
			s.Run("click Shop Shop.SelectPremium");
			Assert.Contains("DOUBLE_COINS/Price: \"$ 0.99\"", s.Show("Shop/Premium"));
			s.Run("click DOUBLE_COINS ItemPremium.Buy");

			Assert.Contains("Store: purchase of DOUBLE_COINS not paid", s.Output);
			Assert.Contains("Description: \"The purchase failed.\"", s.Show("Popup"));
			Assert.False(ItemPremium.DoubleCoins);
		}

		[Fact]
		public void AnApprovedPurchaseGivesItsRewardOnce()
		{
			using Session s = Menu("Shop");
			s.Run("click Shop Shop.SelectPremium");
			// Approval is set for one named product before its Buy click.
			Store.ApproveNextPurchase("REMOVE_ADS");
			s.Run("click REMOVE_ADS ItemPremium.Buy");
			Assert.True(ItemPremium.RemoveAds);
			Assert.Contains("Description: \"Ads removed. Thank you!\"", s.Show("Popup"));
			// After a one-time product is bought, its button is disabled, and a second click only
			// logs that it is disabled.
			Assert.False(Example.Host.Find("REMOVE_ADS").GetComponent<UIButton>().isEnabled);
			s.Run("click Popup Popup.OkClicked", "click REMOVE_ADS ItemPremium.Buy");
			Assert.Contains("REMOVE_ADS is disabled", s.Output);

			// FUNDS=5 makes the result easy to check: 5 + 1000 = 1005.
			s.Run("click Shop Shop.SelectIAP", "prefs FUNDS=5");
			Store.ApproveNextPurchase("COIN_PACK");
			s.Run("click COIN_PACK ItemPremium.Buy");
			Assert.Equal(1005, Wallet.TotalFunds);
			Assert.Contains("You got 1000 coins!", s.Show("Popup"));
			// Reopening the menu and the IAP tab twice must not pay the coin pack again.
			s.Run("load Menu", "wait 0.1", "activate Shop", "click Shop Shop.SelectIAP", "load Menu", "wait 0.1", "activate Shop", "click Shop Shop.SelectIAP");
			Assert.Equal(1005, Wallet.TotalFunds);
		}

		[Fact]
		public void WithoutAStorePriceBuyingShowsTheFetchError()
		{
			using Session s = new Session();
			// Only REMOVE_ADS is requested before the menu loads, so DOUBLE_COINS gets no price,
			// shows a placeholder, and on Buy shows the fetch error with no purchase attempt.
			Object.FindObjectOfType<IAPManager>().productIds = new[] { "REMOVE_ADS" };
			s.Run("load Menu", "wait 0.1", "activate Shop", "click Shop Shop.SelectPremium");
			Assert.Contains("DOUBLE_COINS/Price: \"...\"", s.Show("Shop/Premium"));
			s.Run("click DOUBLE_COINS ItemPremium.Buy");

			Assert.Contains("Description: \"The store could not be reached.\"", s.Show("Popup"));
			Assert.DoesNotContain("Store: purchase", s.Output);
		}

		[Fact]
		public void AVideoPaysItsCoinsAndTheNextIsNotReadyAtOnce()
		{
			using Session s = Menu("Shop");
			// The one-second wait lets the first video become ready.
			s.Run("wait 1", "click Shop Shop.SelectIAP", "click VideoReward VideoReward.WatchVideo");
			Assert.Contains("Watch a video to earn 10 coins?", s.Show("Popup"));
			s.Run("click Popup Popup.OkClicked");
			Assert.Equal(10, Wallet.TotalFunds);
			Assert.Contains("You got 10 coins!", s.Show("Popup"));

			// Right after a reward, the next video is not ready yet; after another 1.1 s it is,
			// and pays again for 10 + 10 = 20.
			s.Run("click VideoReward VideoReward.WatchVideo", "click Popup Popup.OkClicked");
			Assert.Contains("No video is ready yet", s.Show("Popup"));
			s.Run("wait 1.1", "click VideoReward VideoReward.WatchVideo", "click Popup Popup.OkClicked");
			Assert.Equal(20, Wallet.TotalFunds);
		}

		[Fact]
		public void TheExamplesScreenShowsAdsAndWritesEachResult()
		{
			using Session s = Menu("Examples");
			// Before the first wait, no video is ready.
			s.Run("click Ads UIManager.ShowVideo");
			Assert.Contains("Result: \"Rewarded video not ready\"", s.Show("Examples/Ads"));
			s.Run("wait 1", "click Ads UIManager.ShowVideo");
			Assert.Contains("Result: \"Rewarded video: reward received\"", s.Show("Examples/Ads"));
			s.Run("click Ads UIManager.ShowInterstitial");
			Assert.Contains("Ad shown: interstitial", s.Output);
			// The banner starts out shown, so the first click hides it and the second shows it
			// again.
			s.Run("click Ads UIManager.ShowBanner");
			Assert.Contains("Result: \"Banner hidden\"", s.Show("Examples/Ads"));
			s.Run("click Ads UIManager.ShowBanner");
			Assert.Contains("Result: \"Banner shown\"", s.Show("Examples/Ads"));
		}

		[Fact]
		public void PlayGamesSignsInKeepsTheBestScoreAndShowsAchievements()
		{
			using Session s = Menu("Examples");
			// Sign-in happens while the menu loads.
			Assert.True(Social.localUser.authenticated);
			Assert.Contains("Authenticated, checking achievements", s.Output);
			SocialManager.Instance.PostScore(120);
			// A lower score does not replace the best one on the board.
			SocialManager.Instance.PostScore(80);
			s.Run("click Social SocialExampleUI.ShowLeaderBoard");
			Assert.Contains("ANDROID_LEADERBOARD_ID: Player 120", s.Output);

			s.Run("click Social SocialExampleUI.ShowAchievements");
			Assert.Contains("Achievements: none", s.Output);

			s.Run("click Social SocialExampleUI.UnlockAchievement", "click Social SocialExampleUI.ShowAchievements");
			Assert.Contains("ACHIEVEMENT_ID_TEST 100% completed", s.Output);
		}

		[Fact]
		public void SavedAchievementsAreReportedAtSignIn()
		{
			using Session s = new Session();
			// The saved unlock flag is reported to Play Games at the next sign-in, and no other
			// achievement is reported.
			SaveManager.Instance.SetInt("AchievementUnlocked-test3", 1);
			s.Restart();
			s.Run("wait 0.1");
			PlayGamesPlatform.Instance.ShowAchievementsUI();

			Assert.Contains("ACHIEVEMENT_ID_TEST3 100% completed", s.Output);
			Assert.DoesNotContain("ACHIEVEMENT_ID_TEST2", s.Output);
		}

		[Fact]
		public void TheHigherOfTheBoardAndTheSavedScoreIsKept()
		{
			using Session s = Menu("Examples");
			SocialManager.Instance.PostScore(120);
			s.Run("prefs highscore=90.0");
			// LoadHighscore keeps the higher value: the board's 120 beats the saved 90, and the
			// saved 150 beats 120, so 150 is posted to the board.
			SocialManager.Instance.LoadHighscore();
			Assert.Equal(120f, Global.HighScore);

			s.Run("prefs highscore=150.0");
			SocialManager.Instance.LoadHighscore();
			s.Run("click Social SocialExampleUI.ShowLeaderBoard");
			Assert.Contains("ANDROID_LEADERBOARD_ID: Player 150", s.Output);
		}

		[Fact]
		public void ThePromoWindowOpensWithTheDescriptorsColoursAndStoreLink()
		{
			using Session s = Menu();
			s.Run("wait 0.1");
			Assert.Contains("Frame: image none RGBA(1.000, 0.800, 0.000, 1.000)", s.Show("PromoWindow"));
			// The promo image is saved to disk when the window opens.
			Assert.True(File.Exists(Utils.GetImagePath()));
			s.Run("click PromoWindow/OkButton Button.onClick");
			Assert.Contains("Open URL: market://details?id=com.example.anothergame", s.Output);
		}

		[Fact]
		public void NoWindowWhenThePromoIsOffOrUnreachableAndALaterMenuTriesAgain()
		{
			// Private data and promo folders let the test rewrite crosspromo.json between menu
			// loads.
			string data = Directory.CreateTempSubdirectory("climber-test").FullName, promo = Directory.CreateDirectory(Path.Combine(data, "promo")).FullName;
			using Session s = new Session(data, promo);
			// A descriptor without IsEnabled set leaves the promo window off.
			File.WriteAllText(Path.Combine(promo, "crosspromo.json"), "{ \"App-Android\": { \"Id\": \"x\" } }");
			s.Run("load Menu", "wait 0.2");
			Assert.Contains("CrossPromo: promo window disabled on server", s.Output);
			Assert.Contains("PromoWindow inactive", s.Show("PromoWindow"));

			File.Delete(Path.Combine(promo, "crosspromo.json"));
			// A failed fetch leaves AdShown false, so a later menu load tries the fetch again; the
			// test resets it here first.
			CrossPromoController.AdShown = false;
			s.Run("load Menu", "wait 0.2");
			Assert.Contains("CrossPromo: WWW error", s.Output);
			Assert.False(CrossPromoController.AdShown);

			// In IconUrl, {server} stands for the promo folder's address, so the copied icon can
			// be fetched from there.
			File.WriteAllText(Path.Combine(promo, "crosspromo.json"), "{ \"IsEnabled\": true, \"App-Android\": { \"Id\": \"x\", \"IconUrl\": \"{server}icon.png\" } }");
			File.Copy(Path.Combine(System.AppContext.BaseDirectory, "CrossPromo", "icon.png"), Path.Combine(promo, "icon.png"));
			s.Run("load Menu", "wait 0.2");
			Assert.Contains("Frame: image none RGBA(1.000, 1.000, 1.000, 1.000)", s.Show("PromoWindow"));
			Assert.Contains("PromoWindow active", s.Show("PromoWindow"));
		}

		[Fact]
		public void TheSavedLanguageWinsOverTheDevicesAndIsKept()
		{
			using Session s = Menu("Examples");
			Assert.Contains("Language: en", s.Output);
			// The code is typed as pt-Br; after the restart the log shows the stored language as
			// pt-BR.
			s.Run("click Language LocalizationExample.SetLanguage pt-Br");
			// Only the log written after this point is searched, so the earlier "Language: en"
			// line can't match.
			int before = s.Output.Length;
			s.Restart();
			s.Run("wait 0.1");
			Assert.Contains("Language: pt-BR", s.Output.Substring(before));
		}

		[Fact]
		public void MusicCrossfadesBetweenTheScenesAndEffectsPlay()
		{
			using Session s = Menu();
			Assert.Contains("Sound: MusicMenu (loop) on Music A", s.Output);
			s.Run("load Game", "wait 0.1");
			// Game music starts silent on the second source and fades in over about two seconds.
			Assert.Contains("Sound: MusicGame (loop) on Music B at volume 0", s.Output);
			AudioSource[] music = Example.Host.Find("SoundController").GetComponentsInChildren<AudioSource>();
			s.Run("wait 2.1");
			Assert.Equal(Music.Game, SoundController.MusicPlaying);
			Assert.Equal(1f, music[2].volume);
			SoundController.PlaySound(SoundFX.LevelUp);
			Assert.Contains("Sound: LevelUp on SoundController", s.Output);
		}

		[Fact]
		public void TheAudioExampleSwitchesMusicAndEffects()
		{
			using Session s = Menu("Examples");
			int before = s.Output.Length;
			// With music and effects switched off, the play buttons write no Sound lines to the
			// log.
			s.Run("click Audio AudioExample.SwitchMusic false", "click Audio AudioExample.PlayMusic2", "click Audio AudioExample.SwitchSfx false", "click Audio AudioExample.PlaySfx3");
			Assert.DoesNotContain("Sound:", s.Output.Substring(before));
			s.Run("click Audio AudioExample.SwitchMusic true", "click Audio AudioExample.PlayMusic3", "click Audio AudioExample.SwitchSfx true", "click Audio AudioExample.PlaySfx1");
			Assert.Contains("Sound: Examplemusic3 (loop) on Music", s.Output);
			Assert.Contains("Sound: Examplesfx1 on Sfx", s.Output);
		}

		[Fact]
		public void TheSaveExampleAddsShowsDeletesAndKeeps()
		{
			using Session s = Menu("Examples");
			// The gold changes add up: 5 + 7 = 12.
			s.Run("click Save SaveExample.ChangeGold 5", "click Save SaveExample.ChangeGold 7", "click Save SaveExample.ChangeLevel 2");
			Assert.Contains("Gold: \"Gold: 12\"", s.Show("Examples/Save"));
			s.Restart();
			s.Run("load Menu", "wait 0.1", "activate Examples");
			Assert.Contains("Level: \"Level: 2\"", s.Show("Examples/Save"));
			s.Run("click Save SaveExample.DeleteSave");
			Assert.Contains("Gold: \"Gold: 0\"", s.Show("Examples/Save"));
			// Deleting the save stores zeros instead of removing the keys, so Level reads 0 rather
			// than the default -1.
			Assert.Equal(0, SaveManager.Instance.GetInt("Level", -1));
		}

		[Fact]
		public void TheSceneExampleLoadsTheGame()
		{
			using Session s = Menu("Examples");
			s.Run("click Scenes MenuExample.ChangeScene Game");
			// The Game scene is build index 2.
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		}
	}
}
