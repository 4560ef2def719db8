// Build index 2: a run. The hero climbs at x = 0 between two walls: its sprite is at x = -1 on
// the left and mirrored (localScale.x -1) on the right. Spawned objects are built on the left
// and mirrored the same way. The interface hangs under the UI camera, away from the climb.
using System;
using UnityEngine;
using static Example.Scenes.Build;

namespace Example.Scenes
{
	/// <summary>
	/// Builds the run scene from code. Create makes the shared objects, the hero, the water, the
	/// spawner with its prefabs and the UI, and each component's references are filled inside the
	/// lambda that adds it. Builders that need an earlier object take it as a parameter, so the
	/// call order in Create matters.
	/// </summary>
	internal static class GameScene
	{
		/// <summary>
		/// The numbering starts at 8, the first user layer in Unity's numbering.
		/// </summary>
		public const int Blocker = 8, Player = 9, Sensor = 10, BlockEnd = 11;

		/// <summary>The project's layers and their collision matrix.</summary>
		public static void Layers()
		{
			// Engine.layerNames is indexed by layer number, so each name belongs to its constant
			// above.
			Engine.layerNames[Blocker] = "Blocker";
			Engine.layerNames[Player] = "Player";
			Engine.layerNames[Sensor] = "PlayerSensor";
			Engine.layerNames[BlockEnd] = "BlockEnd";
			// BlockEnd ignores Default, Blocker, PlayerSensor and its own layer; Player is not in
			// the list, so of the named layers only Player still meets it.
			foreach (int layer in new[] { 0, Blocker, Sensor, BlockEnd })
				Physics2D.IgnoreLayerCollision(BlockEnd, layer);
		}

		public static void Create()
		{
			Camera uiCamera = UICamera();
			Transform ui = uiCamera.transform;
			// x = 100 keeps every widget parented under the UI camera far from the hero's camera
			// near x = 0.
			ui.position = new Vector3(100, 0, 0);

			Make<Balance>("Balance", null);
			Make<GameVariables>("GameVariables", null);

			// The camera is a child that Hero creates; it is fetched back here so the background
			// and clouds hang under it and move with the view.
			Character character = Hero(ui);
			Camera camera = character.GetComponentInChildren<Camera>();
			Transform cameraTransform = camera.transform;
			Add<SpriteRenderer>(Make("Background", cameraTransform, 0, 0), r => r.sprite = Art("background", 6, 10));
			// Finds the Background object made on the line above. Its sprite array has one entry
			// per BackgroundSelection.Backgrounds name, in enum order.
			Add<ChangeBackgroundSprite>(cameraTransform.Find("Background").gameObject, c =>
				c.backgrounds = Array.ConvertAll(Enum.GetNames(typeof(BackgroundSelection.Backgrounds)), n => Art("background_" + n, 6, 10)));
			for (int i = 0; i < 3; i++)
			{
				// Relative to the camera, the three clouds sit at (-2, 3), (0, 1) and (2, -1).
				GameObject cloud = Make("Cloud" + (i + 1), cameraTransform, -2 + 2 * i, 3 - 2 * i);
				Add<SpriteRenderer>(cloud, r => r.sprite = Art("cloud", 1.5f, 0.8f));
				// Only destroy and the top and bottom checks are switched off; the left and right
				// checks keep their defaults.
				Add<CheckBounds>(cloud, b =>
				{
					b.destroy = false;
					b.topCheck = false;
					b.bottomCheck = false;
				});
				Add<Nuvem>(cloud, n => { n.minVel = 0.2f; n.maxVel = 0.6f; });
			}

			// The water starts 9 units below the hero. Its "Top" child, tagged "Game Over", is a 6
			// × 10 trigger.
			GameObject water = Make("Water", null, 0, -9);
			// Kinematic with no gravity, so physics forces never move it; only scripts do.
			Add<Rigidbody2D>(water, r => { r.gravityScale = 0; r.isKinematic = true; });
			Add<SpriteRenderer>(water, r => r.sprite = Art("water", 6, 10));
			GameObject waterTop = Make("Top", water.transform);
			waterTop.tag = "Game Over";
			Add<BoxCollider2D>(waterTop, c => { c.size = new Vector2(6, 10); c.isTrigger = true; });
			Add<Water>(water, w => w.character = character);
			// The reference is kept so it can be handed to GameController below.
			WaterRewind waterRewind = Add<WaterRewind>(water, w => w.rewindVel = 30);

			SpawnHandler spawner = Spawner(character);
			// Hero added CharacterTutorial earlier, and the spawner needs the character, so Hero
			// must run before Spawner; only then can this link be set.
			character.GetComponent<CharacterTutorial>().spawnHandler = spawner;

			Transform bestLine = Make("BestLine", null).transform;
			Add<SpriteRenderer>(bestLine.gameObject, r => r.sprite = Art("best_line", 6, 0.1f));
			// Created last among the world objects, so its lambda can reference the rewind effect,
			// the water and the best line.
			Make<GameController>("GameController", null, g =>
			{
				g.rewindEffect = character.GetComponent<RewindEffect>();
				g.waterRewind = waterRewind;
				g.bestLine = bestLine;
			});

			Make<SwipeCheck>("SwipeCheck", null, s => s.circle = Make<UI2DSprite>("Circle", ui));
			Hud(ui);
			PopupScreen(ui);
			Wallet(ui);
		}

		/// <summary>
		/// Every character gets the same states; the name only labels the controller. "Puxando"
		/// lasts 0.4 s and fires "PullEnemy" at 0.2 s, halfway through. "Dead" lasts 0.5 s, and
		/// "Dash" loops with a 0.5 s length.
		/// </summary>
		static RuntimeAnimatorController Controller(string name)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(name);
			AnimationState pull = new AnimationState { name = "Puxando", length = 0.4f };
			pull.events.Add(new System.Collections.Generic.KeyValuePair<float, string>(0.2f, "PullEnemy"));
			c.states["Puxando"] = pull;
			c.states["Dead"] = new AnimationState { name = "Dead", length = 0.5f };
			c.states["Dash"] = new AnimationState { name = "Dash", length = 0.5f, loop = true };
			return c;
		}

		/// <summary>A prefab that plays once and goes: hits, breaks, side changes, icons.</summary>
		static GameObject Effect(string name)
		{
			// The single default state carries the effect's own name and lasts 0.5 s, with
			// DestroyOnAnimationEnd on the same object; the caller gets back Engine.Prefab's
			// result.
			GameObject go = Make(name);
			Add<SpriteRenderer>(go, r => r.sprite = Art(name, 0.5f, 0.5f));
			Add<Animator>(go, a => a.runtimeAnimatorController = new RuntimeAnimatorController(name) { defaultState = new AnimationState { name = name, length = 0.5f } });
			Add<DestroyOnAnimationEnd>(go);
			return Engine.Prefab(go);
		}

		/// <summary>
		/// Creates a child collider object at (x, y) with the given size; it defaults to tag
		/// "Untagged" and layer 0.
		/// </summary>
		static BoxCollider2D Box(string name, Transform parent, float x, float y, float width, float height, bool trigger, string tag = "Untagged", int layer = 0)
		{
			GameObject go = Make(name, parent, x, y);
			go.tag = tag;
			go.layer = layer;
			return Add<BoxCollider2D>(go, c => { c.size = new Vector2(width, height); c.isTrigger = trigger; });
		}

		static Character Hero(Transform ui)
		{
			GameObject root = Make("Character");
			// Gravity is zero and rotation is frozen, so the climb is moved by script and contacts
			// never spin the hero.
			Add<Rigidbody2D>(root, r => { r.gravityScale = 0; r.freezeRotation = true; });
			// Two nested "sprite" objects: the body and every sensor are children of the first, so
			// they move together with it.
			Transform side = Make("sprite", root.transform).transform;
			GameObject body = Make("sprite", side, -1, 0);
			SpriteRenderer renderer = Add<SpriteRenderer>(body, r => r.sprite = Art("hero", 0.8f, 1));
			Animator animator = Add<Animator>(body);
			Add<CharacterAnimationEvents>(body);

			GameObject magnet = Make("Magnet", side, -1, 0);
			magnet.tag = "Magnet";
			magnet.layer = Sensor;
			// A 2.5-radius trigger that starts disabled, tagged "Magnet" on the PlayerSensor
			// layer.
			Add<CircleCollider2D>(magnet, c => { c.radius = 2.5f; c.isTrigger = true; c.enabled = false; });
			Box("CoinCollector", side, -1, 0, 1, 1, true, "CoinCollector", Sensor);
			// The only solid hero collider, 0.8 × 1, and the only one on the Player layer; the
			// other boxes are PlayerSensor triggers.
			Add<CharacterCollision>(Box("Collision", side, -1, 0, 0.8f, 1, false, "Jogador", Player).gameObject);
			// BlockSwipe sits at x = +1, opposite the body at -1, and is taller at 1 × 1.5.
			Add<CharacterBlockSwipe>(Box("BlockSwipe", side, 1, 0, 1, 1.5f, true, "Untagged", Sensor).gameObject);
			// DashSafe is a 1 × 2 trigger that starts disabled.
			BoxCollider2D dashSafe = Box("DashSafe", side, -1, 0, 1, 2, true, "Untagged", Sensor);
			dashSafe.enabled = false;
			Add<DashSafeTrigger>(dashSafe.gameObject);

			// Parented to the root rather than to the side object, 1 unit below the hero; its only
			// state, "Begin", lasts 0.3 s, and the beam starts inactive.
			GameObject beam = Make("DashBeam", root.transform, 0, -1);
			Add<Animator>(beam, a =>
			{
				a.runtimeAnimatorController = new RuntimeAnimatorController("DashBeam");
				a.runtimeAnimatorController.states["Begin"] = new AnimationState { name = "Begin", length = 0.3f };
			});
			beam.SetActive(false);

			Camera camera = MainCamera(root.transform);
			// The camera sits 2.5 units above the hero, at z = -10.
			camera.transform.localPosition = new Vector3(0, 2.5f, -10);
			CameraShake shake = Add<CameraShake>(camera.gameObject);

			Transform reviveBeam = Make("ReviveBeam", null).transform;
			Add<SpriteRenderer>(reviveBeam.gameObject, r => r.sprite = Art("revive_beam", 0.5f, 10));

			UISprite blank = SpriteWidget("BlankScreen", ui, "white");
			// Alpha 0 keeps the white screen invisible until something raises its alpha.
			blank.alpha = 0;

			GameObject hit = Effect("Hit");
			GameObject changeSide = Effect("ChangeSideEffect");
			Character character = Add<Character>(root, c =>
			{
				c.sprite = body.transform;
				c.spriteRenderer = renderer;
				c.myAnimator = animator;
				c.dashBeam = beam;
				c.hitPrefab = hit;
				c.changeSidePrefab = changeSide;
				c.blankScreen = blank;
				// One controller per CharacterSelection.Characters name, in enum order.
				c.controllers = Array.ConvertAll(Enum.GetNames(typeof(CharacterSelection.Characters)), Controller);
			});
			Add<CharacterIntroAnimation>(root, c => c.cameraShake = shake);
			Add<RewindEffect>(root, r =>
			{
				r.reviveBeam = reviveBeam;
				r.sprite = body.transform;
			});

			// The tutorial widgets hang under the UI, while their component lives on the hero
			// root.
			Transform tutorial = Make("Tutorial", ui).transform;
			Add<CharacterTutorial>(root, t =>
			{
				t.leftText = Label("LeftText", tutorial);
				t.rightText = Label("RightText", tutorial);
				// Moves from y = -1.2 to -0.8 over 0.5 s and stays disabled until started.
				t.barTween = Make<TweenPosition>("EnergyBarHint", tutorial, tw => { tw.from = new Vector3(0, -1.2f, 0); tw.to = new Vector3(0, -0.8f, 0); tw.duration = 0.5f; tw.enabled = false; });
				t.leftTap = Make("LeftTap", tutorial);
				t.leftSwipe = Make("LeftSwipe", tutorial);
				t.rightTap = Make("RightTap", tutorial);
				t.rightSwipe = Make("RightSwipe", tutorial);
				foreach (GameObject hint in new[] { t.leftTap, t.leftSwipe, t.rightTap, t.rightSwipe })
				{
					// Each of the four hints gets a finger alternating "finger_up" and
					// "finger_down" every 0.5 s; the hints start inactive.
					Add<ChangeSprite>(SpriteWidget("Finger", hint.transform).gameObject, c => { c.spritesName = new[] { "finger_up", "finger_down" }; c.timeToChange = 0.5f; });
					hint.SetActive(false);
				}
			});
			return character;
		}

		/// <summary>Spawned objects leave only through the bottom of the screen.</summary>
		static CheckBounds Bounds(GameObject go)
		{
			return Add<CheckBounds>(go, b =>
			{
				// Unlike the clouds, destroy is left at its default here.
				b.topCheck = false;
				b.leftCheck = false;
				b.rightCheck = false;
			});
		}

		static SpawnHandler Spawner(Character character)
		{
			GameObject root = Make("SpawnHandler");
			Transform totems = Make("Totems", root.transform).transform;
			var totemList = new System.Collections.Generic.List<Transform>();
			for (int i = 0; i < 3; i++)
			{
				// Three wall totems at y = 0, 10 and 20, each 10 tall, tile 30 units of wall in
				// the totens list.
				GameObject totem = Make("Totem" + (i + 1), totems, 0, i * 10);
				Add<SpriteRenderer>(totem, r => r.sprite = Art("wall", 6, 10));
				totemList.Add(totem.transform);
			}

			// One break effect and one near-miss icon are shared by the single totem and both
			// barrels.
			GameObject breakEffect = Effect("WoodBreak");
			GameObject nearMissIcon = Effect("NearMissIcon");

			GameObject single = Make("TotemSingle");
			Add<SpriteRenderer>(Make("sprite", single.transform, -1, 0), r => r.sprite = Art("totem", 1, 1.5f));
			Add<Wooden>(single, w => w.sprites = new[] { Art("totem_a", 1, 1.5f), Art("totem_b", 1, 1.5f) });
			// The solid obstacle is at x = -1 on the Blocker layer; the NearMiss trigger is
			// mirrored at +1, and a thin Shield trigger lies at -0.5, between the obstacle and the
			// centre.
			BoxCollider2D obstacle = Box("Obstacle", single.transform, -1, 0, 1, 1.5f, false, "Obstacle", Blocker);
			Add<BreakableObject>(obstacle.gameObject, b => b.breakAnimation = breakEffect);
			Add<NearMiss>(Box("NearMiss", single.transform, 1, 0, 1, 1.5f, true, "NearMiss").gameObject, n =>
			{
				n.obstacle = NearMiss.Obstacles.Single;
				n.iconFeedback = nearMissIcon;
			});
			Box("Shield", single.transform, -0.5f, 0, 0.4f, 1.5f, true, "Shield");
			Add<ObstacleSide>(single);
			Bounds(single);

			GameObject enemy = Enemy<Enemy>("Enemy", character);
			GameObject aggressive = Enemy<EnemyAggressive>("EnemyAggressive", character);
			EnemyAggressive attacker = aggressive.GetComponent<EnemyAggressive>();
			// Only the aggressive enemy gets an ObstacleSide and an Attack trigger that points
			// back at it.
			attacker.obstacleSide = Add<ObstacleSide>(aggressive);
			Add<EnemyAttack>(Box("Attack", aggressive.transform, -1, 0, 0.8f, 0.8f, true).gameObject, a => a.enemy = attacker);

			GameObject barrel = Barrel<Barrel>("Barrel", breakEffect, nearMissIcon);
			GameObject barrelFollow = Barrel<BarrelFollow>("BarrelFollow", breakEffect, nearMissIcon);

			GameObject moss = Make("Moss");
			Add<SpriteRenderer>(Make("sprite", moss.transform, -1, 0), r => r.sprite = Art("moss", 1, 2));
			Box("Trigger", moss.transform, -1, 0, 1, 2, true, "Moss");
			Add<Moss>(moss);
			Bounds(moss);

			GameObject coin = Coin("Coin", "coin");
			GameObject superCoin = Coin("SuperCoin", "super_coin");

			GameObject end = Make("BlockEnd");
			end.layer = BlockEnd;
			// A 6 × 0.2 trigger on the BlockEnd layer; because of Layers, the hero's Player
			// collider is the named layer it still meets.
			Add<BoxCollider2D>(end, c => { c.size = new Vector2(6, 0.2f); c.isTrigger = true; });
			Add<CreateObstacleCollision>(end, c => c.character = character);

			// These nine go through Engine.Prefab before the spawner receives them; the totems do
			// not, and stay live scene objects in a list.
			foreach (GameObject prefab in new[] { single, enemy, aggressive, barrel, barrelFollow, moss, coin, superCoin, end }) Engine.Prefab(prefab);
			return Add<SpawnHandler>(root, s =>
			{
				s.totens = totemList;
				s.totemSingle = single;
				s.enemy = enemy;
				s.enemyAggresive = aggressive;
				s.barrel = barrel;
				s.barrelFollow = barrelFollow;
				s.moss = moss;
				s.coin = coin;
				s.superCoin = superCoin;
				s.trigger = end;
			});
		}

		/// <summary>
		/// T must derive from Enemy, so one builder serves both kinds. The art name is lowercased,
		/// so "EnemyAggressive" gives "enemyaggressive". The weakness box, 1 × 1.2, is a little
		/// taller than the 1 × 1 body box, and every call makes its own EnemyHit effect.
		/// </summary>
		static GameObject Enemy<T>(string name, Character character) where T : Enemy
		{
			GameObject enemy = Make(name);
			Add<Rigidbody2D>(enemy, r => { r.gravityScale = 0; r.freezeRotation = true; });
			GameObject sprite = Make("sprite", enemy.transform, -1, 0);
			Add<SpriteRenderer>(sprite, r => r.sprite = Art(name.ToLowerInvariant(), 0.8f, 1));
			Box("EnemyWeakness", enemy.transform, -1, 0, 1, 1.2f, true, "EnemyWeakness");
			Box("Enemy", enemy.transform, -1, 0, 1, 1, true, "Enemy");
			GameObject hit = Effect("EnemyHit");
			Add<T>(enemy, e =>
			{
				e.spriteTransform = sprite.transform;
				e.hitPrefab = hit;
			});
			Bounds(enemy);
			return enemy;
		}

		static GameObject Barrel<T>(string name, GameObject breakEffect, GameObject nearMissIcon) where T : Barrel
		{
			GameObject barrel = Make(name);
			Add<Rigidbody2D>(barrel, r => { r.gravityScale = 0; r.isKinematic = true; });
			// The graphic sits at x = -1 with a solid 0.8 collider. Its NearMiss box at x = 2
			// inside the graphic ends up at +1 in barrel space, the same side as the totem's
			// NearMiss.
			GameObject graphic = Make("graphic", barrel.transform, -1, 0);
			graphic.tag = "Barrel";
			Add<SpriteRenderer>(graphic, r => r.sprite = Art(name.ToLowerInvariant(), 0.8f, 0.8f));
			Add<BoxCollider2D>(graphic, c => c.size = new Vector2(0.8f, 0.8f));
			Add<BreakableObject>(graphic, b => b.breakAnimation = breakEffect);
			Add<NearMiss>(Box("NearMiss", graphic.transform, 2, 0, 1, 0.8f, true, "NearMiss").gameObject, n =>
			{
				n.obstacle = NearMiss.Obstacles.Barrel;
				n.iconFeedback = nearMissIcon;
			});
			// A 4 × 0.5 trigger centred on the barrel.
			BoxCollider2D trigger = Box("Trigger", barrel.transform, 0, 0, 4, 0.5f, true);
			GameObject warning = Make("Warning", barrel.transform, -1, 0);
			Add<SpriteRenderer>(warning, r => r.sprite = Art("warning", 0.5f, 0.5f));
			Add<Animator>(warning, a =>
			{
				a.runtimeAnimatorController = new RuntimeAnimatorController("Warning");
				// The warning loops "AlmostFalling" with a 0.2 s length.
				a.runtimeAnimatorController.states["AlmostFalling"] = new AnimationState { name = "AlmostFalling", length = 0.2f, loop = true };
			});
			Add<T>(barrel, b =>
			{
				b.explanation = warning.transform;
				b.graphicComponent = graphic;
				b.tigger = trigger;
				b.breakAnimation = breakEffect;
			});
			// CheckBounds watches the graphic's renderer, because the barrel root has no renderer
			// of its own.
			Bounds(barrel).spriteRenderer = graphic.GetComponent<SpriteRenderer>();
			return barrel;
		}

		static GameObject Coin(string name, string art)
		{
			GameObject coin = Make(name);
			Add<Rigidbody2D>(coin, r => r.gravityScale = 0);
			Add<SpriteRenderer>(Make("sprite", coin.transform, -1, 0), r => r.sprite = Art(art, 0.5f, 0.5f));
			// The collider is on the root while the sprite is a child at x = -1, so an offset of
			// -1 lines the collider up with the sprite.
			Add<CircleCollider2D>(coin, c => { c.radius = 0.25f; c.offset = new Vector2(-1, 0); c.isTrigger = true; });
			Add<Coin>(coin);
			Bounds(coin);
			return coin;
		}

		static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to, float duration = 0.5f)
		{
			// The object is placed at from right away, so it waits at its start point while the
			// tween stays disabled.
			go.transform.localPosition = from;
			return Add<TweenPosition>(go, t =>
			{
				t.from = from;
				t.to = to;
				t.duration = duration;
				t.enabled = false;
			});
		}

		static void Hud(Transform ui)
		{
			GameObject hud = Make("HUD", ui);
			GameObject top = Make("Top", hud.transform);
			// The top bar slides from y = 0.4 to 0 over the default 0.5 s.
			TweenPosition topTween = Slide(top, new Vector3(0, 0.4f, 0), Vector3.zero);
			UILabel points = Label("Points", top.transform, "0m");
			UILabel coins = Label("Coins", top.transform, "0");
			GameObject coinIcon = Make("CoinIcon", top.transform, -0.4f, 0.9f);
			UISprite energy = SpriteWidget("Energy", top.transform, "energy_bar");
			// The energy bar starts empty; the TweenColor below goes from white to yellow in 0.2 s
			// once enabled.
			energy.fillAmount = 0;
			Add<TweenColor>(energy.gameObject, t => { t.from = Color.white; t.to = Color.yellow; t.duration = 0.2f; t.enabled = false; });

			GameObject pauseButton = Make("PauseButton", hud.transform);
			// The pause button slides from y = 1.2 down to 0.9.
			TweenPosition pauseTween = Slide(pauseButton, new Vector3(0.5f, 1.2f, 0), new Vector3(0.5f, 0.9f, 0));
			UILabel resume = Label("ResumeCountdown", hud.transform);
			resume.gameObject.SetActive(false);

			GameObject missions = MissionPanel("MissionsPopup", hud.transform, false);
			Slide(missions, new Vector3(-1.5f, 0.2f, 0), new Vector3(0, 0.2f, 0));

			GameObject consumables = Make("Consumables", hud.transform);
			TweenPosition consumablesTween = Slide(consumables, new Vector3(0, -1.5f, 0), new Vector3(0, -0.6f, 0));
			Add<ConsumablesSelectController>(consumables);
			// One button per consumable type, in enum order and named after the value; the same
			// enum drives the row of used icons, which start hidden.
			foreach (ItemConsumable.Type type in Enum.GetValues(typeof(ItemConsumable.Type)))
			{
				GameObject button = Make(type.ToString(), consumables.transform);
				SpriteWidget("bg", button.transform, "button");
				Label("quantity", button.transform);
				SpriteWidget("selected", button.transform, "selected");
				SpriteWidget("icon", button.transform, "icon_" + type);
				Add<UIButton>(button);
				Add<ConsumableSelect>(button, c => c.type = type);
			}
			GameObject used = Make("ConsumablesUsed", hud.transform, -0.4f, 0.75f);
			Add<UIGrid>(used, g => g.cellWidth = 0.1f);
			foreach (ItemConsumable.Type type in Enum.GetValues(typeof(ItemConsumable.Type)))
				SpriteWidget(type.ToString(), used.transform, "icon_" + type).gameObject.SetActive(false);

			GameObject gameOver = GameOverScreen(hud.transform);
			GameObject pause = Make("Pause", hud.transform);
			FixedLabel("Title", pause.transform, "PAUSE");
			pause.SetActive(false);
			GameObject continueScreen = Make("Continue", hud.transform);
			UILabel countdown = Label("Countdown", continueScreen.transform);
			GameObject portrait = Make("Portrait", continueScreen.transform);
			Add<SpriteRenderer>(portrait);
			// Portraits line up with CharacterSelection.Characters in enum order.
			Add<ChangeCharacterSprite>(portrait, c =>
				c.characters = Array.ConvertAll(Enum.GetNames(typeof(CharacterSelection.Characters)), n => Art("portrait_" + n)));
			// The pause and continue screens both start inactive.
			continueScreen.SetActive(false);
			GameObject missionsScreen = MissionsScreen(hud.transform);

			GameObject completed = Make("MissionCompleted", hud.transform);
			Transform completedSkulls = Make("Skulls", completed.transform).transform;
			for (int i = 0; i < 3; i++) SpriteWidget("Skull" + (i + 1), completedSkulls, "skull");
			Add<UIGrid>(completedSkulls.gameObject, g => g.cellWidth = 0.1f);
			Add<MissionCompletedPopup>(completed, p =>
			{
				// Slides from y = 1.4 to 0.7 over 0.3 s.
				p.tween = Slide(completed, new Vector3(0, 1.4f, 0), new Vector3(0, 0.7f, 0), 0.3f);
				p.icon = SpriteWidget("Icon", completed.transform);
				p.description = Label("Description", completed.transform);
				p.skulls = completedSkulls;
			});

			Add<HUDController>(hud, h =>
			{
				h.points = points;
				h.coins = coins;
				h.energy = energy;
				h.pauseButton = pauseButton;
				h.resumeCountdown = resume;
				h.continueCountdown = countdown;
				h.consumables = consumables;
				h.consumablesUsed = used;
				h.missions = missions;
				// A one-element array: the top bar is the only HUD tween.
				h.hudTween = new[] { topTween };
				h.pauseTween = pauseTween;
				h.consumablesTween = consumablesTween;
				h.coinSprite = coinIcon.transform;
				h.coinScale = Add<TweenScale>(coinIcon, t => { t.from = Vector3.one; t.to = Vector3.one * 1.3f; t.duration = 0.1f; t.enabled = false; });
				h.energyBarColors = new[] { Color.white, Color.yellow, Color.red };
				h.gameOverScreen = gameOver;
				h.pauseScreen = pause;
				h.continueScreen = continueScreen;
				h.missionsScreen = missionsScreen;
			});
		}

		/// <summary>
		/// The three mission rows and the level bar. Rows of the popup slide in (their tweens are
		/// its lines); the skulls of the missions screen fly to the level bar.
		/// </summary>
		public static GameObject MissionPanel(string name, Transform parent, bool flyingSkulls)
		{
			GameObject panel = Make(name, parent);
			MissionMenu.MissionRow[] rows = new MissionMenu.MissionRow[3];
			for (int i = 0; i < 3; i++)
			{
				// The rows end at y = 0.2, 0 and -0.2, each sliding in from x = -1.5 over 0.3 s on
				// its own tween.
				GameObject line = Make("Mission" + (i + 1), panel.transform);
				Transform skulls = Make("Skulls", line.transform, 0.3f, 0).transform;
				for (int s = 0; s < 3; s++)
				{
					GameObject skull = SpriteWidget("Skull" + (s + 1), skulls, "skull").gameObject;
					// Only the duration is set; from and to are left to the code that starts the
					// flight.
					if (flyingSkulls) Add<TweenPosition>(skull, t => { t.duration = 0.5f; t.enabled = false; });
				}
				Add<UIGrid>(skulls.gameObject, g => g.cellWidth = 0.1f);
				rows[i] = new MissionMenu.MissionRow
				{
					description = Label("Description", line.transform),
					icon = SpriteWidget("Icon", line.transform),
					skulls = skulls,
					tween = Slide(line, new Vector3(-1.5f, 0.2f - 0.2f * i, 0), new Vector3(0, 0.2f - 0.2f * i, 0), 0.3f),
				};
			}
			UILabel level = Label("Level", panel.transform);
			Transform bar = Make("LevelBar", panel.transform, 0, -0.5f).transform;
			// Twelve places run from x = -0.44 to +0.44 in steps of 0.08 (place 12 sits at -0.44 +
			// 11 × 0.08); each holds a hidden skull.
			for (int i = 0; i < 12; i++)
			{
				GameObject place = SpriteWidget("Place" + (i + 1), bar, "skull_place").gameObject;
				place.transform.localPosition = new Vector3(-0.44f + 0.08f * i, 0, 0);
				SpriteWidget("Skull", place.transform, "skull").gameObject.SetActive(false);
			}
			Add<MissionMenu>(panel, m =>
			{
				m.missions = rows;
				m.level = level;
				m.levelSkulls = bar;
			});
			return panel;
		}

		public static GameObject MissionsScreen(Transform parent)
		{
			// Reuses the panel with flying skulls, then adds a hidden LevelUp child; the whole
			// screen starts hidden.
			GameObject screen = MissionPanel("Missions", parent, true);
			GameObject levelUp = Make("LevelUp", screen.transform);
			Add<MissionsLevelUp>(levelUp, l =>
			{
				l.level = Label("Level", levelUp.transform);
				l.reward = Label("Reward", levelUp.transform);
			});
			levelUp.SetActive(false);
			Add<CompleteMissionsHandler>(screen, c => c.levelUpScreen = levelUp);
			screen.SetActive(false);
			return screen;
		}

		static GameObject GameOverScreen(Transform parent)
		{
			GameObject screen = Make("GameOver", parent);
			GameObject data = Make("Data", screen.transform);
			GameObject unlock = Make("UnlockCharacter", screen.transform);
			// The unlock icon scales up to 1.2 and starts inactive.
			Add<TweenScaleIcon>(unlock, t => { t.targetScale = Vector3.one * 1.2f; t.runWhitin = 1; });
			FixedLabel("Text", unlock.transform, "UNLOCK_CHARACTER");
			unlock.SetActive(false);
			Add<GameOver>(screen, g =>
			{
				g.scoreValue = Label("Score", data.transform);
				g.bestValue = Label("Best", data.transform);
				g.newBest = FixedLabel("NewBest", data.transform, "NEW_BEST");
				g.coinsValue = Label("CoinsValue", data.transform);
				g.coinSprite = SpriteWidget("CoinIcon", data.transform, "coin").transform;
				// The data block slides from 0 up to y = 0.3.
				g.dataTween = Slide(data, Vector3.zero, new Vector3(0, 0.3f, 0));
				g.unlockCharacter = unlock;
			});
			screen.SetActive(false);
			return screen;
		}

		public static void PopupScreen(Transform parent)
		{
			// Unlike the other screens, the popup is not deactivated here.
			GameObject popup = Make("Popup", parent);
			Add<Popup>(popup, p =>
			{
				p.description = Label("Description", popup.transform);
				p.okButton = Make("OkButton", popup.transform);
				p.videoButton = Make("VideoButton", popup.transform);
				p.getCoinsButton = Make("GetCoinsButton", popup.transform);
			});
		}

		public static void Wallet(Transform parent)
		{
			// Sits at (0.35, 0.9) under the UI with a Funds label.
			GameObject wallet = Make("Wallet", parent, 0.35f, 0.9f);
			Label("Funds", wallet.transform);
			Add<Wallet>(wallet);
		}
	}
}
