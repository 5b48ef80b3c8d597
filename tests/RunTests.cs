/*
 * Plays runs through TestGame's commands and checks what the screens show and what GameData and
 * PlayerData hold. Play reaches the main menu and runs for three seconds. Follow and CellsPassed
 * step in frames of 0.034 s, and Follow also steers from the current cell's type and direction.
 * WaitFor polls the menu stack rather than the text. Several tests rely on an unsteered run
 * crashing, and tests that restart check what PlayerPrefs kept.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A run, through the host's scenes and commands: start, steer, crash, the save-me and death screens, pause; and the
// rules they rest on (the multipliers, distance, the best score, the secure gem count).
public class RunTests
{
	[Fact]
	public void TheFirstStartPlaysTheTutorialAndFollowingItsSwipesFinishesIt()
	{
		using (TestGame game = new TestGame())
		{
			// With no tutorialDone flag, the first start plays the tutorial.
			string run = game.Run("wait 7", "show");
			Assert.StartsWith("menus: Play < Main Menu", run);
			Assert.True(GameData.IsInTutorial);

			// with the jump missions' set on, each jump counts for them
			Mission.CurrentMissionIndex = 1;
			// Set 1 is made current and activated so that its mission C, which counts jumps, takes
			// progress during the tutorial.
			Mission.MissionSets[1].Activate();
			float jumpsBefore = Mission.MissionSets[1].MissionC.Progress;
			// Follow counts its up swipes, and each one must add exactly one to the mission.
			int jumps = Follow(game, delegate() { return !GameData.IsInTutorial; }, 100);

			Assert.False(GameData.IsInTutorial);
			Assert.Equal(1, PlayerPrefs.GetInt("FinishedTutorial"));
			Assert.True(jumps > 0);
			Assert.Equal(jumps, Mission.MissionSets[1].MissionC.Progress - jumpsBefore);
			Assert.StartsWith("menus: Play < Main Menu", game.Run("wait 1", "show"));
			Assert.False(Gran().IsDead);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void ARunEndsAtAnObstacleAndItsCoinsAreSaved()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			string run = Play(game);
			Assert.StartsWith("menus: Play < Main Menu", run);
			Assert.True(GameData.DistanceThisRun > 0 && GameData.ScoreThisRun > 0);
			// the billboard that shows a power-up over Gran is a square
			GameObject billboard = Player.Objects.Find(delegate(GameObject go) { return go.name == "Billboard"; });
			// The six indices form two triangles over four corners: 0-2-1 and 2-3-1.
			Assert.Equal(new int[] { 0, 2, 1, 2, 3, 1 }, billboard.GetComponent<MeshFilter>().mesh.triangles);

			// some coins, then Gran is left alone
			Follow(game, delegate() { return GameData.CoinsCollectedOnRun > 0; }, 30);
			string saveMe = WaitFor(game, NMenuManager.Manager.m_ResurrectionMenu, 20);
			Assert.StartsWith("menus: Resurrection < Play", saveMe);
			Assert.True(Gran().IsDead);

			// Seven more seconds lets the save-me offer pass unpaid to the death screen.
			string death = game.Run("wait 7", "show");
			int coins = GameData.CoinsCollectedOnRun;
			Assert.StartsWith("menus: Level End < Main Menu", death);
			// The score is truncated to an int and formatted with N0 in the current culture, for
			// example 12,345.
			Assert.Contains("ScoreValueLabel: " + ((int)GameData.ScoreThisRun).ToString("N0"), death);
			Assert.Contains("DistanceValueLabel: " + GameData.DistanceThisRun.ToString("N0"), death);
			Assert.Contains("CoinValueLabel: " + coins, death);
			Assert.True(coins > 0);
			// The player starts with no coins, so the run's coins are the whole balance.
			Assert.Equal(coins, PlayerData.Coins);

			game.Restart();
			// After the restart, the main menu shows the saved coins.
			Assert.Contains("label m_CoinsLabel: " + coins, game.Run("wait 7", "show"));
		}
	}

	[Fact]
	public void PauseStopsTheRunResumeCountsDownAndMainMenuEndsIt()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			Play(game);
			// The score read while paused must stay the same through the 2 s wait and the start of
			// the resume countdown.
			string paused = game.Run("tap PauseButton", "show");
			float score = GameData.ScoreThisRun;
			Assert.StartsWith("menus: Pause < Play < Main Menu", paused);
			Assert.Contains("ResumeButton", paused);

			string resumed = game.Run("wait 2", "tap ResumeButton", "wait 1", "show");
			Assert.StartsWith("menus: Play < Main Menu", resumed);
			// One second into the resume, the countdown shows 2 and the score has not moved.
			Assert.Contains("ResumeCountdownLabel: 2", resumed);
			Assert.Equal(score, GameData.ScoreThisRun);
			// After 2.5 s more, the countdown is over and the score grows again.
			game.Run("wait 2.5");
			Assert.True(GameData.ScoreThisRun > score);

			// Leaving to the main menu asks for confirmation. Yes ends the run, so show prints no
			// run line.
			string ended = game.Run("tap PauseButton", "tap MainMenuButton", "answer yes", "wait 1", "show");
			Assert.StartsWith("menus: Main Menu", ended);
			Assert.DoesNotContain("run:", ended);
		}
	}

	[Fact]
	public void SaveMeSpendsGemsAndWithTooFewTheOfferGoesUnpaidToTheDeathScreen()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			Play(game);
			// the first offer is the game's gem tutorial: it gives 5 gems to spend
			Assert.Contains("GemsRemainingLabel: 5", WaitFor(game, NMenuManager.Manager.m_ResurrectionMenu, 20));
			int distance = GameData.DistanceThisRun;

			// Paying uses one of the five gems, and the run goes on from at least the distance it
			// had reached.
			string saved = game.Run("tap ButtonSaveMe", "wait 1", "show");
			Assert.StartsWith("menus: Play < Main Menu", saved);
			Assert.Contains("street: Run", saved);
			Assert.Equal(4, PlayerData.Gems);
			Assert.False(Gran().IsDead);
			Assert.True(GameData.DistanceThisRun >= distance);

			// With no gems, the next offer needs 2. Save-me then opens NOT ENOUGH GEMS, and yes
			// goes to the death screen without spending anything.
			PlayerData.Gems = 0;
			Assert.Contains("GemsRequiredLabel: 2", WaitFor(game, NMenuManager.Manager.m_ResurrectionMenu, 30));
			Assert.Contains("message box: NOT ENOUGH GEMS!", game.Run("tap ButtonSaveMe", "show"));
			Assert.StartsWith("menus: Level End < Main Menu", game.Run("answer yes", "wait 1", "show"));
			Assert.Equal(0, PlayerData.Gems);
			// The errors are joined into the failure message.
			Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors));
		}
	}

	[Theory]
	[InlineData("PlayAgainButton", "menus: Play < Main Menu", true)]
	[InlineData("HomeButton", "menus: Main Menu", false)]
	[InlineData("StoreButton", "menus: Store < Level End < Main Menu", false)]
	public void TheDeathScreensButtons(string button, string screen, bool runs)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			Play(game);
			// Waits for the death menu while the unsteered run crashes.
			WaitFor(game, NMenuManager.Manager.m_DeathMenu, 30);

			Assert.StartsWith(screen, game.Run("wait 3", "tap " + button, "wait 1", "show"));
			// Only PlayAgainButton starts a run with Gran alive; Home and Store leave her dead and
			// the state not Playing.
			Assert.Equal(runs, GameData.GameState == GameState.Playing);
			Assert.Equal(runs, !Gran().IsDead);
		}
	}

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void TheScoreGrowsAHundredASecondTimesRunSpeedAndMultiplier(int achievements)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// before the first coins
			game.Run("wait 7", "tap btn_Screen", "wait 1.5");
			// Adding to ScoreMultiplier raises the multiplier used for scoring, as that many
			// earned achievements would.
			int multiplier = GameData.GetCurrentInGameMultiplier() + achievements;
			GameData.ScoreMultiplier += achievements;
			float score = GameData.ScoreThisRun;
			int coins = GameData.CoinsCollectedOnRun;
			game.Run("wait 1");

			// and ten points a coin picked up, times the multiplier too
			float expected = (100 * GameData.PlayerRunSpeed + 10 * (GameData.CoinsCollectedOnRun - coins)) * multiplier;
			Assert.InRange(GameData.ScoreThisRun - score, expected * 0.98f, expected * 1.02f);
		}
	}

	[Fact]
	public void EachAchievementAndEveryHundredCoinsRaiseTheMultiplierByOne()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			Play(game);
			int multiplier = GameData.GetCurrentInGameMultiplier();
			// Takes the first achievement not yet earned, and CalculateMultiplier then counts it.
			AchievementData.Achievement achievement = Array.Find(AchievementData.Achievements, delegate(AchievementData.Achievement a) { return a.Progress < a.Goal; });
			achievement.Progress = achievement.Goal;
			GameData.CalculateMultiplier();
			Assert.Equal(multiplier + 1, GameData.GetCurrentInGameMultiplier());

			// the coin bar is one coin short of full
			GameData.MultiplierHeight = 0.995f;
			int coins = GameData.CoinsCollectedOnRun;
			Follow(game, delegate() { return GameData.CoinsCollectedOnRun > coins; }, 30);
			Assert.Equal(1, GameData.ScoreCoinMultiplier);
			Assert.Contains("MultiplierBarLabel: " + (multiplier + 2) + "x", game.Run("show"));
		}
	}

	[Fact]
	public void DistanceCountsTwentyFiveACellPassed()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			Play(game);
			int distance = GameData.DistanceThisRun;
			// 900 frames of 0.034 s is about 30 s, unless Gran dies first.
			int cells = CellsPassed(game, 900);
			Assert.True(cells > 0);
			// Each change of cell adds exactly 25, so for example 40 cells add 1000.
			Assert.Equal(distance + 25 * cells, GameData.DistanceThisRun);
		}
	}

	// on top of the cells passed, a boost runs 25 m a second and a super boost 100, each only its own
	[Theory]
	[InlineData("BoostButton", 25)]
	[InlineData("SuperBoostButton", 100)]
	public void ABoostAddsItsOwnMetresASecondToTheCellsPassed(string button, int metresASecond)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			game.Run("wait 7");
			// One of each boost, so whichever button is tapped has one to use.
			PlayerData.Boost = PlayerData.SuperBoost = 1;
			game.Run("tap btn_Screen", "wait 0.5", "tap " + button);
			int distance = GameData.DistanceThisRun;
			// 90 frames of 0.034 s is about 3 s, so the boost adds three times its rate: 75 or
			// 300, with one metre of slack below.
			int cells = CellsPassed(game, 90);
			Assert.False(Gran().IsDead);
			Assert.InRange(GameData.DistanceThisRun - distance - 25 * cells, metresASecond * 3 - 1, metresASecond * 3);
		}
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(10000000, false)]
	public void TheBestScoreIsKeptUntilARunBeatsIt(int best, bool beaten)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerPrefs.SetInt("GemTutorial", 1);
			// A best of 0 is beaten by any run; 10,000,000 is beaten by none in the time given.
			PlayerData.BestScore = best;
			Play(game);
			WaitFor(game, NMenuManager.Manager.m_DeathMenu, 30);
			// After the restart, the best is this run's score truncated to an int, or the old best
			// if it was not beaten.
			int expected = beaten ? (int)GameData.ScoreThisRun : best;

			Assert.Equal(beaten, GameData.HitHighscore);
			game.Restart();
			Assert.Equal(expected, (int)PlayerData.BestScore);
		}
	}

	[Fact]
	public void GemsAreKeptScrambledAndAStoredValueEditedByHandReadsAsNone()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			PlayerData.Gems = 7;
			game.Restart();
			Assert.Equal(7, PlayerData.Gems);

			// After quit, the prefs file is read and edited directly.
			game.Run("quit");
			// Each line holds a type letter, a key and a value. The int entry's key is GemValue
			// flipped by ScrambleStringFlip and URL-escaped, and it holds the plain number.
			string key = "i " + Uri.EscapeDataString(AVUtility.ScrambleStringFlip("GemValue")) + " ";
			string[] lines = File.ReadAllLines(game.PrefsFile);
			int line = Array.FindIndex(lines, delegate(string l) { return l.StartsWith(key); });
			Assert.Equal(key + "7", lines[line]);
			// The string entry under the plain name holds the flipped value, never the plain one.
			Assert.Contains("s GemValue " + AVUtility.ScrambleStringFlip("7"), lines);
			Assert.DoesNotContain("s GemValue 7", lines);
			// Editing only the int entry to 700 makes the two entries disagree, and after
			// Player.Reset the gems read as 0.
			lines[line] = key + "700";
			File.WriteAllLines(game.PrefsFile, lines);
			Player.Reset();
			Assert.Equal(0, PlayerData.Gems);
		}
	}

	[Fact]
	public void TiltingTowardWhereShowSaysThePunksStandBashesThemAndAwayBashesNone()
	{
		// Leaning toward the punks must bash every punk spawned, and leaning away must bash none.
		int bashed = LeanWithThePunks(true);
		Assert.True(bashed > 0);
		Assert.Equal(GameData.ChavsSpawned, bashed);
		Assert.Equal(0, LeanWithThePunks(false));
	}

	/// <summary>Follows the street to the first punks and past them, tilting each frame toward (or away from) the next
	/// punk that show places across the street, as far as Gran stands from it. Returns the punks bashed.</summary>
	private static int LeanWithThePunks(bool toward)
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			Play(game);
			bool seen = false;
			Follow(game, delegate()
			{
				string show = game.Run("show");
				// show prints the next punks' place across the street and Gran's. Both are parsed
				// with the invariant culture, so a decimal point reads the same in every locale.
				Match punk = Regex.Match(show, @"punks ([-+]?[0-9.]+)");
				float gran = float.Parse(Regex.Match(show, @"across: Gran ([-+]?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
				float place = punk.Success ? float.Parse(punk.Groups[1].Value, CultureInfo.InvariantCulture) : 0f;
				if (!toward)
				{
					// Away means aiming at 0.27 on the other side: punks at 0.2 give -0.27, and
					// punks at or below 0, or none shown, give 0.27.
					place = place > 0 ? -0.27f : 0.27f;
				}
				// The tilt is five times the gap, clamped to [-1, 1]. For example, Gran at 0.1
				// with the aim at -0.27 gives -1.85, clamped to -1.
				game.Run("tilt " + Mathf.Clamp((place - gran) * 5f, -1f, 1f).ToString(CultureInfo.InvariantCulture));
				seen |= punk.Success;
				// Stops once punks have been shown and are no longer shown, that is, once Gran has
				// passed them.
				return seen && !punk.Success;
			}, 60);
			Assert.Contains("Punks Bashed", game.Run("show"));
			return GameData.ChavsBashedOnRun;
		}
	}

	/// <summary>From the main menu, tap to play and run for 3 seconds.</summary>
	private static string Play(TestGame game)
	{
		return game.Run("wait 7", "tap btn_Screen", "wait 3", "show");
	}

	/// <summary>Runs frame by frame, for the frames given or until Gran dies, and returns the cells she passed.</summary>
	private static int CellsPassed(TestGame game, int frames)
	{
		int cells = 0;
		stCell cell = GameData.PlayerCurrentCell;
		// Stops early if Gran dies, so a crash shortens the count.
		for (int frame = 0; frame < frames && !Gran().IsDead; frame++)
		{
			game.Run("wait 0.034");
			// Counts each change of the current cell.
			if (GameData.PlayerCurrentCell != cell)
			{
				cell = GameData.PlayerCurrentCell;
				cells++;
			}
		}
		return cells;
	}

	private static GamePlayer Gran()
	{
		// The as-cast gives null when no GamePlayer is found.
		return UnityEngine.Object.FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
	}

	/// <summary>Waits until the menu is on top, then half a second more (it scales in), and shows the screen.</summary>
	private static string WaitFor(TestGame game, IMenu menu, float seconds)
	{
		// Compares the menu on top of MenuStack by reference and polls in 0.1 s steps; after the
		// time runs out it returns the screen anyway.
		for (float waited = 0; waited < seconds && NMenuManager.Manager.MenuStack.Peek() != menu; waited += 0.1f)
		{
			game.Run("wait 0.1");
		}
		return game.Run("wait 0.5", "show");
	}

	/// <summary>Plays as a player watching the street: jumps the obstacles, slides under the low ones and turns at the
	/// corners, until done or the time is up. Returns the jumps made.</summary>
	private static int Follow(TestGame game, Func<bool> done, float seconds)
	{
		int jumps = 0;
		stCell acted = null;
		for (int frame = 0; frame < seconds * 30 && !done(); frame++)
		{
			stCell cell = GameData.PlayerCurrentCell;
			string swipe = null;
			// Acts once per cell, after PlayerTimer passes 0.3 in it; acted remembers the cell
			// already handled.
			if (cell != acted && GameData.PlayerTimer > 0.3f)
			{
				acted = cell;
				stCell before = cell.GetNeighbour();
				// Gaps are jumped as well as obstacles, and each jump is counted.
				if (cell.CellType == enCellType.JumpObstacle || cell.CellType == enCellType.JumpGap || cell.CellType == enCellType.DuckJump)
				{
					swipe = "up";
					jumps++;
				}
				else if (cell.CellType == enCellType.DuckObstacle)
				{
					swipe = "down";
				}
				else if (before != null && before.CellDirection != cell.CellDirection)
				{
					// The same mod-4 comparison: a difference of 1, for example 0 after 3 giving
					// (0-3+4)%4 = 1, turns right, and anything else turns left.
					swipe = ((int)cell.CellDirection - (int)before.CellDirection + 4) % 4 == 1 ? "right" : "left";
				}
			}
			// A swipe replaces the frame's wait; otherwise 0.034 s passes.
			game.Run(swipe == null ? "wait 0.034" : "swipe " + swipe);
		}
		return jumps;
	}
}
