/*
 * Checks the level data: GameBalance.LoadFromText turns the flat balance XML into blocks, tiers
 * and rest tiers, and Balance picks blocks from it by the hero's points and chance. The tests load
 * CoinsOnly into the running Balance, then climb, move the hero or call ReachedEndOfBlock directly
 * and read the picks from the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		static Character Hero { get { return Character.Instance; } }

		/// <summary>
		/// A block row without an id joins the block above it and a tier row without points joins
		/// the tier above, so this text yields block 0 (distances 3 and 1) and block 1, tier 0 to
		/// 100 (block 1 at chance 0, block 0 at chance 1) and tier 100 to 1000 (block 1); the rest
		/// tier adds block 1 after every 3 blocks.
		/// </summary>
		const string CoinsOnly = @"<balance>
  <obstacles><obstacle><id>0</id><item>Coin</item><valores>1</valores></obstacle></obstacles>
  <blocks>
    <block><id>0</id><obstacleID>0</obstacleID><distance>3</distance><side>Right</side></block>
    <block><obstacleID>0</obstacleID><distance>1</distance><side>Right</side></block>
    <block><id>1</id><obstacleID>0</obstacleID><distance>2</distance><side>Left</side></block>
  </blocks>
  <tiers>
    <tier><minPoints>0</minPoints><maxPoints>100</maxPoints><blockID>1</blockID><chance>0</chance></tier>
    <tier><blockID>0</blockID><chance>1</chance></tier>
    <tier><minPoints>100</minPoints><maxPoints>1000</maxPoints><blockID>1</blockID><chance>1</chance></tier>
  </tiers>
  <resttiers>
    <tier><minPoints>0</minPoints><maxPoints>1000</maxPoints><betweenBlocks>3</betweenBlocks><blockID>1</blockID><chance>1</chance></tier>
  </resttiers>
</balance>";

		[Fact]
		public void BlocksFollowOneAnotherAsTheHeroClimbs()
		{
			using Session s = new Session();
			s.Run("prefs RUN_TUTORIAL=0", "load Game");
			Nuvem leftward = Object.FindObjectOfType<Nuvem>();
			// Both speeds set to -2 keep this cloud drifting one way, and it must still sit near
			// the view after 40 seconds.
			leftward.minVel = leftward.maxVel = -2;
			s.Run("wait 0.1");
			Balance.Instance.gameBalance = GameBalance.LoadFromText(CoinsOnly);
			Transform[] clouds = Object.FindObjectsOfType<Nuvem>().Where(n => n != leftward).Select(n => n.transform).ToArray();
			// The other clouds' start x values are kept so the check below can show at least one
			// has drifted left.
			float[] cloudX = clouds.Select(c => c.localPosition.x).ToArray();
			Transform firstTotem = Object.FindObjectOfType<SpawnHandler>().totens[0];
			int ends = 0;
			Character.OnReachEndOfBlock += () => ends++;

			// 40 seconds of climbing must pass more than 10 block ends with no death, and the
			// first totem must have been moved up past y 20.
			s.Run("wait 40");

			Assert.False(Character.IsDead);
			Assert.True(ends > 10, "ends reached: " + ends);
			Assert.True(Character.Coins > 10);
			Assert.Contains("Block sorted: 1", s.Output);
			Assert.True(firstTotem.localPosition.y > 20);
			Assert.Contains(Object.FindObjectOfType<SpawnHandler>().totens, t => t.position.y > Camera.main.transform.position.y);
			float bottom = Camera.main.ViewportToWorldPoint(Vector3.zero).y;
			// Nothing with a sprite may linger more than a unit below the bottom of the view.
			Assert.DoesNotContain(Object.FindObjectsOfType<CheckBounds>(), b => b.spriteRenderer != null && b.spriteRenderer.bounds.max.y < bottom - 1);
			Assert.Contains(Enumerable.Range(0, clouds.Length), i => clouds[i].localPosition.x < cloudX[i]);
			Assert.InRange(Camera.main.WorldToViewportPoint(leftward.transform.position).x, -0.5f, 1.5f);
		}

		[Fact]
		public void BalanceGroupsItsFlatRows()
		{
			GameBalance balance = GameBalance.LoadFromText(CoinsOnly);

			Assert.Equal(new[] { 0, 1 }, balance.blocks.Select(b => b.id));
			Assert.Equal(new[] { 3f, 1f }, balance.blocks[0].obstacles.Select(o => o.distance));
			Assert.Equal(Block.Side.Right, balance.blocks[0].obstacles[1].side);
			Assert.Equal(new[] { 0, 100 }, balance.tiers.Select(t => t.minPoints));
			Assert.Equal(new[] { 1, 0 }, balance.tiers[0].blocks.Select(b => b.blockID));
			Assert.Equal(new[] { 1f }, balance.obstacles[0].values);
			Assert.Equal(3, balance.restTiers[0].betweenBlocks);

			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
			// Under pt-BR, where the comma is the decimal mark, "1.5|2" must still read as 1.5 and
			// 2.
			try { Assert.Equal(new[] { 1.5f, 2f }, GameBalance.LoadFromText(CoinsOnly.Replace("<valores>1<", "<valores>1.5|2<")).obstacles[0].values); }
			finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

			// 300 one-obstacle blocks put ahead of the two existing ones make 302 blocks, each of
			// the 300 keeping its single obstacle.
			string manyBlocks = string.Concat(Enumerable.Range(0, 300).Select(i => "<block><id>" + i + "</id><obstacleID>0</obstacleID><distance>1</distance><side>Left</side></block>"));
			balance = GameBalance.LoadFromText(CoinsOnly.Replace("<blocks>", "<blocks>" + manyBlocks));
			Assert.Equal(302, balance.blocks.Count);
			Assert.All(balance.blocks.Take(300), b => Assert.Single(b.obstacles));
		}

		[Fact]
		public void BlocksArePickedFromTheTierOfThePointsByChance()
		{
			using Session s = new Session();
			s.Play();
			Balance.Instance.gameBalance = GameBalance.LoadFromText(CoinsOnly);
			// Below 100 points the first tier applies, and block 1's chance of 0 means block 0
			// comes up on all 20 picks.
			Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(0, Balance.SortBlock().id));

			Hero.transform.position = new Vector3(0, 150, 0);
			s.Host.Frames(1);
			Assert.Equal(1, Balance.SortBlock().id);
			Assert.Equal(3, Balance.RestBlockIdleCount);

			Hero.transform.position = new Vector3(0, 2000, 0);
			s.Host.Frames(1);
			// 2000 points is past every tier, so neither pick returns a block and the rest count
			// drops to 0.
			Assert.Null(Balance.SortBlock());
			Assert.Null(Balance.SortRestBlock());
			Assert.Equal(0, Balance.RestBlockIdleCount);
		}

		[Fact]
		public void ARestBlockComesAfterEveryRestBlockIdleCountBlocks()
		{
			using Session s = new Session();
			s.Play();
			Balance.Instance.gameBalance = GameBalance.LoadFromText(CoinsOnly);
			int before = s.Output.Length;
			// Eight block ends with a rest block after every 3 give two rest picks, the only picks
			// of block 1 at these points.
			for (int i = 0; i < 8; i++) Hero.ReachedEndOfBlock();

			string log = s.Output.Substring(before);
			Assert.Equal(2, log.Split("Block sorted: 1").Length - 1);
		}

		[Fact]
		public void SpeedGrowsByTheTierOfThePoints()
		{
			using Session s = new Session();
			s.Play();
			// The starting tier gives 1/200 speed per distance.
			Assert.Equal(1f / 200, GameVariables.VelPerDistance, 5);

			// A hero at y 197.5 reads as 200 points, which moves the speed step to 1.5/400.
			Hero.transform.position = new Vector3(0, 197.5f, 0);
			s.Host.Frames(1);
			Assert.Equal(200f, Character.Points);
			Assert.Equal(1.5f / 400, GameVariables.VelPerDistance, 5);
		}
	}
}
