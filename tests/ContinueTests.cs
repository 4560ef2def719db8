/*
 * Each test kills the hero on a forced obstacle and checks one way out of the continue screen: a
 * paid revive, too few coins, the countdown running out, an armed extra life or a rewarded video.
 * The checks read the HUD, the popup, the wallet and Character's static flags.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ContinueTests
	{
		static Character Hero { get { return Character.Instance; } }
		static SpawnHandler Spawner { get { return Object.FindObjectOfType<SpawnHandler>(); } }

		/// <summary>A run where the hero has just hit a totem and the continue screen shows.</summary>
		static Session Died()
		{
			Session s = new Session();
			s.Play();
			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			Assert.True(s.Until(() => Character.IsDead));
			Assert.True(s.Until(() => HUDController.Instance.continueScreen.activeSelf, 2));
			return s;
		}

		[Fact]
		public void PayingACoinReviveRewindsTheHeroAndTheNextDeathEndsTheRun()
		{
			using Session s = Died();
			// With 150 in funds and a revive costing 100, the 50 checked after OK is what remains.
			s.Run("prefs FUNDS=150", "click GameController GameController.RevivePlayerByCoin");
			Assert.Contains("Revive for 100 coins?", s.Show("Popup"));
			string countdown = HUDController.Instance.continueCountdown.text;
			// Two seconds pass while the popup asks, and the countdown text stays the same, so the
			// open popup holds the countdown.
			s.Run("wait 2");
			Assert.Equal(countdown, HUDController.Instance.continueCountdown.text);

			Transform water = Example.Host.Find("Water").transform;
			s.Run("click Popup Popup.OkClicked");
			Assert.Equal(50, Wallet.TotalFunds);
			Assert.Contains("Sound: Reviving", s.Output);
			Assert.False(HUDController.Instance.continueScreen.activeSelf);
			// The revive rewinds the hero rather than placing him: only after the rewind ends is
			// he alive again, at x 0, with the water back at a local y of -9.
			Assert.True(Hero.GetComponent<RewindEffect>().IsRewinding);
			Assert.True(s.Until(() => !Character.IsDead, 5));

			Assert.Equal(0f, Hero.transform.position.x, 3);
			Assert.Equal(-9f, water.localPosition.y, 3);
			Assert.True(Hero.enabled);
			float y = Hero.transform.position.y;
			s.Run("wait 0.5");
			Assert.True(Hero.transform.position.y > y);

			// A second death after a coin revive skips the continue screen and goes straight to
			// game over.
			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			Assert.True(s.Until(() => HUDController.Instance.gameOverScreen.activeSelf, 10));
			Assert.False(HUDController.Instance.continueScreen.activeSelf);
		}
	
		[Fact]
		public void ExactlyOneHundredCoinsIsNotEnoughToRevive()
		{
			using Session s = Died();
			s.Run("prefs FUNDS=95");
			// Coins from the run count together with the stored funds: 95 + 5 = 100 is refused,
			// and 95 + 6 = 101 below gets the offer, so more than 100 is needed.
			Character.Coins = 5;
			s.Run("click GameController GameController.RevivePlayerByCoin");
			Assert.Contains("You don't have enough coins!", s.Show("Popup"));
			s.Run("click Popup Popup.OkClicked");
			Assert.Equal(95, Wallet.TotalFunds);
			Assert.True(Character.IsDead);

			Character.Coins = 6;
			s.Run("click GameController GameController.RevivePlayerByCoin");
			Assert.Contains("Revive for 100 coins?", s.Show("Popup"));
		}

		[Fact]
		public void TheCountdownEndsInGameOver()
		{
			using Session s = Died();
			// The countdown starts at 5 and drops by one each second: after 2 seconds it reads 3,
			// and game over follows within 3.5 more.
			Assert.Equal("5", HUDController.Instance.continueCountdown.text);
			s.Run("wait 2");
			Assert.Equal("3", HUDController.Instance.continueCountdown.text);
			Assert.True(s.Until(() => HUDController.Instance.gameOverScreen.activeSelf, 3.5f));
			Assert.False(HUDController.Instance.continueScreen.activeSelf);
			Assert.Contains("Show Game Over", s.Output);
		}

		[Fact]
		public void AnArmedExtraLifeRevivesByItself()
		{
			using Session s = new Session();
			s.Run("prefs RUN_TUTORIAL=0 extralife=2", "load Game", "wait 2", "click ExtraLife ConsumableSelect.Select");
			Assert.True(s.Until(() => Hero.enabled && Water().enabled, 12));
			// Two extra lives were stored and one was chosen, so one is left and one is counted as
			// bought and used.
			Assert.Equal(1, Global.ExtraLife);
			Assert.Equal(1, MissionsController.BuyUseExtraLife);
			Assert.Contains("ExtraLife: sprite icon_ExtraLife fill 1\n", s.Show("ConsumablesUsed").Replace("\r", ""));

			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			Assert.True(s.Until(() => Character.IsDead));
			// The extra life revives without showing the continue screen, marks its icon as hidden
			// and leaves canRevive true.
			Assert.True(s.Until(() => !Character.IsDead, 5));
			Assert.False(HUDController.Instance.continueScreen.activeSelf);
			Assert.Contains("ExtraLife: sprite icon_ExtraLife fill 1 (hidden)", s.Show("ConsumablesUsed"));
			Assert.True(Character.canRevive);
		}

		static Water Water() { return Object.FindObjectOfType<Water>(); }

		[Fact]
		public void AVideoRevivesOnceItReportsItsReward()
		{
			using Session s = Died();
			s.Run("click GameController GameController.RevivePlayerByVideo");
			Assert.Contains("VideoButton active", s.Show("Popup/VideoButton"));
			s.Run("click Popup Popup.OkClicked");
			Assert.Contains("Ad shown: rewarded video", s.Output);
			Assert.True(s.Until(() => !Character.IsDead, 5));
			// Unlike the extra life, a video revive clears canRevive.
			Assert.False(Character.canRevive);
		}
	}
}
