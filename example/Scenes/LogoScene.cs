// Build index 0: the logo, the version check and the managers that live across scenes.
using System;
using UnityEngine;
using static Example.Scenes.Build;

namespace Example.Scenes
{
	/// <summary>
	/// Builds the first scene's objects through the Build helpers; only Create is called from
	/// outside, and each private method adds one manager tree.
	/// </summary>
	internal static class LogoScene
	{
		public static void Create()
		{
			MainCamera();
			GameObject logo = Make("Logo");
			Add<VersionControl>(logo);
			Add<LogoScreen>(logo);
			Add<SpriteRenderer>(logo, r => r.sprite = Art("logo", 4, 4));

			// Every manager here gets a null parent, so it sits at the scene root. AdMobHelper and
			// IAPManager call DontDestroyOnLoad in Awake, and Unity applies that only to root
			// objects.
			Make<SaveManager>("SaveManager", null);
			Make<LocalizationManager>("LocalizationManager", null);
			Make<SocialManager>("SocialManager", null);
			Sounds();
			Audio();
			Missions();
			Make<AdMobHelper>("AdMobHelper", null);
			Make<AdsManager>("AdsManager", null);
			// The product ids are the names of ItemPremium.Type, the same strings the shop's
			// ItemPremium items use as productId. IAPManager registers one product per name,
			// COIN_PACK as consumable and all the others as non-consumable.
			Make<IAPManager>("IAPManager", null, m => m.productIds = Enum.GetNames(typeof(ItemPremium.Type)));
		}

		static void Sounds()
		{
			// The effect source sits on the root object, and the two music sources sit on children
			// named Music A and Music B.
			GameObject go = Make("SoundController");
			AudioSource sfx = Add<AudioSource>(go);
			AudioSource musicA = Make<AudioSource>("Music A", go.transform);
			AudioSource musicB = Make<AudioSource>("Music B", go.transform);
			Add<SoundController>(go, s =>
			{
				s.sfxSource = sfx;
				s.musicSources = new[] { musicA, musicB };
				// Clips come in Enum.GetNames order, which is the order of the enum values, and
				// each clip is named after its constant. Music clips add a Music prefix, so a
				// Music constant X loads MusicX.
				s.sounds = Array.ConvertAll(Enum.GetNames(typeof(SoundFX)), n => Clip(n, 0.5f));
				s.musics = Array.ConvertAll(Enum.GetNames(typeof(Music)), n => Clip("Music" + n, 60f));
			});
		}

		static void Audio()
		{
			// A second audio tree, separate from SoundController's, with its own music and effect
			// sources as children.
			GameObject go = Make("AudioManager");
			AudioSource music = Make<AudioSource>("Music", go.transform);
			AudioSource sfx = Make<AudioSource>("Sfx", go.transform);
			Add<AudioManager>(go, a =>
			{
				a.musicSource = music;
				a.sfxSource = sfx;
			});
		}

		/// <summary>One mission for each MissionsController.Type, and a few player levels.</summary>
		static void Missions()
		{
			object[,] missions =
			{
				{ MissionsController.Type.ReachHeigth, 100f, Mission.Difficulty.Easy },
				{ MissionsController.Type.KnockOffEnemies, 3f, Mission.Difficulty.Medium },
				{ MissionsController.Type.UseSuperDash, 1f, Mission.Difficulty.Easy },
				{ MissionsController.Type.UseLottery, 1f, Mission.Difficulty.Medium },
				{ MissionsController.Type.KnockOffEnemiesSuperDash, 2f, Mission.Difficulty.Hard },
				{ MissionsController.Type.DestroyObstaclesSuperDash, 3f, Mission.Difficulty.Medium },
				{ MissionsController.Type.CollectCoins, 20f, Mission.Difficulty.Easy },
				{ MissionsController.Type.CollectCoinsCumulative, 200f, Mission.Difficulty.Hard },
				{ MissionsController.Type.CollectSuperCoins, 2f, Mission.Difficulty.Medium },
				{ MissionsController.Type.ReachHeightNoSuperDash, 150f, Mission.Difficulty.Medium },
				{ MissionsController.Type.ReachHeightNoDefaultSkin, 100f, Mission.Difficulty.Medium },
				{ MissionsController.Type.BuyUseSuperDash, 1f, Mission.Difficulty.Easy },
				{ MissionsController.Type.BuyUseExtraLife, 1f, Mission.Difficulty.Easy },
				{ MissionsController.Type.BuyUseMagnet, 1f, Mission.Difficulty.Easy },
				{ MissionsController.Type.BuyItem, 1f, Mission.Difficulty.Easy },
				{ MissionsController.Type.PlayGames, 5f, Mission.Difficulty.Easy },
				{ MissionsController.Type.UseSuperDashCumulative, 10f, Mission.Difficulty.Hard },
				{ MissionsController.Type.ReachHeightCumulative, 1000f, Mission.Difficulty.Hard },
				{ MissionsController.Type.KnockOffEnemiesCumulative, 20f, Mission.Difficulty.Hard },
				{ MissionsController.Type.CollectSuperCoinsCumulative, 10f, Mission.Difficulty.Hard },
				{ MissionsController.Type.NearMissObstacle, 3f, Mission.Difficulty.Medium },
				{ MissionsController.Type.NearMissBarrel, 2f, Mission.Difficulty.Medium },
				{ MissionsController.Type.NearMissBarrelCumulative, 10f, Mission.Difficulty.Hard },
				{ MissionsController.Type.NearMissObstacleCumulative, 15f, Mission.Difficulty.Hard },
				{ MissionsController.Type.DestroyObstaclesSuperDashCumulative, 15f, Mission.Difficulty.Hard },
				{ MissionsController.Type.KnockOffEnemiesSuperDashCumulative, 10f, Mission.Difficulty.Hard },
			};
			// GetLength(0) is the row count, 26 here, so a new row adds a mission without touching
			// the loop.
			Mission[] list = new Mission[missions.GetLength(0)];
			for (int i = 0; i < list.Length; i++)
			{
				// Each cell is unboxed to its exact type, so amounts must stay float literals:
				// (float) on a boxed int such as 100 throws InvalidCastException.
				MissionsController.Type type = (MissionsController.Type)missions[i, 0];
				// alias and icon come from the type name, so ReachHeigth looks up
				// icon_ReachHeigth, and renaming a constant changes which art is loaded.
				list[i] = new Mission
				{
					alias = type.ToString(),
					type = type,
					amount = (float)missions[i, 1],
					difficulty = (Mission.Difficulty)missions[i, 2],
					showTracking = true,
					icon = Art("icon_" + type),
				};
			}
			Make<MissionsController>("MissionsController", null, m =>
			{
				m.missions = list;
				// Four levels with rising skull counts (3, 5, 8, 12) and rewards (100 to 500).
				m.playerLevel = new[]
				{
					new Level { name = "PLAYER_LEVEL_1", skulls = 3, reward = 100 },
					new Level { name = "PLAYER_LEVEL_2", skulls = 5, reward = 200 },
					new Level { name = "PLAYER_LEVEL_3", skulls = 8, reward = 300 },
					new Level { name = "PLAYER_LEVEL_4", skulls = 12, reward = 500 },
				};
			});
		}
	}
}
