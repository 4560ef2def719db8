/*
 * Runs the player avatar of a vertical runner. FixedUpdate sets an upward speed that grows with
 * the height gained, and Update turns camera height into points and mission counters. Swipes
 * change side, start a pull or start a dash, and collected coins fill the energy that a dash
 * drains. Points, coins, energy, and the death and dash flags are static and reported through
 * static events. Start resets the run and disables the component, GameStarted hooks swipes and
 * enables it, Died unhooks swipes and disables it, and Revived, raised through
 * GameController.OnPlayerFinishedRevive, restores them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character : Singleton<Character>
{
    /// <summary>
    /// OnDied receives the cause, whether a revive is allowed, and how many deaths this run has
    /// had.
    /// </summary>
    public static System.Action<Death, bool, int> OnDied = null;
    public static System.Action OnStopDrop, OnCoinsUpdated, OnEnergyUpdated, OnStartDash, OnStopDash, OnRessurect;
    public static System.Action<Side> OnChangedSide;
    public static System.Action OnReachEndOfBlock;

    public Side currentSide = Side.Left;

    /// <summary>
    /// Start overwrites these speeds and the energy values with GameVariables, so inspector values
    /// matter only for velModifier, jumpForce, jumpGravity and timeToChangeSide.
    /// </summary>
    public float initialVel = 3;
    public float maxVel = 6.5f;
    public float velModifier = 1f;
    public float dashVel = 8;
    public float dashTime = 3;
    public float jumpForce = 5;
    public float jumpGravity = 5;
    public float dropTime = 0.8f;
    public float timeToChangeSide = 1f;
    public float maxEnergy = 10;
    public float energyFromCoin = 1f;

    private Rigidbody2D myRigidbody;

    [HideInInspector]
    public Enemy otherSideEnemy;

    /// <summary>
    /// True while ChangeSide animates, and SwipeDirection refuses a new side change until it
    /// clears.
    /// </summary>
    private bool isInTransition;
    public float vel;
    /// <summary>
    /// Uncapped speed that grows with distance; vel is this value capped at maxVel each physics
    /// step.
    /// </summary>
    private float desiredVel;
    private bool isJumping;
    private int deathCount;
    /// <summary>
    /// Points at the previous physics step, so each step adds speed only for the points gained
    /// since then.
    /// </summary>
    private float lastDistance;
    /// <summary>
    /// Set from outside to make a running ChangeSide turn back; the coroutine clears it once it
    /// acts on it.
    /// </summary>
    public bool reverseChangeSide;

    private Transform myTransform;
    private Transform cameraTransform;

    private static int points;

    public Transform sprite;
    public SpriteRenderer spriteRenderer;
    public Animator myAnimator;
    public GameObject dashBeam;
    public GameObject hitPrefab;
    public GameObject changeSidePrefab;

    public RuntimeAnimatorController[] controllers;

    public UISprite blankScreen;

    private CameraShake cameraShake;

    /// <summary>
    /// The getter also requires not jumping and not paused, while the setter stores only the flag,
    /// so reading after setting true can still give false.
    /// </summary>
    public bool CanChangeSide
    {
        get { return canChangeSide && !isJumping && !GameController.IsPaused; }
        set { canChangeSide = value; }
    }

    private static Death deathCause;
    public static Death DeathCause { get { return deathCause; } }

    private static bool isDead;
    public static bool IsDead { get { return isDead; } }

    private static bool dashing;
    public static bool IsDashing { get { return dashing; } }

    /// <summary>
    /// When set, StopDrop clears it and calls GameController.RevivePlayer once the fall ends.
    /// </summary>
    public static bool autoRevive;
    public static bool canRevive;

    [HideInInspector]
    public List<Enemy> enemyTouching = new List<Enemy>();

    [HideInInspector]
    public Transform character;

    /// <summary>
    /// The sign of this scale flips with each completed side change.
    /// </summary>
    public static float ScaleX { get { return Instance.character.localScale.x; } }

    private bool canChangeSide = true;

    /// <summary>
    /// StopDash waits for this to be true before ending a dash.
    /// </summary>
    [HideInInspector]
    public bool canExitDash = true;

    private static int coins;
    /// <summary>
    /// Every assignment raises OnCoinsUpdated, even when the value is unchanged.
    /// </summary>
    public static int Coins
    {
        get { return coins; }
        set
        {
            coins = value;
            if (OnCoinsUpdated != null) OnCoinsUpdated();
        }
    }

    private static float energy;
    public static float Energy
    {
        get { return energy; }
        set
        {
            energy = value;
            if (OnEnergyUpdated != null) OnEnergyUpdated();
        }
    }

    private bool isUsingDefaultSkin;

    private bool usedSuperDash;

    private int lastHeight;

    /// <summary>
    /// points is an int, exposed as float for comparison with tier bounds.
    /// </summary>
    public static float Points { get { return points; } }

    public static float MaxEnergy
    {
        get { return Instance.maxEnergy; }
    }

    /// <summary>
    /// The static events outlive this object, so handlers are removed here to stop calls reaching a
    /// destroyed instance.
    /// </summary>
    void OnDestroy()
    {
        GameController.OnGameStart -= GameStarted;
        SwipeCheck.OnSwipe -= SwipeDirection;
        Coin.OnCollected -= CoinCollected;
        GameController.OnPlayerFinishedRevive -= Revived;
    }

    /// <summary>
    /// Per-run mission counters are zeroed here, while the cumulative counters carry over between
    /// runs.
    /// </summary>
    void Start()
    {
        initialVel = GameVariables.InitialVel;
        maxVel = GameVariables.MaxVel;
        dashVel = GameVariables.DashVel;
        dashTime = GameVariables.DashTime;
        dropTime = GameVariables.DropTime;
        maxEnergy = GameVariables.MaxEnergy;
        energyFromCoin = GameVariables.EnergyFromCoin;

        MissionsController.CollectCoins = 0;
        MissionsController.CollectSuperCoins = 0;
        MissionsController.DestroyObstaclesSuperDash = 0;
        MissionsController.KnockOffEnemies = 0;
        MissionsController.KnockOffEnemiesSuperDash = 0;
        MissionsController.NearMissBarrel = 0;
        MissionsController.NearMissObstacle = 0;
        MissionsController.ReachHeight = 0;
        MissionsController.ReachHeightNoDefaultSkin = 0;
        MissionsController.ReachHeightNoSuperDash = 0;
        MissionsController.UseSuperDash = 0;

        vel = initialVel;
        desiredVel = vel;
        Coins = 0;
        Energy = 0f;
        points = 0;
        deathCount = 0;
        isJumping = false;
        isDead = false;
        autoRevive = false;
        canRevive = true;
        isInTransition = false;
        reverseChangeSide = false;
        usedSuperDash = false;
        // Only the Captain counts as the default skin, which decides whether height counts toward
        // the non-default-skin mission.
        isUsingDefaultSkin = CharacterSelection.CharacterSelected == CharacterSelection.Characters.Captain;
        lastHeight = 0;

        cameraTransform = Camera.main.transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        character = transform.Find("sprite");
        myTransform = transform;
        // The selected character's enum value indexes the controllers, so the array needs one
        // entry per selectable character in enum order.
        myAnimator.runtimeAnimatorController = controllers[(int)CharacterSelection.CharacterSelected];

        enemyTouching.Clear();

        cameraShake = FindObjectOfType<CameraShake>();

        Coin.OnCollected += CoinCollected;
        GameController.OnGameStart += GameStarted;

        // Disabled so Update and FixedUpdate do nothing until GameStarted enables the component.
        enabled = false;
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        SwipeCheck.OnSwipe -= SwipeDirection;
    }

    /// <summary>
    /// Removing before adding keeps one swipe subscription if this runs more than once, and the
    /// handler unhooks itself from game start.
    /// </summary>
    public void GameStarted()
    {
        SwipeCheck.OnSwipe -= SwipeDirection;
        SwipeCheck.OnSwipe += SwipeDirection;
        GameController.OnGameStart -= GameStarted;
        enabled = true;
        myAnimator.speed = 1f;
    }

    public void EnableMagnet()
    {
        CircleCollider2D magnet = transform.Find("sprite").Find("Magnet").GetComponent<CircleCollider2D>();
        magnet.enabled = true;
    }

    public void FillEnergy()
    {
        Energy = MaxEnergy;
    }

    void Update()
    {
        if (!CharacterTutorial.IsRunning)
        {
            // For example, a camera at y 152.6 with a height offset of 10 gives 153 − 10 = 143
            // points.
            points = Mathf.RoundToInt(cameraTransform.position.y) - CharacterTutorial.HeightOffset;
            MissionsController.ReachHeight = points;
            // Adds only the change since the last frame, so a lower height subtracts from the
            // cumulative total.
            MissionsController.ReachHeightCumulative += points - lastHeight;
            lastHeight = points;

            if (!usedSuperDash)
            {
                MissionsController.ReachHeightNoSuperDash = points;
            }

            if (!isUsingDefaultSkin)
            {
                MissionsController.ReachHeightNoDefaultSkin = points;
            }
        }
    }

    void FixedUpdate()
    {
        if (!CharacterTutorial.IsRunning)
        {
            // For example, a VelPerDistance of 0.02 and 5 points gained adds 0.1 to desiredVel.
            desiredVel += GameVariables.VelPerDistance * (Points - lastDistance);
            lastDistance = Points;
        }

        vel = Mathf.Min(desiredVel, maxVel);

        Vector2 v = myRigidbody.velocity;
        // While jumping, jumpGravity accelerates x each step, and Jump signs it to pull the body
        // back toward the centre.
        v.x += (isJumping ? jumpGravity : 0f) * Time.deltaTime;
        // A dash replaces the vertical speed outright, so the slow modifier only applies outside a
        // dash.
        v.y = IsDashing ? dashVel : vel * velModifier;
        myRigidbody.velocity = v;
    }

    /// <summary>
    /// A swipe toward the other side starts ChangeSide and first knocks off any enemy tracked
    /// there. A down swipe only plays the pull animation, which calls PullEnemy through
    /// CharacterAnimationEvents. An up swipe dashes only at full energy.
    /// </summary>
    public void SwipeDirection(SwipeCheck.SwipeDirection dir)
    {
        if (currentSide == Side.Left &&
            dir == SwipeCheck.SwipeDirection.Right &&
            CanChangeSide &&
            !isInTransition)
        {
            if (otherSideEnemy != null)
            {
                otherSideEnemy.Drop(true);
                otherSideEnemy = null;
                SoundController.PlaySound(SoundFX.KnockOffEnemy);
                MissionsController.KnockOffEnemies++;
                MissionsController.KnockOffEnemiesCumulative++;
                cameraShake.Shake(0.2f, 0.1f);
            }

            StartCoroutine(ChangeSide());
        }
        else if (currentSide == Side.Right &&
                 dir == SwipeCheck.SwipeDirection.Left &&
                 CanChangeSide &&
                 !isInTransition)
        {
            if (otherSideEnemy != null)
            {
                otherSideEnemy.Drop(true);
                otherSideEnemy = null;
                SoundController.PlaySound(SoundFX.KnockOffEnemy);
                MissionsController.KnockOffEnemies++;
                MissionsController.KnockOffEnemiesCumulative++;
                cameraShake.Shake(0.2f, 0.1f);
            }

            StartCoroutine(ChangeSide());
        }

        if (!IsDashing)
        {
            if (dir == SwipeCheck.SwipeDirection.Down)
            {
                SoundController.PlaySound(SoundFX.PullEnemy);
                myAnimator.SetTrigger("Puxando");
            }
            else if (dir == SwipeCheck.SwipeDirection.Up && Energy >= MaxEnergy && !IsDashing)
            {
                StartDash();
            }
        }
    }

    public void PullEnemy()
    {
        if (enemyTouching.Count > 0)
        {
            // Destroyed enemies compare equal to null in Unity, so stale entries at the front are
            // skipped before the first live one is dropped.
            while (enemyTouching.Count > 0 && enemyTouching[0] == null)
            {
                enemyTouching.RemoveAt(0);
            }

            if (enemyTouching.Count > 0)
            {
                enemyTouching[0].Drop(false);
                enemyTouching.RemoveAt(0);
                MissionsController.KnockOffEnemies++;
                MissionsController.KnockOffEnemiesCumulative++;
            }
        }
    }

    /// <summary>
    /// Mirrors the character by moving localScale.x from s to −s over timeToChangeSide; for
    /// example, a scale of 1 and a time of 0.5 give a scale speed of −4 per second.
    /// </summary>
    IEnumerator ChangeSide()
    {
        Transform sprite = character.Find("sprite");

        float targetPos = sprite.localPosition.x * -1;
        float targetScale = character.localScale.x * -1;

        bool reversed = false;

        SoundController.PlaySound(SoundFX.ChangeSide);

        if (timeToChangeSide > 0)
        {
            float posVel = (targetPos - sprite.localPosition.x) / timeToChangeSide;
            float scaleVel = (targetScale - character.localScale.x) / timeToChangeSide;

            isInTransition = true;
            // From Left the loop runs while the scale is above the negative target. Once reversed,
            // the target is positive and the Left test is false, so the loop runs while the scale
            // is below it.
            while (((currentSide == Side.Left) != reversed && character.localScale.x > targetScale) ||
                   ((currentSide == Side.Right) != reversed && character.localScale.x < targetScale))
            {
                // A reverse request turns the animation back toward the starting side; reversed
                // keeps currentSide unchanged and turns the loop's test around with it.
                if (reverseChangeSide)
                {
                    reversed = true;
                    reverseChangeSide = false;

                    targetPos *= -1f;
                    posVel *= -1f;
                    targetScale *= -1f;
                    scaleVel *= -1f;
                }

                Vector3 characterScale = character.localScale;
                characterScale.x += scaleVel * Time.deltaTime;
                // Clamps each frame so the scale never passes the target.
                characterScale.x = targetScale < 0 ? Mathf.Max(targetScale, characterScale.x) : Mathf.Min(targetScale, characterScale.x);

                character.localScale = characterScale;

                yield return null;
            }
            isInTransition = false;
        }

        // Also reached at once when timeToChangeSide is zero or negative, snapping straight to the
        // mirrored scale.
        Vector3 finalScale = character.localScale;
        finalScale.x = targetScale;
        character.localScale = finalScale;

        GameObject effect = Instantiate(changeSidePrefab, transform.position, Quaternion.identity);
        effect.transform.localScale = character.localScale;

        // A reversed change ends back on the starting side, so the side is not flipped and no
        // event fires.
        if (!reversed)
        {
            currentSide = currentSide == Side.Left ? Side.Right : Side.Left;

            if (OnChangedSide != null) OnChangedSide(currentSide);
        }
    }

    void Jump()
    {
        isJumping = true;
        // From Left the push is −jumpForce on x, and from Right it is +jumpForce.
        myRigidbody.velocity = new Vector2(jumpForce * (currentSide == Side.Left ? -1 : 1),
            myRigidbody.velocity.y);
        jumpGravity = Mathf.Abs(jumpGravity) * (currentSide == Side.Left ? 1 : -1);
    }

    IEnumerator WaitForJumpReturn()
    {
        // Waits one physics step so the push has moved the body off x = 0 before the return test
        // starts.
        yield return new WaitForFixedUpdate();

        bool isBack = false;
        while (!isBack)
        {
            // Returns once x crosses back past 0, then snaps to exactly 0 and stops sideways
            // motion.
            isBack = currentSide == Side.Left ? myTransform.position.x >= 0 : myTransform.position.x <= 0;
            yield return null;
        }

        isJumping = false;
        Vector3 pos = myTransform.position;
        pos.x = 0;
        myTransform.position = pos;
        Vector2 velocity = myRigidbody.velocity;
        velocity.x = 0;
        myRigidbody.velocity = velocity;
    }

    void CoinCollected(int value)
    {
        // A value of 1 counts as a coin and anything above 1 as a super coin.
        if (value == 1)
        {
            MissionsController.CollectCoins++;
            MissionsController.CollectCoinsCumulative++;
        }
        else if (value > 1)
        {
            MissionsController.CollectSuperCoins++;
            MissionsController.CollectSuperCoinsCumulative++;
        }

        Coins += value;

        if (!IsDashing)
            Energy = Mathf.Min(energy + (energyFromCoin * Mathf.Max(value, 1)), maxEnergy);
    }

    void StartDash()
    {
        SoundController.PlaySound(SoundFX.SuperDash);
        SoundController.PlaySound(SoundFX.PowerActivated);
        MissionsController.UseSuperDash++;
        MissionsController.UseSuperDashCumulative++;
        usedSuperDash = true;
        dashing = true;
        myAnimator.SetBool("Dash", true);
        dashBeam.SetActive(true);
        dashBeam.GetComponent<Animator>().SetTrigger("Begin");
        if (OnStartDash != null) OnStartDash();

        StartCoroutine(StopDash());
    }

    /// <summary>
    /// Drains energy linearly over dashTime; for example, max 10 and dashTime 2 drain 5 per second.
    /// The dash then waits for canExitDash, fades the blank screen in over 0.15 s, ends the dash at
    /// full white and fades back out.
    /// </summary>
    IEnumerator StopDash()
    {
        float counter = 0f;
        while (counter < dashTime)
        {
            counter += Time.deltaTime;
            Energy = Mathf.Max(Energy - (MaxEnergy / dashTime * Time.deltaTime), 0f);
            yield return null;
        }

        // Zeroes any remainder left by frame-time rounding.
        Energy = 0;

        while (!canExitDash) yield return null;

        float duration = 0.15f;
        counter = 0f;
        while (counter < duration)
        {
            counter += Time.deltaTime;
            blankScreen.alpha = counter / duration;
            yield return null;
        }

        dashing = false;
        myAnimator.SetBool("Dash", false);
        dashBeam.SetActive(false);
        if (OnStopDash != null) OnStopDash();

        while (counter > 0f)
        {
            counter -= Time.deltaTime;
            blankScreen.alpha = counter / duration;
            yield return null;
        }
    }

    public void ApplySlow(float amount)
    {
        // Replaces any earlier slow instead of stacking with it.
        velModifier = amount;
    }

    public void RemoveSlow()
    {
        velModifier = 1;
    }

    public void ReachedEndOfBlock()
    {
        if (OnReachEndOfBlock != null) OnReachEndOfBlock();
    }

    /// <summary>
    /// Died runs first so swipes and the component stop, then the body falls under gravity and
    /// drifts opposite to its scale sign. Solid colliders go off while trigger colliders stay on.
    /// </summary>
    public void Drop(Death cause = Death.Obstacle)
    {
        myAnimator.SetBool("Dead", true);
        Died(cause);
        Instantiate(hitPrefab, spriteRenderer.transform.position, Quaternion.identity);
        StartCoroutine(StopDrop(dropTime));
        myRigidbody.velocity = new Vector2(1 * -character.localScale.x, 0);
        myRigidbody.gravityScale = 1f;
        foreach (Collider2D coll in GetComponentsInChildren<Collider2D>())
        {
            if (!coll.isTrigger)
                coll.enabled = false;
        }
        enabled = false;
    }

    IEnumerator StopDrop(float dropTime)
    {
        // After dropTime the fall freezes in place and OnStopDrop fires.
        yield return new WaitForSeconds(dropTime);
        myRigidbody.velocity = Vector2.zero;
        myRigidbody.gravityScale = 0f;
        if (OnStopDrop != null) OnStopDrop();

        if (autoRevive)
        {
            autoRevive = false;
            GameController.Instance.RevivePlayer();
        }
    }

    public void Died(Death cause)
    {
        deathCause = cause;
        deathCount++;

        SwipeCheck.OnSwipe -= SwipeDirection;

        isDead = true;

        myRigidbody.velocity = Vector2.zero;

        vel = 0;

        if (OnDied != null) OnDied(deathCause, canRevive, deathCount);

        enabled = false;

        // Detaching the camera keeps it still while the body falls.
        cameraTransform.parent = null;

        // Each death adds one subscription, and Revived removes it again.
        GameController.OnPlayerFinishedRevive += Revived;
    }

    void Revived()
    {
        // Spends one ExtraLife and refreshes the HUD, then reattaches the camera and restores
        // swipes and solid colliders.
        ConsumablesSelectController.Instance.RemoveConsumable(ItemConsumable.Type.ExtraLife);
        HUDController.Instance.UpdateConsublableHUD();
        cameraTransform.parent = myTransform;

        SwipeCheck.OnSwipe += SwipeDirection;

        GameController.OnPlayerFinishedRevive -= Revived;

        isDead = false;

        foreach (Collider2D coll in GetComponentsInChildren<Collider2D>())
        {
            if (!coll.isTrigger)
                coll.enabled = true;
        }

        enabled = true;

        myAnimator.SetBool("Dead", false);

        if (OnRessurect != null) OnRessurect();
    }

    public enum Death { None, Water, Obstacle };

    public enum Side { Right, Left };
}
