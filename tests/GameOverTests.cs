/*
 * Drives a full run to its end and checks the game-over screen. The GameOver helper starts a
 * session with the given prefs, sets the coin count, turns off revive, drops a totem on the hero's
 * side and waits for the screen. Each test then reads the screen text, wallet, high score, ad log
 * or scene changes that follow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class GameOverTests
	{
		/// <summary>
		/// Looked up on every access instead of cached, so it finds the spawner of whichever scene
		/// is loaded at that moment.
		/// </summary>
		static SpawnHandler Spawner { get { return Object.FindObjectOfType<SpawnHandler>(); } }

		/// <summary>A run that ends on a totem after the hero collected that many coins.</summary>
		static Session GameOver(int coins, params string[] prefs)
		{
			Session s = new Session();
			s.Run(prefs);
			s.Play();
			Character.Coins = coins;
			// Revive is switched off so the totem hit brings up the game-over screen that Until
			// waits for.
			Character.canRevive = false;
			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			Assert.True(s.Until(() => HUDController.Instance.gameOverScreen.activeSelf));
			return s;
		}

		[Fact]
		public void TheGameOverScreenShowsTheScoreAndPaysTheCoins()
		{
			using Session s = GameOver(30, "prefs FUNDS=10");
			string shown = s.Show("GameOver");
			string points = Character.Points + "m";

			Assert.Contains("Score: \"" + points + "\"", shown);
			Assert.Contains("Best: \"" + points + "\"", shown);
			Assert.Contains("NewBest: \"New best!\"\n", shown.Replace("\r", ""));
			Assert.Contains("CoinsValue: \"30\"", shown);
			// 10 funds from prefs plus the 30 coins paid gives 40.
			Assert.Equal(40, Wallet.TotalFunds);
			Assert.Equal(Character.Points, Global.HighScore);
			// The unlock prompt is expected hidden here with 40 funds and shown in the next test
			// with 510.
			Assert.Contains("UnlockCharacter inactive", s.Show("GameOver/UnlockCharacter"));
			Assert.Contains("Score posted successfully!", s.Output);
		}

		[Fact]
		public void DoubleCoinsPayTwiceAndNoNewBestBelowTheHighScore()
		{
			using Session s = GameOver(30, "prefs DOUBLE_COINS=1 FUNDS=450 highscore=1000.0");
			string shown = s.Show("GameOver");

			// DOUBLE_COINS doubles the 30 coins to 60, and 450 + 60 = 510 in the wallet.
			Assert.Contains("CoinsValue: \"60\"", shown);
			Assert.Equal(510, Wallet.TotalFunds);
			Assert.Contains("Best: \"1000m\"", shown);
			Assert.Contains("NewBest: \"New best!\" (hidden)", shown);
			Assert.Contains("UnlockCharacter active", s.Show("GameOver/UnlockCharacter"));

			// Toggling the prompt twice, once mid-animation, must still leave it at full scale
			// once the 1.5 second wait ends.
			s.Run("deactivate GameOver/UnlockCharacter", "activate GameOver/UnlockCharacter", "wait 0.25", "deactivate GameOver/UnlockCharacter", "activate GameOver/UnlockCharacter", "wait 1.5");
			Assert.Equal(Vector3.one, Example.Host.Find("GameOver/UnlockCharacter").transform.localScale);
		}

		[Fact]
		public void TheInterstitialShowsOnlyWhenDueAndNeverWithRemoveAds()
		{
			using (Session s = GameOver(0))
				Assert.DoesNotContain("Ad shown: interstitial", s.Output);
			using (Session s = new Session())
			{
				s.Play();
				// Backdating the last ad by 91 seconds is what makes the interstitial due here.
				GameController.lastTimeShowAd = Time.time - 91;
				Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
				Character.canRevive = false;
				Assert.True(s.Until(() => HUDController.Instance.gameOverScreen.activeSelf));
				Assert.Contains("Ad shown: interstitial", s.Output);

				s.Run("prefs REMOVE_ADS=1", "load Game", "wait 1.2");
				GameController.lastTimeShowAd = Time.time - 91;
				// Only output written after this point is searched, so the ad logged earlier in
				// this session does not count.
				int before = s.Output.Length;
				Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
				Character.canRevive = false;
				Assert.True(s.Until(() => HUDController.Instance.gameOverScreen.activeSelf));
				Assert.DoesNotContain("Ad shown: interstitial", s.Output.Substring(before));
			}
		}

		[Fact]
		public void TheButtonsRestartGoToTheMenuOrOpenTheLottery()
		{
			using Session s = GameOver(0);
			s.Run("click GameController GameController.RestartGame");
			// Build index 2 is the scene a restart reloads and 1 is the menu scene.
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Assert.False(HUDController.Instance.gameOverScreen.activeSelf);

			s.Run("click GameController GameController.GoToMenu");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.Contains("MainMenu active", s.Show("MainMenu"));

			// OpenLottery leaves the game for the menu scene and opens its Lottery screen there.
			s.Run("load Game", "wait 0.1", "click GameOver GameOver.OpenLottery", "wait 0.1");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.Contains("Lottery active", s.Show("Lottery"));
		}
	}
}
