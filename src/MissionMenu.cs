using UnityEngine;
using System.Collections;

/// <summary>
/// The missions screen: a row for each mission slot (first, second, third) with its description,
/// icon and reward skulls, and the level bar with a place for each skull of the player's level.
/// </summary>
public class MissionMenu : MonoBehaviour
{
	[System.Serializable]
	public class MissionRow
	{
		public UILabel description;
		public UISprite icon;
		public Transform skulls;
		public TweenPosition tween;
	}

	public MissionRow[] missions;

	public UILabel level;
	public Transform levelSkulls;

	void OnEnable ()
	{
		BuildMissions ();
		BuildLevel ();
	}

	public void BuildMissions ()
	{
		BuildMission (0, MissionsController.FirstMissionID);
		BuildMission (1, MissionsController.SecondMissionID);
		BuildMission (2, MissionsController.ThirdMissionID);
	}

	/// <summary>
	/// One skull is shown per reward point; an empty slot shows no text and no skulls.
	/// </summary>
	void BuildMission (int row, int missionID)
	{
		Mission mission = MissionsController.GetMissionByID (missionID);
		MissionRow missionRow = missions[row];

		missionRow.description.text = mission == null ? string.Empty : string.Format (mission.Description, mission.amount);
		if (missionRow.icon != null)
			missionRow.icon.spriteName = mission == null || mission.icon == null ? string.Empty : mission.icon.name;

		for (int a = 0; a < missionRow.skulls.childCount; a++)
			missionRow.skulls.GetChild (a).gameObject.SetActive (mission != null && a < mission.reward);

		UIGrid grid = missionRow.skulls.GetComponent<UIGrid> ();
		if (grid != null)
			grid.Reposition ();
	}

	/// <summary>
	/// Skulls the player has put into the current level so far.
	/// </summary>
	static int SkullsInLevel ()
	{
		int skulls = MissionsController.PlayerSkulls;
		int i = 0;
		while (skulls >= MissionsController.AllPlayerLevel[i].skulls)
		{
			skulls -= MissionsController.AllPlayerLevel[i].skulls;
			i = (i + 1) % MissionsController.AllPlayerLevel.Length;
		}
		return skulls;
	}

	/// <summary>
	/// Shows a place for each skull of the level, the first SkullsInLevel of them filled.
	/// </summary>
	public void BuildLevel ()
	{
		int playerLevel = MissionsController.PlayerLevel;
		int levelSkullCount = MissionsController.AllPlayerLevel[playerLevel].skulls;
		int filled = SkullsInLevel ();

		level.text = "lvl" + (playerLevel + 1) + ": " + Localization.Get (MissionsController.AllPlayerLevel[playerLevel].name);

		for (int a = 0; a < levelSkulls.childCount; a++)
		{
			Transform place = levelSkulls.GetChild (a);
			place.gameObject.SetActive (a < levelSkullCount);
			if (place.childCount > 0)
				place.GetChild (0).gameObject.SetActive (a < filled);
		}
	}

	public Vector3 GetNextEmptySpacePosition ()
	{
		int next = Mathf.Min (SkullsInLevel (), levelSkulls.childCount - 1);
		return levelSkulls.GetChild (next).position;
	}

	public IEnumerator AnimateFirstMission ()
	{
		return AnimateMission (0, MissionsController.FirstMissionID);
	}

	public IEnumerator AnimateSecondMission ()
	{
		return AnimateMission (1, MissionsController.SecondMissionID);
	}

	public IEnumerator AnimateThirdMission ()
	{
		return AnimateMission (2, MissionsController.ThirdMissionID);
	}

	/// <summary>
	/// Fills the row with the slot's new mission and slides it in; ends when it is in place.
	/// </summary>
	IEnumerator AnimateMission (int row, int missionID)
	{
		BuildMission (row, missionID);

		TweenPosition tween = missions[row].tween;
		if (tween == null)
			yield break;

		tween.ResetToBeginning ();
		tween.PlayForward ();
		yield return new WaitForSeconds (tween.duration);
	}
}
