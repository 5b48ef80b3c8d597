using System;
using UnityEngine;

/// <summary>
/// The game's three scenes, built as Unity would load them: Loader (the phone build's first scene), WebLoader (the
/// web build's) and Demo (the menus and the level). Both loaders go on to Demo through Application.LoadLevelAsync.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Player.RegisterScene("Loader", BuildLoader);
		Player.RegisterScene("WebLoader", BuildWebLoader);
		Player.RegisterScene("Demo", BuildDemo);
	}

	private static void BuildLoader()
	{
		Scene scene = new Scene();
		GameObject root = scene.Add<UIRoot>(null, "UI Root").gameObject;
		scene.Add<LoadGame>(root, "Loader");
		scene.Fill();
	}

	private static void BuildWebLoader()
	{
		Scene scene = new Scene();
		GameObject root = scene.Add<UIRoot>(null, "UI Root").gameObject;
		scene.Add<LoadWebGame>(root, "WebLoader");
		scene.Fill();
	}

	private static void BuildDemo()
	{
		Scene scene = new Scene();

		// the level (the pool wakes first: the level builds its first cells from it)
		scene.Add<PoolingManager>(null, "Pool");
		csGranRun granRun = scene.Add<csGranRun>(null, "GranRun");
		GamePlayer player = scene.Add<GamePlayer>(null, "GamePlayer");
		scene.Add<GameCoinManager>(null, "CoinManager");
		scene.Add<ChavManager>(null, "ChavManager");
		scene.Add<DailyTaskManager>(null, "DailyTaskManager");
		scene.Add<MysterySpreadsheet>(null, "MysterySpreadsheet");
		scene.Add<AudioManager>(null, "AudioManager");
		scene.Add<InputManager>(null, "InputManager");
		scene.Add<CameraManager>(null, "CameraManager");
		Camera camera = scene.Add<Camera>(null, "Main Camera");
		camera.gameObject.AddComponent<csSmoothFollow>();
		camera.gameObject.AddComponent<AudioSource>();

		// the menus
		GameObject root = scene.Add<UIRoot>(null, "UI Root").gameObject;
		root.AddComponent<NGUIResolutionManager>();
		NMenuManager manager = scene.Add<NMenuManager>(root, "MenuManager");
		DemoPreloader preloader = scene.Add<DemoPreloader>(root, "Preloader");
		preloader.ownObject = preloader.gameObject;
		MenuMain main = scene.Add<MenuMain>(root, "MainMenu");
		MenuPlay play = scene.Add<MenuPlay>(root, "PlayMenu");
		MenuPause pause = scene.Add<MenuPause>(root, "PauseMenu");
		MenuDeath death = scene.Add<MenuDeath>(root, "DeathMenu");
		MenuResurrection resurrection = scene.Add<MenuResurrection>(root, "ResurrectionMenu");
		MenuStore store = scene.Add<MenuStore>(root, "StoreMenu");
		store.RequiresCoinsShown = true;
		MenuMoreCoins moreCoins = scene.Add<MenuMoreCoins>(root, "MoreCoinsMenu");
		moreCoins.RequiresCoinsGemsShown = true;
		scene.Add<MenuGetJar>(root, "GetJarMenu");
		MenuOfferWall offerWall = scene.Add<MenuOfferWall>(root, "OfferWallMenu");
		offerWall.RequiresCoinsGemsShown = true;
		MenuOptions options = scene.Add<MenuOptions>(root, "OptionsMenu");
		MenuMissions missions = scene.Add<MenuMissions>(root, "MissionsMenu");
		MenuAchievements achievements = scene.Add<MenuAchievements>(root, "AchievementsMenu");
		scene.Add<MenuDailyTask>(root, "DailyTaskMenu");
		MenuCostume costume = scene.Add<MenuCostume>(root, "CostumeMenu");
		MenuCollectables collectables = scene.Add<MenuCollectables>(root, "CollectablesMenu");
		MenuComingSoon comingSoon = scene.Add<MenuComingSoon>(root, "ComingSoonMenu");
		MenuMysteryBox mysteryBox = scene.Add<MenuMysteryBox>(root, "MysteryBoxMenu");
		MenuMysteryPrize prize = scene.Add<MenuMysteryPrize>(root, "MysteryPrizeMenu");
		MenuPromotion promotion = scene.Add<MenuPromotion>(root, "PromotionMenu");
		MenuResourcePackPromo resourcePromo = scene.Add<MenuResourcePackPromo>(root, "ResourcePackPromoMenu");
		resourcePromo.RequiresShadowBackground = true;
		MenuDayPromo dayPromo = scene.Add<MenuDayPromo>(root, "DayPromoMenu");
		// the day promo is the 12 days of Xmas (the main menu's btn_12DaysOfXmas and xmasPromoData): one data object for both
		dayPromo.characterPromo = MenuDayPromo.CharacterPromo.Xmas;
		dayPromo.promoDays = 12;
		dayPromo.costumeID = AGCharacterData.Snowman.ID;
		DayPromoData xmasData = scene.Add<DayPromoData>(root, "XmasPromoData");
		xmasData.promoName = "Xmas";
		xmasData.dayAmount = 12;
		MenuBunnyPromo bunnyPromo = scene.Add<MenuBunnyPromo>(root, "BunnyPromoMenu");
		MenuDynamicAd dynamicAd = scene.Add<MenuDynamicAd>(root, "DynamicAdMenu");
		MenuDebug debug = scene.Add<MenuDebug>(root, "DebugMenu");
		scene.Add<MenuWebBranding>(root, "WebBranding");
		scene.Add<DailyEventPopup>(root, "DailyEventPopup");

		// arrays the code indexes, as long as it needs them
		scene.Length("csGranRun.ArtSets", 1);
		scene.Length("AGArtSet.StraightTiles", 1);
		scene.Length("GranRunObstacles.DuckObstacles", 1);
		scene.Length("ChavManager.ChavPrefabs", 1);
		scene.Length("GameCoinManager.CoinSkins", 1);
		scene.Length("MenuDeath.costumeNames", 1);
		scene.Length("MenuCostume.tokenObjects", MenuMysteryBox.characterAmounts.Length);
		scene.Length("MenuCostume.SelectionDots", 1);
		scene.Length("MenuMysteryBox.characterTokenObjects", MenuMysteryBox.characterAmounts.Length);
		scene.Length("MenuMysteryBox.rewardObject", Enum.GetValues(typeof(MenuMysteryBox.RewardType)).Length);
		scene.Length("MenuDailyTask.RewardLabels", DailyTaskManager.Rewards.Length);
		scene.Length("MenuAchievements.Achievements", AchievementData.Achievements.Length);
		scene.Length("MenuCollectables.prizeBackdrops", 4);
		scene.Length("MenuCollectables.prizeButtons", 4);
		scene.Length("MenuCollectables.CollectableItemParentContainers", 1);
		scene.Length("MenuDayPromo.DayObjects", dayPromo.promoDays);
		scene.Length("MenuDayPromo.LabelTags", 2);
		scene.Length("MenuDayPromo.DaysRemainingTextPieces", 2);
		scene.Length("MenuDebug.btn_IAPs", AVInAppUnity.PurchaseList.Length);
		Prefabs.Level(scene);
		player.PlayerMeshPrefabNames = Prefabs.Characters(scene);
		scene.Fill();
		// the London streets: corners, punks and the narrow and crossroad obstacles
		granRun.ArtSets[0].UseObstacleTiles = true;
		// the run's menus (scene data): the HUD and the death screen show their own counts; the pause dims the street and
		// shows the missions (it waits for their tabs); the save-me pop-up dims it; the main menu shows the player's coins and gems
		pause.RequiresShadowBackground = true;
		pause.RequiresMissionPanel = true;
		resurrection.RequiresShadowBackground = true;
		main.RequiresCoinsGemsShown = true;

		// objects one menu shows on another's screen, and the parts the code looks up by name
		foreach (GameObject panel in new GameObject[] { manager.m_ShadowBackground, manager.m_CoinsPanel, manager.m_GemsPanel, manager.m_MissionPanel, manager.m_ResurrectionWhiteBack })
		{
			panel.SetActive(false);
		}
		Scene.Move(manager.m_CoinsLabel, manager.m_CoinsPanel, "m_CoinsLabel");
		Scene.Move(manager.m_GemsLabel, manager.m_GemsPanel, "m_GemsLabel");
		Scene.Move(manager.m_MissionLabelA, manager.m_MissionPanel, "m_MissionLabelA");
		Scene.Move(manager.m_MissionLabelB, manager.m_MissionPanel, "m_MissionLabelB");
		Scene.Move(manager.m_MissionLabelC, manager.m_MissionPanel, "m_MissionLabelC");
		Scene.Move(manager.m_MissionSkipA, manager.m_MissionPanel, "m_MissionSkipA");
		Scene.Move(manager.m_MissionSkipB, manager.m_MissionPanel, "m_MissionSkipB");
		Scene.Move(manager.m_MissionSkipC, manager.m_MissionPanel, "m_MissionSkipC");
		prize.openPopup.transform.parent = main.Panel.transform;
		collectables.gameCollectableHUD.transform.parent = play.Panel.transform;
		costume.SelectionDots[0].transform.parent = costume.SelectionDotGrid.transform;
		foreach (System.Reflection.FieldInfo field in typeof(MenuStore).GetFields())
		{
			MenuStore.StoreProduct product = field.GetValue(store) as MenuStore.StoreProduct;
			if (product != null)
			{
				UnityEngine.Object.Destroy(product.ParentObject);
				product.ParentObject = product.OnClickHandler.gameObject;
				Scene.Move(product.DescriptionLabel, product.ParentObject, "ItemDescriptionLabel");
				Scene.Move(product.PriceLabel, product.ParentObject, "PriceLabel");
				Scene.Move(product.QuantityLabel, product.ParentObject, "QuantityLabel");
				Scene.Move(product.UpgradeBar, product.ParentObject, "UpgradeBarSprite");
				Scene.Move(product.UpgradeText, product.ParentObject, "UpgradeTextSprite");
				Scene.Move(product.CoinIcon, product.ParentObject, "CoinIconSprite");
			}
		}
		foreach (MenuAchievements.AchievementTab tab in achievements.Achievements)
		{
			Scene.Move(tab.Icon, tab.ParentObject, "AchievementIcon");
			Scene.Move(tab.Title, tab.ParentObject, "Title");
			Scene.Move(tab.Desc, tab.ParentObject, "Desc");
		}
		// the achievement tabs' texts are the scene's, one tab an achievement
		for (int i = 0; i < achievements.Achievements.Length; i++)
		{
			achievements.Achievements[i].Title.text = AchievementData.Achievements[i].Title;
			achievements.Achievements[i].Desc.text = AchievementData.Achievements[i].Description;
		}
		foreach (ButtonEventHandler button in new ButtonEventHandler[] { death.HomeButton, death.StoreButton, death.PlayAgainButton })
		{
			Scene.Child(button.gameObject, "Background", typeof(UISprite));
		}
		foreach (GameObject day in dayPromo.DayObjects)
		{
			Scene.Child(day, "Tick");
			Scene.Child(day, "Number");
			Scene.Child(day, "CoinStar");
		}
		// the consumables' prices are the labels' own text
		store.DoubleJumpProduct.PriceLabel.text = PlayerData.DoubleJumpPrice.ToString("N0");
		store.ResurrectionProduct.PriceLabel.text = PlayerData.ResurrectionPrice.ToString("N0");
		store.SuperResurrectionProduct.PriceLabel.text = PlayerData.SuperResurrectionPrice.ToString("N0");
		store.BoostProduct.PriceLabel.text = PlayerData.BoostPrice.ToString("N0");
		store.SuperBoostProduct.PriceLabel.text = PlayerData.SuperBoostPrice.ToString("N0");
		// one button a pack, and the promo shows the more-coins screen's resource pack price
		foreach (ButtonEventHandler button in new ButtonEventHandler[] { moreCoins.BronzeButton, moreCoins.SilverButton, moreCoins.GoldButton, moreCoins.GoldTwoButton, moreCoins.ResourcesButton })
		{
			UnityEngine.Object.Destroy(button.gameObject);
		}
		moreCoins.BronzeButton = moreCoins.GoldPack1Button.ButtonHandler;
		moreCoins.SilverButton = moreCoins.GoldPack2Button.ButtonHandler;
		moreCoins.GoldButton = moreCoins.GoldPack3Button.ButtonHandler;
		moreCoins.GoldTwoButton = moreCoins.GoldPack4Button.ButtonHandler;
		moreCoins.ResourcesButton = moreCoins.ResourceButton.ButtonHandler;
		UnityEngine.Object.Destroy(resourcePromo.storeResourcePrice.gameObject);
		resourcePromo.storeResourcePrice = moreCoins.ResourceButton.priceLabel.label;
		Prefabs.Clips(mysteryBox.ballObject.gameObject, "Idle", "Play", "FastPlay");
		moreCoins.ResourcesButton.gameObject.AddComponent<UIImageButton>();
		moreCoins.resourceNormal.AddComponent<UISprite>();
		moreCoins.resourcePro.AddComponent<UISprite>();
		moreCoins.ScrollPanel.gameObject.AddComponent<UIDraggablePanel>();
		store.ScrollPanel.AddComponent<UIPanel>();
		store.ScrollPanel.AddComponent<UIDraggablePanel>();
		offerWall.ScrollPanel.AddComponent<UIPanel>();
		offerWall.ScrollPanel.AddComponent<UIDraggablePanel>();
		death.FacebookButton.gameObject.AddComponent<UIImageButton>();
		achievements.GameCenterButton.gameObject.AddComponent<UIImageButton>();
		Scene.Child(achievements.GameCenterButton.gameObject, "Background", typeof(UISprite));
		dynamicAd.Advert.gameObject.AddComponent<UITexture>();
		foreach (ButtonEventHandler button in debug.btn_IAPs)
		{
			Scene.Child(button.gameObject, "Label", typeof(UILabel));
		}
		Scene.Move(costume.CoinLabel, costume.MoneyParent, "CoinLabel");
		// the costume menu's character data: each field is the character of its name (three are spelt otherwise)
		foreach (System.Reflection.FieldInfo field in typeof(GranRunCharacters).GetFields())
		{
			GranRunCharacters.CharacterData data = field.GetValue(costume.Characters) as GranRunCharacters.CharacterData;
			if (data != null)
			{
				string name = field.Name == "RussianGirl" ? "RussiaGirl" : field.Name == "Guard" ? "Guardian" : field.Name == "Rollerskater" ? "RollerSkater" : field.Name;
				data.characterName = (GranRunCharacters.CharacterNames)Enum.Parse(typeof(GranRunCharacters.CharacterNames), name);
				data.Name = AGCharacterData.GetDataForType(data.characterName).Name;
			}
		}

		// the menus' inspector flags: options, the debug list and the house ad are screens of their own over a shadow
		// (the web branding is shown beside the top menu, never as one: its flags are not read)
		options.RequiresShadowBackground = true;
		debug.RequiresShadowBackground = true;
		dynamicAd.RequiresShadowBackground = true;

		// the screens that show the coins (where coins are spent) and the shadow behind (the popups and boards over the level)
		costume.RequiresCoinsShown = true;
		costume.RequiresShadowBackground = true;
		promotion.RequiresCoinsShown = true;
		foreach (IMenu menu in new IMenu[] { promotion, collectables, bunnyPromo, dayPromo, comingSoon })
		{
			menu.RequiresShadowBackground = true;
		}

		// the mission tabs come with the missions and the pause; the coins where a mission is skipped or a token bought;
		// the mystery box and prize are popups over a shadow
		missions.RequiresMissionPanel = true;
		missions.RequiresCoinsShown = true;
		pause.RequiresMissionPanel = true;
		mysteryBox.RequiresShadowBackground = true;
		prize.RequiresShadowBackground = true;
		prize.RequiresCoinsShown = true;
	}
}
