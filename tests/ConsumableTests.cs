/*
 * Each test plays a scripted session that sets stored preferences, loads the Game scene and picks
 * consumables on the select screen. It waits until Water is enabled, then reads static game state
 * and the HUD to check what the picks cost and switched on.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ConsumableTests
	{
		[Fact]
		public void ChosenConsumablesAreSpentWhenTheRunStarts()
		{
			using Session s = new Session();
			s.Run("prefs RUN_TUTORIAL=0 extralife=1 magnet=2 fullenergy=0", "load Game", "wait 2");
			HUDController hud = HUDController.Instance;
			Assert.Equal(hud.consumablesTween.to, hud.consumables.transform.localPosition);

			// Magnet is clicked twice here, and the check below finds only ExtraLife selected, so
			// a second click deselects an item; the single Magnet click further down selects it
			// again.
			s.Run("click ExtraLife ConsumableSelect.Select", "click Magnet ConsumableSelect.Select", "click Magnet ConsumableSelect.Select");
			Assert.Equal(new[] { ItemConsumable.Type.ExtraLife }, ConsumablesSelectController.UpgradesSelected);
			s.Run("click FullEnergy ConsumableSelect.Select");
			Assert.Contains("FullEnergy is disabled", s.Output);
			s.Run("click Magnet ConsumableSelect.Select");
			Assert.True(s.Until(() => Water().enabled, 12));

			// Each chosen item's count drops by one: extralife goes from 1 to 0 and magnet from 2
			// to 1, while fullenergy stays 0 and its icon is listed as hidden.
			Assert.Equal(0, Global.ExtraLife);
			Assert.Equal(1, Global.Magnet);
			Assert.Equal(0, Global.FullEnergy);
			Assert.True(Character.autoRevive);
			Assert.True(Character.Instance.transform.Find("sprite/Magnet").GetComponent<Collider2D>().enabled);
			Assert.Equal(0f, Character.Energy);
			Assert.Equal(1, MissionsController.BuyUseExtraLife);
			Assert.Equal(1, MissionsController.BuyUseMagnet);
			Assert.Equal(0, MissionsController.BuyUseSuperDash);
			string used = s.Show("ConsumablesUsed").Replace("\r", "");
			Assert.Contains("ExtraLife: sprite icon_ExtraLife fill 1\n", used);
			Assert.Contains("Magnet: sprite icon_Magnet fill 1\n", used);
			Assert.Contains("FullEnergy: sprite icon_FullEnergy fill 1 (hidden)", used);
		}

		[Fact]
		public void AFullEnergyStartsTheRunReadyToDash()
		{
			using Session s = new Session();
			s.Run("prefs RUN_TUTORIAL=0 fullenergy=1", "load Game", "wait 2", "click FullEnergy ConsumableSelect.Select");
			Assert.True(s.Until(() => Water().enabled, 12));

			Assert.Equal(Character.MaxEnergy, Character.Energy);
			Assert.Equal(1, MissionsController.BuyUseSuperDash);
			// With energy already at MaxEnergy, a single UP press is enough to start a dash.
			s.Run("key UP");
			Assert.True(Character.IsDashing);
		}

		static Water Water() { return Object.FindObjectOfType<Water>(); }
	}
}
