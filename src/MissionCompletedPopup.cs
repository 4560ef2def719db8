/*
 * This queues completed-mission notices and shows them one at a time. While enabled it listens for
 * MissionsController.MissionCompleted and adds each ID both to its own queue and to the static
 * missionsCompleted list. ShowMissionCompleted takes the head of the queue and fills in the icon,
 * the text and one skull per reward point. It slides the popup in, holds, slides it out, removes
 * the head and starts itself again while IDs remain. isShowing keeps a second notice from starting
 * while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionCompletedPopup : MonoBehaviour
{
    /// <summary>
    /// This list is static, so it gathers IDs across popup instances, and nothing here clears it.
    /// </summary>
    public static List<int> missionsCompleted = new List<int>();

    public TweenPosition tween;
    public UISprite icon;
    public UILabel description;
    public Transform skulls;

    private bool isShowing;
    private List<int> missionsToShow;

    public float timeShowing = 2f;

    void OnEnable()
    {
        MissionsController.MissionCompleted += NewMissionCompleted;

        // A notice cut short by a disable is shown again from its start.
        if (isShowing)
            StartCoroutine(ShowMissionCompleted());
    }

    void OnDisable()
    {
        MissionsController.MissionCompleted -= NewMissionCompleted;
    }

    // Use this for initialization
    void Start()
    {
        isShowing = false;
        missionsToShow = new List<int>();
    }

    void NewMissionCompleted(int missionID)
    {
        missionsToShow.Add(missionID);

        missionsCompleted.Add(missionID);

        if (!isShowing)
        {
            StartCoroutine(ShowMissionCompleted());
        }
    }

    IEnumerator ShowMissionCompleted()
    {
        isShowing = true;

        Mission mission = MissionsController.GetMissionByID(missionsToShow[0]);

        icon.spriteName = mission.icon.name;
        // The mission's Description is used as a format string, with amount filling {0}.
        description.text = string.Format(mission.Description, mission.amount);

        for (byte a = 0; a < skulls.childCount; a++)
        {
            GameObject skull = skulls.GetChild(a).gameObject;
            skull.SetActive(false);

            // With a reward of 2 and 5 skull children, the first two are shown and the rest stay
            // hidden.
            if (a < mission.reward)
                skull.SetActive(true);
        }

        UIGrid grid = skulls.GetComponent<UIGrid>();
        if (grid != null)
            grid.Reposition();

        tween.PlayForward();

        yield return new WaitForSeconds(tween.duration);
        yield return new WaitForSeconds(timeShowing);

        tween.PlayReverse();

        yield return new WaitForSeconds(tween.duration);

        // The head is removed only after the notice ends, so index 0 stays the shown mission for
        // the whole run.
        missionsToShow.RemoveAt(0);
        isShowing = false;

        //Check if has more missions to show
        if (missionsToShow.Count > 0)
            StartCoroutine(ShowMissionCompleted());
    }
}
