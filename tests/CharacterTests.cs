using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Characters: the costume screen, the chosen character in a run, the collectable character, the promotions.
public class CharacterTests : IDisposable
{
	private List<string> m_Billed = new List<string>();

	public CharacterTests()
	{
		// Records the Android ID of each purchase that reports failure. The tests read an entry as
		// that purchase having been sent to billing.
		AVInAppUnity.Instance.PurchaseFailedHandle += Billed;
	}

	public void Dispose()
	{
		// Instance is static and outlives this object, since xUnit makes one per test. Without
		// removing the handler, earlier tests' lists would keep filling.
		AVInAppUnity.Instance.PurchaseFailedHandle -= Billed;
		// the game keeps the selected character in a static, as a new start would not: back to Gran for the next test
		PlayerData.SkinSelected = 0;
	}

	private void Billed(AVInAppID id)
	{
		m_Billed.Add(id.AndroidID);
	}

	[Fact]
	public void TheCostumeScreenBrowsesAndSellsCharactersForCoinsAndKeepsThem()
	{
		using (TestGame game = TestGame.OnMainMenu(20000))
		{
			string screen = game.Run("tap btn_Costumes", "wait 1", "show");
			Assert.Contains("menus: Costumes < Main Menu", screen);
			Assert.Contains("NameLabel: Angry Gran", screen);
			Assert.Contains("ButtonLabel: EQUIPPED", screen);
			Assert.Contains("m_CoinsLabel: 20,000", screen);

			// Two steps forward from Angry Gran reach Thriller Gran, and one step back reaches
			// Wonder Gran, so Wonder Gran sits between them.
			screen = game.Run("tap RightArrowHandler", "wait 1", "swipe left", "wait 1", "show");
			Assert.Contains("NameLabel: Thriller Gran", screen);
			Assert.Contains("CoinLabel: 20,000", screen);

			screen = game.Run("tap LeftArrowHandler", "wait 1", "show");
			Assert.Contains("NameLabel: Wonder Gran", screen);
			Assert.Contains("CoinLabel: 15,000", screen);
			Assert.Contains("ButtonLabel: BUY", screen);

			// Buying takes 15,000 from 20,000 and leaves 5,000. The bought character is equipped
			// at once.
			screen = game.Run("tap BuyButtonHandler", "wait 1", "show");
			Assert.Contains("ButtonLabel: EQUIPPED", screen);
			Assert.Contains("m_CoinsLabel: 5,000", screen);

			// One swipe from Wonder Gran goes back to Thriller Gran. Its 20,000 price against the
			// 5,000 held leaves 15,000 short.
			screen = game.Run("swipe left", "wait 1", "tap BuyButtonHandler", "show");
			Assert.Contains("message box: NOT ENOUGH COINS!: You need an extra 15,000 coins", screen);
			// Declining the offer keeps the same character on screen and leaves the coins as they
			// were.
			screen = game.Run("answer no", "show");
			Assert.Contains("NameLabel: Thriller Gran", screen);
			Assert.Contains("ButtonLabel: BUY", screen);
			Assert.Contains("m_CoinsLabel: 5,000", screen);

			Assert.StartsWith("menus: Main Menu", game.Run("tap BackButtonHandler", "wait 1", "show"));

			// After a restart the purchase, the selection and the coins must come back from what
			// was saved.
			game.Restart();
			screen = game.Run("wait 7", "tap btn_Costumes", "wait 1", "show");
			Assert.Contains("NameLabel: Wonder Gran", screen);
			Assert.Contains("ButtonLabel: EQUIPPED", screen);
			Assert.Contains("m_CoinsLabel: 5,000", screen);
			Assert.Equal(AGCharacterData.Wonder.ID, PlayerPrefs.GetInt("SkinSelected"));
			Assert.True(AGCharacterData.Wonder.IsUnlocked);
			Assert.False(AGCharacterData.Zombie.IsUnlocked);
		}
	}

	// The run's player is the selected character's prefab, and its ability holds: Wonder Gran's score multiplier +1,
	// the Arab Prince's free first save-me.
	[Theory]
	[InlineData("Angry Gran", "prefab_player_defaultgran", "multiplier x1", "GemsRequiredLabel: 1")]
	[InlineData("Wonder Gran", "prefab_player_wondergran", "multiplier x2", "GemsRequiredLabel: 1")]
	[InlineData("Arab Prince", "prefab_player_arabprince", "multiplier x1", "GemsRequiredLabel: FREE")]
	public void TheNextRunIsTheSelectedCharacterWithItsAbility(string character, string prefab, string multiplier, string saveMe)
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			AGCharacterData.GetDataForName(character).UnlockAndSelect();

			string screen = game.Run("tap btn_Screen", "wait 3", "show");
			Assert.Contains(multiplier, screen);
			// The player object must be a clone of the selected character's own prefab, not of a
			// default one.
			Assert.Contains(Player.Objects, delegate(GameObject go) { return go.name == GamePlayer.PlayerPrefabPath + prefab + "(Clone)"; });

			// The run ends on its own. This allows up to 30 one-second waits for the save-me
			// screen, and the check below fails if it never comes.
			for (int i = 0; i < 30 && !(NMenuManager.Manager.MenuStack.Peek() is MenuResurrection); i++)
			{
				game.Run("wait 1");
			}
			Assert.Contains(saveMe, game.Run("show"));

			// saved, free or with the gem tutorial's gems, the tutorial is done with
			game.Run("tap ButtonSaveMe", "wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("GemTutorial"));
		}
	}

	// The main menu shows each character screen's button by the screen's own rule: the Easter bunny until its cut-off
	// date, the month's collectable character until the month's, the 12 days of Xmas while the snowman is locked.
	[Fact]
	public void TheMainMenuShowsTheCharacterScreensTheirDatesAndStateAllow()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			string screen = game.Run("show");
			// The Easter button still shows on its cut-off date, but the theme's button does not
			// on its own. That is why one check uses <= and the other uses <.
			Assert.Equal(DateTime.Now <= AGCharacterData.EasterBunny.CollectableCutoffDate, screen.Contains("btn_EasterPromo"));
			Assert.Equal(DateTime.Now < AGTheme.CurrentTheme.CollectableCutoffDate, screen.Contains("btn_CollectableCharacter"));
			Assert.Contains("btn_12DaysOfXmas", screen);
			Assert.Contains("btn_ComingSoon", screen);

			screen = game.Run("tap btn_ComingSoon", "wait 1", "show");
			Assert.StartsWith("menus: Menu Coming Soon < Main Menu", screen);
			Assert.StartsWith("menus: Main Menu", game.Run("tap closeScreen", "wait 1", "show"));
			Assert.StartsWith("menus: Main Menu", game.Run("tap btn_ComingSoon", "wait 1", "back", "wait 1", "show"));

			// With the snowman owned, the 12 days screen has nothing left to give. The check is
			// made after a restart.
			AGCharacterData.Snowman.Unlock();
			game.Restart();
			Assert.DoesNotContain("btn_12DaysOfXmas", game.Run("wait 7", "show"));
		}
	}

	[Fact]
	public void TheTwelveDaysOfXmasStampOneDayADayAndSendBuyingToBilling()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			string screen = game.Run("tap btn_12DaysOfXmas", "wait 3", "show");
			Assert.StartsWith("menus: Day Promo Menu < Main Menu", screen);
			// Opening the screen stamps today, so 12 - 1 = 11 days remain.
			Assert.Contains("DaysRemainingLabel: 11", screen);

			game.Run("tap BuyNowButtonHandler", "wait 1");
			// Buying only sends the purchase to billing. The snowman stays locked until billing
			// answers.
			Assert.Equal(new string[] { AVInAppUnity.Xmas12DaysPurchase.AndroidID }, m_Billed.ToArray());
			Assert.False(AGCharacterData.Snowman.IsUnlocked);

			Assert.StartsWith("menus: Main Menu", game.Run("tap CloseButtonHandler", "wait 1", "show"));
			// A second opening on the same day stamps nothing, so the count stays at 11.
			Assert.Contains("DaysRemainingLabel: 11", game.Run("tap btn_12DaysOfXmas", "wait 3", "show"));
		}
	}

	// A player who has opened it on eleven days, the last yesterday: today's stamp is the twelfth and gives the snowman.
	[Fact]
	public void TheTwelfthDayUnlocksAndSelectsTheSnowman()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			PlayerData.SetIntSecure("XmasDaysCompleted", 11);
			// The day's stamp is kept under a scrambled key, so it is written through the same
			// scrambler.
			PlayerPrefs.SetString(AVUtility.ScrambleStringFlip("XmasTimeStamp"), DateTime.Now.Date.AddDays(-1).ToString());
			// The promotion's start is set eleven days back to match the eleven stamps.
			PlayerPrefs.SetString("AnalyticsStartXmas", DateTime.Now.Date.AddDays(-11).ToString());

			string screen = game.Run("tap btn_12DaysOfXmas", "wait 6", "show");
			Assert.Contains("UnlockedCostumeLabel", screen);
			Assert.Contains("CostumeButtonHandler", screen);
			Assert.True(AGCharacterData.Snowman.IsUnlocked);
			Assert.Equal(AGCharacterData.Snowman.ID, PlayerData.SkinSelected);
		}
	}

	// The month's collectable screen (its date is past: shown as the costume screen and the main menu show it).
	[Fact]
	public void TheCollectablesScreenShowsProgressAndSendsBuyingToBilling()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			NMenuManager.Manager.DisplayCollectableMenu();
			string screen = game.Run("wait 1", "show");
			Assert.StartsWith("menus: Menu Collectables < Main Menu", screen);
			Assert.Contains("collectLabel: Collect CROWNS this month", screen);
			Assert.Contains("progressLabel: 0 /100", screen);

			game.Run("tap buyCharacter", "wait 1");
			Assert.Equal(new string[] { AVInAppUnity.GuardPurchase.AndroidID }, m_Billed.ToArray());
			Assert.False(AGCharacterData.Harry_Guardian.IsUnlocked);
			Assert.StartsWith("menus: Main Menu", game.Run("tap closeScreen", "wait 1", "show"));
		}
	}

	// Tokens picked up in runs: prizes at 10, 25, 50 and 75, the character at 100.
	[Fact]
	public void CollectableTokensGivePrizesAndTheCharacterWhenComplete()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			MenuCollectables collectables = NMenuManager.Manager.GetCollectablesMenu();
			int[] before = { PlayerData.Resurrection, PlayerData.Boost, PlayerData.SuperResurrection, PlayerData.SuperBoost };
			// Each prize is given once, at its threshold. Checking after every token shows that
			// none comes early or repeats, for example at 11 or 26.
			for (int i = 1; i <= 99; i++)
			{
				collectables.AddCollectable();
				Assert.Equal(before[0] + (i >= 10 ? 2 : 0), PlayerData.Resurrection);
				Assert.Equal(before[1] + (i >= 25 ? 5 : 0), PlayerData.Boost);
				Assert.Equal(before[2] + (i >= 50 ? 2 : 0), PlayerData.SuperResurrection);
				Assert.Equal(before[3] + (i >= 75 ? 10 : 0), PlayerData.SuperBoost);
			}
			Assert.False(MenuCollectables.HasUnlocked());
			Assert.Equal("99 / 100", collectables.GetAmountString());

			// The 100th token unlocks and selects the character and saves the full count under the
			// month's key.
			collectables.AddCollectable();
			Assert.True(MenuCollectables.HasUnlocked());
			Assert.True(AGCharacterData.Harry_Guardian.IsUnlocked);
			Assert.Equal(AGCharacterData.Harry_Guardian.ID, PlayerData.SkinSelected);
			Assert.Equal(100, PlayerPrefs.GetInt(AGTheme.CurrentTheme.CollectableSaveDataKey));
		}
	}

	[Fact]
	public void TheEasterBunnyAndPromotionScreensDoWhatTheirButtonsSay()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			NMenuManager.Manager.DisplayEasterBunny();
			string screen = game.Run("wait 1", "show");
			Assert.StartsWith("menus: Menu Resource Promo < Main Menu", screen);
			Assert.Contains("timeRemaining: Easter is Over Now", screen);
			Assert.StartsWith("menus: Main Menu", game.Run("tap buyButton", "wait 1", "show"));
			// The screen says Easter is over, yet its buy button still goes to billing and closes.
			Assert.Equal(new string[] { AVInAppUnity.Easter7DaysPurchase.AndroidID }, m_Billed.ToArray());
			Assert.False(AGCharacterData.EasterBunny.IsUnlocked);

			// the promoted character (the scene's: Angry Gran, owned) is equipped from it
			AGCharacterData.Wonder.UnlockAndSelect();
			NMenuManager.Manager.DisplayPromotionMenu();
			screen = game.Run("wait 1", "show");
			Assert.StartsWith("menus: Character Advertisement < Main Menu", screen);
			Assert.StartsWith("menus: Main Menu", game.Run("tap ButtonLater", "wait 1", "show"));
			NMenuManager.Manager.DisplayPromotionMenu();
			Assert.StartsWith("menus: Main Menu", game.Run("wait 1", "tap ButtonBuyCharacter", "wait 1", "show"));
			Assert.Equal(AGCharacterData.Gran.ID, PlayerData.SkinSelected);

			// a promoted character still locked (the roller skater) is offered for coins
			NMenuManager.Manager.GetPromoMenu().costumeID = AGCharacterData.Chad_RollerSkater.ID;
			NMenuManager.Manager.DisplayPromotionMenu();
			Assert.StartsWith("menus: Character Advertisement < Main Menu", game.Run("wait 1", "show"));
			Assert.True(NMenuManager.Manager.GetPromoMenu().coinButton.activeSelf);
		}
	}

	// Each character's own price in coins, no more and no less; the characters sold for money go to billing instead,
	// or to the month's collectable screen until its cut-off date.
	[Theory]
	[InlineData(1, 15000, true, null)]
	[InlineData(1, 14999, false, null)]
	[InlineData(13, 900000, true, null)]
	[InlineData(31, 1000000, false, "agr_character_guardian")]
	public void CharactersCostTheirPrice(int id, int coins, bool bought, string billed)
	{
		using (TestGame game = TestGame.OnMainMenu(coins))
		{
			AGCharacterData character = AGCharacterData.GetDataForID(id);
			NMenuManager.Manager.DisplayCostumePanel(id, true, true);
			string screen = game.Run("wait 1", "show");
			Assert.Contains("NameLabel: " + character.Name, screen);

			screen = game.Run("tap BuyButtonHandler", "wait 1", "show");
			Assert.Equal(bought, character.IsUnlocked);
			// Coins drop by exactly the price when the buy succeeds. Otherwise they stay as they
			// were, one coin short included (14,999 against 15,000).
			Assert.Equal(bought ? coins - character.Price : coins, PlayerData.Coins);
			if (billed == null)
			{
				Assert.Contains(bought ? "ButtonLabel: EQUIPPED" : "NOT ENOUGH COINS!", screen);
				game.Run("answer no");
			}
			else if (DateTime.Now.Date <= character.CollectableCutoffDate)
			{
				Assert.StartsWith("menus: Menu Collectables", screen);
			}
			else
			{
				Assert.Contains("COSTUME LOCKED CLICK TO PURCHASE", screen);
				Assert.Equal(new string[] { billed }, m_Billed.ToArray());
			}
		}
	}

	// The characters sold for a while (here Santa) are on the costume screen only once they are unlocked.
	[Fact]
	public void CharactersSoldForAWhileAreListedOnlyOnceUnlocked()
	{
		using (TestGame game = TestGame.OnMainMenu(0))
		{
			// A locked Santa is not listed, so the screen falls back to Angry Gran.
			NMenuManager.Manager.DisplayCostumePanel(AGCharacterData.Santa.ID, true, true);
			Assert.Contains("NameLabel: Angry Gran", game.Run("wait 1", "show"));
			game.Run("tap BackButtonHandler", "wait 1");

			AGCharacterData.Santa.Unlock();
			NMenuManager.Manager.DisplayCostumePanel(AGCharacterData.Santa.ID, true, true);
			string screen = game.Run("wait 1", "show");
			Assert.Contains("NameLabel: Santa", screen);
			Assert.Contains("ButtonLabel: EQUIP", screen);
		}
	}
}
