/*
 * Connects store purchase callbacks to in-game rewards. Init assigns a handler to each product's
 * OnBought, then initializes the store, runs its checks and requests prices. Character products go
 * through CompleteCharacterPurchase, which unlocks the character once and may grant the current
 * theme's collectable prizes. Coin, gem and pack products add to PlayerData and then call
 * OnFinishedPurchase, which copies the totals into GameData, refreshes the menu, saves and logs an
 * analytics event. Apart from the lazily created shared instance, the class keeps no state;
 * everything it changes lives in PlayerData, GameData and PlayerPrefs.
 */
using System;
using System.Diagnostics;
using TorriRo;
using UnityEngine;

public class AGPurchases
{
    /// <summary>
    /// Shared instance, created on the first read of Instance and returned by every later read.
    /// </summary>
    private static AGPurchases _Instance;

    public static AGPurchases Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new AGPurchases();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Handlers are assigned before the store is initialized, so each product already has its
    /// OnBought callback when Initialize, the checks and the price request run. The handlers are
    /// set by plain assignment, so calling Init again replaces them rather than adding duplicates.
    /// </summary>
    public void Init()
    {
        AddIAPHandlers();
        AVInAppUnity.Instance.Initialize();
        AVInAppUnity.CheckIAPEventHandlers();
        AVInAppUnity.CheckPurchaseList();
        AVInAppUnity.Instance.RequestPurchasePrices();
    }

    private void AddIAPHandlers()
    {
        AddIAPCharacterHandlers();
        AddIAPCoinGemHandlers();
        AddIAPMiscHandlers();
    }

    /// <summary>
    /// Promo and regular products of the same tier share one handler. The amount granted is chosen
    /// inside the handler by SaleManager.IsSaleDay, not by which of the two products was bought.
    /// </summary>
    private void AddIAPCoinGemHandlers()
    {
        AVInAppUnity.BronzePurchase.OnBought = IAP_CoinA_OnBought;
        AVInAppUnity.BronzePurchasePromo.OnBought = IAP_CoinA_OnBought;
        AVInAppUnity.SilverPurchase.OnBought = IAP_CoinB_OnBought;
        AVInAppUnity.SilverPurchasePromo.OnBought = IAP_CoinB_OnBought;
        AVInAppUnity.GoldPurchase.OnBought = IAP_CoinC_OnBought;
        AVInAppUnity.GoldLargePurchase.OnBought = IAP_CoinE_OnBought;
        AVInAppUnity.GoldSuperLargePurchase.OnBought = IAP_CoinF_OnBought;
        AVInAppUnity.GoldSuperLargePurchasePromo.OnBought = IAP_CoinF_OnBought;
        AVInAppUnity.DiamondPurchase.OnBought = IAP_ResourcePack_OnBought;
        AVInAppUnity.ResourceProPurchase.OnBought = IAP_ResourcePackPro_OnBought;
        AVInAppUnity.GemPurchase1.OnBought = IAP_GemA_OnBought;
        AVInAppUnity.GemPurchase1Promo.OnBought = IAP_GemA_OnBought;
        AVInAppUnity.GemPurchase2.OnBought = IAP_GemB_OnBought;
        AVInAppUnity.GemPurchase3.OnBought = IAP_GemC_OnBought;
        AVInAppUnity.GemPurchase4.OnBought = IAP_GemD_OnBought;
    }

    /// <summary>
    /// Each character product maps to a handler that only passes a character and an analytics
    /// label. India7DaysPurchase and RajSlumboyPurchase both end up unlocking
    /// CharacterNames.Slumboy.
    /// </summary>
    private void AddIAPCharacterHandlers()
    {
        AVInAppUnity.Football7DaysPurchase.OnBought = new Action(IAP_Football_OnBought);
        AVInAppUnity.India7DaysPurchase.OnBought = new Action(IAP_India_OnBought);
        AVInAppUnity.SkeletonPurchase.OnBought = new Action(IAP_Skeleton_OnBought);
        AVInAppUnity.SantaPurchase.OnBought = new Action(IAP_Santa_OnBought);
        AVInAppUnity.RussianGirlPurchase.OnBought = new Action(IAP_RussianGirl_OnBought);
        AVInAppUnity.HeartPurchase.OnBought = new Action(IAP_Heart_OnBought);
        AVInAppUnity.MexicanPurchase.OnBought = new Action(IAP_Mexican_OnBought);
        AVInAppUnity.Easter7DaysPurchase.OnBought = new Action(IAP_EasterBunny_OnBought);
        AVInAppUnity.Xmas12DaysPurchase.OnBought = new Action(IAP_Xmas12Days_OnBought);
        AVInAppUnity.Cupid7DaysPurchase.OnBought = new Action(IAP_Cupid_OnBought);
        AVInAppUnity.GuardPurchase.OnBought = new Action(IAP_Guardian_OnBought);
        AVInAppUnity.BrazilianGirlPurchase.OnBought = new Action(IAP_BrazilianGirl_OnBought);
        AVInAppUnity.RollerBladerPurchase.OnBought = new Action(IAP_RollerSkater_OnBought);
        AVInAppUnity.CarpetManPurchase.OnBought = new Action(IAP_CarpetMan_OnBought);
        AVInAppUnity.KangarooPurchase.OnBought = new Action(IAP_Kangaroo_OnBought);
        AVInAppUnity.GolemPurchase.OnBought = new Action(IAP_Golem_OnBought);
        AVInAppUnity.RajSlumboyPurchase.OnBought = new Action(IAP_Slumboy_OnBought);
    }

    private void AddIAPMiscHandlers()
    {
        AVInAppUnity.DoubleCoinsPurchase.OnBought = new Action(IAP_DoubleCoins_OnBought);
    }

    /// <summary>
    /// Because of Conditional, calls to this method are compiled only when UNITY_EDITOR is defined;
    /// in other builds the call sites are dropped.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void EditorRestore()
    {
        AVInAppUnity.Instance.RestorePurchases();
    }
    
    private void IAP_Football_OnBought()
    {

        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Footballer, "Buy Football Success");
    }

    private void IAP_India_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Slumboy, "Buy Slumboy Success");
    }

    private void IAP_Skeleton_OnBought()
    {   
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Skeleton, "Buy Skeleton Success");
    }

    private void IAP_Santa_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Santa, "Buy Santa Success");
    }

    private void IAP_RussianGirl_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.RussiaGirl, "Buy Russian Girl Success");
    }

    private void IAP_Heart_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Heart, "Buy Heart Success");
    }

    private void IAP_Mexican_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Mexican, "Buy Mexican Success");
    }

    private void IAP_EasterBunny_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.EasterBunny, "Buy Easter Success");
    }

    private void IAP_Xmas12Days_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Snowman, "Buy Snowman Success");
    }

    private void IAP_Cupid_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Cupid, "Buy Cupid Success");
    }

    private void IAP_Guardian_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Guardian, "Buy Guardian Success");
    }

    private void IAP_BrazilianGirl_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.BrazilianGirl, "Buy Brazilian Success");
    }

    private void IAP_RollerSkater_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.RollerSkater, "Buy Roller Skater Success");
    }

    private void IAP_CarpetMan_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.CarpetMan, "Buy Carpet Man Success");
    }

    private void IAP_Kangaroo_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Kangoroo, "Buy Kangaroo Success");
    }

    private void IAP_Golem_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Golem, "Buy Golem Success");
    }

    private void IAP_Slumboy_OnBought()
    {
        CompleteCharacterPurchase(GranRunCharacters.CharacterNames.Slumboy, "Buy Raj Success");
    }

    /// <summary>
    /// Unlocking is guarded by IsUnlocked, so a repeated or restored purchase of a character the
    /// player already owns changes nothing and grants no prizes a second time. analyticsEventName
    /// is used only in the trace message here.
    /// </summary>
    private void CompleteCharacterPurchase(GranRunCharacters.CharacterNames character, string analyticsEventName)
    {
        TorriRo.Debug.Trace(this, String.Format("CompleteCharacterPurchase {0}, {1}", character.ToString(), analyticsEventName));
        AGCharacterData data = AGCharacterData.GetDataForType(character);
        if (!data.IsUnlocked)
        {
            data.UnlockAndSelect();
            AwardMonthlyCharacterItems(character);
        }
    }

    /// <summary>
    /// Runs only for the character that is the current theme's collectable. Each of the four prizes
    /// is granted when its PlayerPrefs flag is zero or missing, because GetInt returns 0 for an
    /// absent key. The flag key is the prize index plus the theme's save key. Example: if only
    /// Prize1 and Prize3 are flagged, the player gets 10 super boosts and 5 boosts.
    /// </summary>
    private void AwardMonthlyCharacterItems(GranRunCharacters.CharacterNames character)
    {
        if (character != AGTheme.CurrentTheme.CollectableCharacterID)
        {
            return;
        }

        if (PlayerPrefs.GetInt("Prize0Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0)
        {
            // Each count is added to both PlayerData and GameData, so the two stay in step.
            PlayerData.SuperBoost += 10;
            GameData.SuperBoostQuantity += 10;
        }

        if (PlayerPrefs.GetInt("Prize1Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0)
        {
            PlayerData.SuperResurrection += 2;
            GameData.SuperResurrectionQuantity += 2;
        }

        if (PlayerPrefs.GetInt("Prize2Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0)
        {
            PlayerData.Boost += 5;
            GameData.BoostQuantity += 5;
        }

        if (PlayerPrefs.GetInt("Prize3Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0)
        {
            PlayerData.Resurrection += 2;
            GameData.ResurrectionQuantity += 2;
        }

        // The menu is popped only when the collectables menu is on top of the stack; any other top
        // menu is left open.
        if (NMenuManager.Manager.MenuStack.Peek() == NMenuManager.Manager.m_CollectablesMenu)
        {
            NMenuManager.Manager.PopMenu();
        }
    }

    private void IAP_CoinA_OnBought()
    {
    	// Example: on a sale day this product grants 9,999 coins instead of 4,999, and the
    	// analytics label adds Promo to the 4,999 figure.
    	if (SaleManager.IsSaleDay())
    	{
    		PlayerData.Coins += 9999;
            OnFinishedPurchase("4,999 Coins Promo");
    	}
    	else
    	{
        	PlayerData.Coins += 4999;
            OnFinishedPurchase("4,999 Coins");
        }
    }

    private void IAP_CoinB_OnBought()
    {
    	// A sale day gives 75,000 coins instead of 50,000.
    	if (SaleManager.IsSaleDay())
    	{
    		PlayerData.Coins += 75000;
            OnFinishedPurchase("50,000 Coins Promo");
    	}
    	else
    	{
        	PlayerData.Coins += 50000;
            OnFinishedPurchase("50,000 Coins");
        }
    }

    private void IAP_CoinC_OnBought()
    {
        PlayerData.Coins += 300000;
        OnFinishedPurchase("300,000 Coins");
    }

    private void IAP_CoinE_OnBought()
    {
        PlayerData.Coins += 1000000;
        OnFinishedPurchase("1,000,000 Coins");
    }

    private void IAP_CoinF_OnBought()
    {
        PlayerData.Coins += 2200000;
        OnFinishedPurchase("2,200,000 Coins");
    }
    
    private void IAP_GemA_OnBought()
    {
    	// A sale day gives 50 gems instead of 30.
    	if (SaleManager.IsSaleDay())
    	{
    		PlayerData.Gems += 50;
            OnFinishedPurchase("30 Gems Promo");
    	}
    	else
    	{
	        PlayerData.Gems += 30;
	        OnFinishedPurchase("30 Gems");
    	}
    }

    private void IAP_GemB_OnBought()
    {
        PlayerData.Gems += 150;
        OnFinishedPurchase("150 Gems");
    }

    private void IAP_GemC_OnBought()
    {
        PlayerData.Gems += 450;
        OnFinishedPurchase("450 Gems");
    }

    private void IAP_GemD_OnBought()
    {
        PlayerData.Gems += 1500;
        OnFinishedPurchase("1500 Gems");
    }

    /// <summary>
    /// Shared finishing step for currency and pack purchases. It is called after PlayerData has
    /// been changed, so the save below includes the reward. GameData's spend values are copied from
    /// PlayerData before the menu display is refreshed and the data is saved.
    /// </summary>
    private void OnFinishedPurchase(string purchaseName)
    {
        TrackPurchaseForUniqueUser();

        GameData.CoinsToSpend = PlayerData.Coins;
        GameData.GemsToSpend = PlayerData.Gems;
        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();
        PlayerData.SaveAll();

        // The event name carries the purchase label, for example PurchaseMade (150 Gems), with the
        // bracketed play count as its parameter.
        Flurry.TrackEvent("PurchaseMade (" + purchaseName + ")", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Logs the Initial Purchase event only once per device: the first call writes the UniqueSale
    /// key, and the key's presence skips every later call. The app-open count defaults to 0 when
    /// none has been recorded.
    /// </summary>
    private void TrackPurchaseForUniqueUser()
    {
        if (!PlayerPrefs.HasKey("UniqueSale"))
        {
            PlayerPrefs.SetInt("UniqueSale", 1);
            Flurry.TrackEvent("Initial Purchase", PlayerData.NumTimesPlayed.ToString(), "Runs up to that point", PlayerPrefs.GetInt("NumTimesOpenedApp", 0).ToString(), "App opens");
        }
    }

    /// <summary>
    /// One-time pack. Once somegreatkey is 1, later callbacks return before any reward, UI change
    /// or OnFinishedPurchase call.
    /// </summary>
    private void IAP_ResourcePack_OnBought()
    {
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
        {
            return;
        }
        
        NMenuManager.Manager.GetMainMenu().btn_ResourcePromo.gameObject.SetActive(false);

        // While the promo menu still has time left, the pack is doubled: 300,000 coins and 4 of
        // each item instead of 150,000 coins and 2 of each.
        if (NMenuManager.Manager.GetResourcePackPromoMenu().HasTimeLeft())
        {
            PlayerData.Coins += 300000;
            PlayerData.DoubleJump += 4;
            PlayerData.Resurrection += 4;
            PlayerData.Boost += 4;
            PlayerData.SuperBoost += 4;
        }
        else
        {
            PlayerData.Coins += 150000;
            PlayerData.DoubleJump += 2;
            PlayerData.Resurrection += 2;
            PlayerData.Boost += 2;
            PlayerData.SuperBoost += 2;
        }

        // Penguin is unlocked and selected as the active character; Dino is only unlocked.
        AGCharacterData.Penguin.UnlockAndSelect();
        AGCharacterData.Dino.Unlock();

        // The flag is set after the rewards, so from here on a repeated callback is stopped by the
        // check at the top.
        PlayerPrefs.SetInt("somegreatkey", 1);

        NMenuManager.Manager.GetMoreCoinsMenu().ChangeResourcePack();

        OnFinishedPurchase("Resources Pack");

        AVMsgBox.Show("Resources Pack", "Now you've bought the Resources Pack, you've been equipped with the Penguin Costume!");
    }

    /// <summary>
    /// There is no ownership check here, so each callback grants the full bundle.
    /// </summary>
    private void IAP_ResourcePackPro_OnBought()
    {
        PlayerData.Gems += 100;
        PlayerData.Coins += 250000;
        PlayerData.DoubleJump += 5;
        PlayerData.Resurrection += 4;
        PlayerData.SuperResurrection += 5;
        PlayerData.SuperBoost += 4;

        PlayerPrefs.SetInt("somegreatkey_pro", 1);

        OnFinishedPurchase("Resources Pro Pack");

        // The mystery box follow-up runs only when no main menu panel is showing and the preloader
        // is not running. StartCoroutine is called on NMenuManager because this class is not a
        // MonoBehaviour. After the store menu finishes hiding, the callback sets the mystery box
        // count to 10 and opens it.
        if (!NMenuManager.Manager.GetMainMenu().IsPanelShowing() && !DemoPreloader.isPreloading)
        {
            NMenuManager.Manager.StartCoroutine(NMenuManager.Manager.GetMoreCoinsMenu().AnimatedHide( () =>
            {
                NMenuManager.Manager.GetMysteryMenu().boughtAmount = 10;
                NMenuManager.Manager.DisplayMysteryBox();
            }));
        }
    }

    /// <summary>
    /// One-time unlock stored through GetIntSecure and SetIntSecure, so a second callback returns
    /// early. No currency is added, but OnFinishedPurchase still saves, tracks the purchase and
    /// refreshes the display.
    /// </summary>
    private void IAP_DoubleCoins_OnBought()
    {
        if (PlayerData.GetIntSecure("dblCoins") == 1)
        {
            return;
        }

        PlayerData.SetIntSecure("dblCoins", 1);

        OnFinishedPurchase("Double Coins");
        NMenuManager.Manager.m_MenuStore.UpdateDoubleCoinsProduct();
        AVMsgBox.Show("Double Coins", "You\'ll now receive double coins when collecting them in-game!");
    }
    

}
