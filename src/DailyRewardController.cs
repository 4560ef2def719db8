/*
 * Runs a daily reward streak kept in PlayerPrefs as a day counter and the next claim time stored
 * as a string. On Start it resets the streak if a whole day was missed, and it opens the reward
 * panel once the cooldown has passed. Collecting pays the current DayReward, spawns coin visuals,
 * advances the day and moves the next claim 24 hours later.
 */
using System;
using UnityEngine;

public class DailyRewardController : MonoBehaviour {

	private const string DAILY_REWARD_DAY = "dailyRewardDay";
	private const string DAILY_REWARD_NEXT_TIME = "dailyRewardNextTime";

	public GameObject dailyRewardObject;
	public GameObject coinDailyReward;
	public Transform coinDailyRewardPanel;

	private static int rewardCooldown;
	private static DateTime rewardCooldownTime;
	private static DailyRewardController instance;
	private DayReward currentDayReward;

	public static int DailyRewardDay {
		get {
			return PlayerPrefs.GetInt(DAILY_REWARD_DAY, 0);
		} set {
			PlayerPrefs.SetInt(DAILY_REWARD_DAY, value);
			PlayerPrefs.Save();
		}
	}

	public static string DailyRewardNextTime {
		get {
			if(!PlayerPrefs.HasKey(DAILY_REWARD_NEXT_TIME)) {
				return string.Empty;
			}//if
			return PlayerPrefs.GetString(DAILY_REWARD_NEXT_TIME);
		} set {
			PlayerPrefs.SetString(DAILY_REWARD_NEXT_TIME, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Loaded once and cached; with no stored time it becomes now, so on a first launch the reward
	/// is ready at once.
	/// </summary>
	public static DateTime RewardCooldownTime {
		get {
			if(rewardCooldownTime.Equals(default(DateTime))) {
				if(!string.IsNullOrEmpty(DailyRewardNextTime)) {
					rewardCooldownTime = DateTime.Parse(DailyRewardNextTime);
				} else {
					rewardCooldownTime = DateTime.UtcNow;
				}//else
			}//if
			return rewardCooldownTime;
		}
	}

	public static int RewardCooldownLeft {
		get {
			// Seconds until the next claim, truncated to int; the value is negative once the claim
			// time has passed.
			return (int)RewardCooldownTime.Subtract(DateTime.UtcNow).TotalSeconds;
		}
	}

	public static bool IsReady {
		get {
			return RewardCooldownLeft <= 0;
		}
	}

	public static bool IsActive {
		get {
			return Instance.dailyRewardObject.activeInHierarchy;
		}
	}

	public static DailyRewardController Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<DailyRewardController>();
			}//if	
			return instance;
		}
	}

	public static void SetRewardCooldownTime(DateTime dateTime) {
		rewardCooldownTime = dateTime;
		DailyRewardNextTime = dateTime.ToString();
	}

	void Start() {
		CheckReward();
	}

	public static void CheckReward() {
		// Hours left until the next claim; -24 or less means a whole day was missed, which resets
		// the streak to day 0.
		float hoursLeft = RewardCooldownLeft/3600f;
		// Example: a claim due 30 hours ago gives -30, so the day resets and the cooldown becomes
		// now, which makes the reward ready.
		if(hoursLeft <= -24f) {
			DailyRewardDay = 0;
			SetRewardCooldownTime(DateTime.UtcNow);
		}//if
		if(IsReady)
			Instance.ShowReward();
		Debug.Log("Is Daily Reward Ready? " + IsReady);
	}

	void ShowReward() {
		dailyRewardObject.SetActive(true);
		currentDayReward = null;
		// Each DayReward checks itself off up to the current day, and the first one in hierarchy
		// order that stays unchecked is the reward to collect; with DailyRewardDay 3, entries for
		// days 0 to 3 are checked and day 4 is current.
		foreach(DayReward dayReward in dailyRewardObject.GetComponentsInChildren<DayReward>()) {
			bool nextReward = dayReward.Build(DailyRewardDay);
			if(currentDayReward == null && !nextReward) {
				currentDayReward = dayReward;
			}//if
		}//foreach
		Debug.Log("Current day reward: " + currentDayReward.day);
	}

	public void CollectReward() {
		currentDayReward.Collect();

		if(currentDayReward.reward == DayReward.Reward.Coins) {
			// These 20 coins are only visuals; Collect has already paid the amount.
			int coinCount = 20;
			for(byte i = 0; i < coinCount; i++) {
				Vector2 randomScreen = new Vector2(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
				Vector3 pos = UICamera.mainCamera.ViewportToWorldPoint(randomScreen);
				pos.z = 0;
				Instantiate(coinDailyReward, pos, Quaternion.identity, coinDailyRewardPanel);
			}//for
		}//if

		DailyRewardDay++;
		// Adds 24 hours to the stored time, not to now, so the claim hour stays the same: on a
		// 10:00 schedule, a claim at 15:00 makes the next one due at 10:00 the next day.
		SetRewardCooldownTime(RewardCooldownTime.AddHours(24));
		dailyRewardObject.SetActive(false);
	}
}
