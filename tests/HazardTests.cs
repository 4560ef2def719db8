/*
 * Spawns each hazard type next to the hero through SpawnHandler and checks how it acts on him.
 * Aggressive enemies and barrels kill, a barrel dodged or a totem passed on the other side counts
 * a near miss, moss slows, and the rising water kills and ends the run once.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HazardTests
	{
		static Character Hero { get { return Character.Instance; } }
		static SpawnHandler Spawner { get { return Object.FindObjectOfType<SpawnHandler>(); } }

		[Fact]
		public void AnAggressiveEnemyKnocksTheHeroOffAndChangesSide()
		{
			using Session s = new Session();
			s.Play();
			// Spawned on the hero's own side; after killing him the enemy is expected to have
			// moved to the right side and be mirrored.
			EnemyAggressive enemy = Spawner.ForceSpawn(Obstacle.Type.EnemyFollow, new[] { 0f }, Block.Side.Left).GetComponent<EnemyAggressive>();
			Assert.True(s.Until(() => Character.IsDead));
			s.Run("wait 0.2");

			Assert.Equal(Character.Death.Obstacle, Character.DeathCause);
			Assert.Equal(Character.Side.Right, enemy.obstacleSide.side);
			Assert.Equal(-1f, enemy.transform.localScale.x);
		}

		[Fact]
		public void ABarrelWarnsOverTheHeroThenFalls()
		{
			using Session s = new Session();
			s.Play();
			Barrel barrel = Spawner.ForceSpawn(Obstacle.Type.Barrel, new[] { 1f, 0.5f }, Block.Side.Left).GetComponent<Barrel>();
			// The barrel is parented to the hero while it warns, so it rides along with him.
			Assert.True(s.Until(() => barrel.transform.parent == Hero.transform));
			Assert.True(barrel.explanation.gameObject.activeSelf);
			Assert.Contains("Sound: AlertBarrel", s.Output);
			s.Run("wait 0.8");
			// After 0.8 seconds the warning switches to its almost-falling animation state.
			Assert.True(barrel.explanation.GetComponent<Animator>().GetBool("AlmostFalling"));
			Assert.Equal(Hero.transform, barrel.transform.parent);

			Assert.True(s.Until(() => Character.IsDead, 3));
			Assert.Equal(Character.Death.Obstacle, Character.DeathCause);
			// Unity's overloaded == makes a destroyed barrel compare equal to null.
			Assert.True(barrel == null);
		}

		[Fact]
		public void ABarrelDodgedOnTheOtherSideCountsANearMiss()
		{
			using Session s = new Session();
			s.Play();
			Barrel barrel = Spawner.ForceSpawn(Obstacle.Type.Barrel, new[] { 1f, 0.5f }, Block.Side.Left).GetComponent<Barrel>();
			Assert.True(s.Until(() => barrel.transform.parent == Hero.transform));
			// Swiping away after the barrel attaches lets it fall beside the hero; the near miss
			// is counted while the barrel still exists.
			s.Run("key RIGHT");
			Assert.True(s.Until(() => MissionsController.NearMissBarrel == 1, 5));
			Assert.True(barrel != null);

			Assert.True(s.Until(() => barrel == null, 5));
			Assert.False(Character.IsDead);
		}

		[Fact]
		public void AFollowBarrelTurnsWithTheHero()
		{
			using Session s = new Session();
			s.Play();
			Transform barrel = Spawner.ForceSpawn(Obstacle.Type.BarrelFollow, new[] { 3f, 1f, 3f }, Block.Side.Left).transform;
			Assert.True(s.Until(() => barrel.parent == Hero.transform));
			s.Run("key RIGHT", "wait 1.2");

			Assert.Equal(-1f, barrel.localScale.x);
		}

		[Fact]
		public void MossSlowsTheHeroUntilItLeaves()
		{
			using Session s = new Session();
			s.Play();
			Spawner.ForceSpawn(Obstacle.Type.Moss, new[] { 0.4f }, Block.Side.Left);
			Assert.True(s.Until(() => Hero.velModifier < 1));
			// A moss value of 0.4 gives a speed modifier of 0.6, checked to 3 decimal places.
			Assert.Equal(0.6f, Hero.velModifier, 3);
			Assert.Contains("Sound: Moss", s.Output);

			// The modifier returns to exactly 1 once the moss is passed.
			Assert.True(s.Until(() => Hero.velModifier == 1));
		}

		[Fact]
		public void PassingATotemOnTheOtherSideCountsANearMiss()
		{
			using Session s = new Session();
			s.Play();
			Spawner.ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Right);
			Assert.True(s.Until(() => MissionsController.NearMissObstacle == 1));

			// The cumulative counter grows along with the per-run one.
			Assert.Equal(1, MissionsController.NearMissObstacleCumulative);
			Assert.False(Character.IsDead);
		}

		[Fact]
		public void TheRisingWaterKills()
		{
			using Session s = new Session();
			s.Play();
			Transform water = Example.Host.Find("Water").transform;
			Assert.True(s.Until(() => water.GetComponent<Water>().enabled));
			float y = water.position.y;
			s.Run("wait 2");
			// In 2 seconds the water must climb more than 6 units.
			Assert.True(water.position.y > y + 6);

			// Moving the water 5.3 units under the hero must kill within half a second.
			water.position = Hero.transform.position + new Vector3(0, -5.3f, 0);
			Assert.True(s.Until(() => Character.IsDead, 0.5f));
			Assert.Equal(Character.Death.Water, Character.DeathCause);
			Assert.True(s.Until(() => HUDController.Instance.gameOverScreen.activeSelf, 10));
			s.Run("wait 1");
			// After a further second, Show Game Over must have been logged exactly once for the
			// water death.
			Assert.Single(Regex.Matches(s.Output, "Show Game Over"));
		}
	}
}
