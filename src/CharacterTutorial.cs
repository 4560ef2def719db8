/*
 * Runs the first-run tutorial as one coroutine made of fixed stages: switch right, switch left,
 * swipe down at an enemy below, swipe right at an enemy above, fill the energy bar with coins,
 * then dash. A stage spawns objects through spawnHandler and waits until the character's sprite
 * reaches them. It then sets Time.timeScale to 0, shows a localized hint and subscribes a
 * SwipeCheck.OnSwipe handler, which restores time and passes the swipe to the character. At the
 * end it stores the camera height, clears the stored flag and raises OnFinished.
 */
using UnityEngine;
using System.Collections;

public class CharacterTutorial : Singleton<CharacterTutorial> {

	// Events.
	public static System.Action OnFinished;

	/// <summary>
	/// PlayerPrefs key. A missing key reads as 1, so the tutorial runs when nothing has been
	/// stored.
	/// </summary>
	private static string RUN_TUTORIAL = "RUN_TUTORIAL";

	private static bool isRunning;
	private static int heightOffset;

	public SpawnHandler spawnHandler;

	private Character character;

	public UILabel leftText;
	public UILabel rightText;

	public TweenPosition barTween;

	public GameObject leftTap;
	public GameObject leftSwipe;

	public GameObject rightTap;
	public GameObject rightSwipe;

	public static bool ShouldRun 
	{
		get 
		{
			return PlayerPrefs.GetInt(RUN_TUTORIAL, 1) == 1;
		}
		set 
		{
			PlayerPrefs.SetInt(RUN_TUTORIAL, value ? 1 : 0);
			// Writes the preferences to disk right away instead of waiting for the application to
			// quit.
			PlayerPrefs.Save();
		}
	}

	public static bool IsRunning {
		get { return isRunning; }
	}

	public static int HeightOffset {
		get { return heightOffset; }
	}

	// Use this for initialization
	void Start () {
		heightOffset = 0;
		leftText.enabled = false;
		rightText.enabled = false;
	}

	public static void Run() {
		// Run is static, but the coroutine is hosted by the singleton instance, so that instance
		// must exist.
		Instance.StartCoroutine(Instance.DoRun());
	}
	
	private IEnumerator DoRun() {
		isRunning = true;
		// The Character must be on the same GameObject as this component.
		character = GetComponent<Character>();

		yield return new WaitForSeconds(2.0f);

		// RIGHT SIDE.
		float coinSpace = 0.5f;
		float coinSpawn = 0;

		Transform spawnedObject = spawnHandler.ForceSpawn(
			Obstacle.Type.Coin,
			new float[] { 0f },
			Block.Side.Right
		).transform;

		// Spawns a coin every coinSpace seconds while the character stays on the left. At 60 fps,
		// deltaTime is about 0.0167, so 0.5 is passed after about 30 frames.
		while (character.currentSide == Character.Side.Left)
		{
			coinSpawn += Time.deltaTime;
			if (coinSpawn > coinSpace){ 
				spawnHandler.ForceSpawn(Obstacle.Type.Coin,new float[]{ 0 }, Block.Side.Right);
				coinSpawn = 0;
			}

			// Freezes the game once the sprite is level with or above the first coin.
			if (character.sprite.position.y - spawnedObject.position.y >= 0) {
				rightText.enabled = true;
				rightText.text = Localization.Get("TUTORIAL_1");

				rightTap.SetActive(true);

				SwipeCheck.OnSwipe += ChangeSideRight;
				// With timeScale at 0, the yield return null steps below still run every frame, so
				// the loop keeps polling. ChangeSideRight sets the scale back to 1.
				Time.timeScale = 0.0f;

				while (character.currentSide == Character.Side.Left) {
					yield return null;
				}

				rightText.enabled = false;

				rightTap.SetActive(false);

				SwipeCheck.OnSwipe -= ChangeSideRight;
			}

			yield return null;
		}

		// Cleared so that the first coin spawned on the left becomes the new marker.
		spawnedObject = null;
		
		// LEFT SIDE.
		while (character.currentSide == Character.Side.Right) {
			coinSpawn += Time.deltaTime;
			if (coinSpawn > coinSpace) {
				GameObject coin = spawnHandler.ForceSpawn(Obstacle.Type.Coin,new float[]{ 0 }, Block.Side.Left);
				if (spawnedObject == null) {
					spawnedObject = coin.transform;
				}
				coinSpawn = 0;
			}

			// No left coin exists until coinSpace seconds have built up, so there is nothing to
			// compare against before that.
			if (spawnedObject != null) {
				if (character.sprite.position.y - spawnedObject.position.y >= 0) {
					leftText.enabled = true;
					leftText.text = Localization.Get("TUTORIAL_2");

					leftTap.SetActive(true);

					SwipeCheck.OnSwipe += ChangeSideLeft;
					Time.timeScale = 0.0f;

					while (character.currentSide == Character.Side.Right) {
						yield return null;
					}

					leftText.enabled = false;

					leftTap.SetActive(false);

					SwipeCheck.OnSwipe -= ChangeSideLeft;
				}
			}

			yield return null;
		}

		spawnHandler.ForceSpawn(Obstacle.Type.Enemy, new float[]{0.3f}, Block.Side.Left);

		// ENEMY BELOW SWIPE DOWN.
		while (true)
		{
			// CharacterCollision adds an enemy to this list when the character enters its weakness
			// trigger.
			if (character.enemyTouching.Count > 0)
			{
				leftText.enabled = true;
				leftText.text = Localization.Get("TUTORIAL_3");

				leftSwipe.SetActive(true);
				bool swipeDown = false;

				// The lambda captures swipeDown, so the waiting loop sees it change. Only a Down
				// swipe resumes play; other swipes are ignored while time is frozen.
				System.Action<SwipeCheck.SwipeDirection> swipeDownCallback = (SwipeCheck.SwipeDirection dir) => {
					if (dir == SwipeCheck.SwipeDirection.Down) {
						character.SwipeDirection(dir);
						Time.timeScale = 1.0f;
						swipeDown = true;
					}
				};

				SwipeCheck.OnSwipe += swipeDownCallback;

				Time.timeScale = 0.0f;

				while (!swipeDown) {
					yield return null;
				}

				leftText.enabled = false;

				leftSwipe.SetActive(false);

				SwipeCheck.OnSwipe -= swipeDownCallback;

				break;
			}

			yield return null;
		}

		spawnedObject = spawnHandler.ForceSpawn(
			Obstacle.Type.Enemy,
			new float[] { 0.3f },
			Block.Side.Right
		).transform;

		// ENEMY ABOVE SWIPE UP.
		while (true)
		{
			// Uses the same height test as the coin stages, measured against the enemy on the
			// right.
			if (character.sprite.position.y - spawnedObject.position.y >= 0) {
				rightText.enabled = true;
				rightText.text = Localization.Get("TUTORIAL_4");

				rightTap.SetActive(true);
				bool swipeRight = false;

				System.Action<SwipeCheck.SwipeDirection> swipeRightCallback = (SwipeCheck.SwipeDirection dir) => {
					if (dir == SwipeCheck.SwipeDirection.Right) {
						Time.timeScale = 1.0f;
						character.SwipeDirection(dir);
						swipeRight = true;
					}
				};

				SwipeCheck.OnSwipe += swipeRightCallback;

				Time.timeScale = 0.0f;

				while (!swipeRight) {
					yield return null;
				}

				rightText.enabled = false;

				rightTap.SetActive(false);

				SwipeCheck.OnSwipe -= swipeRightCallback;

				break;
			}

			yield return null;
		}

		// FILL BAR MESSAGE.
		barTween.PlayForward();
		// WaitForSeconds uses scaled time. The previous stage's callback already set the scale
		// back to 1.
		yield return new WaitForSeconds(barTween.duration);

		coinSpawn = 0;
		int coinsSpawned = 0;
		// Both side handlers stay subscribed, so the player can move freely until the energy is
		// full. They are removed after the dash.
		SwipeCheck.OnSwipe += ChangeSideLeft;
		SwipeCheck.OnSwipe += ChangeSideRight;

		rightText.enabled = true;
		rightText.text = Localization.Get("TUTORIAL_5");
		while (Character.Energy < Character.MaxEnergy)
		{
			coinSpawn += Time.deltaTime;
			if (coinSpawn > coinSpace){ 
				// Changes side every two coins: coinsSpawned 0 and 1 go Left, 2 and 3 go Right, 4
				// and 5 go Left again.
				spawnHandler.ForceSpawn(Obstacle.Type.Coin, new float[]{ 0 }, coinsSpawned / 2 % 2 == 0 ? Block.Side.Left : Block.Side.Right);
				coinsSpawned++;
				coinSpawn = 0;
			}

			yield return null;
		}

		// DASH.
		rightText.text = Localization.Get("TUTORIAL_6");

		rightSwipe.SetActive(true);

		// UseDash passes on only Up swipes. The loop below waits until the character reports a
		// dash.
		SwipeCheck.OnSwipe += UseDash;

		while (!Character.IsDashing) {
			yield return null;
		}

		SwipeCheck.OnSwipe -= UseDash;

		rightText.enabled = false;

		rightSwipe.SetActive(false);

		// Waits for the dash to end before finishing.
		while (Character.IsDashing) {
			yield return null;
		}
		
		// FINISH.
		SwipeCheck.OnSwipe -= ChangeSideLeft;
		SwipeCheck.OnSwipe -= ChangeSideRight;

		yield return new WaitForSeconds(1.0f);

		// Rounds the camera height, for example 37.6 to 38, and exposes it through HeightOffset.
		heightOffset = (int)Mathf.Round(Camera.main.transform.position.y);
		// Stores the flag so the tutorial is not offered again.
		ShouldRun = false;
		isRunning = false;

		if (OnFinished != null) {
			OnFinished();
		}
	}

	private void ChangeSideRight(SwipeCheck.SwipeDirection dir) {
		if (dir == SwipeCheck.SwipeDirection.Right) {
			Time.timeScale = 1.0f;
			character.SwipeDirection(dir);
		}
	}

	private void ChangeSideLeft(SwipeCheck.SwipeDirection dir) {
		if (dir == SwipeCheck.SwipeDirection.Left) {
			Time.timeScale = 1.0f;
			character.SwipeDirection(dir);
		}
	}

	private void UseDash(SwipeCheck.SwipeDirection dir) {
		if (dir == SwipeCheck.SwipeDirection.Up) {
			character.SwipeDirection(dir);
		}
	}
	
}
