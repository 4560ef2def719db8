/*
 * Turns pointer input and arrow keys into SwipeDirection values raised on the static OnSwipe
 * event. In Swipe mode, a drag longer than a tenth of the screen width fires its dominant
 * direction and restarts measuring from the current point, so one long drag can fire several
 * directions. In Tap mode, the screen halves give Left and Right, while Down and Up come from the
 * configured tap, double tap, hold or vertical drag options. Every Left or Right goes through
 * EvokeAction, which remembers it as the last side for the single-tap Down rule. Arrow keys work
 * in both modes.
 */
using UnityEngine;
using System.Collections;

public class SwipeCheck : MonoBehaviour
{
    Vector3 initialPos;

    public enum ControlMode
    {
        Swipe,
        Tap
    }

    public enum SwipeUpMode
    {
        Swipe,
        Hold
    }

    public enum SwipeDownMode
    {
        SingleTap,
        DoubleTap,
        Swipe
    }

    public enum ChangeSideMode
    {
        TapIn,
        TapOut
    }

    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down,
        None
    }

    public static System.Action<SwipeDirection> OnSwipe;
    public ControlMode controlMode;

    [TooltipAttribute("Only works with controlMode = ControlMode.Tap")]
    public SwipeDownMode swipeDownMode;
    [TooltipAttribute("Only works with controlMode = ControlMode.Tap")]
    public ChangeSideMode tapMode;

    public SwipeUpMode swipeUpMode = SwipeUpMode.Hold;
    public float thresholdToShowCircle = 0.2f;
    public float timeToActivateDash = 1;

    public UI2DSprite circle;

    bool canCheck = true;
    Coroutine dashCoroutine;
    bool canActivateChangeSide = true;
    float tapTime;
    public float thresholdDoubleTap = 0.2f;

    /// <summary>
    /// The last side chosen; in single-tap mode, tapping this same side again also fires Down.
    /// </summary>
    SwipeCheck.SwipeDirection lastSide = SwipeCheck.SwipeDirection.Left;
    /// <summary>
    /// The last direction fired during the current Swipe-mode drag, used to stop the same direction
    /// firing twice in one drag.
    /// </summary>
    SwipeCheck.SwipeDirection lastSwipe = SwipeCheck.SwipeDirection.None;

    void Start()
    {
        if(circle != null)
        circle.enabled = false;
    }

    void Update()
    {
        if (controlMode == ControlMode.Swipe)
        {
            if (Input.GetMouseButtonDown(0))
            {
                initialPos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                canCheck = true;
                // Clearing lastSwipe on release lets the next drag fire the same direction again.
                lastSwipe = SwipeDirection.None;
            }
            if (Input.GetMouseButton(0))
            {
                // The threshold is measured in pixels relative to screen width: on a
                // 1080-pixel-wide screen, a drag must pass 108 pixels.
                if ((Input.mousePosition - initialPos).magnitude > Screen.width * 0.1f)
                {
                    ActivateSwipe();
                    // Moving the start point to the current position means each further tenth of
                    // the width dragged can fire again, while ActivateSwipe suppresses repeats of
                    // the same direction.
                    initialPos = Input.mousePosition;
                    canCheck = false;
                }
            }
        }
        else if (controlMode == ControlMode.Tap)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (tapMode == ChangeSideMode.TapIn)
                {
                    if (Input.mousePosition.x < Screen.width * 0.5f)
                    {
                        // A tap on the side already chosen fires Down first and then that side
                        // again. Down is decided from the previous side before EvokeAction updates
                        // it.
                        if (swipeDownMode == SwipeDownMode.SingleTap && lastSide == SwipeDirection.Left)
                        {
                            EvokeAction(SwipeDirection.Down);
                        }
                        EvokeAction(SwipeDirection.Left);
                    }
                    else
                    {
                        if (swipeDownMode == SwipeDownMode.SingleTap && lastSide == SwipeDirection.Right)
                        {
                            EvokeAction(SwipeDirection.Down);
                        }
                        EvokeAction(SwipeDirection.Right);
                    }
                }
                else if (tapMode == ChangeSideMode.TapOut)
                {
                    // TapOut only records the press point here; the side is decided on release.
                    initialPos = Input.mousePosition;
                }

                if (swipeUpMode == SwipeUpMode.Hold)
                {
                    // Hold mode starts charging a dash on every press, and releasing stops the
                    // charge before it completes.
                    dashCoroutine = StartCoroutine(ChargingTap());
                }

                if (swipeDownMode == SwipeDownMode.DoubleTap)
                {
                    // Two presses no more than thresholdDoubleTap seconds apart fire Down, and
                    // every press becomes the reference for the next one.
                    if (Time.time - tapTime <= thresholdDoubleTap)
                    {
                        Debug.Log("Double Tap");
                        EvokeAction(SwipeDirection.Down);
                    }
                    tapTime = Time.time;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if(circle != null)
                circle.enabled = false;

                if (swipeUpMode == SwipeUpMode.Hold)
                {
                    // Stopping the charge here means a release before timeToActivateDash never
                    // fires Up.
                    StopCoroutine(dashCoroutine);
                }

                if (tapMode == ChangeSideMode.TapOut)
                {
                    // A release that moved less than a tenth of the screen width counts as a tap;
                    // longer drags are left to the swipe options.
                    if ((Input.mousePosition - initialPos).magnitude < Screen.width * 0.1f)
                    {
                        if (Input.mousePosition.x < Screen.width * 0.5f)
                        {
                            if (swipeDownMode == SwipeDownMode.SingleTap && lastSide == SwipeDirection.Left)
                            {
                                EvokeAction(SwipeDirection.Down);
                            }
                            EvokeAction(SwipeDirection.Left);
                        }
                        else
                        {
                            if (swipeDownMode == SwipeDownMode.SingleTap && lastSide == SwipeDirection.Right)
                            {
                                EvokeAction(SwipeDirection.Down);
                            }
                            EvokeAction(SwipeDirection.Right);
                        }
                    }
                }
            }

            if (swipeDownMode == SwipeDownMode.Swipe)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    initialPos = Input.mousePosition;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    canCheck = true;
                }
                // canCheck allows only one vertical swipe per press and is set back on release.
                // The Up swipe block below shares the same flag and start point.
                if (canCheck && Input.GetMouseButton(0))
                {
                    // Screen y grows upward, so a lower current y means a downward drag.
                    if (Input.mousePosition.y < initialPos.y)
                    {
                        if ((Input.mousePosition - initialPos).magnitude > Screen.width * 0.1f)
                        {
                            EvokeAction(SwipeDirection.Down);
                            canCheck = false;
                        }
                    }
                }
            }

            if (swipeUpMode == SwipeUpMode.Swipe)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    initialPos = Input.mousePosition;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    canCheck = true;
                }
                if (canCheck && Input.GetMouseButton(0))
                {
                    if (Input.mousePosition.y > initialPos.y)
                    {
                        if ((Input.mousePosition - initialPos).magnitude > Screen.width * 0.1f)
                        {
                            EvokeAction(SwipeDirection.Up);
                            canCheck = false;
                        }
                    }
                }
            }
        }

        // Arrow keys go through EvokeAction in every mode, so they also update the last side.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            EvokeAction(SwipeDirection.Left);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            EvokeAction(SwipeDirection.Right);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            EvokeAction(SwipeDirection.Up);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            EvokeAction(SwipeDirection.Down);
        }
    }

    void ActivateSwipe()
    {
        // The larger axis wins: a move from (500, 500) to (600, 450) has 100 horizontal against 50
        // vertical, so it fires Right.
        if (Mathf.Abs(Input.mousePosition.x - initialPos.x) > Mathf.Abs(Input.mousePosition.y - initialPos.y))
        {
            if (Input.mousePosition.x > initialPos.x)
            {
                // The same direction is not repeated within one drag, but turning to another
                // direction fires again.
                if (lastSwipe != SwipeDirection.Right)
                {
                    EvokeAction(SwipeDirection.Right);
                    lastSwipe = SwipeDirection.Right;
                }
            }
            else
            {
                if (lastSwipe != SwipeDirection.Left)
                {
                    EvokeAction(SwipeDirection.Left);
                    lastSwipe = SwipeDirection.Left;
                }
            }
        }
        else
        {
            if (Input.mousePosition.y > initialPos.y)
            {
                if (lastSwipe != SwipeDirection.Up)
                {
                    EvokeAction(SwipeDirection.Up);
                    lastSwipe = SwipeDirection.Up;
                }
            }
            else
            {
                if (lastSwipe != SwipeDirection.Down)
                {
                    EvokeAction(SwipeDirection.Down);
                    lastSwipe = SwipeDirection.Down;
                }
            }
        }
    }

    void ActivateDownSwipe()
    {
        if (Mathf.Abs(Input.mousePosition.y - initialPos.y) > Mathf.Abs(Input.mousePosition.x - initialPos.x))
        {
            if (Input.mousePosition.y < initialPos.y)
            {
                EvokeAction(SwipeDirection.Down);

            }
        }
    }

    IEnumerator ChargingTap()
    {
        float counter = 0;
        // With timeToActivateDash at 1, half a second of holding fills the circle to 0.5. The
        // circle appears only after thresholdToShowCircle and follows the pointer through the UI
        // camera.
        while (counter < timeToActivateDash)
        {
            counter += Time.deltaTime;
            if(circle != null)
            {
                if (counter > thresholdToShowCircle)
                    circle.enabled = true;
                circle.transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                circle.fillAmount = counter / timeToActivateDash;
            }
            
            yield return null;
        }
        // Up is raised directly on OnSwipe rather than through EvokeAction, which would not change
        // the last side for Up anyway.
        if (OnSwipe != null) OnSwipe(SwipeDirection.Up);
        if (circle != null)
            circle.enabled = false;
    }

    void EvokeAction(SwipeDirection dir)
    {
        if (OnSwipe != null) OnSwipe(dir);
        // Only Left and Right update lastSide; Up and Down leave it as it was.
        if (dir == SwipeDirection.Left || dir == SwipeDirection.Right) lastSide = dir;
    }
}
