using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, as Unity's one player does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started through the host's scenes and commands, with a prefs file of its own, as a player starts it.
/// </summary>
public class TestGame : IDisposable
{
	/// <summary>
	/// A fresh GUID gives each game its own prefs file, so no test inherits another's saves.
	/// </summary>
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "angrygranrun-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	private StringWriter m_Output;
	private Host m_Host;

	/// <summary>A first start on a fresh prefs file; with tutorialDone the player has been through the tutorial before.</summary>
	public TestGame(bool tutorialDone = false, string firstScene = "Loader")
	{
		// This is set before any prefs are written, so the tutorial flag and every later save go
		// to this file.
		Environment.SetEnvironmentVariable("ANGRYGRANRUN_PREFS", PrefsFile);
		Player.Reset();
		if (tutorialDone)
		{
			// This is written before Start so that the very first start already finds the tutorial
			// done.
			PlayerPrefs.SetInt("FinishedTutorial", 1);
			PlayerPrefs.Save();
		}
		Start(firstScene);
	}

	private void Start(string firstScene)
	{
		ResetGameStatics();
		m_Output = new StringWriter();
		m_Host = new Host(m_Output);
		m_Host.Start(firstScene);
	}

	/// <summary>A player who has been through the tutorial, on the main menu with the day's event closed, with saved coins.</summary>
	public static TestGame OnMainMenu(int coins)
	{
		TestGame game = new TestGame(tutorialDone: true);
		game.Run("wait 7");
		// The day's event may or may not open, so it is closed only if a dialog is up.
		if (NMenuManager.Manager.OpenDialogs.Count > 0)
		{
			game.Run("back", "wait 1");
		}
		// The coins are set after loading, so they replace the coins the start read from prefs.
		PlayerData.Coins = coins;
		return game;
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		// The output is cleared so that only these commands' output is returned.
		m_Output.GetStringBuilder().Clear();
		foreach (string line in lines)
		{
			m_Host.Run(line);
		}
		return m_Output.ToString();
	}

	/// <summary>Quits as the player does and starts the game again on the same prefs file.</summary>
	public void Restart(string firstScene = "Loader")
	{
		m_Host.Run("quit");
		CloseMessageBoxes();
		Player.Reset();
		Start(firstScene);
	}

	// GameData's statics as a new process has them, taken before the first game
	private static Dictionary<FieldInfo, object> s_FreshGameData;

	/// <summary>A start is a new process, but the game keeps its state in statics: the run's data (GameData) begins as at
	/// the first start (a game left in a run, in the tutorial or with forced cells would carry them into the next one),
	/// and no achievement is won but those the prefs file holds (the game reads only those; others raised the multiplier).</summary>
	private static void ResetGameStatics()
	{
		if (s_FreshGameData == null)
		{
			s_FreshGameData = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo field in typeof(GameData).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Constants and readonly fields are left out because they cannot be set back.
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					s_FreshGameData[field] = field.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in s_FreshGameData)
		{
			field.Key.SetValue(null, field.Value);
		}
		// The snapshot holds the same list object the last game filled, so restoring the field
		// leaves it full until cleared.
		GameData.TileForceSpawnList.Clear();
		GameData.CoinsToSpend = GameData.GemsToSpend = GameData.CoinsCollectedOnRun = 0;

		FieldInfo progress = typeof(AchievementData.Achievement).GetField("_Progress", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (AchievementData.Achievement achievement in AchievementData.Achievements)
		{
			progress.SetValue(achievement, 0);
		}
	}

	/// <summary>The device's message boxes go with the game that opened them: no later start finds them open.</summary>
	private static void CloseMessageBoxes()
	{
		// The loop repeats in case answering one box leaves another open.
		while (AVMsgBox.Message != null)
		{
			AVMsgBox.Answer(AVMsgBoxResponse.NO);
		}
	}

	public void Dispose()
	{
		CloseMessageBoxes();
		Player.Reset();
		File.Delete(PrefsFile);
	}
}
