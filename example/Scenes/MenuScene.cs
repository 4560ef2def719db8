// Build index 1: the menu. The main menu and its screens, each screen closed until a button
// (`activate NAME`) opens it; the wallet, the daily reward, the popup and the texts.
using System;
using UnityEngine;
using static Example.Scenes.Build;

namespace Example.Scenes
{
	/// <summary>
	/// Builds the menu scene's objects. Create adds the world objects first, then the UI under the
	/// UI camera, and each screen helper returns its root switched off.
	/// </summary>
	internal static class MenuScene
	{
		public static void Create()
		{
			Camera camera = MainCamera();
			// The background is a child of the main camera, so it moves with it.
			Add<SpriteRenderer>(Make("Background", camera.transform, 0, 0), r => r.sprite = Art("background", 6, 10));
			// Find looks up a direct child by the name given just above. If either name changes,
			// Find returns null and .gameObject throws. The backgrounds follow
			// BackgroundSelection.Backgrounds order, one background_ sprite per name.
			Add<ChangeBackgroundSprite>(camera.transform.Find("Background").gameObject, c =>
				c.backgrounds = Array.ConvertAll(Enum.GetNames(typeof(BackgroundSelection.Backgrounds)), n => Art("background_" + n, 6, 10)));
			GameObject hero = Make("Hero", null, 0, -2);
			Add<SpriteRenderer>(hero);
			// The hero's sprites follow CharacterSelection.Characters order, with a hero_ prefix.
			Add<ChangeCharacterSprite>(hero, c => c.characters = Array.ConvertAll(Enum.GetNames(typeof(CharacterSelection.Characters)), n => Art("hero_" + n)));

			Transform ui = UICamera().transform;
			Make<LocalizationController>("LocalizationController", null);

			GameObject main = Make("MainMenu", ui);
			GameObject play = Make("PlayButton", main.transform);
			Add<MenuExample>(play);
			Add<PlaySound>(play, p => p.sound = SoundFX.Click);
			// Order matters here: MenuController takes screens[3] as the lottery screen, which is
			// LotteryScreen. Inserting or moving an entry ahead of it hands the controller another
			// screen.
			GameObject[] screens =
			{
				CharacterScreen(ui),
				BackgroundScreen(ui),
				ShopScreen(ui),
				LotteryScreen(ui),
				GameScene.MissionsScreen(ui),
				ExamplesScreen(ui),
			};
			Make<MenuController>("MenuController", null, m =>
			{
				m.mainMenu = main;
				m.lotteryScreen = screens[3];
				m.screens = screens;
			});

			// Wallet and PopupScreen reuse GameScene's builders.
			GameScene.Wallet(ui);
			DailyReward(ui);
			GameScene.PopupScreen(ui);
			CrossPromo(ui);
		}

		/// <summary>The template's screens: ads, save, audio, language, social and scenes.</summary>
		static GameObject ExamplesScreen(Transform ui)
		{
			GameObject screen = Make("Examples", ui);
			// resultText is private, so it is set by reflection with NonPublic | Instance. If the
			// field is renamed or made public, GetField returns null and SetValue throws
			// NullReferenceException.
			Make<UIManager>("Ads", screen.transform, m =>
				typeof(UIManager).GetField("resultText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(m, Make<UnityEngine.UI.Text>("Result", m.transform)));
			Make<SaveExample>("Save", screen.transform, e =>
			{
				e.goldText = Make<UnityEngine.UI.Text>("Gold", e.transform);
				e.levelText = Make<UnityEngine.UI.Text>("Level", e.transform);
			});
			AudioExample audio = Make<AudioExample>("Audio", screen.transform);
			// The six private AudioExample fields are filled by name, and each clip name is the
			// field name with an Example prefix. For instance, music2 loads Examplemusic2 with 60,
			// and sfx1 loads Examplesfx1 with 0.5.
			foreach (string clip in new[] { "music1", "music2", "music3", "sfx1", "sfx2", "sfx3" })
				typeof(AudioExample).GetField(clip, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(audio, Clip("Example" + clip, clip.StartsWith("music") ? 60 : 0.5f));
			Make<LocalizationExample>("Language", screen.transform);
			Make<SocialExampleUI>("Social", screen.transform);
			Make<MenuExample>("Scenes", screen.transform);
			screen.SetActive(false);
			return screen;
		}

		/// <summary>The promo window, fed by the promotion server's stand-in on this machine.</summary>
		static void CrossPromo(Transform ui)
		{
			GameObject window = Make("PromoWindow", ui);
			// Image makes a child holding an Image. Button makes a child of the window with an
			// Image and a Button on the same object, and returns the Button.
			UnityEngine.UI.Image Image(string name, Transform parent) { return Make<UnityEngine.UI.Image>(name, parent); }
			UnityEngine.UI.Button Button(string name)
			{
				GameObject go = Make(name, window.transform);
				Add<UnityEngine.UI.Image>(go);
				return Add<UnityEngine.UI.Button>(go);
			}
			Make<Velnotia.CrossPromo.CrossPromoController>("CrossPromo", null, c =>
			{
				// The descriptor address is whatever CrossPromoServer.Start returns, read once
				// while the controller is configured.
				c.DescriptorUrl = CrossPromoServer.Start();
				c.PromoWindow = window;
				c.FrameImage = Image("Frame", window.transform);
				c.PromoImage = Image("Icon", window.transform);
				c.NewTextImage = Image("NewText", window.transform);
				c.PlayBtn = Button("PlayButton");
				// The play button's text is an Image placed under the button.
				c.PlayBtnText = Image("Text", c.PlayBtn.transform);
				c.OkBtn = Button("OkButton");
			});
			window.SetActive(false);
		}

		/// <summary>
		/// Inserts an underscore wherever a lowercase letter meets a capital, upper-cases the
		/// result and prepends prefix: Key("CHARACTER_", "MasterPanda") gives
		/// CHARACTER_MASTER_PANDA. Runs of capitals and digits are not split, so ABTest gives
		/// ABTEST.
		/// </summary>
		static string Key(string prefix, string enumName)
		{
			return prefix + System.Text.RegularExpressions.Regex.Replace(enumName, "(?<=[a-z])(?=[A-Z])", "_").ToUpperInvariant();
		}

		/// <summary>A carousel: the items under a UICenterOnChild and UIScaleOnCenter.</summary>
		static Transform Carousel(GameObject screen)
		{
			// Callers place the items directly under the returned transform, beneath both the
			// centering and the scaling components.
			GameObject carousel = Make("Carousel", screen.transform);
			Add<UICenterOnChild>(carousel);
			Add<UIScaleOnCenter>(carousel);
			return carousel.transform;
		}

		static GameObject CharacterScreen(Transform ui)
		{
			GameObject screen = Make("CharacterSelection", ui);
			CharacterSelection selection = Add<CharacterSelection>(screen);
			Transform carousel = Carousel(screen);
			// One item per enum value, named after it, with a Sprite child and a CharacterSelect
			// holding that value's hero_ and hero_locked_ sprites.
			foreach (CharacterSelection.Characters type in Enum.GetValues(typeof(CharacterSelection.Characters)))
			{
				GameObject item = Make(type.ToString(), carousel);
				Make<UI2DSprite>("Sprite", item.transform);
				Add<CharacterSelect>(item, c =>
				{
					c.type = type;
					c.name = Key("CHARACTER_", type.ToString());
					c.unlockedSprite = Art("hero_" + type);
					c.lockedSprite = Art("hero_locked_" + type);
				});
			}
			GameObject lockButton = Make("LockButton", screen.transform);
			GameObject lockText = Make("LockText", lockButton.transform);
			// The lock text is fixed to the LOCK_MASTER_PANDA key and does not change with the
			// selected character.
			FixedLabel("Text", lockText.transform, "LOCK_MASTER_PANDA");
			selection.selectButton = Make("SelectButton", screen.transform);
			selection.lockButton = lockButton;
			selection.lockText = lockText;
			selection.characterName = Label("Name", screen.transform);
			screen.SetActive(false);
			return screen;
		}

		static GameObject BackgroundScreen(Transform ui)
		{
			GameObject screen = Make("BackgroundSelection", ui);
			BackgroundSelection selection = Add<BackgroundSelection>(screen);
			Transform carousel = Carousel(screen);
			// Prices are read by the enum's integer value, so Backgrounds must run 0 to 4. For
			// example, value 2 costs 750, and a value of 5 or more throws
			// IndexOutOfRangeException.
			int[] prices = { 0, 500, 750, 1000, 1500 };
			foreach (BackgroundSelection.Backgrounds type in Enum.GetValues(typeof(BackgroundSelection.Backgrounds)))
			{
				GameObject item = Make(type.ToString(), carousel);
				Make<UI2DSprite>("Sprite", item.transform, s => s.sprite2D = Art("background_" + type));
				BackgroundSelect select = Add<BackgroundSelect>(item, b =>
				{
					b.type = type;
					b.name = Key("BACKGROUND_", type.ToString());
				});
				// price is private and set by reflection. If it is renamed, GetField returns null
				// and SetValue throws.
				typeof(BackgroundSelect).GetField("price", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(select, prices[(int)type]);
			}
			GameObject buy = Make("BuyButton", screen.transform);
			Label("Price", buy.transform);
			selection.selectButton = Make("SelectButton", screen.transform);
			selection.buyButton = buy;
			selection.backgroundName = Label("Name", screen.transform);
			screen.SetActive(false);
			return screen;
		}

		/// <summary>A tab with its Tag/active, Tag/inactive and Scroll View.</summary>
		static Transform Tab(string name, Transform shop)
		{
			GameObject tab = Make(name, shop);
			Transform tag = Make("Tag", tab.transform).transform;
			Make("active", tag);
			Make("inactive", tag);
			// Returns the Scroll View, not the tab. Callers put items there and reach the tab
			// again through parent.
			return Make("Scroll View", tab.transform).transform;
		}

		static GameObject ShopScreen(Transform ui)
		{
			GameObject screen = Make("Shop", ui);
			Transform consumables = Tab("Consumables", screen.transform);
			// Same rule as the background prices: ItemConsumable.Type must have the values 0, 1
			// and 2, which cost 100, 150 and 200.
			int[] prices = { 100, 150, 200 };
			foreach (ItemConsumable.Type type in Enum.GetValues(typeof(ItemConsumable.Type)))
			{
				GameObject item = Make(type.ToString(), consumables);
				Label("Price", Make("Buy", item.transform).transform);
				Add<ItemConsumable>(item, c =>
				{
					c.type = type;
					c.price = prices[(int)type];
				});
			}
			Transform premium = Tab("Premium", screen.transform);
			Transform iap = Tab("IAP", screen.transform);
			foreach (ItemPremium.Type type in Enum.GetValues(typeof(ItemPremium.Type)))
			{
				// COIN_PACK goes to the IAP tab with a reward of 1000, and every other premium
				// item goes to Premium with 0. productId is the enum name, matching the ids
				// IAPManager registers.
				GameObject item = Make(type.ToString(), type == ItemPremium.Type.COIN_PACK ? iap : premium);
				Add<UIButton>(item);
				UILabel price = Label("Price", item.transform);
				Add<ItemPremium>(item, p =>
				{
					p.productId = type.ToString();
					p.type = type;
					p.reward = type == ItemPremium.Type.COIN_PACK ? 1000 : 0;
					p.button = item;
					p.priceLabel = price;
				});
			}
			Make<VideoReward>("VideoReward", iap);
			Add<Shop>(screen, s =>
			{
				// parent turns each returned Scroll View back into its tab object.
				s.consumablesTab = consumables.parent.gameObject;
				s.premiumTab = premium.parent.gameObject;
				s.iapTab = iap.parent.gameObject;
			});
			screen.SetActive(false);
			return screen;
		}

		static GameObject LotteryScreen(Transform ui)
		{
			GameObject screen = Make("Lottery", ui);
			GameObject buy = Make("Buy", screen.transform);
			GameObject unlocked = Make("Unlocked", screen.transform);
			// Captain and MasterPanda are left out of the prize pool. The sprite list is converted
			// from this same array in order, so prize i always matches sprite i.
			CharacterSelection.Characters[] prizes = Array.FindAll((CharacterSelection.Characters[])Enum.GetValues(typeof(CharacterSelection.Characters)),
				c => c != CharacterSelection.Characters.Captain && c != CharacterSelection.Characters.MasterPanda);
			Add<Lottery>(screen, l =>
			{
				l.buyScreen = buy;
				l.priceLabel = Label("Price", buy.transform);
				l.unlockedScreen = unlocked;
				l.unlockBau = Make("Chest", unlocked.transform);
				Add<Rotate>(Make("Glow", l.unlockBau.transform), r => r.axis = new Vector3(0, 0, 45));
				// The locker turn to -90 on z over one second is created disabled, and
				// ShowCharacter is hooked to its finish, so the character appears only after the
				// turn.
				l.locker = Make<TweenRotation>("Locker", l.unlockBau.transform, t => { t.to = new Vector3(0, 0, -90); t.duration = 1; t.enabled = false; });
				l.locker.onFinished.Add(new EventDelegate(l.ShowCharacter));
				UISprite white = SpriteWidget("WhiteScreen", unlocked.transform, "white");
				// The white overlay fades alpha from 1 to 0 over half a second and also starts
				// disabled.
				l.whiteScreen = Add<TweenAlpha>(white.gameObject, t => { t.from = 1; t.to = 0; t.duration = 0.5f; t.enabled = false; });
				l.characterUnlocked = Make("Character", unlocked.transform);
				l.characterName = Label("Name", l.characterUnlocked.transform);
				l.spriteUnlocked = Make<UI2DSprite>("Sprite", l.characterUnlocked.transform);
				l.newLabel = Label("New", l.characterUnlocked.transform).gameObject;
				l.buttons = Make("Buttons", unlocked.transform);
				l.charactersToSort = prizes;
				l.spritesToUnlock = Array.ConvertAll(prizes, c => Art("hero_" + c));
			});
			screen.SetActive(false);
			return screen;
		}

		static void DailyReward(Transform ui)
		{
			GameObject panel = Make("DailyReward", ui);
			object[,] days =
			{
				{ DayReward.Reward.Coins, 50 },
				{ DayReward.Reward.Coins, 100 },
				{ DayReward.Reward.SuperCharge, 1 },
				{ DayReward.Reward.Coins, 150 },
				{ DayReward.Reward.ExtraLife, 1 },
				{ DayReward.Reward.Coins, 200 },
			};
			// The loop reads exactly the six table rows. Day 7 pays two rewards and is built on
			// its own below.
			for (int i = 0; i < 6; i++)
			{
				GameObject day = Make("Day" + (i + 1), panel.transform);
				// A copy of i for the lambda: the for variable is shared by all iterations, so a
				// lambda that ran after the loop would see 6.
				int index = i;
				Add<DayReward>(day, d =>
				{
					d.day = index + 1;
					d.reward = (DayReward.Reward)days[index, 0];
					// Amounts must stay int literals, since unboxing a boxed 50.0 to int throws
					// InvalidCastException.
					d.amount = (int)days[index, 1];
					d.check = Make("Check", day.transform);
				});
			}
			GameObject last = Make("Day7", panel.transform);
			Add<LastDayReward>(last, d =>
			{
				d.day = 7;
				d.reward = DayReward.Reward.Panda;
				d.amount = 1;
				d.secondReward = DayReward.Reward.Coins;
				d.secondAmount = 500;
				d.check = Make("Check", last.transform);
				d.firstRewardObject = Make("Panda", last.transform);
				d.secondRewardObject = Make("Coins", last.transform);
			});
			panel.SetActive(false);

			GameObject coin = Make("DailyRewardCoin");
			Add<SpriteRenderer>(coin, r => r.sprite = Art("coin", 0.1f, 0.1f));
			// The coin's half-second position tween starts disabled.
			Add<TweenPosition>(coin, t => { t.duration = 0.5f; t.enabled = false; });
			Add<DailyRewardCoin>(coin);
			Engine.Prefab(coin);

			Make<DailyRewardController>("DailyRewardController", null, d =>
			{
				d.dailyRewardObject = panel;
				d.coinDailyReward = coin;
				d.coinDailyRewardPanel = Make("Coins", ui).transform;
			});
		}
	}
}
