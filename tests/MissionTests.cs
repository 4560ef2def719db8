/*
 * Tests the mission system by driving a scripted game session with text commands. They cover the
 * three mission slots, the popup that announces completed missions one by one, the skull-driven
 * level bar and its reward, the saved pool of remaining missions, and the counters that mission
 * progress reads. Most tests start from Slots, which pins the three slots to known missions so the
 * results never depend on a random draw. Progress is checked through polling with Until, text
 * dumps from Show and the static state of MissionsController.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MissionTests
	{
		/// <summary>
		/// Slot IDs are positions in the missions array, so this finds the first mission of the
		/// given type; FindIndex yields -1 if there is none.
		/// </summary>
		static int Index(MissionsController.Type type)
		{
			return System.Array.FindIndex(MissionsController.Instance.missions, m => m.type == type);
		}

		/// <summary>Slots: a dash, a dash bought at the start and a magnet bought at the start.</summary>
		static Session Slots()
		{
			Session s = new Session();
			// The short wait lets startup run first, so the slot assignments below are made after
			// anything startup does.
			s.Run("wait 0.1");
			MissionsController.FirstMissionID = Index(MissionsController.Type.UseSuperDash);
			MissionsController.SecondMissionID = Index(MissionsController.Type.BuyUseSuperDash);
			MissionsController.ThirdMissionID = Index(MissionsController.Type.BuyUseMagnet);
			return s;
		}

		[Fact]
		public void CompletedMissionsAreAnnouncedOneAtATime()
		{
			using Session s = Slots();
			// Tutorial is off and one full-energy and one magnet consumable are granted; selecting
			// both before the run satisfies the two buy-at-start slots.
			s.Run("prefs RUN_TUTORIAL=0 fullenergy=1 magnet=1", "load Game", "wait 2", "click FullEnergy ConsumableSelect.Select", "click Magnet ConsumableSelect.Select");
			MissionCompletedPopup popup = Object.FindObjectOfType<MissionCompletedPopup>();
			// A non-empty description means the first announcement is up; 12 is the time limit
			// given to Until.
			Assert.True(s.Until(() => popup.description.text != "", 12));
			Assert.Contains("Description: \"Start a run with full energy\"", s.Show("MissionCompleted"));
			Assert.Contains("Skull2: sprite skull fill 1 (hidden)", s.Show("MissionCompleted"));
			// Both buy missions are already done while the first popup shows, but the dash is not,
			// so the later announcements must wait in a queue.
			Assert.True(MissionsController.SecondMissionCompleted && MissionsController.ThirdMissionCompleted);
			s.Run("key UP");
			Assert.True(MissionsController.FirstMissionCompleted);

			// Each later announcement appears only after the previous one, in completion order:
			// full energy, magnet, then the dash.
			Assert.True(s.Until(() => popup.description.text == "Start a run with a magnet", 5));
			Assert.True(s.Until(() => popup.description.text == "Dash once", 5));
			// Three entries show no completion was dropped or counted twice.
			Assert.Equal(3, MissionCompletedPopup.missionsCompleted.Count);
		}

		[Fact]
		public void AfterTheRunTheSkullsFillTheLevelBarBeforeTheGameOverScreen()
		{
			using Session s = Slots();
			s.Run("prefs RUN_TUTORIAL=0 fullenergy=1 magnet=1 FUNDS=0", "load Game", "wait 2", "click FullEnergy ConsumableSelect.Select", "click Magnet ConsumableSelect.Select");
			// The enabled Water component is the sign that the run has started.
			Assert.True(s.Until(() => Object.FindObjectOfType<Water>().enabled, 12));
			s.Run("key UP");
			Assert.True(s.Until(() => !Character.IsDashing, 5));
			// With revive off, the forced obstacle ends the run at once.
			Character.canRevive = false;
			Object.FindObjectOfType<SpawnHandler>().ForceSpawn(Obstacle.Type.Obstacle, null, Block.Side.Left);
			HUDController hud = HUDController.Instance;
			// The missions screen must come first, while the game-over screen stays hidden.
			Assert.True(s.Until(() => hud.missionsScreen.activeSelf));
			Assert.False(hud.gameOverScreen.activeSelf);

			GameObject levelUp = hud.missionsScreen.GetComponent<CompleteMissionsHandler>().levelUpScreen;
			Assert.True(s.Until(() => levelUp.activeSelf, 10));
			// Three completed slots give three skulls, enough to reach level 2 with a 200 reward.
			Assert.Equal(3, MissionsController.PlayerSkulls);
			Assert.Contains("Level: \"lvl2: Sailor\"", s.Show("Missions/LevelUp"));
			Assert.Contains("Reward: \"200\"", s.Show("Missions/LevelUp"));
			s.Run("wait 1");
			Assert.False(hud.gameOverScreen.activeSelf);
			// The reward is paid only when the level-up screen is closed, and only then is game
			// over allowed to show.
			s.Run("click LevelUp MissionsLevelUp.Hide");
			Assert.Equal(200, Wallet.TotalFunds);

			Assert.True(s.Until(() => hud.gameOverScreen.activeSelf, 10));
			// After the run the completed flags are cleared and every slot holds a valid ID again,
			// so the slots were drawn again.
			Assert.False(MissionsController.AnyMissionCompleted);
			Assert.All(new[] { MissionsController.FirstMissionID, MissionsController.SecondMissionID, MissionsController.ThirdMissionID }, id => Assert.True(id >= 0));
			Assert.Contains("Level: \"lvl2: Sailor\"", s.Show("Missions/Level"));
		}

		[Fact]
		public void TheMenuMissionsScreenDrawsAgainWhenThePoolIsEmpty()
		{
			using Session s = Slots();
			// These counter changes satisfy all three slots while in the menu, with no run played.
			MissionsController.UseSuperDash = 1;
			MissionsController.BuyUseSuperDash++;
			MissionsController.BuyUseMagnet++;
			s.Run("load Menu", "wait 0.1");
			// With the pool emptied, the draw that follows the level-up has to refill the pool
			// before it can take missions from it.
			PlayerPrefs.SetString("REMAINING_MISSIONS", "");
			bool completed = false;
			CompleteMissionsHandler.OnCompleted += () => completed = true;
			s.Run("activate Missions");
			Assert.True(s.Until(() => Object.FindObjectOfType<MissionsLevelUp>() != null, 10));
			s.Run("click LevelUp MissionsLevelUp.Hide");
			Assert.True(s.Until(() => completed, 10));

			// After the refill and the new draw, the saved pool holds 23 comma-separated IDs.
			Assert.Equal(23, PlayerPrefs.GetString("REMAINING_MISSIONS").Split(',').Length);
			Assert.DoesNotContain("Description: \"\"", s.Show("Missions"));
		}

		[Fact]
		public void TheSlotsTheirProgressAndThePoolSurviveANewStart()
		{
			using Session s = Slots();
			// Progress counts from the moment the slot is set: the counter is 40 then, so raising
			// it to 55 gives progress 55 - 40 = 15.
			MissionsController.CollectCoinsCumulative = 40;
			MissionsController.FirstMissionID = Index(MissionsController.Type.CollectCoinsCumulative);
			MissionsController.CollectCoinsCumulative = 55;
			string pool = PlayerPrefs.GetString("REMAINING_MISSIONS");
			// After a restart the slots, the 15 progress and the pool string must all come back
			// unchanged, so startup must not draw again.
			s.Restart();
			s.Run("wait 0.1");

			Assert.Equal(Index(MissionsController.Type.CollectCoinsCumulative), MissionsController.FirstMissionID);
			Assert.Equal(Index(MissionsController.Type.BuyUseSuperDash), MissionsController.SecondMissionID);
			Assert.Equal(15, MissionsController.GetMissionByID(MissionsController.FirstMissionID).Property);
			Assert.Equal(pool, PlayerPrefs.GetString("REMAINING_MISSIONS"));
		}

		[Fact]
		public void LevelsCountSkullsOverTheTableAndWrapPastTheLast()
		{
			using Session s = new Session();
			s.Run("wait 0.1");
			// Each level needs its own number of skulls, and PlayerSkulls is a running total over
			// the table that starts again at level 0 after the last level. With a table of 3 and
			// 5, for example, 7 skulls give level 1, 8 give level 0 with a level-up, and 11 give
			// level 1 with a level-up.
			int[] skulls = MissionsController.AllPlayerLevel.Select(l => l.skulls).ToArray();
			(int skulls, int level, bool up)[] cases =
			{
				(0, 0, true), (skulls[0] - 1, 0, false), (skulls[0], 1, true), (skulls[0] + 1, 1, false),
				(skulls.Sum() - 1, skulls.Length - 1, false), (skulls.Sum(), 0, true), (skulls.Sum() + skulls[0], 1, true),
			};
			foreach ((int count, int level, bool up) in cases)
			{
				// PlayerLevelUp is true exactly on a level boundary, and 0 skulls counts as one.
				MissionsController.PlayerSkulls = count;
				Assert.Equal(level, MissionsController.PlayerLevel);
				Assert.Equal(up, MissionsController.PlayerLevelUp);
			}
		}

		[Fact]
		public void ANewMissionCountsFromWhenItIsDrawnAndPerRunCountersReset()
		{
			using Session s = Slots();
			// Both counters are set before their missions are drawn, to show how drawing treats
			// them.
			MissionsController.KnockOffEnemiesCumulative = 7;
			MissionsController.KnockOffEnemies = 2;
			MissionsController.SecondMissionID = Index(MissionsController.Type.KnockOffEnemiesCumulative);
			MissionsController.ThirdMissionID = Index(MissionsController.Type.KnockOffEnemies);

			Assert.Equal(7, MissionsController.KnockOffEnemiesCumulative);
			// The cumulative total stays at 7, but the new mission's progress starts at 0 and is
			// measured from that total.
			Assert.Equal(0, MissionsController.GetMissionByID(MissionsController.SecondMissionID).Property);
			// Drawing a per-run mission resets its counter to 0.
			Assert.Equal(0, MissionsController.KnockOffEnemies);
			MissionsController.KnockOffEnemiesCumulative += 3;
			// The total rises from 7 to 10, so progress is 10 - 7 = 3.
			Assert.Equal(3, MissionsController.GetMissionByID(MissionsController.SecondMissionID).Property);
			// Setting the same ID again takes a new baseline of 10, so progress drops back to 0.
			MissionsController.SecondMissionID = Index(MissionsController.Type.KnockOffEnemiesCumulative);
			Assert.Equal(0, MissionsController.GetMissionByID(MissionsController.SecondMissionID).Property);

			MissionsController.CollectSuperCoinsCumulative = 4;
			MissionsController.ThirdMissionID = Index(MissionsController.Type.CollectSuperCoinsCumulative);
			// Resetting the per-run super-coin counter does not move the cumulative baseline of 4,
			// so raising the total to 6 gives progress 2.
			MissionsController.CollectSuperCoins = 0;
			MissionsController.CollectSuperCoinsCumulative += 2;
			Assert.Equal(2, MissionsController.GetMissionByID(MissionsController.ThirdMissionID).Property);
		}

		[Fact]
		public void HasMissionLooksInTheThreeSlots()
		{
			using Session s = Slots();
			Assert.True(MissionsController.HasMission(MissionsController.Type.BuyUseMagnet));
			Assert.False(MissionsController.HasMission(MissionsController.Type.NearMissBarrel));
			// -1 marks an empty slot, so the magnet mission is no longer found.
			MissionsController.ThirdMissionID = -1;
			Assert.False(MissionsController.HasMission(MissionsController.Type.BuyUseMagnet));
		}
	}
}
