// Stand-in for the Google Play Games plug-in: the local player signs in, reported scores and
// achievement progress are kept for the session, loading returns them, and the leaderboard and
// achievements screens print what they hold. The other types that the game's interface files
// name only exist.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public interface TokenClient { }

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly LocalUser user = new LocalUser();
		internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			// The configuration is ignored and any existing instance is replaced, whereas the
			// plug-in builds its client from that configuration.
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static void EndSession()
		{
			instance = null;
			Social.Active = null;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				scores.TryGetValue(board, out long best);
				scores[board] = Math.Max(best, score);
			}
			callback?.Invoke(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				achievements.TryGetValue(achievementID, out double old);
				achievements[achievementID] = Math.Max(old, progress);
			}
			callback?.Invoke(user.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			if (user.authenticated)
				foreach (KeyValuePair<string, double> entry in achievements) list.Add(new Achievement(entry.Key, entry.Value));
			callback?.Invoke(list.ToArray());
		}

		public ILeaderboard CreateLeaderboard() { return new Leaderboard(this); }

		/// <summary>
		/// Prints to the console where the plug-in opens its achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Console.WriteLine("Achievements:" + (achievements.Count == 0 ? " none" : ""));
			foreach (KeyValuePair<string, double> entry in achievements)
				Console.WriteLine("  " + entry.Key + " " + entry.Value + "%" + (entry.Value >= 100 ? " completed" : ""));
		}

		/// <summary>
		/// Prints to the console where the plug-in opens its leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards:" + (scores.Count == 0 ? " no scores" : ""));
			foreach (KeyValuePair<string, long> entry in scores)
				Console.WriteLine("  " + entry.Key + ": " + user.userName + " " + entry.Value);
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return "Player"; } }

			/// <summary>
			/// Sign-in always succeeds at once under the fixed name Player, unlike the plug-in,
			/// where it can fail or be cancelled.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback?.Invoke(true);
			}
		}

		class Achievement : IAchievement
		{
			public Achievement(string id, double percent)
			{
				this.id = id;
				percentCompleted = percent;
			}

			public string id { get; }
			public double percentCompleted { get; }
			public bool completed { get { return percentCompleted >= 100; } }
		}

		class Score : IScore
		{
			public long value { get; set; }
			public string formattedValue { get { return value.ToString(); } }
		}

		class Leaderboard : ILeaderboard
		{
			readonly PlayGamesPlatform platform;

			public Leaderboard(PlayGamesPlatform platform) { this.platform = platform; }

			public string id { get; set; }
			public IScore localUserScore { get; private set; }

			public void LoadScores(Action<bool> callback)
			{
				bool found = platform.user.authenticated && id != null && platform.scores.ContainsKey(id);
				if (found) localUserScore = new Score { value = platform.scores[id] };
				callback?.Invoke(found);
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public enum CommonStatusCodes { Success = 0 }

	public enum ResponseStatus { Success = 1 }

	public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
}

namespace GooglePlayGames.Native
{
	internal static class NativeNamespace { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
