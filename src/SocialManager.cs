/*
 * Sets up Google Play Games as Unity's Social platform, signs the user in, and wraps leaderboard
 * and achievement calls. After a successful sign-in, LoadInfo loads achievements after a short
 * delay, reconciles the leaderboard score with Global.HighScore, and reports achievements whose
 * "AchievementUnlocked-<name>" flag is set in SaveManager. achievementsIds maps local names to
 * platform IDs and is filled in Awake, before Start signs in. Showing leaderboards or achievements
 * signs in first when needed and opens the UI from the callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class SocialManager : MonoBehaviour {
	
	public static SocialManager Instance;
	
	/// <summary>
	/// Serialized, so a value set in the Inspector replaces this default.
	/// </summary>
	[SerializeField] private string leaderboardId = "ANDROID_LEADERBOARD_ID";

	private List<IAchievement> loadedAchievements;
	
	private Dictionary<string, string> achievementsIds;

	void Awake() {
		loadedAchievements = new List<IAchievement>();
		LoadAchievementsIds();
	}
	
	/// <summary>
	/// Sign-in starts even on a duplicate, since its Destroy is deferred to the end of the frame.
	/// </summary>
	void Start() {
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(Instance != this)
		{
			Destroy (gameObject);
		}

		StartGooglePlayGames();
	}


	
	/// <summary>
	/// Dictionary.Add throws on a repeated name, so each name must be unique.
	/// </summary>
	private void LoadAchievementsIds() {
		achievementsIds = new Dictionary<string, string>();

		achievementsIds.Add("test", 	"ACHIEVEMENT_ID_TEST");
		achievementsIds.Add("test2", 	"ACHIEVEMENT_ID_TEST2");
		achievementsIds.Add("test3", 	"ACHIEVEMENT_ID_TEST3");
		achievementsIds.Add("test4", 	"ACHIEVEMENT_ID_TEST4");
		achievementsIds.Add("test5", 	"ACHIEVEMENT_ID_TEST5");
	}
	
	public void ShowLeaderboards() {
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(ProcessAuthenticationLeaderboards);
		}
		else {
			Social.ShowLeaderboardUI();
		}
	}
	
	public void ShowAchievements(){
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(ProcessAuthenticationAchievements);
		}
		else {
			Social.ShowAchievementsUI();
		}
	}
	
	/// <summary>
	/// The outcome is only logged; a failed post is not retried.
	/// </summary>
	public void PostScore(int score) {
		Social.ReportScore(score, leaderboardId, (bool success) => {
			if(success) {
				Debug.Log("Score posted successfully!");
			}
			else {
				Debug.Log("Fail to post score!");
			}
		});
	}
	    
	private void LoadInfo()
	{
		Debug.Log ("Authenticated, checking achievements");
		StartCoroutine(LoadAchievementsAfterTime());
		LoadHighscore();
		CheckAchievements();
	}
	
	private void HandleAuthenticationFailure(string from)
	{
		Debug.LogError("Failed to authenticate " + from);
	}
	
	private void ProcessAuthenticationSignIn(bool success)
	{
		if (success)
		{
			Debug.Log("ProcessAuthenticationSignIn Success");
			LoadInfo();
		}
		else
		{
			HandleAuthenticationFailure("SignIn");
		}
	}
	
	private void ProcessAuthenticationLeaderboards(bool success)
	{
		if (success)
		{
			Debug.Log("Success Leaderboards");
			Social.ShowLeaderboardUI();
		}
		else
		{
			HandleAuthenticationFailure("Leaderboards");
		}
	}
	
	private void ProcessAuthenticationAchievements(bool success)
	{
		if (success)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			HandleAuthenticationFailure("Achievements");
		}
	}
	
	/// <summary>
	/// Keeps the larger of the two scores: a server score of 1200 with a local 900 sets
	/// Global.HighScore to 1200, while a server 800 with a local 900 posts 900.
	/// </summary>
	public void LoadHighscore()
	{
		ILeaderboard lb = Social.CreateLeaderboard();
		lb.id = leaderboardId;
		lb.LoadScores(result => {
			if (result)
			{
				Debug.Log("HIGHSCORE LEADERBOARD: " + lb.localUserScore.formattedValue);
				
				if(lb.localUserScore.value >= Global.HighScore) 
				{
					// Convert.ToInt32 throws OverflowException for a score above int.MaxValue.
					Global.HighScore = System.Convert.ToInt32(lb.localUserScore.value);
				}
				else 
				{
					PostScore((int)Global.HighScore);
				}

			}
			else {
				Debug.Log("No scores loaded");
			}
		});
	}

	IEnumerator LoadAchievementsAfterTime()
	{
		yield return new WaitForSeconds(0.5f);
		Social.LoadAchievements(ProcessLoadedAchievements);
	}
	
	/// <summary>
	/// Replaces the cached list with the latest result; an empty array leaves it empty.
	/// </summary>
	private void ProcessLoadedAchievements(IAchievement[] achievements) {
		loadedAchievements = new List<IAchievement>(achievements);

		if (achievements.Length == 0)
		{
			Debug.Log ("Error: no achievements found");
		}
		else {
			Debug.Log ("Got " + achievements.Length + " achievements");
		}
		
		UnlockAchievementRewards();
	}
	
	private void UnlockAchievementRewards() {
		loadedAchievements.FindAll(a => a.completed).ForEach(achievement => {
			foreach(KeyValuePair<string, string> entry in achievementsIds)
			{
				if(entry.Value == achievement.id) 
				{

				}
			}
		});
	}
	
	/// <summary>
	/// Does nothing while signed out, and an unknown name throws KeyNotFoundException. Progress 100
	/// reports the achievement as complete, and a successful report reloads achievements.
	/// </summary>
	public void UnlockAchievement(string achievementName, float progress = 100f) {
		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementsIds[achievementName], progress, (bool success) => {
				if(success) {
					Debug.Log("Achievement reported successfully.");
					Social.LoadAchievements(ProcessLoadedAchievements);
				}
			});
		}
	}
	
	/// <summary>
	/// Each name whose saved int "AchievementUnlocked-&lt;name&gt;" is above 0 is reported; for
	/// example, "AchievementUnlocked-test2" = 1 calls UnlockAchievement("test2"). Names without a
	/// case are skipped.
	/// </summary>
	public void CheckAchievements() {
		
		foreach(string key in achievementsIds.Keys) {
			
			switch(key) {
			case "test":
				if(SaveManager.Instance.GetInt("AchievementUnlocked-" + key, 0) > 0) 
				{
					UnlockAchievement(key);
				}
				break;
			case "test2":
				if(SaveManager.Instance.GetInt("AchievementUnlocked-" + key, 0) > 0) 
				{
					UnlockAchievement(key);
				}
				break;
			case "test3":
				if(SaveManager.Instance.GetInt("AchievementUnlocked-" + key, 0) > 0) 
				{
					UnlockAchievement(key);
				}
				break;
			case "test4":
				if(SaveManager.Instance.GetInt("AchievementUnlocked-" + key, 0) > 0) 
				{
					UnlockAchievement(key);
				}
				break;
			case "test5":
				if(SaveManager.Instance.GetInt("AchievementUnlocked-" + key, 0) > 0) 
				{
					UnlockAchievement(key);
				}
				break;
			default:
				break;
			}
		}
	}
	
	private void StartGooglePlayGames() {
		
		// Create client configuration
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
		
		// InitializeInstance must come before Activate, which makes PlayGamesPlatform the platform
		// behind Social; authentication follows, so its callback reaches LoadInfo.
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		
		// Enable debugging output (recommended)
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activate the Google Play Games platform
		GooglePlayGames.PlayGamesPlatform.Activate();
		
		Social.localUser.Authenticate(ProcessAuthenticationSignIn);
	}
}
