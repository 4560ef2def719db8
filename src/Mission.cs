/*
 * Serializable mission definition that measures progress against counters kept by
 * MissionsController. Property picks the counter matching type and subtracts InitialValue, a
 * baseline saved in PlayerPrefs, so progress counts only from the moment the baseline was stored.
 * Description maps type to a localization key, with a _SINGLE variant when amount is exactly 1,
 * and reward equals the difficulty number.
 */
using UnityEngine;

[System.Serializable]
public class Mission
{
	public string alias;
	public MissionsController.Type type;
	/// <summary>
	/// Target count; it is also part of the baseline key and picks the _SINGLE text when exactly 1.
	/// </summary>
	public float amount;
	public Difficulty difficulty;
	public bool showTracking;
	public Sprite icon;
	
	/// <summary>
	/// Keyed by type name plus amount, so BuyItem with amount 5 uses key "BuyItem5"; two missions
	/// sharing type and amount share one baseline.
	/// </summary>
	public int InitialValue
	{
		// Reads 0 when no baseline has been saved, so progress is then the whole counter.
		get { return PlayerPrefs.GetInt(type.ToString() + amount, 0); }
		set { PlayerPrefs.SetInt(type.ToString() + amount, value); }
	}
	/// <summary>
	/// Recomputed from type and amount through Localization.Get on every read.
	/// </summary>
	public string Description { get { return GetDescription(); } }
	/// <summary>
	/// Easy gives 1, Medium 2, Hard 3.
	/// </summary>
	public int reward { get { return (int)difficulty; } }
	
	/// <summary>
	/// Debug text with alias, type, difficulty and the localized description on separate lines.
	/// </summary>
	public string ToString()
	{
		return string.Format("Mission {0} \n Type {1} \nDifficulty {2} \nDescription: {3}", alias, type, difficulty, GetDescription());
	}
	
	/// <summary>
	/// Builds the localization key for this mission's type and returns the translated text.
	/// </summary>
	string GetDescription()
	{
		string description = string.Empty;
		
		// Some key words differ from the type names, e.g. KnockOffEnemies uses
		// MISSION_KNOCK_DOWN_ENEMY and obstacle near misses use WOODEN.
		switch(type)
		{
		case MissionsController.Type.BuyItem:
			description = "MISSION_PURCHASE_ANY_ITEM";
			break;
		case MissionsController.Type.BuyUseExtraLife:
			description = "MISSION_USE_EXTRA_LIFE_ITEM";
			break;
		case MissionsController.Type.BuyUseMagnet:
			description = "MISSION_USE_MAGNET_ITEM";
			break;
		case MissionsController.Type.BuyUseSuperDash:
			description = "MISSION_USE_SUPER_DASH_ITEM";
			break;
		case MissionsController.Type.CollectCoins:
			description = "MISSION_COLLECT_COINS";
			break;
		case MissionsController.Type.CollectCoinsCumulative:
			description = "MISSION_COLLECT_COINS_CUMULATIVE";
			break;
		case MissionsController.Type.CollectSuperCoins:
			description = "MISSION_COLLECT_SUPER_COINS";
			break;
		case MissionsController.Type.CollectSuperCoinsCumulative:
			description = "MISSION_COLLECT_SUPER_COINS_CUMULATIVE";
			break;
		case MissionsController.Type.DestroyObstaclesSuperDash:
			description = "MISSION_DESTROY_WOODEN_SUPER_DASH";
			break;
		case MissionsController.Type.KnockOffEnemies:
			description = "MISSION_KNOCK_DOWN_ENEMY";
			break;
		case MissionsController.Type.KnockOffEnemiesCumulative:
			description = "MISSION_KNOCK_DOWN_ENEMY_CUMULATIVE";
			break;
		case MissionsController.Type.KnockOffEnemiesSuperDash:
			description = "MISSION_KNOCK_DOWN_ENEMY_SUPER_DASH";
			break;
		case MissionsController.Type.NearMissBarrel:
			description = "MISSION_NEAR_MISS_BARREL";
			break;
		case MissionsController.Type.NearMissBarrelCumulative:
			description = "MISSION_NEAR_MISS_BARREL_CUMULATIVE";
			break;
		case MissionsController.Type.NearMissObstacle:
			description = "MISSION_NEAR_MISS_WOODEN";
			break;
		case MissionsController.Type.NearMissObstacleCumulative:
			description = "MISSION_NEAR_MISS_WOODEN_CUMULATIVE";
			break;
		case MissionsController.Type.PlayGames:
			description = "MISSION_PLAY_GAMES";
			break;
		case MissionsController.Type.ReachHeightCumulative:
			description = "MISSION_REACH_HEIGHT_CUMULATIVE";
			break;
		case MissionsController.Type.ReachHeightNoDefaultSkin:
			description = "MISSION_REACH_HEIGHT_NO_DEFAULT_CHARACTER";
			break;
		case MissionsController.Type.ReachHeightNoSuperDash:
			description = "MISSION_REACH_HEIGHT_NO_SUPER_DASH";
			break;
		case MissionsController.Type.ReachHeigth:
			description = "MISSION_REACH_HEIGHT";
			break;
		case MissionsController.Type.UseLottery:
			description = "MISSION_LOTTERY";
			break;
		case MissionsController.Type.UseSuperDash:
			description = "MISSION_USE_SUPER_DASH";
			break;
		case MissionsController.Type.UseSuperDashCumulative:
			description = "MISSION_USE_SUPER_DASH_CUMULATIVE";
			break;
		case MissionsController.Type.DestroyObstaclesSuperDashCumulative:
			description = "MISSION_DESTROY_WOODEN_SUPER_DASH_CUMULATIVE";
			break;
		case MissionsController.Type.KnockOffEnemiesSuperDashCumulative:
			description = "MISSION_KNOCK_DOWN_ENEMY_SUPER_DASH_CUMULATIVE";
			break;
		default:
			break;
		}
		
		// With amount 1, CollectCoins looks up MISSION_COLLECT_COINS_SINGLE instead of
		// MISSION_COLLECT_COINS.
		if(amount == 1)
			description += "_SINGLE";
		
		return Localization.Get(description);
	}
	
	/// <summary>
	/// Current progress: the live MissionsController counter for this type minus the stored
	/// baseline.
	/// </summary>
	public int Property
	{
		get
		{ 
			// Starts at 0, so a type without a case yields 0 before the baseline is subtracted.
			int property = 0;
			
			// Each case reads the static counter with the same name, except ReachHeigth, which
			// reads MissionsController.ReachHeight.
			switch(type)
			{
			case MissionsController.Type.BuyItem:
				property = MissionsController.BuyItem;
				break;
			case MissionsController.Type.BuyUseExtraLife:
				property = MissionsController.BuyUseExtraLife;
				break;
			case MissionsController.Type.BuyUseMagnet:
				property = MissionsController.BuyUseMagnet;
				break;
			case MissionsController.Type.BuyUseSuperDash:
				property = MissionsController.BuyUseSuperDash;
				break;
			case MissionsController.Type.CollectCoins:
				property = MissionsController.CollectCoins;
				break;
			case MissionsController.Type.CollectCoinsCumulative:
				property = MissionsController.CollectCoinsCumulative;
				break;
			case MissionsController.Type.CollectSuperCoins:
				property = MissionsController.CollectSuperCoins;
				break;
			case MissionsController.Type.CollectSuperCoinsCumulative:
				property = MissionsController.CollectSuperCoinsCumulative;
				break;
			case MissionsController.Type.DestroyObstaclesSuperDash:
				property = MissionsController.DestroyObstaclesSuperDash;
				break;
			case MissionsController.Type.DestroyObstaclesSuperDashCumulative:
				property = MissionsController.DestroyObstaclesSuperDashCumulative;
				break;
			case MissionsController.Type.KnockOffEnemies:
				property = MissionsController.KnockOffEnemies;
				break;
			case MissionsController.Type.KnockOffEnemiesCumulative:
				property = MissionsController.KnockOffEnemiesCumulative;
				break;
			case MissionsController.Type.KnockOffEnemiesSuperDash:
				property = MissionsController.KnockOffEnemiesSuperDash;
				break;
			case MissionsController.Type.KnockOffEnemiesSuperDashCumulative:
				property = MissionsController.KnockOffEnemiesSuperDashCumulative;
				break;
			case MissionsController.Type.NearMissBarrel:
				property = MissionsController.NearMissBarrel;
				break;
			case MissionsController.Type.NearMissObstacle:
				property = MissionsController.NearMissObstacle;
				break;
			case MissionsController.Type.NearMissBarrelCumulative:
				property = MissionsController.NearMissBarrelCumulative;
				break;
			case MissionsController.Type.NearMissObstacleCumulative:
				property = MissionsController.NearMissObstacleCumulative;
				break;
			case MissionsController.Type.PlayGames:
				property = MissionsController.PlayGames;
				break;
			case MissionsController.Type.ReachHeightCumulative:
				property = MissionsController.ReachHeightCumulative;
				break;
			case MissionsController.Type.ReachHeightNoDefaultSkin:
				property = MissionsController.ReachHeightNoDefaultSkin;
				break;
			case MissionsController.Type.ReachHeightNoSuperDash:
				property = MissionsController.ReachHeightNoSuperDash;
				break;
			case MissionsController.Type.ReachHeigth:
				property = MissionsController.ReachHeight;
				break;
			case MissionsController.Type.UseLottery:
				property = MissionsController.UseLottery;
				break;
			case MissionsController.Type.UseSuperDash:
				property = MissionsController.UseSuperDash;
				break;
			case MissionsController.Type.UseSuperDashCumulative:
				property = MissionsController.UseSuperDashCumulative;
				break;
			default:
				break;
			}
			
			// Example: a counter at 12 with a baseline of 7 gives progress 5.
			property = property - InitialValue;
			
			return property;
		}
	}
	
	/// <summary>
	/// These values double as the coin reward through the reward property, so changing them changes
	/// payouts.
	/// </summary>
	public enum Difficulty
	{
		Easy = 1,
		Medium = 2,
		Hard = 3
	}
}
