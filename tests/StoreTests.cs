/*
 * Drives the store and coin menus from a game started by TestGame.OnMainMenu with the coins given,
 * then checks prices, balances, upgrade levels and which menus are on top. Billing purchases are
 * seen through PurchaseFailedHandle, and none of them adds coins or gems. Rewards from videos and
 * the offer wall are checked on the message box text and on PlayerData. BuyToTop walks one upgrade
 * through every level and then taps once more past the top. Restarts check what stays saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The store, the coin and gem packs, the offer wall, the resource pack promo and the main menu's gem video, played
// from the main menu. Runs are another issue's: a test sets PlayerData.Coins as a player with saved coins has them.
public class StoreTests
{
	[Fact]
	public void AnUpgradeTakesItsPriceAndIsKeptAfterARestart()
	{
		using (TestGame game = TestGame.OnMainMenu(1000))
		{
			// The first Sprint level costs 500 of the 1000 coins, leaving 500.
			string screen = game.Run("tap btn_Store", "wait 1", "tap SprintProduct.OnClickHandler", "show");

			Assert.Contains("label ItemDescriptionLabel: Sprint on pickup. Lasts for", screen);
			Assert.Contains("label m_CoinsLabel: 500", screen);

			game.Restart();
			game.Run("wait 7", "tap btn_Store", "wait 1");

			Assert.Equal(1, PlayerData.Sprint);
			Assert.Equal(500, PlayerData.Coins);
			// The next level's price is formatted with a thousands separator.
			Assert.Equal("1,000", NMenuManager.Manager.m_MenuStore.SprintProduct.PriceLabel.text);
		}
	}

	[Fact]
	public void EachLevelCostsItsPriceAndTheTopLevelCannotBeBought()
	{
		// A million coins pays for every level of all six upgrades.
		using (TestGame game = TestGame.OnMainMenu(1000000))
		{
			game.Run("tap btn_Store", "wait 1");
			MenuStore store = NMenuManager.Manager.m_MenuStore;

			BuyToTop(game, "SlowTimeProduct", store.SlowTimeProduct, PlayerData.TimeSlowPrices, delegate() { return PlayerData.TimeSlow; });
			BuyToTop(game, "SprintProduct", store.SprintProduct, PlayerData.SprintPrices, delegate() { return PlayerData.Sprint; });
			BuyToTop(game, "InvincibilityProduct", store.InvincibilityProduct, PlayerData.InvincibilityPrices, delegate() { return PlayerData.Invincibility; });
			BuyToTop(game, "CoinMultiplierProduct", store.CoinMultiplierProduct, PlayerData.CoinMultiplierPrices, delegate() { return PlayerData.CoinMultiplier; });
			BuyToTop(game, "MagnetProduct", store.MagnetProduct, PlayerData.MagnetPrices, delegate() { return PlayerData.Magnet; });
			BuyToTop(game, "MultiCoinProduct", store.MultiCoinProduct, PlayerData.TripleValuePrices, delegate() { return PlayerData.TripleValue; });
		}
	}

	private static void BuyToTop(TestGame game, string name, MenuStore.StoreProduct product, int[] prices, Func<int> level)
	{
		// At each level n, the price label shows prices[n], and buying takes exactly that price
		// and raises the level to n + 1.
		for (int n = 0; n < GameConstants.UpgradeMaxLevel; n++)
		{
			int coins = PlayerData.Coins;
			Assert.Equal(prices[n].ToString("N0"), product.PriceLabel.text);
			Assert.Equal("upgrade-tab-amount7-" + n, product.UpgradeBar.spriteName);

			game.Run("tap " + name + ".OnClickHandler");

			Assert.Equal(coins - prices[n], PlayerData.Coins);
			Assert.Equal(n + 1, level());
		}
		// One tap past the top takes nothing, hides the price label and opens no message box.
		int left = PlayerData.Coins;
		string screen = game.Run("tap " + name + ".OnClickHandler", "show");

		Assert.Equal(left, PlayerData.Coins);
		Assert.Equal(GameConstants.UpgradeMaxLevel, level());
		Assert.Equal("fully-upgraded", product.UpgradeText.spriteName);
		Assert.False(product.PriceLabel.gameObject.activeSelf);
		Assert.DoesNotContain("message box", screen);
	}

	[Theory]
	[InlineData("yes", "menus: More Coins < Store < Main Menu")]
	[InlineData("no", "menus: Store < Main Menu")]
	public void TooFewCoinsTakeNothingAndOfferMoreCoins(string answer, string then)
	{
		using (TestGame game = TestGame.OnMainMenu(300))
		{
			// The double jump costs 200, leaving 100 of the 300 coins. The magnet then needs 500,
			// so the box names a shortfall of 400, and nothing is taken for it.
			string screen = game.Run("tap btn_Store", "wait 1", "tap DoubleJumpProduct.OnClickHandler", "tap MagnetProduct.OnClickHandler", "show");

			Assert.Contains("message box: NOT ENOUGH COINS!: You need an extra 400 coins to afford this. Do you want to get more coins?", screen);
			Assert.Equal(1, PlayerData.DoubleJump);
			Assert.Equal(0, PlayerData.Magnet);
			Assert.Equal(100, PlayerData.Coins);

			// Yes opens More Coins and no returns to the store; neither spends coins.
			screen = game.Run("answer " + answer, "wait 1", "show");

			Assert.StartsWith(then, screen);
			Assert.Equal(100, PlayerData.Coins);
		}
	}

	[Fact]
	public void APackAsksBillingWhichAnswersUnpaidAndAddsNothing()
	{
		List<AVInAppID> asked = new List<AVInAppID>();
		// Records the in-app ID of each failed purchase; billing answers unpaid here, so each
		// tapped pack should be recorded in order.
		Action<AVInAppID> failed = delegate(AVInAppID id) { asked.Add(id); };
		using (TestGame game = TestGame.OnMainMenu(1000))
		{
			int gems = PlayerData.Gems;
			AVInAppUnity.Instance.PurchaseFailedHandle += failed;
			game.Run("tap btn_Store", "wait 1", "tap MoreCoinsButton", "wait 1");
			string screen = game.Run("tap GoldPack1Button.ButtonHandler", "tap GoldPack3Button.ButtonHandler", "tap ResourceButton.ButtonHandler",
				"tap GemPack4Button.ButtonHandler", "show");
			// Removed before the asserts, so a failing assert cannot leave the handler on the
			// shared instance.
			AVInAppUnity.Instance.PurchaseFailedHandle -= failed;

			// On a sale day the first gold pack asks for its promo ID, and the resource button
			// asks for the diamond purchase.
			Assert.Equal(new AVInAppID[] { SaleManager.IsSaleDay() ? AVInAppUnity.BronzePurchasePromo : AVInAppUnity.BronzePurchase,
				AVInAppUnity.GoldPurchase, AVInAppUnity.DiamondPurchase, AVInAppUnity.GemPurchase4 }, asked);
			Assert.Equal(1000, PlayerData.Coins);
			Assert.Equal(gems, PlayerData.Gems);
			Assert.StartsWith("menus: More Coins < Store < Main Menu", screen);
			Assert.DoesNotContain("message box", screen);

			screen = game.Run("tap OfferWallButton", "wait 1", "show");

			Assert.StartsWith("menus: OfferWall < More Coins < Store < Main Menu", screen);
		}
	}

	[Fact]
	public void TheGetJarScreenShowsTheCoinsAndGoesBack()
	{
		using (TestGame game = TestGame.OnMainMenu(1000))
		{
			game.Run("tap btn_Store", "wait 1", "tap MoreCoinsButton", "wait 1");
			// what MenuMoreCoins.FreeCoinsOnClick opens; no button of this version calls it
			NMenuManager.Manager.DisplayGetJarMenu();
			string screen = game.Run("wait 1", "show");

			Assert.StartsWith("menus: GetJar < More Coins", screen);
			// The balance is shown with a thousands separator.
			Assert.Contains("label CurrentCoinsLabel: 1,000", screen);
			Assert.StartsWith("menus: More Coins < Store", game.Run("back", "wait 1", "show"));
		}
	}

	[Fact]
	public void TheOfferWallVideoGivesAGemADayThenCoins()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			int gems = PlayerData.Gems;
			// The first video of the day pays one gem and relabels the tile to offer 100 coins.
			string screen = game.Run("tap btn_Store", "wait 1", "tap FreeCoinsButton", "wait 1", "tap 9 Offer_btn_Random 0", "show");

			Assert.Contains("message box: Congratulations: You earned 1 Gem!", screen);
			Assert.Contains("label lbl_Info: Get 100 coins!", screen);
			Assert.Equal(gems + 1, PlayerData.Gems);

			// The second video pays the 100 coins and leaves the gems unchanged.
			screen = game.Run("answer yes", "tap 9 Offer_btn_Random 0", "show");

			Assert.Contains("message box: Congratulations: You earned 100 Coins!", screen);
			Assert.Equal(gems + 1, PlayerData.Gems);
			Assert.Equal(100, PlayerData.Coins);
		}
	}

	[Fact]
	public void TheFollowTileOpensThePageAndRewardsWhenThePlayerComesBack()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			// Console output is captured to see the page-opening call, and the previous writer is
			// put back right after the taps.
			StringWriter opened = new StringWriter();
			TextWriter output = Console.Out;
			Console.SetOut(opened);
			game.Run("tap btn_Store", "wait 1", "tap FreeCoinsButton", "wait 1", "tap 7 Offer_btn_Coins 1", "tap 6 Offer_btn_Coins 2");
			Console.SetOut(output);

			// Exactly one OpenURL line is written, and no coins are paid before the player comes
			// back.
			Assert.Equal("OpenURL: https://twitter.com/ExampleHandle" + Environment.NewLine, opened.ToString());
			Assert.Equal(0, PlayerData.Coins);

			game.Restart();

			// The restart counts as coming back, and it pays 1000 coins.
			Assert.Contains("message box: Congratulations: You earned 1000 Coins!", game.Run("wait 7", "show"));
			Assert.Equal(1000, PlayerData.Coins);
		}
	}

	[Fact]
	public void TheMainMenuGemVideoGivesOneGemADay()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			int gems = PlayerData.Gems;
			// The reward also hides the button.
			string screen = game.Run("tap btn_GemVideo", "show");

			Assert.Contains("message box: Congratulations: You earned 1 Gem!", screen);
			Assert.DoesNotContain("btn_GemVideo", screen);
			Assert.Equal(gems + 1, PlayerData.Gems);

			// another video watched the same day
			NMenuManager.Manager.GetMainMenu().OnVideoGivenReward();
			// Dismisses the box that the second call opened.
			game.Run("answer yes");
			game.Restart();

			// After the restart, the button stays hidden and the gems are still only one more than
			// at the start.
			Assert.DoesNotContain("btn_GemVideo", game.Run("wait 7", "show"));
			Assert.Equal(gems + 1, PlayerData.Gems);
		}
	}

	[Fact]
	public void TheResourcePackPromoOffersThePackThroughBilling()
	{
		using (TestGame game = TestGame.OnMainMenu(1000))
		{
			// as the death screen opens it after the fifth run
			NMenuManager.Manager.DisplayResourcePackPromoMenu();
			// closeScreen shuts the promo, and the main menu's button opens it again.
			string screen = game.Run("wait 1", "tap closeScreen", "wait 1", "tap btn_ResourcePromo", "wait 1", "show");

			Assert.StartsWith("menus: Menu Resource Promo < Main Menu", screen);
			// With no price from billing, the label reads No Price.
			Assert.Contains("label resourcePrice: No Price", screen);

			// Yes goes to billing, which does not complete, so the main menu returns and the coins
			// stay 1000.
			screen = game.Run("tap yesButton", "wait 1", "show");

			Assert.StartsWith("menus: Main Menu", screen);
			Assert.Equal(1000, PlayerData.Coins);
		}
	}

	[Fact]
	public void TheStoreAndPacksShowASaleOnWeekendsOnly()
	{
		// Saturday and Sunday count as the weekend, the same days the event table gives the sale.
		bool weekend = DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			string screen = game.Run("tap btn_Store", "wait 1", "tap MoreCoinsButton", "wait 1", "show");
			MenuMoreCoins moreCoins = NMenuManager.Manager.GetMoreCoinsMenu();

			Assert.Equal(weekend, NMenuManager.Manager.m_MenuStore.StoreAlert.gameObject.activeSelf);
			// On weekends the first gold pack's amount rises from 4,999 to 9,999, and its
			// limited-offer and countdown labels show.
			Assert.Contains("label GoldPack1Button.ProductRewardAmountLabel: " + (weekend ? "9,999" : "4,999"), screen);
			Assert.Equal(weekend, moreCoins.GoldPack1Button.LimitedOfferLabel.gameObject.activeSelf);
			Assert.Equal(weekend, moreCoins.GoldPack1Button.CountdownLabel.gameObject.activeSelf);
		}
	}

	[Theory]
	[InlineData("2026-12-10", DayOfWeek.Saturday, "2026-12-12")]
	[InlineData("2026-12-12", DayOfWeek.Saturday, "2026-12-19")]
	[InlineData("2026-12-13", DayOfWeek.Monday, "2026-12-14")]
	public void TheSaleCountsToTheNextSuchDay(string day, DayOfWeek next, string expected)
	{
		// Next gives the next such weekday strictly after the day: a Thursday gives that Saturday,
		// a Saturday the following Saturday, and a Sunday the next day, Monday.
		Assert.Equal(DateTime.Parse(expected), SaleManager.Next(DateTime.Parse(day), next));
	}
}
