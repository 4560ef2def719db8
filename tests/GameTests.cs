/*
 * Covers the run itself: each test starts a Session, plays into a run, then feeds keys, drags,
 * touches or forced spawns from SpawnHandler before reading the hero's state, the mission counters
 * and the logged output. Waiting uses fixed "wait" steps or Until, which returns whether a
 * condition came true, with an optional time limit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameTests
	{
		static Character Hero { get { return Character.Instance; } }
		static SpawnHandler Spawner { get { return Object.FindObjectOfType<SpawnHandler>(); } }

		[Fact]
		public void ARunStartsAfterTheIntroAndTheMissionsPopup()
		{
			using Session s = new Session();
			s.Run("prefs highscore=50.0", "prefs RUN_TUTORIAL=0", "load Game", "wait 0.5");
			Transform camera = Camera.main.transform;
			// During the intro the camera is still away from its resting position of (0, 2.5,
			// -10), which the dash test expects it back at.
			Assert.NotEqual(new Vector3(0, 2.5f, -10), camera.localPosition);
			Assert.Equal(50f, Example.Host.Find("BestLine").transform.position.y);

			HUDController hud = HUDController.Instance;
			TweenPosition firstLine = hud.missions.transform.Find("Mission1").GetComponent<TweenPosition>();
			bool started = false;
			// Subscribed before waiting so the start event cannot be missed.
			GameController.OnGameStart += () => started = true;
			// The first mission line must finish sliding in within 5 seconds, and the game must
			// start within 10 with the popup gone.
			Assert.True(s.Until(() => firstLine.transform.localPosition == firstLine.to, 5));
			Assert.True(s.Until(() => started, 10));
			Assert.False(hud.missions.activeSelf);

			s.Run("wait 2");
			Assert.True(Character.Points > 10);
			Assert.Contains("Points: \"" + Character.Points + "m\"", s.Show("HUD/Top"));
		}

		[Fact]
		public void KeysDragsTapsAndAHeldTouchReachTheHero()
		{
			using Session s = new Session();
			s.Play();
			List<SwipeCheck.SwipeDirection> swipes = new List<SwipeCheck.SwipeDirection>();
			SwipeCheck.OnSwipe += swipes.Add;

			// Each key gives its own direction, the sideways drag gives Right, and each drag from
			// y 800 to y 400 gives Down.
			s.Run("key LEFT", "key RIGHT", "key UP", "key DOWN", "drag 100 600 400 600", "drag 360 800 360 400", "drag 360 800 360 400");
			SwipeCheck check = Object.FindObjectOfType<SwipeCheck>();
			// With tap control and double-tap down, the two touches are expected to add Left,
			// Right, Down and Up in that order.
			check.controlMode = SwipeCheck.ControlMode.Tap;
			check.swipeDownMode = SwipeCheck.SwipeDownMode.DoubleTap;
			s.Run("touch 100 600", "touch 600 600 1.2");
			// OnSwipe is static, so the handler is removed to stop later input feeding this list.
			SwipeCheck.OnSwipe -= swipes.Add;

			Assert.Equal(new[] { SwipeCheck.SwipeDirection.Left, SwipeCheck.SwipeDirection.Right, SwipeCheck.SwipeDirection.Up, SwipeCheck.SwipeDirection.Down,
				SwipeCheck.SwipeDirection.Right, SwipeCheck.SwipeDirection.Down, SwipeCheck.SwipeDirection.Down, SwipeCheck.SwipeDirection.Left, SwipeCheck.SwipeDirection.Right, SwipeCheck.SwipeDirection.Down, SwipeCheck.SwipeDirection.Up }, swipes);
		}

		[Fact]
		public void ASwipeChangesSideAndKnocksOffTheEnemyBeside()
		{
			using Session s = new Session();
			s.Play();
			s.Run("key RIGHT", "wait 1.2");
			Assert.Equal(Character.Side.Right, Hero.currentSide);
			// A scale x of -1 mirrors the hero to face the right side; 1 is the left side.
			Assert.Equal(-1f, Hero.character.localScale.x);
			Assert.Contains("Sound: ChangeSide", s.Output);

			Enemy enemy = Spawner.ForceSpawn(Obstacle.Type.Enemy, new[] { 0f }, Block.Side.Left).GetComponent<Enemy>();
			// The enemy left behind on the old side becomes otherSideEnemy, and swiping back into
			// it knocks it off.
			Assert.True(s.Until(() => Hero.otherSideEnemy == enemy));
			s.Run("key LEFT", "wait 1.2");

			Assert.Equal(Character.Side.Left, Hero.currentSide);
			Assert.Equal(1f, Hero.character.localScale.x);
			Assert.Equal(1, MissionsController.KnockOffEnemies);
			Assert.False(enemy.enabled);
		}

		[Fact]
		public void AShieldMetDuringTheChangeTurnsTheHeroBack()
		{
			using Session s = new Session();
			s.Play();
			Transform totem = Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Right).transform;
			// The change is started only once the hero is within 1.5 units below the totem, so the
			// totem is met mid-change and the hero ends back on the left alive.
			Assert.True(s.Until(() => Hero.sprite.position.y > totem.position.y - 1.5f));
			s.Run("key RIGHT", "wait 1.3");

			Assert.Equal(Character.Side.Left, Hero.currentSide);
			Assert.Equal(1f, Hero.character.localScale.x);
			Assert.False(Character.IsDead);
		}

		[Fact]
		public void PullingDownDropsTheEnemyWhoseWeaknessTouchesTheHero()
		{
			using Session s = new Session();
			s.Play();
			Enemy enemy = Spawner.ForceSpawn(Obstacle.Type.Enemy, new[] { 0f }, Block.Side.Left).GetComponent<Enemy>();
			// Waits until the enemy is in enemyTouching before pulling down.
			Assert.True(s.Until(() => Hero.enemyTouching.Count > 0));
			s.Run("key DOWN", "wait 0.3");

			Assert.False(enemy.enabled);
			Assert.Equal(1f, enemy.GetComponent<Rigidbody2D>().gravityScale);
			Assert.Equal(1, MissionsController.KnockOffEnemies);
		}

		[Fact]
		public void CoinsFlyToTheHudAndFillTheEnergy()
		{
			using Session s = new Session();
			s.Play();
			Spawner.ForceSpawn(Obstacle.Type.Coin, new[] { 1f }, Block.Side.Left);
			s.Run("wait 0.5");
			Spawner.ForceSpawn(Obstacle.Type.Coin, new[] { 5f }, Block.Side.Left);
			// Coin values 1 and 5 add to 6, and only one of the two counts as a super coin.
			Assert.True(s.Until(() => Character.Coins == 6));

			Assert.Equal((1 + 5) * Hero.energyFromCoin, Character.Energy);
			Assert.Equal(1, MissionsController.CollectSuperCoins);
			Assert.Contains("Coins: \"6\"", s.Show("HUD/Top"));

			// With the magnet on, a coin on the other side is still collected.
			Hero.EnableMagnet();
			Spawner.ForceSpawn(Obstacle.Type.Coin, new[] { 1f }, Block.Side.Right);
			Assert.True(s.Until(() => Character.Coins == 7));
		}

		[Fact]
		public void TheDashBreaksWhatItMeetsAndClearsTheScreen()
		{
			using Session s = new Session();
			s.Play();
			Hero.FillEnergy();
			s.Run("key UP");
			Assert.True(Character.IsDashing);
			GameObject totem = Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			Enemy enemy = Spawner.ForceSpawn(Obstacle.Type.Enemy, new[] { 0f }, Block.Side.Left).GetComponent<Enemy>();

			// Both the totem and the enemy on the hero's side must be gone within one dash length
			// without killing the hero.
			Assert.True(s.Until(() => totem == null && !enemy.enabled, Hero.dashTime));
			Assert.False(Character.IsDead);
			Assert.Equal(1, MissionsController.DestroyObstaclesSuperDash);
			Assert.Equal(1, MissionsController.KnockOffEnemiesSuperDash);
			Spawner.ForceSpawn(Obstacle.Type.Coin, new[] { 1f }, Block.Side.Right);
			Assert.True(s.Until(() => !Character.IsDashing));
			s.Run("wait 0.1");

			Assert.Equal(0f, Character.Energy);
			// After the dash only Nuvem objects may remain among CheckBounds, so every block was
			// cleared.
			Assert.DoesNotContain(Object.FindObjectsOfType<CheckBounds>(), b => b.GetComponent<Nuvem>() == null);
			Assert.Equal(new Vector3(0, 2.5f, -10), Camera.main.transform.localPosition);
		}

		[Fact]
		public void BlocksAreBuiltAgainAfterADash()
		{
			using Session s = new Session();
			// The FullEnergy consumable is selected after the 2 second intro, and
			// CreateObstacleCollision is waited for before dashing.
			s.Run("prefs RUN_TUTORIAL=0 fullenergy=1", "load Game", "wait 2", "click FullEnergy ConsumableSelect.Select");
			Assert.True(s.Until(() => Object.FindObjectOfType<CreateObstacleCollision>() != null));
			s.Run("key UP");
			Assert.True(s.Until(() => !Character.IsDashing));
			s.Run("wait 0.1");
			Assert.DoesNotContain(Object.FindObjectsOfType<CheckBounds>(), b => b.GetComponent<Nuvem>() == null);

			// A non-Nuvem CheckBounds must then reappear, which shows blocks are built again.
			Assert.True(s.Until(() => Object.FindObjectsOfType<CheckBounds>().Any(b => b.GetComponent<Nuvem>() == null)));
			Assert.DoesNotContain("Exception", s.Output);
		}

		[Fact]
		public void ATotemBesideTheHeroWhenTheDashEndsIsANearMiss()
		{
			using Session s = new Session();
			s.Play();
			Hero.FillEnergy();
			s.Run("key UP");
			// The wait below is dashTime + 0.15 minus the time the dash needs to cover above at
			// dashVel, so the totem spawned next is reached about when the dash ends; for example
			// dashTime 2, above 6 and dashVel 12 give a 1.65 second wait. The invariant culture
			// keeps a dot as the decimal mark in the wait command.
			float above = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.2f, 0)).y - Hero.transform.position.y;
			s.Run("wait " + (Hero.dashTime + 0.15f - above / Hero.dashVel).ToString(System.Globalization.CultureInfo.InvariantCulture));
			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Right);
			Assert.True(s.Until(() => !Character.IsDashing));
			s.Run("wait 0.1");

			Assert.DoesNotContain("Exception", s.Output);
			Assert.Equal(1, MissionsController.NearMissObstacle);
		}

		[Fact]
		public void AnObstacleOnTheHerosSideKillsAndTheHeroDrops()
		{
			using Session s = new Session();
			s.Play();
			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			Assert.True(s.Until(() => Character.IsDead));
			float y = Hero.transform.position.y;
			s.Run("wait 0.5");

			Assert.Equal(Character.Death.Obstacle, Character.DeathCause);
			Assert.True(Hero.transform.position.y < y);
		}
	
		[Fact]
		public void PauseStopsTimeAndResumeCountsDownFirst()
		{
			using Session s = new Session();
			s.Play();
			s.Run("click GameController GameController.Pause");
			float y = Hero.transform.position.y;
			s.Run("wait 1");
			// Time scale 0 stops the hero: y is unchanged after a full second.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(y, Hero.transform.position.y);
			Assert.Contains("Pause active", s.Show("Pause"));

			int before = s.Output.Length;
			// Each show logs the countdown's current text, so the 3, 2 and 1 checked below come
			// from these steps, and time stays frozen while it counts.
			s.Run("click GameController GameController.Resume", "show ResumeCountdown", "wait 1", "show ResumeCountdown", "wait 1", "show ResumeCountdown");
			Assert.Equal(0f, Time.timeScale);
			// The extra 0.1 seconds after three one-second steps lets the countdown finish and
			// time resume.
			s.Run("wait 1.1");

			Assert.Equal(1f, Time.timeScale);
			Assert.Contains("\"3\"", s.Output.Substring(before));
			Assert.Contains("\"2\"", s.Output.Substring(before));
			Assert.Contains("\"1\"", s.Output.Substring(before));
			Assert.Contains("ResumeCountdown inactive", s.Show("ResumeCountdown"));
			Assert.True(Hero.transform.position.y > y);
		}
	}
}
