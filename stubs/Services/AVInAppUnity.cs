// Stands in for the maker's in-app billing bridge (Google Play billing): no store here, so every purchase answers unpaid.
using System;
using UnityEngine;

public class AVInAppID
{
	public string AndroidID;
	public string Name;
	public string Display;
	public string Price = string.Empty;
	public Action OnBought;

	public AVInAppID(string androidID, string name, string display)
	{
		AndroidID = androidID;
		Name = name;
		Display = display;
	}
}

public class AVInAppUnity
{
	public static AVInAppID BronzePurchase = new AVInAppID("agr_coins_4999", "4,999 Coins", "4,999");
	public static AVInAppID BronzePurchasePromo = new AVInAppID("agr_coins_4999_promo", "4,999 Coins Promo", "9,999");
	public static AVInAppID SilverPurchase = new AVInAppID("agr_coins_50000", "50,000 Coins", "50,000");
	public static AVInAppID SilverPurchasePromo = new AVInAppID("agr_coins_50000_promo", "50,000 Coins Promo", "75,000");
	public static AVInAppID GoldPurchase = new AVInAppID("agr_coins_300000", "300,000 Coins", "300,000");
	public static AVInAppID GoldLargePurchase = new AVInAppID("agr_coins_1000000", "1,000,000 Coins", "1,000,000");
	public static AVInAppID GoldSuperLargePurchase = new AVInAppID("agr_coins_2200000", "2,200,000 Coins", "2,200,000");
	public static AVInAppID GoldSuperLargePurchasePromo = new AVInAppID("agr_coins_2200000_promo", "2,200,000 Coins Promo", "2,200,000");
	public static AVInAppID GemPurchase1 = new AVInAppID("agr_gems_30", "30 Gems", "30");
	public static AVInAppID GemPurchase1Promo = new AVInAppID("agr_gems_30_promo", "30 Gems Promo", "50");
	public static AVInAppID GemPurchase2 = new AVInAppID("agr_gems_150", "150 Gems", "150");
	public static AVInAppID GemPurchase3 = new AVInAppID("agr_gems_450", "450 Gems", "450");
	public static AVInAppID GemPurchase4 = new AVInAppID("agr_gems_1500", "1500 Gems", "1,500");
	public static AVInAppID DiamondPurchase = new AVInAppID("agr_resource_pack", "Resources Pack", "Resources Pack");
	public static AVInAppID ResourceProPurchase = new AVInAppID("agr_resource_pro_pack", "Resources Pro Pack", "Pro Pack");
	public static AVInAppID DoubleCoinsPurchase = new AVInAppID("agr_double_coins", "Double Coins", "Double Coins");
	public static AVInAppID Football7DaysPurchase = new AVInAppID("agr_character_footballer", "Footballer", "Footballer");
	public static AVInAppID India7DaysPurchase = new AVInAppID("agr_character_india", "India", "India");
	public static AVInAppID SkeletonPurchase = new AVInAppID("agr_character_skeleton", "Skeleton", "Skeleton");
	public static AVInAppID SantaPurchase = new AVInAppID("agr_character_santa", "Santa", "Santa");
	public static AVInAppID RussianGirlPurchase = new AVInAppID("agr_character_russian_girl", "Russian Girl", "Russian Girl");
	public static AVInAppID HeartPurchase = new AVInAppID("agr_character_heart", "Heart", "Heart");
	public static AVInAppID MexicanPurchase = new AVInAppID("agr_character_mexican", "Mexican", "Mexican");
	public static AVInAppID Easter7DaysPurchase = new AVInAppID("agr_character_easter_bunny", "Easter Bunny", "Easter Bunny");
	public static AVInAppID Xmas12DaysPurchase = new AVInAppID("agr_character_snowman", "Snowman", "Snowman");
	public static AVInAppID Cupid7DaysPurchase = new AVInAppID("agr_character_cupid", "Cupid", "Cupid");
	public static AVInAppID GuardPurchase = new AVInAppID("agr_character_guardian", "Guardian", "Guardian");
	public static AVInAppID BrazilianGirlPurchase = new AVInAppID("agr_character_brazilian_girl", "Brazilian Girl", "Brazilian Girl");
	public static AVInAppID RollerBladerPurchase = new AVInAppID("agr_character_roller_skater", "Roller Skater", "Roller Skater");
	public static AVInAppID CarpetManPurchase = new AVInAppID("agr_character_carpet_man", "Carpet Man", "Carpet Man");
	public static AVInAppID KangarooPurchase = new AVInAppID("agr_character_kangaroo", "Kangaroo", "Kangaroo");
	public static AVInAppID GolemPurchase = new AVInAppID("agr_character_golem", "Golem", "Golem");
	public static AVInAppID RajSlumboyPurchase = new AVInAppID("agr_character_raj", "Raj", "Raj");

	public static AVInAppID[] PurchaseList = new AVInAppID[]
	{
		BronzePurchase, BronzePurchasePromo, SilverPurchase, SilverPurchasePromo, GoldPurchase, GoldLargePurchase,
		GoldSuperLargePurchase, GoldSuperLargePurchasePromo, GemPurchase1, GemPurchase1Promo, GemPurchase2, GemPurchase3,
		GemPurchase4, DiamondPurchase, ResourceProPurchase, DoubleCoinsPurchase, Football7DaysPurchase, India7DaysPurchase,
		SkeletonPurchase, SantaPurchase, RussianGirlPurchase, HeartPurchase, MexicanPurchase, Easter7DaysPurchase,
		Xmas12DaysPurchase, Cupid7DaysPurchase, GuardPurchase, BrazilianGirlPurchase, RollerBladerPurchase,
		CarpetManPurchase, KangarooPurchase, GolemPurchase, RajSlumboyPurchase
	};

	private static AVInAppUnity m_Instance = new AVInAppUnity();

	public static AVInAppUnity Instance
	{
		get { return m_Instance; }
	}

	// Raised when the store sends its prices: no store answers here, so prices stay empty.
	public event Action OnPurchaseDataUpdated;
	public event Action<AVInAppID> PurchaseFailedHandle;

	public static void CheckIAPEventHandlers()
	{
		foreach (AVInAppID id in PurchaseList)
		{
			if (id.OnBought == null)
			{
				Debug.LogWarning("AVInAppUnity: no OnBought handler for " + id.AndroidID);
			}
		}
	}

	public static void CheckPurchaseList()
	{
		for (int i = 0; i < PurchaseList.Length; i++)
		{
			for (int j = i + 1; j < PurchaseList.Length; j++)
			{
				if (PurchaseList[i].AndroidID == PurchaseList[j].AndroidID)
				{
					Debug.LogWarning("AVInAppUnity: " + PurchaseList[i].AndroidID + " is in the purchase list twice");
				}
			}
		}
	}

	// No store to connect to, no prices come back, nothing bought to restore.
	public void Initialize()
	{
	}

	public void RequestPurchasePrices()
	{
	}

	public void RestorePurchases()
	{
	}

	// The store cannot be reached: the purchase is not made. OnBought is never raised here.
	public void RequestPurchase(AVInAppID id)
	{
		Debug.Log("AVInAppUnity: purchase of " + id.AndroidID + " failed: no store");
		if (PurchaseFailedHandle != null)
		{
			PurchaseFailedHandle(id);
		}
	}
}
