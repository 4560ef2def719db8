using UnityEngine;

public class SocialExampleUI : MonoBehaviour {

    /// <summary>
    /// Unlock achivement
    /// </summary>
    public void UnlockAchievement()
    {
        // Uses the fixed achievement id "test" with the value 100.
        SocialManager.Instance.UnlockAchievement("test", 100);
    }

    /// <summary>
    /// Show leaderboard UI
    /// </summary>
    public void ShowLeaderBoard()
    {
        SocialManager.Instance.ShowLeaderboards();
    }

    /// <summary>
    /// Show achievements UI
    /// </summary>
    public void ShowAchievements()
    {
        SocialManager.Instance.ShowAchievements();
    }
}
