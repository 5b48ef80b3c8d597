/*
 * Owns the stack of menus and the panels they share (shadow, coins, gems and mission tabs). It
 * moves the run between csGranRun and the play, pause, death and main menus. DisplayMenu hides the
 * top menu, then pushes and shows the new one; ShowMenu sets the shared panels to what that menu
 * asks for; PopMenu hides the top menu and shows again the one below it. Update drives only the
 * top menu and turns the Escape key into dismissing the newest registered dialog, or else into the
 * top menu's back action. Coin and gem purchases are deducted here and mirrored into GameData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NMenuManager : IMenuManager {

	/// <summary>
	/// Success, HAS_ENOUGH_CURRENCY and HAS_ENOUGH_GEMS are aliases of SUCCESS, so there are only
	/// three distinct values, and comparing with any alias is the same test.
	/// </summary>
	public enum PurchaseResult {
		SUCCESS,
		NOT_ENOUGH_COINS,
		NOT_ENOUGH_GEMS,
		Success = SUCCESS,
		HAS_ENOUGH_CURRENCY = SUCCESS,
		HAS_ENOUGH_GEMS = SUCCESS
	}

	/// <summary>
	/// Lets callers write CanPurchaseResult.Success for the same SUCCESS value.
	/// </summary>
	public static class CanPurchaseResult {
		public const PurchaseResult Success = PurchaseResult.SUCCESS;
	}

	private const float MISSION_TAB_TWEEN_TIME = 0.4f;

	public static NMenuManager Manager;

	/// <summary>
	/// Awake raises this to at least the screen width, so the mission panel parked here is off
	/// screen. For example, a 1024-pixel-wide screen gives 1024.
	/// </summary>
	public static float TabXOffscreenOffset = 768f;

	/// <summary>
	/// The top of the stack is the menu on screen; EndGame pops down to the main menu at the
	/// bottom.
	/// </summary>
	public Stack<IMenu> MenuStack = new Stack<IMenu>();
	/// <summary>
	/// Filled by RegisterDialog; Escape dismisses the last entry first.
	/// </summary>
	public List<IDialog> OpenDialogs = new List<IDialog>();

	// Menus
	public MenuMain					m_MainMenu;
	public MenuPlay					m_PlayMenu;
	public MenuPause				m_PauseMenu;
	public MenuDeath				m_DeathMenu;
	public MenuResurrection			m_ResurrectionMenu;
	public MenuStore				m_MenuStore;
	public MenuOptions				m_OptionsMenu;
	public MenuMissions				m_MissionsMenu;
	public MenuAchievements			m_AchievementsMenu;
	public MenuDailyTask			m_DailyTaskMenu;
	public MenuMoreCoins			m_MoreCoinsMenu;
	public MenuGetJar				m_GetJarMenu;
	public MenuCostume				m_CostumeMenu;
	public MenuCollectables			m_CollectablesMenu;
	public MenuComingSoon			m_ComingSoonMenu;
	public MenuDebug				m_DebugMenu;
	public MenuBunnyPromo			m_BunnyPromoMenu;
	public MenuDayPromo				m_DayPromoMenu;
	public MenuMysteryBox			m_MysteryBoxMenu;
	public MenuMysteryPrize			m_MysteryPrizeMenu;
	public MenuOfferWall			m_OfferWallMenu;
	public MenuPromotion			m_PromotionMenu;
	public MenuResourcePackPromo	m_ResourcePackPromoMenu;
	public MenuDynamicAd			m_DynamicAdMenu;
	public MenuWebBranding			m_WebBrandingMenu;

	// Panels shared by the menus
	public GameObject				m_ShadowBackground;
	public GameObject				m_CoinsPanel;
	public UILabel					m_CoinsLabel;
	public GameObject				m_GemsPanel;
	public UILabel					m_GemsLabel;
	public GameObject				m_MissionPanel;
	public UILabel					m_MissionLabelA;
	public UILabel					m_MissionLabelB;
	public UILabel					m_MissionLabelC;
	public ButtonEventHandler		m_MissionSkipA;
	public ButtonEventHandler		m_MissionSkipB;
	public ButtonEventHandler		m_MissionSkipC;
	public GameObject				m_ResurrectionWhiteBack;
	public ParticleSystem			m_MenuParticles;
	public UIAtlas					CrossplatformAtlas;

	public csGranRun				m_GranRun;

	bool m_MissionsAnimating = false;

	public bool MissionsAnimating {
		get { return m_MissionsAnimating; }
	}

	void Awake() {
		Manager = this;
		TabXOffscreenOffset = Mathf.Max(TabXOffscreenOffset, Screen.width);
	}

	void Start() {
		// Counts app launches in PlayerPrefs, so the first launch stores 1.
		PlayerPrefs.SetInt("NumTimesOpenedApp", PlayerPrefs.GetInt("NumTimesOpenedApp", 0) + 1);
		PlayerPrefs.Save();

		// All three skip buttons share one handler, which tells them apart by sender.
		m_MissionSkipA.onTouchUpInside += SkipMissionOnClick;
		m_MissionSkipB.onTouchUpInside += SkipMissionOnClick;
		m_MissionSkipC.onTouchUpInside += SkipMissionOnClick;

		AGPurchases.Instance.Init();
		AchievementData.LoadAchievements();
		GameData.CalculateMultiplier();
	}

	void Update() {
		// Nothing is updated before the first menu is displayed.
		if(MenuStack.Count == 0)
			return;

		IMenu top = MenuStack.Peek();
		top.OnUpdate();

		// Escape does nothing here while an AVMsgBox dialog is showing. Otherwise the newest
		// dialog is dismissed before the menu's own back action is allowed to run.
		if(Input.GetKeyDown(KeyCode.Escape) && !AVMsgBox.IsShowingDialog()) {
			if(OpenDialogs.Count > 0) {
				OpenDialogs[OpenDialogs.Count - 1].Dismiss();
			} else {
				top.OnBackButtonPressed();
			}
		}
	}

	// -------- The menu stack -----------

	void DisplayMenu(IMenu menu) {
		// The covered menu is hidden but stays on the stack, so PopMenu can show it again.
		if(MenuStack.Count > 0) {
			MenuStack.Peek().Hide();
		}
		MenuStack.Push(menu);
		ShowMenu(menu);
	}

	void ShowMenu(IMenu menu) {
		menu.Show();

		// Every panel is set again on each show, so a panel the menu does not ask for is hidden.
		// RequiresCoinsGemsShown turns on both the coins panel and the gems panel.
		NGUITools.SetActive(m_ShadowBackground, menu.RequiresShadowBackground);
		NGUITools.SetActive(m_CoinsPanel, menu.RequiresCoinsShown || menu.RequiresCoinsGemsShown);
		NGUITools.SetActive(m_GemsPanel, menu.RequiresCoinsGemsShown);
		UpdateMenuCoinDisplay();

		if(menu.RequiresMissionPanel) {
			UpdateMissionTabs();
			NGUITools.SetActive(m_MissionPanel, true);
			// On each show the panel is parked off screen to the right, then slid in to x 0.
			m_MissionPanel.transform.localPosition = new Vector3(TabXOffscreenOffset, 0.0f, 0.0f);
			StartCoroutine(AnimateMissionTabs(Vector3.zero));
		} else {
			NGUITools.SetActive(m_MissionPanel, false);
		}

		// Only the web portal build shows the branding menu again with each menu.
		if(GameConstants.CompileForKibaWebPortal) {
			m_WebBrandingMenu.CurrentMenu = menu;
			m_WebBrandingMenu.Show();
		}
	}

	public override void PopMenu() {
		PopMenu(true);
	}

	/// <summary>
	/// With showPrevious false, the next menu is left hidden so the caller can push another in its
	/// place, as OnDeathMenuShow does. Stack.Pop throws on an empty stack.
	/// </summary>
	public void PopMenu(bool showPrevious) {
		IMenu menu = MenuStack.Pop();
		menu.Hide();

		if(menu == m_MainMenu) {
			// the main menu closes only when the player has chosen to quit
			Application.Quit();
		} else if(showPrevious && MenuStack.Count > 0) {
			ShowMenu(MenuStack.Peek());
		}
	}

	public void RegisterDialog(IDialog dialog) {
		// A dialog registered twice is kept only once.
		if(!OpenDialogs.Contains(dialog)) {
			OpenDialogs.Add(dialog);
		}
	}

	public void UnregisterDialog(IDialog dialog) {
		OpenDialogs.Remove(dialog);
	}

	// -------- Display -----------

	public override void DisplayMainMenu() {
		DisplayMenu(m_MainMenu);
	}

	public override void DisplayPlayMenu() {
		DisplayMenu(m_PlayMenu);
	}

	public override void DisplayPauseMenu() {
		DisplayMenu(m_PauseMenu);
	}

	public override void DisplayStoreMenu() {
		DisplayMenu(m_MenuStore);
	}

	public override void DisplayOptionsMenu() {
		DisplayMenu(m_OptionsMenu);
	}

	public override void DisplayMissionsMenu() {
		DisplayMenu(m_MissionsMenu);
	}

	public override void DisplayAchievementsMenu() {
		DisplayMenu(m_AchievementsMenu);
	}

	public override void DisplayDailyTaskMenu() {
		DisplayMenu(m_DailyTaskMenu);
	}

	public override void DisplayMoreCoinsMenu() {
		DisplayMenu(m_MoreCoinsMenu);
	}

	public void DisplayMoreCoinsWithResourcesPack() {
		DisplayMoreCoinsMenu();
		// The pack coroutine starts after the coins menu has been pushed and shown, and it runs on
		// this manager.
		StartCoroutine(m_MoreCoinsMenu.InitBuyResourcesPack());
	}

	public override void DisplayGetJarMenu() {
		DisplayMenu(m_GetJarMenu);
	}

	public void DisplayCostumePanel() {
		// opens on the character the player has selected
		DisplayCostumePanel(PlayerData.SkinSelected, true, true);
	}

	public void DisplayCostumePanel(int characterID, bool left, bool forceStop) {
		// preselect the character; the flags are MoveCurrentSkin's, and Show() already makes the forced stop on it
		AGCharacterData[] ordered = AGCharacterData.GetOrderedCharacters();
		// An ID that is not in the ordered list leaves CurrentSelectedOrderSkin as it was.
		for(int i = 0; i < ordered.Length; i++) {
			if(ordered[i].ID == characterID) {
				m_CostumeMenu.CurrentSelectedOrderSkin = i;
			}
		}
		DisplayMenu(m_CostumeMenu);
	}

	public void DisplayCollectableMenu() {
		DisplayMenu(m_CollectablesMenu);
	}

	public void DisplayComingSoonMenu() {
		DisplayMenu(m_ComingSoonMenu);
	}

	public void DisplayDebugMenu() {
		DisplayMenu(m_DebugMenu);
	}

	public void DisplayEasterBunny() {
		DisplayMenu(m_BunnyPromoMenu);
	}

	public void DisplayXmasMenu() {
		DisplayMenu(m_DayPromoMenu);
	}

	public void DisplayMysteryBox() {
		DisplayMenu(m_MysteryBoxMenu);
	}

	public void DisplayMysteryPrizeMenu() {
		DisplayMenu(m_MysteryPrizeMenu);
	}

	public void DisplayOfferWall() {
		DisplayMenu(m_OfferWallMenu);
	}

	public void DisplayPromotionMenu() {
		DisplayMenu(m_PromotionMenu);
	}

	public void DisplayResourcePackPromoMenu() {
		DisplayMenu(m_ResourcePackPromoMenu);
	}

	public bool ShowAdvert(AVHouseAd advert) {
		// A null advert pushes nothing and returns false.
		if(advert == null)
			return false;

		// SetAd comes before DisplayMenu, which calls the menu's Show.
		m_DynamicAdMenu.SetAd(advert);
		DisplayMenu(m_DynamicAdMenu);
		return true;
	}

	public void OpenResurrectionMenu() {
		DisplayMenu(m_ResurrectionMenu);
	}

	public void OpenResurrectionWhiteBack() {
		NGUITools.SetActive(m_ResurrectionWhiteBack, true);
	}

	public void CloseResurrectionWhiteBack() {
		NGUITools.SetActive(m_ResurrectionWhiteBack, false);
	}

	// -------- Accessors -----------

	public MenuCostume GetCostumeMenu() {
		return m_CostumeMenu;
	}

	public MenuMain GetMainMenu() {
		return m_MainMenu;
	}

	public MenuMoreCoins GetMoreCoinsMenu() {
		return m_MoreCoinsMenu;
	}

	public MenuMysteryBox GetMysteryMenu() {
		return m_MysteryBoxMenu;
	}

	public MenuOfferWall GetOfferWall() {
		return m_OfferWallMenu;
	}

	public MenuPromotion GetPromoMenu() {
		return m_PromotionMenu;
	}

	public MenuResourcePackPromo GetResourcePackPromoMenu() {
		return m_ResourcePackPromoMenu;
	}

	public MenuCollectables GetCollectablesMenu() {
		return m_CollectablesMenu;
	}

	// -------- The run -----------

	// each run counts the achievements earned so far in the score multiplier
	public void PlayGame() {
		GameData.CalculateMultiplier();
		// The run starts before the play menu is pushed over the current top menu.
		m_GranRun.StartNewGame();
		DisplayPlayMenu();
	}

	public void RestartGame() {
		GameData.CalculateMultiplier();
		// No menu is pushed or popped here; the stack is left as it is.
		m_GranRun.RunAgain();
	}

	public void EndGame() {
		m_GranRun.EndGame();

		// back to the main menu at the bottom of the stack
		while(MenuStack.Count > 0 && MenuStack.Peek() != m_MainMenu) {
			PopMenu(false);
		}
		// An emptied stack means the main menu was not on it, so it is pushed. Otherwise it is
		// shown again only if its panel is not already showing.
		if(MenuStack.Count == 0) {
			DisplayMainMenu();
		} else if(!m_MainMenu.IsPanelShowing()) {
			ShowMenu(m_MainMenu);
		}
	}

	public void OnDeathMenuShow() {
		// Replaces the top menu with the death menu without showing again the one beneath.
		PopMenu(false);
		DisplayMenu(m_DeathMenu);
	}

	public void OnResurrectionUsed() {
		m_PlayMenu.UpdateResurrectionDisplay();
	}

	public void UpdateCoinDisplay() {
		m_PlayMenu.UpdateCoinDisplay();
	}

	public void UpdateMultiplierDisplay() {
		m_PlayMenu.UpdateMultiplierDisplay();
	}

	public void OnHideStartingConsumables() {
		m_PlayMenu.HideStartingConsumables();
	}

	public void SetPlayResumeCountdown() {
		StartCoroutine(m_PlayMenu.WaitForPauseResume());
	}

	public void SendNotification(string title, string message, string iconName) {
		m_PlayMenu.DisplayNotification(title, message, iconName);
	}

	public void SendLetterNotification() {
		m_PlayMenu.DisplayLetterNotification();
	}

	// -------- Coins and gems -----------

	public PurchaseResult CanSpendAmountAndPurchase(int price) {
		// Coins are deducted only when the balance covers the whole price. For example, 500 coins
		// and a price of 300 leave 200, add 300 to SpendCoins missions, play the upgrade sound and
		// refresh the labels.
		if(PlayerData.Coins >= price) {
			PlayerData.Coins -= price;
			GameData.CoinsToSpend = PlayerData.Coins;
			Mission.AddProgressToMissions(MissionType.SpendCoins, price);
			AudioManager.PlayShopUpgrade();
			UpdateMenuCoinDisplay();
			return PurchaseResult.SUCCESS;
		}

		// For example, 200 coins and a price of 350 put 150 in the message. The method returns at
		// once, before the player answers, and answering YES pushes the more-coins menu.
		int coinsNeeded = price - PlayerData.Coins;
		AVMsgBox.Show("NOT ENOUGH COINS!", "You need an extra " + coinsNeeded.ToString("N0") + " coins to afford this. Do you want to get more coins?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response) {
			if(response == AVMsgBoxResponse.YES) {
				DisplayMoreCoinsMenu();
			}
		});
		return PurchaseResult.NOT_ENOUGH_COINS;
	}

	public PurchaseResult CanSpendGemAmountAndPurchase(int price) {
		// Unlike coins, a gem purchase that fails shows no message, and one that succeeds plays no
		// sound and counts toward no mission.
		if(PlayerData.Gems >= price) {
			PlayerData.Gems -= price;
			GameData.GemsToSpend = PlayerData.Gems;
			UpdateMenuCoinDisplay();
			return PurchaseResult.SUCCESS;
		}
		return PurchaseResult.NOT_ENOUGH_GEMS;
	}

	public void UpdateMenuCoinDisplay() {
		m_CoinsLabel.text = PlayerData.Coins.ToString("N0");
		m_GemsLabel.text = PlayerData.Gems.ToString("N0");
	}

	public void FireMenuParticles(Vector3 position) {
		m_MenuParticles.transform.position = position;
		m_MenuParticles.Play();
	}

	// -------- Mission panel -----------

	MissionSet CurrentMissionSet() {
		// The index is capped at the last set, so once the index passes the end the last set keeps
		// showing. For example, index 12 with 10 sets shows set 9.
		return Mission.MissionSets[Mathf.Min(Mission.CurrentMissionIndex, Mission.MissionSets.Length - 1)];
	}

	void UpdateMissionTabs() {
		MissionSet set = CurrentMissionSet();
		UpdateMissionTab(m_MissionLabelA, m_MissionSkipA, set.MissionA);
		UpdateMissionTab(m_MissionLabelB, m_MissionSkipB, set.MissionB);
		UpdateMissionTab(m_MissionLabelC, m_MissionSkipC, set.MissionC);
	}

	void UpdateMissionTab(UILabel label, ButtonEventHandler skip, Mission mission) {
		// A mission is open while Progress is below Goal; only an open mission shows its skip cost
		// and skip button.
		bool open = mission.Progress < mission.Goal;
		label.text = Mission.GenerateDescriptionFromMission(mission) + Environment.NewLine + mission.Progress.ToString("N0") + " / " + mission.Goal.ToString("N0")
			+ (open ? Environment.NewLine + "Skip: " + mission.Cost.ToString("N0") + " coins" : string.Empty);
		NGUITools.SetActive(skip.gameObject, open);
	}

	// a mission is skipped for its cost in coins: it counts as completed
	void SkipMissionOnClick(System.Object sender, EventArgs e) {
		MissionSet set = CurrentMissionSet();
		// Any sender other than skip buttons A and B selects mission C.
		Mission mission = sender == m_MissionSkipA ? set.MissionA : (sender == m_MissionSkipB ? set.MissionB : set.MissionC);
		// A finished mission is not charged again. The purchase helper both checks and deducts,
		// and when coins are short it shows its own message.
		if(mission.Progress >= mission.Goal || CanSpendAmountAndPurchase(mission.Cost) != PurchaseResult.SUCCESS)
			return;

		// Progress is set straight to Goal and saved before both the panel tabs and the missions
		// menu tabs are redrawn.
		mission.skipping = true;
		mission.Progress = mission.Goal;
		Mission.SaveAll();

		UpdateMissionTabs();
		m_MissionsMenu.UpdateAllMissionTabs();
	}

	public IEnumerator AnimateHideMissionTabs() {
		// The caller's coroutine continues only after the slide off screen has finished.
		yield return StartCoroutine(AnimateMissionTabs(new Vector3(TabXOffscreenOffset, 0.0f, 0.0f)));
	}

	IEnumerator AnimateMissionTabs(Vector3 pos) {
		// MissionsAnimating is true for the 0.4 seconds of the slide.
		m_MissionsAnimating = true;
		AVUtility.TweenPositionEaseInOut(m_MissionPanel, MISSION_TAB_TWEEN_TIME, pos);

		yield return new WaitForSeconds(MISSION_TAB_TWEEN_TIME);

		m_MissionsAnimating = false;
	}
}
