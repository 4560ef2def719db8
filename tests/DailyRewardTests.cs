/*
 * Each test sets the saved reward day and the time the next reward fell due, opens the Menu, and
 * checks how the daily streak advances, resets and pays out.
 */
using System;
using Xunit;

namespace Tests
{
	public class DailyRewardTests
	{
		static Session MenuOnDay(int day, double hoursSinceDue)
		{
			Session s = new Session();
			DailyRewardController.DailyRewardDay = day;
			// The due time is set hoursSinceDue hours in the past; a negative value such as -1
			// puts it an hour ahead, so the reward is not ready yet.
			DailyRewardController.SetRewardCooldownTime(DateTime.UtcNow.AddHours(-hoursSinceDue));
			s.Run("load Menu", "wait 0.1");
			return s;
		}

		[Fact]
		public void TheRewardIsReadyOnlyOnceItsTimeHasCome()
		{
			using Session s = MenuOnDay(2, -1);
			Assert.False(DailyRewardController.IsReady);
			Assert.Contains("DailyReward inactive", s.Show("DailyReward"));

			DailyRewardController.SetRewardCooldownTime(DateTime.UtcNow.AddSeconds(-1));
			Assert.True(DailyRewardController.IsReady);
		}

		[Fact]
		public void AMissedDayStartsTheWeekAgain()
		{
			using Session s = MenuOnDay(3, 25);
			// Due 25 hours ago counts as a missed day, so the streak drops to day 0, shown as
			// reward 1; due 23 hours ago, below, keeps day 3, shown as reward 4.
			Assert.Equal(0, DailyRewardController.DailyRewardDay);
			Assert.Contains("Current day reward: 1", s.Output);
		}

		[Fact]
		public void ADayLateIsStillTheNextDay()
		{
			using Session s = MenuOnDay(3, 23);
			Assert.Equal(3, DailyRewardController.DailyRewardDay);
			Assert.Contains("Current day reward: 4", s.Output);
		}

		[Fact]
		public void TheLastDayGivesMasterPandaThenFromTheSecondWeekCoins()
		{
			using (Session s = MenuOnDay(6, 0.1))
			{
				// Day index 6 is the seventh reward, which unlocks MasterPanda and pays no coins.
				Assert.Contains("Current day reward: 7", s.Output);
				s.Run("activate CharacterSelection", "center CharacterSelection MasterPanda", "deactivate CharacterSelection");
				s.Run("click DailyRewardController DailyRewardController.CollectReward", "activate CharacterSelection");
				Assert.Contains("SelectButton active", s.Show("CharacterSelection/SelectButton"));
				Assert.True(CharacterSelection.UnlockCharacter(CharacterSelection.Characters.MasterPanda));
				Assert.Equal(0, Wallet.TotalFunds);
			}
			using (Session s = MenuOnDay(7, 0.1))
			{
				// Index 7 wraps back to reward 1, but the seventh slot now shows coins; at index
				// 13 that slot pays 500 and the day moves on to 14.
				Assert.Contains("Current day reward: 1", s.Output);
				Assert.Contains("Coins active", s.Show("DailyReward/Day7/Coins"));
			}
			using (Session s = MenuOnDay(13, 0.1))
			{
				s.Run("click DailyRewardController DailyRewardController.CollectReward");
				Assert.Equal(500, Wallet.TotalFunds);
				Assert.Equal(14, DailyRewardController.DailyRewardDay);
			}
		}
	}
}
