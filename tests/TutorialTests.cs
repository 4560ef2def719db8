/*
 * Plays through the tutorial. Each of the first four steps shows its text on one side and freezes
 * time until the matching swipe key. Alternating swipes then lead to the dash step, and the dash
 * ends the tutorial and saves it as done.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TutorialTests
	{
		[Fact]
		public void TheSixStepsStopTimeUntilTheirSwipeThenTheRunStarts()
		{
			using Session s = new Session();
			s.Run("load Game");
			CharacterTutorial tutorial = CharacterTutorial.Instance;
			string[] keys = { "RIGHT", "LEFT", "DOWN", "RIGHT" };
			for (int step = 0; step < 4; step++)
			{
				// Steps 1 and 4 use the right-hand label, and steps 2 and 3 the left.
				UILabel text = step == 0 || step == 3 ? tutorial.rightText : tutorial.leftText;
				string expected = Localization.Get("TUTORIAL_" + (step + 1));
				Assert.True(s.Until(() => text.enabled && text.text == expected, 20), expected);
				// The half-second wait shows that time stays frozen while the step waits for its
				// swipe.
				s.Run("wait 0.5");
				Assert.Equal(0f, Time.timeScale);
				s.Run("key " + keys[step]);
				Assert.Equal(1f, Time.timeScale);
			}
			// Two of the four steps knock off an enemy.
			Assert.Equal(2, MissionsController.KnockOffEnemies);

			string dash = Localization.Get("TUTORIAL_6");
			// Swipe two left, then two right, for at most 40 tries until the dash text shows; by
			// then energy must be full.
			for (int i = 0; i < 40 && tutorial.rightText.text != dash; i++)
				s.Run(i % 4 < 2 ? "key LEFT" : "key RIGHT", "wait 0.5");
			Assert.Equal(Character.MaxEnergy, Character.Energy);
			Assert.Equal(dash, tutorial.rightText.text);
			s.Run("key UP");
			Assert.True(Character.IsDashing);

			Assert.True(s.Until(() => !CharacterTutorial.IsRunning, 10));
			Assert.False(CharacterTutorial.ShouldRun);
			// RUN_TUTORIAL is saved as 0; its default of 1 would mean the tutorial runs again.
			Assert.Equal(0, PlayerPrefs.GetInt("RUN_TUTORIAL", 1));
			s.Run("wait 0.5");
			Assert.True(HUDController.Instance.missions.activeSelf);
		}
	}
}
