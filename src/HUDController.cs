/*
 * HUDController drives the in-game HUD by subscribing in Start to the static events of Character
 * and GameController, and unsubscribing on destroy. It rewrites the distance label every frame and
 * refreshes coins and energy with short tween effects when notified. It switches the pause,
 * continue, game-over and missions screens as GameController changes phase. Before play it slides
 * in the missions panel, reveals each mission row in turn, hides the panel and raises
 * OnMissionsHided, which GameController uses to start the game.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HUDController : MonoBehaviour
{
    public static System.Action OnMissionsHided;

    public UILabel points;
    public UILabel coins;
    public UISprite energy;
    private	Coroutine energyCoroutine;

    public GameObject pauseButton;
    public UILabel resumeCountdown;
    public UILabel continueCountdown;

    public GameObject consumables;
    public GameObject consumablesUsed;
    public GameObject missions;
    private List<TweenPosition> missionsTween;
    public float timeToShowMission = 2.0f;

    public TweenPosition[] hudTween;
    public TweenPosition pauseTween;
    public TweenPosition consumablesTween;
    public Transform coinSprite;
    public TweenScale coinScale;
    private	Coroutine coinScaleCoroutine;

    public Color[] energyBarColors;
    [Header("Energy bar colors")]
    public float colorDuration = 0.8f;

    [Header ("Screens")]
    public GameObject gameOverScreen;
    public GameObject pauseScreen;
    public GameObject continueScreen;
    public GameObject missionsScreen;

    private bool isConsumablesActive;

	static HUDController instance;
	public static HUDController Instance
	{
		get
		{
			// The instance is found lazily and cached; once that object is destroyed, Unity's null
			// check makes the getter search again.
			if (instance == null)
				instance = FindObjectOfType<HUDController> ();
			return instance;
		}
	}

    void OnDestroy()
    {
        Character.OnCoinsUpdated -= CoinsUpdated;
        Character.OnEnergyUpdated -= EnergyUpdated;

        GameController.OnContinueStart -= ShowContinue;
        GameController.OnContinueCountdown -= UpdateContinueCountdown;

        GameController.OnGameOver -= GameOver;
        GameController.OnGamePaused -= GamePaused;
        GameController.OnGameResuming -= GameResuming;
        GameController.OnGameResumed -= GameResumed;

        GameController.OnGameStart -= GameStarted;
    }

    void Awake()
    {
        // GetComponentsInChildren also returns the missions object's own TweenPosition first;
        // ShowMissions drives that one separately, so the RemoveAt(0) below leaves only the row
        // tweens.
        missionsTween = missions.GetComponentsInChildren<TweenPosition>().ToList();
        //The sprite background need to be first, so we will remove it from de missionsTween
        missionsTween.RemoveAt(0);
    }

    // Use this for initialization
    void Start()
    {
        gameOverScreen.SetActive(false);
        pauseScreen.SetActive(false);

        Character.OnCoinsUpdated += CoinsUpdated;
        Character.OnEnergyUpdated += EnergyUpdated;

        GameController.OnContinueStart += ShowContinue;
        GameController.OnContinueCountdown += UpdateContinueCountdown;

        GameController.OnGameOver += GameOver;
        GameController.OnGamePaused += GamePaused;
        GameController.OnGameResuming += GameResuming;
        GameController.OnGameResumed += GameResumed;

        GameController.OnGameStart += GameStarted;
    }

    public Vector3 GetCoinPosition()
    {
        return coinSprite.position;
    }

    public void Show()
    {
        foreach (TweenPosition tween in hudTween)
            tween.PlayForward();
    }

    // Update is called once per frame
    void Update()
    {
        points.text = string.Format("{0}m", Character.Points.ToString());
    } //Termina o Método Update

    void CoinsUpdated()
    {
        coins.text = Character.Coins.ToString();

        // Stopping the previous pulse lets quick pickups restart the scale from the beginning
        // instead of overlapping.
        if (coinScaleCoroutine != null)
            StopCoroutine(coinScaleCoroutine);

        coinScaleCoroutine = StartCoroutine(DoCoinTween());
    }

    IEnumerator DoCoinTween()
    {
        coinScale.ResetToBeginning();
        coinScale.PlayForward();

        yield return new WaitForSeconds(coinScale.duration);

        coinScale.PlayReverse();
    }

    void EnergyUpdated()
    {
        energy.fillAmount = (Character.Energy / Character.MaxEnergy);

        if (Character.Energy < Character.MaxEnergy)
        {
            if (energyCoroutine != null)
                StopCoroutine(energyCoroutine);

            energyCoroutine = StartCoroutine(EnergyEffect());
        }
        else
        {
            // This color cycle is not stored, and it ends by itself once energy drops below the
            // maximum.
            StartCoroutine(EnergyFullEffect());
        }
    }

    IEnumerator EnergyEffect()
    {
        TweenColor tween = energy.GetComponent<TweenColor>();
        tween.PlayForward();

        yield return new WaitForSeconds(tween.duration);

        tween.PlayReverse();

        yield return new WaitForSeconds(tween.duration);

        energyCoroutine = null;
    }

    IEnumerator EnergyFullEffect()
    {
        Color originalColor = energy.GetComponent<TweenColor>().from;
        int fromIndex = 0;
        int toIndex = 1;
        float counter = 0;

        while (Character.Energy == Character.MaxEnergy)
        {
            counter += Time.deltaTime;

            // Each step blends from one color to the next over colorDuration, and both indices
            // wrap; with 3 colors the pairs go 0→1, 1→2, 2→0.
            energy.color = Color.Lerp(energyBarColors[fromIndex], energyBarColors[toIndex], (counter / colorDuration));

            if (counter > colorDuration)
            {
                counter = 0;

                fromIndex++;
                toIndex++;

                if (fromIndex > energyBarColors.Length - 1)
                    fromIndex = 0;

                if (toIndex > energyBarColors.Length - 1)
                    toIndex = 0;
            }

            yield return null;
        }

        // The tween's starting color is restored once energy is no longer full.
        energy.color = originalColor;
    }

    void GameOver()
    {
        continueScreen.SetActive(false);

        // When a mission was completed, the missions screen comes first, and game over follows
        // when CompleteMissionsHandler.OnCompleted fires; ShowGameOver removes that handler again.
        if (MissionsController.AnyMissionCompleted)
        {
            missionsScreen.SetActive(true);
            CompleteMissionsHandler.OnCompleted += ShowGameOver;
        }
        else
            ShowGameOver();
    }

    public void ShowGameOver()
    {
        CompleteMissionsHandler.OnCompleted -= ShowGameOver;
        missionsScreen.SetActive(false);
        gameOverScreen.SetActive(true);
    }

    public void HideGameOver()
    {
        gameOverScreen.SetActive(false);
    }

    void GamePaused()
    {
        pauseScreen.SetActive(true);
        pauseButton.SetActive(false);
        resumeCountdown.gameObject.SetActive(false);
    }

    void GameResuming(float c)
    {
        pauseScreen.SetActive(false);
        resumeCountdown.gameObject.SetActive(true);
        resumeCountdown.text = c.ToString();
    }

    void GameResumed()
    {
        pauseButton.SetActive(true);
        resumeCountdown.gameObject.SetActive(false);
    }

    void GameStarted()
    {
        pauseTween.PlayForward();
    }

    void ShowContinue()
    {
        continueScreen.SetActive(true);
    }

    void UpdateContinueCountdown(float c)
    {
        continueCountdown.text = c.ToString();
    }

    public void HideContinue()
    {
        continueScreen.SetActive(false);
    }

    public void ShowConsumables()
    {
        consumablesTween.PlayForward();
        isConsumablesActive = true;
    }

    public void HideConsumables()
    {
        consumablesTween.PlayReverse();
        isConsumablesActive = false;

        UpdateConsublableHUD();
    }

    public void UpdateConsublableHUD()
    {
        //First disable all
        for (byte a = 0; a < consumablesUsed.transform.childCount; a++)
        {
            consumablesUsed.transform.GetChild(a).gameObject.SetActive(false);
        }

        foreach (ItemConsumable.Type type in ConsumablesSelectController.UpgradesSelected)
        {
            Transform t = consumablesUsed.transform.Find(type.ToString());

            if (t != null)
                t.gameObject.SetActive(true);
        }

        consumablesUsed.GetComponent<UIGrid>().Reposition();
    }

    public void ShowMissions()
    {
        missions.SetActive(true);
        missions.GetComponent<TweenPosition>().PlayForward();

        // The coroutine waits the panel's own tween duration before it starts revealing rows.
        StartCoroutine(ShowMissions(missions.GetComponent<TweenPosition>().duration));
    }

    /// <summary>
    /// With 3 rows, timeToShowMission 2 and 0.5 s row tweens, the rows take initialDelay + 3×2.5 s,
    /// the panel then waits 2 s and slides out, and after another initialDelay HideMissions runs.
    /// </summary>
    IEnumerator ShowMissions(float initialDelay)
    {
        yield return new WaitForSeconds(initialDelay);

        for (int i = 0; i < missionsTween.Count; i ++)
        {
            yield return new WaitForSeconds(timeToShowMission);
            missionsTween[i].PlayForward();
            yield return new WaitForSeconds(missionsTween[i].duration);
        }

        yield return new WaitForSeconds(timeToShowMission);
        missions.GetComponent<TweenPosition>().PlayReverse();

        // Hiding the consumables panel here also refreshes the icons of the consumables in use.
        if (isConsumablesActive)
            HideConsumables();

        yield return new WaitForSeconds(initialDelay);
        HideMissions();
    }

    /// <summary>
    /// OnMissionsHided is what GameController.StartGame waits for to begin the run.
    /// </summary>
    public void HideMissions()
    {
        missions.SetActive(false);
        if (OnMissionsHided != null)
            OnMissionsHided();
    }
}
