/*
 * Tracks up to three active missions and the game-event counters that complete them, keeping all
 * state in PlayerPrefs so progress survives restarts. Each counter setter writes its value and
 * then calls VerifyMissionCompleted, which checks every assigned, not yet completed slot against
 * its mission's amount and raises MissionCompleted. Mission IDs are indexes into the inspector-set
 * missions array; unused IDs sit in a comma-separated pool that SortMission draws from at random
 * when a slot is refilled. Start must run first on a fresh install so the pool exists before the
 * slots are filled. Player level is derived from the skull total by walking the playerLevel table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MissionsController : MonoBehaviour{

	/// <summary>
	/// PlayerPrefs keys for the three slots; COMPLETED is appended to a slot key to form that
	/// slot's completed-flag key, and FIRST_OPEN guards the one-time pool setup.
	/// </summary>
	private static string	FIRST_MISSION 						= "FIRST_MISSION";
	private static string   SECOND_MISSION						= "SECOND_MISSION";
	private static string	THIRD_MISSION 						= "THIRD_MISSION";
	private static string   COMPLETED							= "COMPLETED";
	private static string   FIRST_OPEN							= "FIRST_OPENED";

	/// <summary>
	/// Key for the pool of mission IDs not currently drawn, stored as text such as "3,0,7".
	/// </summary>
	private static string   REMAINING_MISSIONS					= "REMAINING_MISSIONS";
	
	// Mission trigger variables
	private static string   REACH_HEIGH							= "REACH_HEIGHT";
	/// <summary>
	/// Keys for the counters below; renaming any string makes saved progress for that counter read
	/// as 0.
	/// </summary>
	private static string   KNOCK_OFF_ENEMIES					= "KNOCK_OFF_ENEMIES";
	private static string   USE_SUPER_DASH						= "USE_SUPER_DASH";
	private static string   USE_LOTTERY							= "USE_LOTTERY";
	private static string   KNOCK_OFF_ENEMIES_SUPER_DASH			= "KNOCK_OFF_ENEMIES_SUPER_DASH";
	private static string   KNOCK_OFF_ENEMIES_SUPER_DASH_CUMULATIVE	= "KNOCK_OFF_ENEMIES_SUPER_DASH_CUMULATIVE";
	private static string   DESTROY_OBSTACLES_SUPER_DASH			= "DESTROY_OBSTACLES_SUPER_DASH";
	private static string   DESTROY_OBSTACLES_SUPER_DASH_CUMULATIVE = "DESTROY_OBSTACLES_SUPER_DASH_CUMULATIVE";
	private static string   COLLECT_COINS						= "COLLECT_COINS";
	private static string   COLLECT_COINS_CUMULATIVE			= "COLLECT_COINS_CUMULATIVE";
	private static string   COLLECT_SUPER_COINS					= "COLLECT_SUPER_COINS";
	private static string   REACH_HEIGHT_NO_SUPER_DASH			= "REACH_HEIGHT_NO_SUPER_DASH";
	private static string   REACH_HEIGHT_NO_DEFAUL_SKIN			= "REACH_HEIGHT_NO_DEFAUL_SKIN";
	private static string   BUY_USE_SUPER_DASH					= "BUY_USE_SUPER_DASH";
	private static string   BUY_USE_EXTRA_LIFE					= "BUY_USE_EXTRA_LIFE";
	private static string   BUY_USE_MAGNET						= "BUY_USE_MAGNET";
	private static string   BUY_ITEM							= "BUY_ITEM";
	private static string   PLAY_GAMES							= "PLAY_GAMES";
	private static string   USER_SUPER_DASH_CUMULATIVE			= "USER_SUPER_DASH_CUMULATIVE";
	private static string   REACH_HEIGHT_CUMULATIVE				= "REACH_HEIGHT_CUMULATIVE";
	private static string   KNOCK_OFF_ENEMIES_CUMULATIVE			= "KNOCK_OFF_ENEMIES_CUMULATIVE";
	private static string   COLLECT_SUPER_COINS_CUMULATIVE		= "COLLECT_SUPER_COINS_CUMULATIVE";
	private static string   NEAR_MISS_OBSTACLE					= "NEAR_MISS_OBSTACLE";
	private static string   NEAR_MISS_BARREL						= "NEAR_MISS_BARREL";
	private static string	NEAR_MISS_OBSTACLE_CUMULATIVE		= "NEAR_MISS_OBSTACLE_CUMULATIVE";
	private static string	NEAR_MISS_BARREL_CUMULATIVE			= "NEAR_MISS_BARREL_CUMULATIVE";

	// Player Level variables
	private static string	PLAYER_SKULLS						= "PLAYER_SKULLS";

	public enum Type{ReachHeigth, KnockOffEnemies, UseSuperDash, UseLottery, KnockOffEnemiesSuperDash, DestroyObstaclesSuperDash, CollectCoins, CollectCoinsCumulative, CollectSuperCoins, ReachHeightNoSuperDash, ReachHeightNoDefaultSkin, BuyUseSuperDash, BuyUseExtraLife, BuyUseMagnet, BuyItem, PlayGames, UseSuperDashCumulative, ReachHeightCumulative, KnockOffEnemiesCumulative, CollectSuperCoinsCumulative, NearMissObstacle, NearMissBarrel,
		NearMissBarrelCumulative, NearMissObstacleCumulative, DestroyObstaclesSuperDashCumulative, KnockOffEnemiesSuperDashCumulative};

	/// <summary>
	/// -1 means the slot is empty. The setter stores the ID first, so the re-read inside it sees
	/// the new value, then resets that mission's counter before adding the mission's current
	/// Property to its InitialValue. Any counter zeroed by ResetProperty also runs
	/// VerifyMissionCompleted while the slot's completed flag still holds its previous value.
	/// </summary>
	public static int FirstMissionID {
		get { return PlayerPrefs.GetInt (FIRST_MISSION, -1); }
		set { PlayerPrefs.SetInt (FIRST_MISSION, value);
			  if (FirstMissionID >= 0) {
					Mission mission = GetMissionByID (FirstMissionID);
					ResetProperty (mission.type);
					mission.InitialValue += mission.Property;
			  }
		}
	}
	/// <summary>
	/// Same store, reset and InitialValue steps as FirstMissionID, for the second slot.
	/// </summary>
	public static int SecondMissionID {
		get { return PlayerPrefs.GetInt (SECOND_MISSION, -1); }
		set { PlayerPrefs.SetInt (SECOND_MISSION, value);
			if (SecondMissionID >= 0) {
				Mission mission = GetMissionByID (SecondMissionID);
				ResetProperty (mission.type);
				mission.InitialValue += mission.Property;
			}
	}
	}
	/// <summary>
	/// Same store, reset and InitialValue steps as FirstMissionID, for the third slot.
	/// </summary>
	public static int ThirdMissionID {
		get { return PlayerPrefs.GetInt (THIRD_MISSION, -1); }
		set { PlayerPrefs.SetInt (THIRD_MISSION, value);
			if (ThirdMissionID >= 0) {
				Mission mission = GetMissionByID (ThirdMissionID);
				ResetProperty (mission.type);
				mission.InitialValue += mission.Property;
			}
	}
	}

	/// <summary>
	/// Stored as 1 or 0; an absent key reads as false.
	/// </summary>
	public static bool FirstMissionCompleted {
		get { return PlayerPrefs.GetInt (FIRST_MISSION + COMPLETED, 0) == 1; }
		set { PlayerPrefs.SetInt (FIRST_MISSION + COMPLETED, value ? 1 : 0); }
	}
	public static bool SecondMissionCompleted {
		get { return PlayerPrefs.GetInt (SECOND_MISSION + COMPLETED, 0) == 1; }
		set { PlayerPrefs.SetInt (SECOND_MISSION + COMPLETED, value ? 1 : 0); }
	}
	public static bool ThirdMissionCompleted {
		get { return PlayerPrefs.GetInt (THIRD_MISSION + COMPLETED, 0) == 1; }
		set { PlayerPrefs.SetInt (THIRD_MISSION + COMPLETED, value ? 1 : 0); }
	}

	public static bool AnyMissionCompleted {
		get { return (FirstMissionCompleted || SecondMissionCompleted || ThirdMissionCompleted); }
	}
	
	private static bool secondMissionIsCompleted;
	private static bool thirdMissionIsCompleted;

	/// <summary>
	/// Defaults to 1, so this reads true on a fresh install until Start clears it after filling the
	/// pool.
	/// </summary>
	private static bool FirstOpen {
		get { return (1 == PlayerPrefs.GetInt (FIRST_OPEN, 1)); }
		set { PlayerPrefs.SetInt (FIRST_OPEN, value ? 1 : 0); }
	}

	/// <summary>
	/// Receives the completed mission's ID. It fires at most once per slot until a Sort method
	/// clears that slot's completed flag.
	/// </summary>
	public static System.Action<int> MissionCompleted;

	/// <summary>
	/// The getter parses a new list on every call, so callers must change the copy and assign it
	/// back, as AddMission does. An empty stored string gives an empty list. The setter joins IDs
	/// with commas and no trailing separator, so [3,0,7] becomes "3,0,7".
	/// </summary>
	private static List<int> RemainingMissions {
		get { if (PlayerPrefs.GetString (REMAINING_MISSIONS).Length == 0) {
					return new List<int>();
			  }
			  List<string> missionsIdsString = PlayerPrefs.GetString (REMAINING_MISSIONS).Split (',').ToList();
			  return missionsIdsString.ConvertAll (int.Parse); }
		set { string remainingMissions = string.Empty;
			  for (byte a = 0; a < value.Count; a++) { remainingMissions += value[a];
				  if (a < value.Count - 1)
						remainingMissions += ",";
			  }
			  PlayerPrefs.SetString (REMAINING_MISSIONS, remainingMissions);
			  Debug.Log ("Missions remainig: " + remainingMissions);
		}
	}

	#region Mission trigger variables
	/// <summary>
	/// Every counter setter in this region persists its value and then rechecks all three slots, so
	/// any increment can complete a mission.
	/// </summary>
	public static int ReachHeight {
		get { return PlayerPrefs.GetInt (REACH_HEIGH, 0);}
		set { PlayerPrefs.SetInt (REACH_HEIGH, value);
			  VerifyMissionCompleted ();
		}
	}
	public static int KnockOffEnemies {
		get { return PlayerPrefs.GetInt (KNOCK_OFF_ENEMIES, 0);}
		set { PlayerPrefs.SetInt (KNOCK_OFF_ENEMIES, value);
			VerifyMissionCompleted ();
		}
	}
	public static int UseSuperDash {
		get { return PlayerPrefs.GetInt (USE_SUPER_DASH, 0);}
		set { PlayerPrefs.SetInt (USE_SUPER_DASH, value);
			VerifyMissionCompleted ();
		}
	}
	public static int UseLottery {
		get { return PlayerPrefs.GetInt (USE_LOTTERY, 0);}
		set { PlayerPrefs.SetInt (USE_LOTTERY, value);
			VerifyMissionCompleted ();
		}
	}
	public static int KnockOffEnemiesSuperDash {
		get { return PlayerPrefs.GetInt (KNOCK_OFF_ENEMIES_SUPER_DASH, 0);}
		set { PlayerPrefs.SetInt (KNOCK_OFF_ENEMIES_SUPER_DASH, value);
			VerifyMissionCompleted ();
		}
	}
	public static int KnockOffEnemiesSuperDashCumulative {
		get { return PlayerPrefs.GetInt (KNOCK_OFF_ENEMIES_SUPER_DASH_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (KNOCK_OFF_ENEMIES_SUPER_DASH_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int DestroyObstaclesSuperDash {
		get { return PlayerPrefs.GetInt (DESTROY_OBSTACLES_SUPER_DASH, 0);}
		set { PlayerPrefs.SetInt (DESTROY_OBSTACLES_SUPER_DASH, value);
			VerifyMissionCompleted ();
		}
	}
	public static int DestroyObstaclesSuperDashCumulative {
		get { return PlayerPrefs.GetInt (DESTROY_OBSTACLES_SUPER_DASH_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (DESTROY_OBSTACLES_SUPER_DASH_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int CollectCoins {
		get { return PlayerPrefs.GetInt (COLLECT_COINS, 0);}
		set { PlayerPrefs.SetInt (COLLECT_COINS, value);
			VerifyMissionCompleted ();
		}
	}
	public static int CollectCoinsCumulative {
		get { return PlayerPrefs.GetInt (COLLECT_COINS_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (COLLECT_COINS_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int CollectSuperCoins {
		get { return PlayerPrefs.GetInt (COLLECT_SUPER_COINS, 0);}
		set { PlayerPrefs.SetInt (COLLECT_SUPER_COINS, value);
			VerifyMissionCompleted ();
		}
	}
	public static int ReachHeightNoSuperDash {
		get { return PlayerPrefs.GetInt (REACH_HEIGHT_NO_SUPER_DASH, 0);}
		set { PlayerPrefs.SetInt (REACH_HEIGHT_NO_SUPER_DASH, value);
			VerifyMissionCompleted ();
		}
	}
	public static int ReachHeightNoDefaultSkin {
		get { return PlayerPrefs.GetInt (REACH_HEIGHT_NO_DEFAUL_SKIN, 0);}
		set { PlayerPrefs.SetInt (REACH_HEIGHT_NO_DEFAUL_SKIN, value);
			VerifyMissionCompleted ();
		}
	}
	public static int BuyUseSuperDash {
		get { return PlayerPrefs.GetInt (BUY_USE_SUPER_DASH, 0);}
		set { PlayerPrefs.SetInt (BUY_USE_SUPER_DASH, value);
			VerifyMissionCompleted ();
		}
	}
	public static int BuyUseExtraLife {
		get { return PlayerPrefs.GetInt (BUY_USE_EXTRA_LIFE, 0);}
		set { PlayerPrefs.SetInt (BUY_USE_EXTRA_LIFE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int BuyUseMagnet {
		get { return PlayerPrefs.GetInt (BUY_USE_MAGNET, 0);}
		set { PlayerPrefs.SetInt (BUY_USE_MAGNET, value);
			VerifyMissionCompleted ();
		}
	}
	public static int BuyItem {
		get { return PlayerPrefs.GetInt (BUY_ITEM, 0);}
		set { PlayerPrefs.SetInt (BUY_ITEM, value);
			VerifyMissionCompleted ();
		}
	}
	public static int PlayGames {
		get { return PlayerPrefs.GetInt (PLAY_GAMES, 0);}
		set { PlayerPrefs.SetInt (PLAY_GAMES, value);
			VerifyMissionCompleted ();
		}
	}
	public static int UseSuperDashCumulative {
		get { return PlayerPrefs.GetInt (USER_SUPER_DASH_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (USER_SUPER_DASH_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int ReachHeightCumulative {
		get { return PlayerPrefs.GetInt (REACH_HEIGHT_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (REACH_HEIGHT_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int KnockOffEnemiesCumulative {
		get { return PlayerPrefs.GetInt (KNOCK_OFF_ENEMIES_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (KNOCK_OFF_ENEMIES_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int CollectSuperCoinsCumulative {
		get { return PlayerPrefs.GetInt (COLLECT_SUPER_COINS_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (COLLECT_SUPER_COINS_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int NearMissObstacle {
		get { return PlayerPrefs.GetInt (NEAR_MISS_OBSTACLE, 0);}
		set { PlayerPrefs.SetInt (NEAR_MISS_OBSTACLE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int NearMissBarrel {
		get { return PlayerPrefs.GetInt (NEAR_MISS_BARREL, 0);}
		set { PlayerPrefs.SetInt (NEAR_MISS_BARREL, value);
			VerifyMissionCompleted ();
		}
	}
	public static int NearMissObstacleCumulative {
		get { return PlayerPrefs.GetInt (NEAR_MISS_OBSTACLE_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (NEAR_MISS_OBSTACLE_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	public static int NearMissBarrelCumulative {
		get { return PlayerPrefs.GetInt (NEAR_MISS_BARREL_CUMULATIVE, 0);}
		set { PlayerPrefs.SetInt (NEAR_MISS_BARREL_CUMULATIVE, value);
			VerifyMissionCompleted ();
		}
	}
	#endregion

	#region Player Level variables
	/// <summary>
	/// Raw skull total; unlike the mission counters, setting it checks no missions.
	/// </summary>
	public static int PlayerSkulls
	{
		get { return PlayerPrefs.GetInt (PLAYER_SKULLS, 0);}
		set { PlayerPrefs.SetInt (PLAYER_SKULLS, value);}
	}

	/// <summary>
	/// Subtracts each level's skull cost in table order until the remainder is below the current
	/// level's cost. It returns true when the remainder is exactly 0. With costs 5,10 and 15
	/// skulls: 15-5=10, 10-10=0, the index wraps to 0, 0&lt;5 stops, so the result is true. Zero
	/// skulls is also true. The table must hold at least one level.
	/// </summary>
	public static bool PlayerLevelUp
	{
		get {
			int currentPlayerSkulls = PlayerSkulls;
			int accumulatedPlayerSkulls = 0;
			int i = 0;
			while(true)
			{
				if (currentPlayerSkulls < AllPlayerLevel[i].skulls)
				{
					accumulatedPlayerSkulls = AllPlayerLevel[i].skulls;
					break;
				}
				else
				{
					currentPlayerSkulls -= AllPlayerLevel[i].skulls;
					i++;
					if (i >= AllPlayerLevel.Length)
						i = 0;
				}
			}
			return currentPlayerSkulls == 0;
		}
	}
	/// <summary>
	/// Same walk as PlayerLevelUp but returns the table index where it stopped. With costs 5,10: 7
	/// skulls gives 7-5=2, 2&lt;10, so the result is 1. With 15 skulls the index has wrapped past
	/// the end, so the result is 0, not 2.
	/// </summary>
	public static int PlayerLevel
	{
		get {
			int currentPlayerSkulls = PlayerSkulls;
			int accumulatedPlayerSkulls = 0;
			int i = 0;
			while(true)
			{
				if (currentPlayerSkulls < AllPlayerLevel[i].skulls)
				{
					accumulatedPlayerSkulls = AllPlayerLevel[i].skulls;
					break;
				}
				else
				{
					currentPlayerSkulls -= AllPlayerLevel[i].skulls;
					i++;
					if (i >= AllPlayerLevel.Length)
						i = 0;
				}
			}
			return i;
		}
	}
	#endregion

	private static MissionsController instance;
	/// <summary>
	/// Lazily finds the scene's MissionsController. This is null if none is active, which makes
	/// GetMissionByID and AllPlayerLevel throw.
	/// </summary>
	public static MissionsController Instance
	{
		get{ if (instance == null){
				instance = FindObjectOfType<MissionsController>();
			}
			return instance;
		}
	}

	/// <summary>
	/// A mission's ID is its index in this array; the pool and the slots store only these indexes.
	/// </summary>
	public Mission[] missions;
	/// <summary>
	/// Skull cost of each level, consumed in order by PlayerLevel and PlayerLevelUp.
	/// </summary>
	public Level[] playerLevel;

	public static Level[] AllPlayerLevel
	{
		get { return Instance.playerLevel; }
	}

	/// <summary>
	/// Keeps the first instance across scene loads. A later duplicate destroys its own GameObject
	/// and returns before touching any saved state.
	/// </summary>
	void Start(){
		if (instance == null || instance == this) {
			instance = this;
			DontDestroyOnLoad (this);
		} else {
			Destroy (gameObject);
			return;
		}

		// Runs once per install and puts every index 0..missions.Length-1 into the pool. This must
		// happen before the slots below are filled, or SortMission finds an empty pool and leaves
		// them at -1.
		if (FirstOpen) {
			List<int> remainigMissions = new List<int>();
			for (byte a = 0; a < missions.Length; a++) {
				remainigMissions.Add (a);
			}
			RemainingMissions = remainigMissions;
			FirstOpen = false;
		}

		if (FirstMissionID == -1) {
			SortFirstMission();
		}
		if (SecondMissionID == -1) {
			SortSecondMission();
		}
		if (ThirdMissionID == -1) {
			SortThirdMission();
		}
	}

	/// <summary>
	/// With exclude false, the current mission goes back into the pool before the draw, so it can
	/// be drawn again. With exclude true it is dropped. Clearing the slot to -1 skips the setter's
	/// reset step. If the pool is empty, the slot stays -1. The completed flag is cleared only
	/// after the new ID is set.
	/// </summary>
	public static void SortFirstMission(bool exclude = true, bool sounds = false) {
		if (exclude == false) {
			if (FirstMissionID > -1)
				AddMission(FirstMissionID);
		}
		FirstMissionID = -1;
		FirstMissionID = SortMission ();
		FirstMissionCompleted = false;
	}
	/// <summary>
	/// Same draw and reset sequence as SortFirstMission, for the second slot.
	/// </summary>
	public static void SortSecondMission(bool exclude = true, bool sounds = false) {
		if (exclude == false) {
			if (SecondMissionID > -1)
				AddMission(SecondMissionID);
		}
		SecondMissionID = -1;
		SecondMissionID = SortMission ();
		SecondMissionCompleted = false;
	}
	/// <summary>
	/// Same draw and reset sequence as SortFirstMission, for the third slot.
	/// </summary>
	public static void SortThirdMission(bool exclude = true, bool sounds = false) {
		if (exclude == false) {
			if (ThirdMissionID > -1)
				AddMission(ThirdMissionID);
		}
		ThirdMissionID = -1;
		ThirdMissionID = SortMission ();
		ThirdMissionCompleted = false;
	}

	/// <summary>
	/// Rewrites the pool with every mission index, including IDs currently held in slots, so one
	/// mission can later be drawn into a second slot.
	/// </summary>
	public static void RefillMissions() {
		List<int> remainigMissions = new List<int>();
		for (byte a = 0; a < Instance.missions.Length; a++) {
			remainigMissions.Add (a);
		}
		RemainingMissions = remainigMissions;
	}

	/// <summary>
	/// Read-modify-write of the pool. It does not check for duplicates, so an ID already in the
	/// pool is added twice.
	/// </summary>
	private static void AddMission(int id) {
		List<int> remainingMissions = RemainingMissions;
		remainingMissions.Add (id);
		RemainingMissions = remainingMissions;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so every pool entry is equally
	/// likely. Returns -1 when the pool is empty. With exclude true, the drawn ID is removed from
	/// the pool and the pool is saved.
	/// </summary>
	private static int SortMission(bool exclude = true) {
		int missionID = -1;
		if (RemainingMissions.Count > 0) {
			List<int> remainingMissions = RemainingMissions;
			int remainingMissionIndex = Random.Range (0, remainingMissions.Count);
			missionID = remainingMissions [remainingMissionIndex];
			if (exclude) {
				remainingMissions.Remove (missionID);
				RemainingMissions = remainingMissions;
			}
		}
		Debug.Log ("Mission sorted: " + missionID);
		return missionID;
	}

	/// <summary>
	/// Zeroes only the per-run counters for the given type. Cumulative, purchase, play-count and
	/// lottery counters keep their totals across mission changes. Each zeroing setter also triggers
	/// VerifyMissionCompleted.
	/// </summary>
	private static void ResetProperty(Type type){
		switch (type) {
		case Type.BuyItem:
			break;
		case Type.BuyUseExtraLife:
			break;
		case Type.BuyUseMagnet:
			break;
		case Type.BuyUseSuperDash:
			break;
		case Type.CollectCoins:
			CollectCoins = 0;
			break;
		case Type.CollectCoinsCumulative:
			break;
		case Type.CollectSuperCoins:
			CollectSuperCoins = 0;
			break;
		case Type.CollectSuperCoinsCumulative:
			break;
		case Type.DestroyObstaclesSuperDash:
			DestroyObstaclesSuperDash = 0;
			break;
		case Type.DestroyObstaclesSuperDashCumulative:
			break;
		case Type.KnockOffEnemies:
			KnockOffEnemies = 0;
			break;
		case Type.KnockOffEnemiesCumulative:
			break;
		case Type.KnockOffEnemiesSuperDash:
			KnockOffEnemiesSuperDash = 0;
			break;
		case Type.KnockOffEnemiesSuperDashCumulative:
			break;
		case Type.NearMissBarrel:
			NearMissBarrel = 0;
			break;
		case Type.NearMissObstacle:
			NearMissObstacle = 0;
			break;
		case Type.NearMissBarrelCumulative:
			break;
		case Type.NearMissObstacleCumulative:
			break;
		case Type.PlayGames:
			break;
		case Type.ReachHeightCumulative:
			break;
		case Type.ReachHeightNoDefaultSkin:
			ReachHeightNoDefaultSkin = 0;
			break;
		case Type.ReachHeightNoSuperDash:
			ReachHeightNoSuperDash = 0;
			break;
		case Type.ReachHeigth:
			ReachHeight = 0;
			break;
		case Type.UseLottery:
			break;
		case Type.UseSuperDash:
			UseSuperDash = 0;
			break;
		case Type.UseSuperDashCumulative:
			break;
		}
	}
	
	/// <summary>
	/// The three slots are checked independently, so one counter change can complete several
	/// missions in a single call. The event fires before the slot's completed flag is set, so a
	/// handler reading that flag still sees false.
	/// </summary>
	private static void VerifyMissionCompleted ()
	{
		Mission mission = null;
		if (FirstMissionCompleted == false && FirstMissionID >= 0)
		{
			mission = GetMissionByID(FirstMissionID);
			if (mission.Property >= mission.amount)
			{
				Debug.Log ("Mission 1 Unlocked!");
				if (MissionCompleted != null)
					MissionCompleted(FirstMissionID);
				FirstMissionCompleted = true;
			}
		}
		if (SecondMissionCompleted == false && SecondMissionID >= 0)
		{
			mission = GetMissionByID(SecondMissionID);
			if (mission.Property >= mission.amount)
			{
				Debug.Log ("Mission 2 Unlocked!");
				if (MissionCompleted != null)
					MissionCompleted(SecondMissionID);
				SecondMissionCompleted = true;
			}
		}
		if (ThirdMissionCompleted == false && ThirdMissionID >= 0)
		{
			mission = GetMissionByID(ThirdMissionID);
			if (mission.Property >= mission.amount)
			{
				Debug.Log ("Mission 3 Unlocked!");
				if (MissionCompleted != null)
					MissionCompleted(ThirdMissionID);
				ThirdMissionCompleted = true;
			}
		}
	}

	/// <summary>
	/// Empty slots give a null mission and are skipped. The result is true if any of the three
	/// slots holds a mission of the given type.
	/// </summary>
	public static bool HasMission(Type missionType) {
		bool hasMission = false;
		Mission firstMission = GetMissionByID(FirstMissionID);
		if (firstMission != null && firstMission.type == missionType) {
			hasMission = true;
		}
		Mission secondMission = GetMissionByID(SecondMissionID);
		if (secondMission != null && secondMission.type == missionType) {
			hasMission = true;
		}
		Mission thirdMission = GetMissionByID(ThirdMissionID);
		if (thirdMission != null && thirdMission.type == missionType) {
			hasMission = true;
		}
		return hasMission;
	}

	/// <summary>
	/// Negative IDs, including the -1 empty-slot marker, return null. An ID at or past
	/// missions.Length throws IndexOutOfRangeException.
	/// </summary>
	public static Mission GetMissionByID(int id){
		if (id < 0)
			return null;
		
		return Instance.missions [id];
	}
}
