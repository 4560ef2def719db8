using UnityEngine;

/// <summary>
/// The menu's screens open one at a time over the main menu. A scene that wants the menu to open
/// on a screen sets gotoScreen before it loads the menu.
/// </summary>
public class MenuController : Singleton<MenuController>
{
	public enum Screens
	{
		None,
		Lottery
	}

	public static Screens gotoScreen = Screens.None;

	public GameObject mainMenu;
	public GameObject lotteryScreen;
	public GameObject[] screens;

	void Start ()
	{
		if (SoundController.MusicPlaying == Music.None)
			SoundController.PlayMusic (Music.Menu);
		else if (SoundController.MusicPlaying != Music.Menu)
			SoundController.MusicCrossFade (Music.Menu, 2.0f);

		if (gotoScreen == Screens.Lottery)
		{
			mainMenu.SetActive (false);
			lotteryScreen.SetActive (true);
		}

		// Used once: the next time the menu loads it opens on the main menu.
		gotoScreen = Screens.None;
	}

	public void BackToMainMenu ()
	{
		foreach (GameObject screen in screens)
			screen.SetActive (false);

		mainMenu.SetActive (true);
	}
}
