/*
 * Checks startup: the logo scene at build index 0 switches to the menu at index 1 only after its
 * timeToChange. It also checks that VersionControl clears saved prefs only when its version key is
 * missing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void LogoLoadsTheMenuOnceItsTimeIsOver()
		{
			using Session s = new Session();
			float timeToChange = Object.FindObjectOfType<LogoScreen>().timeToChange;

			// Waiting 0.1 s less than the limit keeps the logo scene, and 0.2 s more moves past
			// it.
			s.Host.Wait(timeToChange - 0.1f);
			Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
			s.Host.Wait(0.2f);

			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.Contains("Mission sorted", s.Output);
			Assert.Contains("Loading...", s.Output);
			Assert.NotNull(SaveManager.Instance);
		}

		[Fact]
		public void VersionControlClearsThePrefsOnlyForANewVersion()
		{
			using Session s = new Session();
			s.Run("prefs FUNDS=50");
			s.Restart();
			Assert.Equal(50, PlayerPrefs.GetInt("FUNDS"));

			string version = Object.FindObjectOfType<VersionControl>().version;
			// Deleting every pref also deletes the stored version key, so the restart treats the
			// version as new, clears FUNDS and stores the key again.
			PlayerPrefs.DeleteAll();
			s.Run("prefs FUNDS=50");
			s.Restart();

			Assert.Equal(0, PlayerPrefs.GetInt("FUNDS"));
			Assert.True(PlayerPrefs.HasKey(version));
		}
	}
}
