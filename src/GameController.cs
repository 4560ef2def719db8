/*
 * GameController runs one play session as a singleton and announces its phases through static
 * events that HUDController and others subscribe to. Start hooks StartGame to the missions panel
 * closing and PlayerDied to the character's death. StartGame spends the selected consumables and
 * raises OnGameStart. After a death it waits for the character's OnStopDrop, then opens either the
 * continue countdown or game over. A revive, by coins or by rewarded video, stops its coroutines
 * and plays the rewind effects. Pause sets timeScale to 0, and Resume counts down in real time
 * before restoring it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : Singleton<GameController>
{
    public static System.Action OnContinueStart;
    public static System.Action<float> OnContinueCountdown;
    public static System.Action OnContinueOver;

    public static System.Action OnPlayerStartRevive;
    public static System.Action OnPlayerFinishedRevive;
    public static System.Action OnGameStart;
    public static System.Action OnGameOver;

    public static System.Action OnGamePaused;
    public static System.Action<float> OnGameResuming;
    public static System.Action OnGameResumed;

    public float timeToResume = 3.0f;
    public float timeToContinue = 5.0f;
    public float timeToShowAd = 90.0f;
    public RewindEffect rewindEffect;
    public WaterRewind waterRewind;
    public Transform bestLine;

    /// <summary>
    /// Variável Estatica para que outros elementos do jogo possam acessar o GameController sem problemas.
    /// </summary>
    /// <value><c>true</c> se estiver pausado; caso contrário, <c>false</c>.</value>
    public static bool IsPaused
    {
        // Paused is defined by timeScale alone, so any code that sets timeScale to 0 also counts
        // as paused here.
        get { return Time.timeScale == 0; }
    }

    void OnDestroy ()
    {
        Character.OnDied -= PlayerDied;
    }
    
    // Use this for initialization
    void Start () {
        bestLine.gameObject.SetActive(Global.HighScore > 0);
        bestLine.position = new Vector3(0, Global.HighScore);

        // This reset matters because RestartGame reloads the scene without touching timeScale.
        Time.timeScale = 1;

        timeToResume = GameVariables.TimeToResume;
        timeToContinue = GameVariables.TimeToContinue;

        //The game will start when the mission popup has been hided
        HUDController.OnMissionsHided += StartGame;

        Character.OnDied += PlayerDied;

        SoundController.PlaySound (SoundFX.ShipExplosion);

        if (SoundController.MusicPlaying == Music.None)
            SoundController.PlayMusic (Music.Game);
        else if (SoundController.MusicPlaying != Music.Game)
            SoundController.MusicCrossFade (Music.Game, 2.0f);

        // lastTimeShowAd is static, so it survives scene reloads; it is only set here while still
        // -1, so the ad interval is measured from the first game rather than from each restart.
        if (lastTimeShowAd < 0)
            lastTimeShowAd = Time.time;
    }

    public static float lastTimeShowAd = -1;

    public void ShowMissions()
    {
        HUDController.Instance.ShowMissions();

        if (Global.ExtraLife > 0 || Global.FullEnergy > 0 || Global.Magnet > 0)
            HUDController.Instance.ShowConsumables();
	}

    void Update()
    {
    }

    /// <summary>
    /// Starts the game. Called when the missions popup has been hidden.
    /// </summary>
    public static void StartGame()
    {
        HUDController.OnMissionsHided -= StartGame;

        // Each selected consumable is applied, its stock in Global goes down by one and its
        // mission counter goes up; the selection list itself is not cleared here.
        if (ConsumablesSelectController.UpgradesSelected.Count > 0)
        {
            foreach (ItemConsumable.Type type in ConsumablesSelectController.UpgradesSelected)
            {
                if (type == ItemConsumable.Type.ExtraLife)
                {
                    Character.autoRevive = true;
                    Global.ExtraLife--;
                    MissionsController.BuyUseExtraLife++;
                }

                if (type == ItemConsumable.Type.FullEnergy)
                {
                    Character.Instance.FillEnergy();
                    Global.FullEnergy--;
                    MissionsController.BuyUseSuperDash++;
                }

                
                if (type == ItemConsumable.Type.Magnet)
                {
                    Character.Instance.EnableMagnet();

                    Global.Magnet--;
                    MissionsController.BuyUseMagnet++;
                }
            }
        }

        MissionsController.PlayGames++;

        if (OnGameStart != null)
            OnGameStart();
    }

    /// <summary>
    /// Chamado quando o Player morre.
    /// </summary>
    private void PlayerDied(Character.Death deathCause, bool canRevive, int deathCount)
    {
        // Either way, the chosen screen opens only after the character raises OnStopDrop.
        if (canRevive == false)
            Character.OnStopDrop += ShowGameOverScreen;
        else if(canRevive == true)
            Character.OnStopDrop += ShowContinueScreen;
    }

    private void ShowContinueScreen()
    {
        // The handler removes itself so that each death opens only one screen.
        Character.OnStopDrop -= ShowContinueScreen;

        if (OnContinueStart != null)
            OnContinueStart();

        StartCoroutine(DoContinueCountdown());
    }

    /// <summary>
    /// Mostra a tela de Game Over.
    /// </summary>
    public void ShowGameOverScreen()
    {
        Debug.Log("Show Game Over");
        Character.OnStopDrop -= ShowGameOverScreen;
        if (OnGameOver != null)
            OnGameOver();
    }

    IEnumerator DoContinueCountdown()
    {
        float counter = timeToContinue;

        while (counter > 0)
        {
            // The count stops while a Popup is showing, and it also stops when timeScale is 0;
            // listeners receive whole seconds rounded up, so 4.2 left shows as 5.
            if (!Popup.IsShow)
                counter -= Time.deltaTime;

            if (OnContinueCountdown != null)
                OnContinueCountdown(Mathf.Ceil(counter));

            yield return null;
        }

        // The countdown ran out without a revive.
        ShowGameOverScreen();
    }

	public void RevivePlayerByCoin ()
	{
        // Coins collected in this run count together with the wallet towards the 100 needed.
        if (Wallet.TotalFunds + Character.Coins > 100)
        {
            Popup.ShowOk(string.Format(Localization.Get("COINS_TO_REVIVE"), 100), DoRevivePlayerByCoin);
        }
        else
        {
            Popup.ShowOk (Localization.Get ("NOT_ENOUGH_COINS"));
        }
	}

    private void DoRevivePlayerByCoin ()
    {
        Wallet.RemoveFunds (100);
        Character.canRevive = false;
        RevivePlayer ();
    }

	public void RevivePlayerByVideo ()
	{
        Popup.ShowVideo (Localization.Get ("VIDEO_TO_REVIVE"), ShowAdRevivePlayer);
	}

	private void ShowAdRevivePlayer ()
	{
        if (AdMobHelper.IsRewardedVideoReady)
            AdMobHelper.ShowRewardedVideo (DoRevivePlayerByVideo);
        else
            Popup.ShowOk (Localization.Get ("VIDEO_NOT_READY"));
	}

	private void DoRevivePlayerByVideo ()
	{
		Character.canRevive = false;
		RevivePlayer ();
	}

	public void RevivePlayer ()
	{
        SoundController.PlaySound (SoundFX.Reviving);
        HUDController.Instance.HideContinue ();
		// This ends a running continue countdown so it cannot fall through to game over; it also
		// stops any resume countdown on this object.
		StopAllCoroutines ();
		Instance.StartCoroutine (Instance.DoRevivePlayer ());
	}

	IEnumerator DoRevivePlayer()
	{
		if (OnPlayerStartRevive != null)
			OnPlayerStartRevive ();

        // The rewind plays only when the effect is not recording, and OnPlayerFinishedRevive waits
        // until both effects report they are done.
        if (!rewindEffect.IsRecording)
        {
            StartCoroutine(rewindEffect.DoRewind());
            StartCoroutine(waterRewind.DoRewind());
            while (rewindEffect.IsRewinding || !waterRewind.IsFinished)
            {
                yield return null;
            }
        }

		if (OnPlayerFinishedRevive != null)
			OnPlayerFinishedRevive ();
	}

	public void Pause ()
	{
		Time.timeScale = 0;

		if (OnGamePaused != null)
			OnGamePaused ();
	}

	public void Resume ()
	{
		StartCoroutine (CountdownToResume ());
	}

	IEnumerator CountdownToResume ()
	{
		// Real time is used because timeScale is still 0 here; with timeToResume 3, listeners see
		// 3, then 2, then 1.
		float pauseInitTime = Time.realtimeSinceStartup;
		float pauseEndTime = pauseInitTime + timeToResume;

        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            float countdown = Mathf.Ceil (pauseEndTime - Time.realtimeSinceStartup);

            if (OnGameResuming != null)
                OnGameResuming (countdown);

            yield return null;
        }

		Time.timeScale = 1;

		if (OnGameResumed != null)
			OnGameResumed ();
	}

	public void GoToMenu ()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene ("Menu");
	}

	public void RestartGame ()
	{
        // This reloads the current scene by build index; Start then sets timeScale back to 1.
        SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}
}
