/*
 * Drives the game through TestGame's text commands ("wait", "tap", "swipe", "back", "answer",
 * "show") and checks mission sets, achievements, the daily word, the weekday event and the mystery
 * box. Each test checks both the text that show prints and the static game state behind it.
 * Achievement progress lives in statics shared between tests, so Dispose resets it by reflection
 * after every test, and tests that count achievements also reset it at their start. WaitFor polls
 * the screen text in half-second steps, while RunJumping steers frame by frame from the player's
 * current cell. Tests that call Restart check what PlayerPrefs kept across the new start.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Missions, achievements, the daily task, the day's event and the mystery box, through the host's scenes and commands.
// Where a run cannot reach a pick-up in a test's time (a word's other letters, a mystery token at 1,500 m and more),
// it is made as GamePlayer makes it when Gran touches one.
public class ProgressTests : IDisposable
{
	// the achievements live in statics, as in one start of the player: a fresh player has earned none
	static void NoAchievementsYet()
	{
		// The backing field is looked up by name; if it is renamed, GetField returns null and
		// SetValue below throws a NullReferenceException.
		FieldInfo progress = typeof(AchievementData.Achievement).GetField("_Progress", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (AchievementData.Achievement achievement in AchievementData.Achievements)
		{
			progress.SetValue(achievement, 0);
		}
	}

	// the next test's player starts with none either
	public void Dispose()
	{
		// xUnit builds a new instance for each test and disposes it afterwards, so this reset runs
		// after every test here, whether it passed or failed.
		NoAchievementsYet();
	}

	// waits (doing the lines) half a second at a time until the screen shows what is asked; returns the screen
	static string WaitFor(TestGame game, string shown, float seconds, params string[] lines)
	{
		// The screen is read once before the loop, so a screen that already shows the text returns
		// without any wait.
		string screen = game.Run("show");
		// Polls in 0.5 s steps, so 20 seconds gives at most 40 rounds. On timeout it returns the
		// last screen without failing, so callers that need the text must assert on it themselves.
		for (float waited = 0; waited < seconds && !screen.Contains(shown); waited += 0.5f)
		{
			// The extra lines, such as "tap HomeButton", are sent before every wait, so a tap is
			// repeated until the wanted screen appears.
			game.Run(lines);
			screen = game.Run("wait 0.5", "show");
		}
		return screen;
	}

	// a player watching the road: slides under the obstacles, jumps the others and up to what hangs over the road,
	// turns at the corners
	static void RunJumping(TestGame game, Func<bool> until, float seconds)
	{
		// Counts 30 frames to a second, so 60 seconds allows up to 1800 rounds. Each round sends
		// exactly one command: a swipe or a 0.0333 s wait.
		for (int frame = 0; frame < seconds * 30 && !until(); frame++)
		{
			stCell cell = GameData.PlayerCurrentCell;
			// Acts only while PlayerTimer is between 0.25 and 0.45; outside that window the loop
			// only waits.
			bool now = cell != null && GameData.PlayerTimer > 0.25f && GameData.PlayerTimer < 0.45f;
			// Outside the window, before stays null, so no turn can be tried.
			stCell before = now ? cell.GetNeighbour() : null;
			if (now && cell.CellType == enCellType.DuckObstacle)
			{
				game.Run("swipe down");
			}
			else if (before != null && before.CellDirection != cell.CellDirection)
			{
				// Directions are compared mod 4. A difference of 1 swipes right: before 0 and cell
				// 1 give (1-0+4)%4 = 1, and before 3 and cell 0 give (0-3+4)%4 = 1. Any other
				// difference swipes left. The +4 keeps the operand non-negative.
				game.Run(((int)cell.CellDirection - (int)before.CellDirection + 4) % 4 == 1 ? "swipe right" : "swipe left");
			}
			else
			{
				// Also jumps when the cell holds a power-up, so the run can reach pick-ups over
				// the road; everything else waits one frame.
				game.Run(now && (cell.CellType == enCellType.JumpObstacle || cell.CellType == enCellType.DuckJump || cell.PowerUp != null) ? "swipe up" : "wait 0.0333");
			}
		}
	}

	/// <summary>
	/// The tests use this to expect 20 character tokens instead of 10 on that event's day.
	/// </summary>
	static bool DoubleTokensToday()
	{
		return AGDailyEvents.Instance.CurrentEvent.Type == AGEventType.DoubleGachaCharacterTokens;
	}

	[Fact]
	public void SkippedMissionsCompleteTheSetAndAJumpInARunMovesTheNextSetOnForTheNextStart()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// Marks the gem tutorial as done, so a crash does not open its offer.
			PlayerPrefs.SetInt("GemTutorial", 1);
			// The 7 s wait covers the start up to the main menu; back dismisses the day's event
			// popup that the first start of the day shows.
			game.Run("wait 7", "back", "tap btn_Missions", "wait 1");
			PlayerData.Coins = 1500;
			// Skipping A and B marks them complete (A reads 500 / 500), but the set counter stays
			// at 0 until all three are done.
			string screen = game.Run("tap m_MissionSkipA", "tap m_MissionSkipB", "show");
			Assert.Contains("m_MissionLabelA: Collect 500  coins. 500 / 500", screen);
			Assert.Contains("label MissionLabel: 0", screen);

			// The third skip completes the set. The counter moves to 1, the 1500 coins are spent
			// to 0, and set 1's mission C starts at 0 with its own skip price.
			screen = game.Run("tap m_MissionSkipC", "wait 1", "show");
			Assert.Contains("label MissionLabel: 1", screen);
			Assert.Contains("label m_CoinsLabel: 0", screen);
			Assert.Contains("m_MissionLabelC: Jump 20  times. 0 / 20 Skip: 1,200 coins", screen);

			// A single swipe up in the run already shows as 1 of 20 on the screen opened by back.
			screen = game.Run("tap PlayButton", "wait 3", "swipe up", "wait 1", "back", "wait 1", "show");
			Assert.Contains("m_MissionLabelC: Jump 20  times. 1 / 20", screen);
			game.Run("back");
			// Back again ends the run; the test waits for Level End, so the progress is saved
			// before the restart.
			WaitFor(game, "menus: Level End", 20);
			game.Restart();
			screen = game.Run("wait 7", "tap btn_Missions", "wait 1", "show");
			Assert.Contains("m_MissionLabelC: Jump 20  times. 1 / 20", screen);
		}
	}

	[Fact]
	public void MissionsCompleteAtTheirGoalAndTheSetAdvancesWhenAllThreeAre()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// Half a second lets the start build the mission sets before the test uses them
			// directly.
			game.Run("wait 0.5");
			MissionSet first = Mission.MissionSets[0];
			int multiplier = GameData.GetCurrentInGameMultiplier();
			// 600 coins against a 500-coin goal; the assert below shows that progress stops at the
			// goal.
			Mission.AddProgressToMissions(MissionType.CollectCoins, 600);
			// 1999 leaves the distance mission one short, so the set stays at index 0.
			Mission.AddProgressToMissions(MissionType.RunDistance, 1999);
			Assert.Equal(500, first.MissionA.Progress);
			Assert.Equal(0, Mission.CurrentMissionIndex);

			// The last metre and the 50000 points complete the other two missions. With all three
			// done, the index moves to 1, is stored securely as CurrentMissionIndex, and the
			// in-game multiplier rises by one.
			Mission.AddProgressToMissions(MissionType.RunDistance, 1);
			Mission.AddProgressToMissions(MissionType.GainPoints, 50000);
			Assert.Equal(1, Mission.CurrentMissionIndex);
			Assert.Equal(1, PlayerData.GetIntSecure("CurrentMissionIndex"));
			Assert.Equal(multiplier + 1, GameData.GetCurrentInGameMultiplier());

			// "Collect 200 coins in one run": what a run leaves unfinished starts again, a finished one stays
			Mission oneRun = Mission.MissionSets[1].MissionB;
			Mission.AddProgressToMissions(MissionType.CollectCoins, 150);
			// 150 of the 200 needed in one run is wiped when a run ends.
			Mission.ResetOneRunMissions();
			Assert.Equal(0, oneRun.Progress);
			Mission.AddProgressToMissions(MissionType.CollectCoins, 200);
			// Reaching 200 completes the mission, and a completed one-run mission survives the
			// reset.
			Mission.ResetOneRunMissions();
			Assert.Equal(200, oneRun.Progress);
		}
	}

	// the last mission of set 14 and the first of set 15 keep their progress apart over a new start
	[Fact]
	public void EachMissionsProgressIsSavedAsItsOwn()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			game.Run("wait 0.5");
			// The body never changes CurrentMissionIndex directly, so the loop ends only because
			// filling all three goals moves the set on. It stops at index 13, the fourteenth set.
			while (Mission.CurrentMissionIndex < 13)
			{
				MissionSet set = Mission.MissionSets[Mission.CurrentMissionIndex];
				set.MissionA.Progress = set.MissionA.Goal;
				set.MissionB.Progress = set.MissionB.Goal;
				set.MissionC.Progress = set.MissionC.Goal;
			}
			// The 2000 coins reach set 13's mission C. After the restart, set 14's mission A still
			// reads 0, which shows the two are stored apart.
			Mission.AddProgressToMissions(MissionType.CollectCoins, 2000);
			// as a run's end saves them
			Mission.SaveAll();
			game.Restart();
			game.Run("wait 0.5");
			// The index survives the restart because completing a set stores it.
			Assert.Equal(13, Mission.CurrentMissionIndex);
			Assert.Equal(2000, Mission.MissionSets[13].MissionC.Progress);
			Assert.Equal(0, Mission.MissionSets[14].MissionA.Progress);
		}
	}

	[Fact]
	public void AnAchievementEarnedInARunIsAnnouncedThenListedAsUnlockedAndCounted()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// Reset here as well as in Dispose, in case a test outside this class left some
			// achievements earned.
			NoAchievementsYet();
			// the first crash offers the resurrection that the player's free gems pay for
			game.Run("wait 7", "back", "tap btn_Screen");
			WaitFor(game, "menus: Resurrection", 15);
			// Paying for the resurrection earns the Resurrection achievement, whose banner must
			// appear within 3 s.
			game.Run("tap ButtonSaveMe");
			string screen = WaitFor(game, "Achievement Unlocked", 3);
			Assert.Contains("label AchievementTitleLabel: Achievement Unlocked", screen);
			Assert.Contains("label AchievementSubTitleLabel: Resurrection", screen);

			// Taps HomeButton every half second, for up to 30 s, until the main menu shows.
			WaitFor(game, "menus: Main Menu", 30, "tap HomeButton");
			game.Run("wait 1", "tap btn_Missions", "wait 1");
			screen = game.Run("tap AchievementsButton", "wait 1", "show");
			Assert.StartsWith("menus: Achievements < Missions < Main Menu", screen);
			// Line endings are normalised so the multi-line match works with either newline style.
			// An earned achievement shows its own icon, and a locked one shows the disabled icon.
			Assert.Contains("sprite AchievementIcon: achievement-icon2\n  label Title: Resurrection\n  label Desc: Resurrected after dying", screen.Replace("\r", ""));
			Assert.Contains("sprite AchievementIcon: achievement-icon-disabled\n  label Title: Baby Steps", screen.Replace("\r", ""));
			// The achievement is also written to PlayerPrefs, under this key with 13 appended, as
			// 1.
			Assert.Equal(1, PlayerPrefs.GetInt("0xB16B00B5" + 13));
			// and the next run's multiplier counts it
			Assert.Contains("multiplier x2", game.Run("back", "wait 1", "tap PlayButton", "wait 1", "show"));
		}
	}

	[Theory]
	[InlineData(0, new string[0])]
	[InlineData(1, new string[] { "Hen Party" })]
	[InlineData(3, new string[] { "Hen Party", "Fancy Dress" })]
	[InlineData(4, new string[] { "Hen Party", "Fancy Dress", "Party Goer" })]
	public void CostumeAchievementsComeAtOneTwoAndFourCostumes(int costumes, string[] earned)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			game.Run("wait 0.5");
			NoAchievementsYet();
			// Unlocks the first costumes of characterTypes in order. With 3 costumes only the
			// first two titles are earned, so the third title needs 4.
			for (int i = 0; i < costumes; i++)
			{
				AGCharacterData.GetDataForType(MenuMysteryBox.characterTypes[i]).UnlockAndSelect();
			}
			// Re-evaluates the achievements against the costumes now unlocked.
			AchievementData.CheckAchievements();

			List<string> titles = new List<string>();
			foreach (AchievementData.Achievement achievement in AchievementData.Achievements)
			{
				// An achievement counts as earned when its progress is at or above its goal. The
				// titles keep the array's order, which the expected arrays follow.
				if (achievement.Progress >= achievement.Goal)
				{
					titles.Add(achievement.Title);
				}
			}
			Assert.Equal(earned, titles.ToArray());
		}
	}

	[Fact]
	public void TheDaysWordsLettersAreCollectedInARunAndTheWholeWordPaysTheDaysReward()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			string screen = game.Run("wait 7", "back", "tap btn_DailyTask", "wait 1", "show");
			// Uppercased because the label shows the word in capitals. Collected letters sit
			// before the second bracketed tag; here none are collected yet.
			string word = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
			Assert.Contains("label WordLabel: [FFBA00][888888]" + word, screen);
			Assert.Contains("label DayLabel: DAY 1", screen);

			game.Run("back", "wait 1", "tap btn_Screen");
			// Steers for up to 60 s, until the first letter is picked up.
			RunJumping(game, delegate() { return DailyTaskManager.Manager.GetNumLettersCollected() > 0; }, 60);
			screen = game.Run("wait 0.5", "show");
			// After the pick-up, the first letter sits before the second tag and the rest of the
			// word after it.
			Assert.Contains("label LettersLabel: [FFBA00]" + word[0] + "[888888]" + word.Substring(1), screen);

			int coins = PlayerData.Coins;
			// The remaining letters are awarded as a pick-up gives them. The last one completes
			// the word and pays the 500 coins at once.
			for (int i = 1; i < word.Length; i++)
			{
				DailyTaskManager.Manager.AwardLetter();
			}
			Assert.Equal(coins + 500, PlayerData.Coins);
			// Keeps running until the play screen's banner announces the finished task.
			RunJumping(game, delegate() { return NMenuManager.Manager.m_PlayMenu.AchievementTitleLabel.text == "Daily Task Complete"; }, 30);
			Assert.Contains("label AchievementSubTitleLabel: 500 coin reward!", game.Run("show"));

			WaitFor(game, "menus: Main Menu", 30, "tap HomeButton");
			screen = game.Run("wait 1", "tap btn_DailyTask", "wait 1", "show");
			// A finished word is not offered again the same day, while the reward row still shows
			// 500.
			Assert.Contains("label WordLabel: Come back tomorrow for a new word!", screen);
			Assert.Contains("label RewardLabels[0]: [FFBA00]500", screen);
		}
	}

	// the streak began daysAgo days ago with daysDone words done; today's word "gran" has its G
	[Theory]
	[InlineData(0, 0, "[FFBA00]G[888888]RAN", "DAY 1", 500)]
	[InlineData(1, 1, "[FFBA00]G[888888]RAN", "DAY 2", 1000)]
	[InlineData(7, 7, "[FFBA00]G[888888]RAN", "DAY 5", 5000)]
	[InlineData(2, 1, "[FFBA00][888888]", "DAY 1", 500)]
	[InlineData(0, 1, "Come back tomorrow for a new word!", "DAY 1", 0)]
	public void TheStreakGoesOnDayByDayAndAMissedDayStartsItAgainWithANewWord(int daysAgo, int daysDone, string word, string day, int reward)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// The streak's start is stored as the start of the day daysAgo days back, in
			// DateTime's current-culture string form.
			PlayerPrefs.SetString("StartingDate", DateTime.Now.Date.AddDays(-daysAgo).ToString());
			PlayerPrefs.SetInt("CurrentDay", daysDone);
			PlayerPrefs.SetString("CurrentWord", "gran");
			PlayerPrefs.SetInt("NumLetters", 1);
			DailyTaskManager.SpawningLetters = true;
			// Restart makes the game read the prefs just written. Tracing the cases: 1 day ago
			// with 1 word done gives DAY 2 and 1000; 2 days ago with 1 done means a day was
			// missed, so it is DAY 1 again with no letters; 0 days ago with 1 done means today's
			// word is finished, with nothing offered and no reward.
			game.Restart();
			game.Run("wait 0.5");
			NMenuManager.Manager.DisplayDailyTaskMenu();
			string screen = game.Run("wait 0.5", "show");
			Assert.Contains("label WordLabel: " + word, screen);
			Assert.Contains("label DayLabel: " + day, screen);

			DailyTaskManager task = DailyTaskManager.Manager;
			Assert.Equal(reward > 0, task.WordAvailable);
			int coins = PlayerData.Coins;
			// Awards letters until the word is done. With a reward of 0, WordAvailable is already
			// false, so no letter is given and the coins stay the same.
			while (task.WordAvailable)
			{
				task.AwardLetter();
			}
			Assert.Equal(coins + reward, PlayerData.Coins);
		}
	}

	[Fact]
	public void TheDaysEventPopsUpOnceADayAndItsButtonDoesWhatItsTypeSays()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// Taken for today's date, so the expected name, description and type match the popup.
			AGEvent today = AGDailyEvents.GetEventForDate(DateTime.Now);
			string screen = game.Run("wait 7", "show");
			Assert.Contains("dialog: DailyEventPopup", screen);
			// The popup appears only on the day's first start; after a restart, no dialog shows.
			game.Restart();
			Assert.DoesNotContain("dialog:", game.Run("wait 7", "show"));

			screen = game.Run("tap btn_DailyEvents", "wait 1", "show");
			Assert.Contains("label lbl_Title: " + today.Name.ToUpper(), screen);
			Assert.Contains("label lbl_SmallPanelDesc: " + today.Desc, screen);

			screen = game.Run("tap btn_Proceed", "wait 1", "show");
			// Each event type's proceed button leads to its own menu.
			switch (today.Type)
			{
				case AGEventType.CharacterMultiplierOffset: Assert.StartsWith("menus: Costumes < Main Menu", screen); break;
				case AGEventType.DoubleGachaCharacterTokens:
				case AGEventType.JackpotChanceIncrease: Assert.StartsWith("menus: Menu Prizes < Main Menu", screen); break;
				case AGEventType.IncreaseGachaTokenChance: Assert.StartsWith("menus: Play < Main Menu", screen); break;
				case AGEventType.IAPSale: Assert.StartsWith("menus: More Coins < Main Menu", screen); break;
				// the past character is bought through billing, which answers unpaid here: the popup stays
				case AGEventType.PastCharacterPurchase: Assert.Contains("dialog: DailyEventPopup", screen); break;
			}
		}
	}

	[Theory]
	[InlineData("2026-12-07", AGEventType.CharacterMultiplierOffset, "Multiplier Monday")]
	[InlineData("2026-12-08", AGEventType.DoubleGachaCharacterTokens, "Token Tuesday")]
	[InlineData("2026-12-09", AGEventType.JackpotChanceIncrease, "Jackpot Wednesday")]
	[InlineData("2026-12-10", AGEventType.PastCharacterPurchase, "Throwback Thursday")]
	[InlineData("2026-12-11", AGEventType.IncreaseGachaTokenChance, "Friday Frenzy")]
	[InlineData("2026-12-12", AGEventType.IAPSale, "Weekend Sale")]
	[InlineData("2026-12-13", AGEventType.IAPSale, "Weekend Sale")]
	public void EachDayOfTheWeekHasItsEvent(string date, AGEventType type, string name)
	{
		// The event is chosen by weekday, so Saturday and Sunday share the sale.
		AGEvent day = AGDailyEvents.GetEventForDate(DateTime.Parse(date));
		Assert.Equal(type, day.Type);
		Assert.Equal(name, day.Name);
		if (type == AGEventType.CharacterMultiplierOffset || type == AGEventType.PastCharacterPurchase)
		{
			// the character changes week by week
			Assert.NotEqual(day.ID, AGDailyEvents.GetEventForDate(DateTime.Parse(date).AddDays(7)).ID);
		}
	}

	[Fact]
	public void AMysteryTokenFromARunOpensTheBoxAfterTheCrashAndThePrizeIsKept()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			game.Run("wait 7", "back", "tap btn_Screen", "wait 2");
			// Sets the flag that a mystery token pick-up sets. The crash's Level End then opens
			// the character screen on top.
			GameData.hasGotMysteryBoxTokenThisRun = true;
			string screen = WaitFor(game, "menus: Character Advertisement", 15);
			Assert.StartsWith("menus: Character Advertisement < Level End < Main Menu", screen);

			// Doubled on the double-token day. The character needs 25 tokens, so 10 leaves 15 to
			// collect and 20 leaves 5.
			int tokens = DoubleTokensToday() ? 20 : 10;
			screen = game.Run("tap tokenButton", "wait 7", "show");
			Assert.Contains("label rewardLabel: " + tokens + "x Zappers", screen);
			Assert.Contains("label collectableLabel: Collect " + (25 - tokens) + " More to Unlock  Rozz", screen);
			// closeScreen returns to Level End.
			Assert.StartsWith("menus: Level End", game.Run("tap closeScreen", "wait 1", "show"));

			game.Restart();
			game.Run("wait 0.5");
			// The prize is kept: after the restart the tokens are still counted under
			// CharacterToken1.
			Assert.Equal(tokens, PlayerData.GetCharacterTokenUnlocked("CharacterToken1"));
		}
	}

	// opens one box bought on the prize screen; a touch skips the ball's animation; returns the prize's label
	static string OpenBox(TestGame game)
	{
		// buyToken buys a box on the prize screen, and tokenButton opens it.
		game.Run("tap buyToken", "wait 0.5", "tap tokenButton");
		Input.SetMouseButtonDown(0);
		string screen = game.Run("wait 0.1", "show");
		game.Run("tap closeScreen", "wait 0.5");
		// 19 is the length of "label rewardLabel: ", so this keeps the text after the prefix up to
		// the end of its line.
		return screen.Substring(screen.IndexOf("label rewardLabel: ") + 19).Split('\n')[0].Trim();
	}

	static bool IsRow(List<int> types, List<int> values, List<int> characters, MenuMysteryBox box)
	{
		// On the double-token day, character rewards come doubled, so the value is halved back to
		// the table's value before matching.
		int value = box.currentReward == MenuMysteryBox.RewardType.Characters && DoubleTokensToday() ? box.currentRewardValue / 2 : box.currentRewardValue;
		// The three lists are parallel, and row i is types[i], values[i] and characters[i]; a
		// match needs all three equal.
		for (int i = 0; i < types.Count; i++)
		{
			if (types[i] == (int)box.currentReward && values[i] == value && characters[i] == box.currentCharacterID)
			{
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void TheFirstBoxesHoldTheOpeningPrizesThenPrizesAreDrawnFromTheTables()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			game.Run("wait 7", "back", "tap openPopup", "wait 1");
			// Enough for 12 boxes at 750 coins each, which is exactly what the test opens: 4 + 4 +
			// 4.
			PlayerData.Coins = 750 * 12;
			MenuMysteryBox box = NMenuManager.Manager.GetMysteryMenu();
			MysterySpreadsheet sheet = box.mysterySheet;
			string tokens = (DoubleTokensToday() ? 20 : 10) + "x Zappers";
			// The first four boxes hold these prizes, in this order.
			Assert.Equal(new string[] { tokens, "500x Coins", "3x Double Jumps", "1x Resurrection" },
				new string[] { OpenBox(game), OpenBox(game), OpenBox(game), OpenBox(game) });

			for (int i = 0; i < 4; i++)
			{
				OpenBox(game);
				// Each later box must match a row of one of the four rarity tables; the message
				// gives the reward when none matches.
				Assert.True(IsRow(sheet.commonObjectType, sheet.commonObjectValue, sheet.commonCharacterIDs, box)
					|| IsRow(sheet.uncommonObjectType, sheet.uncommonObjectValue, sheet.uncommonCharacterIDs, box)
					|| IsRow(sheet.rareObjectType, sheet.rareObjectValue, sheet.rareCharacterIDs, box)
					|| IsRow(sheet.jackPotObjectType, sheet.jackPotObjectValue, sheet.jackPotCharacterIDs, box), box.currentReward + " " + box.currentRewardValue);
			}

			// with the four token characters unlocked, the common box holds the other common prizes
			foreach (GranRunCharacters.CharacterNames character in MenuMysteryBox.characterTypes)
			{
				// All four token characters are unlocked before the next boxes.
				AGCharacterData.GetDataForType(character).UnlockAndSelect();
			}
			for (int i = 0; i < 4; i++)
			{
				OpenBox(game);
			}
			// After those boxes, the common table's types are these three entries.
			Assert.Equal(new int[] { 0, 0, (int)MenuMysteryBox.RewardType.DoubleJump }, sheet.commonObjectType.ToArray());
		}
	}
}
