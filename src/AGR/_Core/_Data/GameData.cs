/*
 * Holds the game's global mutable state as static fields: current run counters, powerup levels and
 * timers, options, UI and pause flags. Coins and gems sit in AVSecureInt wrappers behind plain int
 * properties. The Add methods update run totals and pass the same amounts into mission progress,
 * LoadSavedData copies saved PlayerData values in, and CalculateMultiplier derives the score
 * multiplier from completed achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameData
{
    public static GameState GameState;
    public static stCell PlayerCurrentCell;
    public static bool AllowTilting = false;

    /// <summary>
    /// Copied once from GameConstants when the class initialises.
    /// </summary>
    public static string VersionNumber = GameConstants.VersionNumber;
    public static bool hasGotMysteryBoxTokenThisRun = false;
    public static bool hasGotCollectableThisRun = false;
    public static int mysteryTokenDistance = 0;
    public static int collectableTokenDistance = 0;

    public static List<enCellType> TileForceSpawnList = new List<enCellType>();
    public static bool IsInTutorial = false;

    public static bool UsingDistanceCulling = true;

    public static int ChavTilesRemaining = 0;
    public static float ChavTimeUntilAvailable = 10;
    public static int ChavsHit = 1;
    public static int ChavsSpawned = 0;
    public static int ChavsBashedOnRun = 0;
    public static int ChavsAboutToSpawn = 0;

    public static enCellTheme CurrentTheme = enCellTheme.CurrentPack;
    public static float ThemeChangeTimer = 30f;

    public static bool IsCameraInCutscene = false;
    public static bool IsCutscenePlaying = false;
    public static float CameraZRotation = 0f;

    // Coins
	private static AVSecureInt _CoinsToSpend = new AVSecureInt();
	public static int CoinsToSpend { get { return _CoinsToSpend.Value; } set { _CoinsToSpend.Value = value; } }

	private static AVSecureInt _GemsToSpend = new AVSecureInt();
	public static int GemsToSpend { get { return _GemsToSpend.Value; } set { _GemsToSpend.Value = value; } }
	
	private static AVSecureInt _CoinsCollectedOnRun = new AVSecureInt();
	public static int CoinsCollectedOnRun { get { return _CoinsCollectedOnRun.Value; } set { _CoinsCollectedOnRun.Value = value; } }

	
	public static bool HasDoubleCoinsUpgrade = false;

    ////STATS
    public static int CoinsTotalCollected = 0;
    public static int CoinsMostCollectedOnRun = 0;
    public static string CoinHUDString = string.Empty;
    public static int CoinsSpawned = 0;
    public static int CoinsMissed = 0;

	public static void AddCoinsToRun(int coins)
	{
		// Random.Range with floats includes both ends, so the roll passes with a probability of
		// about PlayerData.DoubleCoinChance: with 0.1 it passes for rolls above 0.9, and with 0 it
		// never passes.
		if(Random.Range(0f,1f) > 1f - PlayerData.DoubleCoinChance)
			coins *= 2;

		// Stacks with the random doubling: 5 coins can become 10 and then 20.
		if(HasDoubleCoinsUpgrade)
			coins *= 2;
		
		CoinsCollectedOnRun += coins;
        // Missions receive the amount after any doubling.
        Mission.AddProgressToMissions(MissionType.CollectCoins, coins);
        // The magnet timer starts at -10000, so magnet pickups count only while a magnet is
        // running.
        if (GameData.MagnetTimeRemaining > 0)
        {
            Mission.AddProgressToMissions(MissionType.PickupWithMagnet, coins);
        }
	}

    public static int DistanceThisRun = 0;
    public static int DistanceMostRun = 0;
    public static int DistanceTotalRun = 0;

	public static void AddDistanceToRun(int dist)
	{
		DistanceThisRun += dist;
		Mission.AddProgressToMissions(MissionType.RunDistance, dist);

		// Distance counts toward both missions when a character other than Gran is selected.
		if(PlayerData.SkinSelected != AGCharacterData.Gran.ID)
			Mission.AddProgressToMissions(MissionType.RunDistanceAsOtherCharacter, dist);
	}

    public static float ScoreThisRun = 0;
    public static bool HitHighscore = false;
    public static int BestScore = 0;

	public static void AddScoreToRun(float score)
	{
		ScoreThisRun += score;
		Mission.AddProgressToMissions(MissionType.GainPoints, score);
		
		// Passes the run's cumulative score rather than this increment, and only when
		// Mission.HasCompletedGoal returns true for it.
		if(Mission.HasCompletedGoal(MissionType.GainPointsInSingleRun, ScoreThisRun))
		{
			Mission.AddProgressToMissions(MissionType.GainPointsInSingleRun, ScoreThisRun);
		}
	}

    public static int ScoreMultiplier = 1;
    public static int ScoreCoinMultiplier = 0;
    public static float MultiplierHeight = 0;
    public static float MultiplierGlowTime = 0;
    public static int PowerupsCollected = 0;

    /// <summary>
    /// Sums separate sources: ScoreMultiplier 4, ScoreCoinMultiplier 2, mission index 1, costume
    /// increase 0 and no event gives 7. The event bonus applies only to a skin event whose ID
    /// matches the selected skin.
    /// </summary>
    public static int GetCurrentInGameMultiplier()
    {
        int bonus = 0;
        AGEvent currentEvent = AGDailyEvents.Instance.CurrentEvent;
        if(currentEvent != null && currentEvent.Type == AGEventType.Skin)
        {
            if(PlayerData.SkinSelected == currentEvent.ID)
            {
                bonus = currentEvent.AmountOffset;
            }
        }
        return ScoreMultiplier + ScoreCoinMultiplier + Mission.CurrentMissionIndex + PlayerData.CostumeMultiplierIncrease + bonus;
    }

	/// <summary>
	/// Starts at 1 and adds one per completed achievement, so with the 37-entry table it ranges
	/// from 1 to 38. It reads current Progress, so it reflects saved progress only after
	/// AchievementData.LoadAchievements has run.
	/// </summary>
	public static void CalculateMultiplier()
	{
		ScoreMultiplier = 1;
		for(int i = 0; i < AchievementData.Achievements.Length; i++)
		{
			if(AchievementData.Achievements[i].Progress >= AchievementData.Achievements[i].Goal)
				ScoreMultiplier++;
		}
	}

    //Powerups

    public static int TimeSlowlevel = 0;
    public static int SprintLevel = 0;
    public static int InvincibilityLevel = 0;
    public static int CoinMultiplierLevel = 0;
    public static int MagnetLevel = 0;
    public static int TripleValueLevel = 0;
    public static int DoubleJumpQuantity = 0;

    public static string DoubleJumpHUDString = "0";
    public static string ResurrectionHUDString = "0";

    public static int BoostQuantity = 0;

    public static int SuperBoostQuantity = 0;

    public static bool CanUseResurrection = true;

    public static bool IsBoosting = false;
    public static bool IsSuperBoosting = false;
    public static bool IsInvincible = false;

    public static bool IsSprinting = false;

    /// <summary>
    /// -10000 marks an inactive timer or pickup distance, well below any positive remaining time.
    /// </summary>
    public static float MagnetTimeRemaining = -10000;
    public static float TimeSlowRemaining = -10000;


    public static float SprintDistancePickup = -10000;
    public static float SlowTimePickup = -10000;
    public static float InvincibilityDistancePickup = -10000;
    public static float TripleValueDistancePickup = -10000;

    public static float ResurrectionTime = 0;
    public static int ResurrectionsThisRun = 0;
    public static bool IsResurrectionActive = false;
    public static bool IsSuperResurrectionActive = false;

    public static int ResurrectionQuantity = 0;
    public static int SuperResurrectionQuantity = 0;

    public static float ResurrectionTimeLeft = 0;
    public static float ResurrectionCooldownLeft = 0;

    public static int BoughtResurrectionsThisRun = 0;


    //OPTIONS

    public static float OptionSensitivity = 0;
    public static float OptionMusicVolume = 0;
    public static float OptionSoundVolume = 0;


    //UI
    public static bool MovingBackBarDown = false;

    public static string DeathReason = string.Empty;

    //Inbetween states
    public static float PlayerTimer = 0;
    public static float PlayerRunSpeed = 1f;

    //Other
    public static bool IsPaused = false;
    public static bool HasSeenDeathScreenThisRun = false;
    public static bool HasJustBeenInRun = false;

    public static bool HasLaunched = true;

    public static bool HasPostedToFacebook = false;
    public static bool HasPostedToTwitter = false;

    public static bool DebuggingCamera = false;

    /// <summary>
    /// Copies persisted player values into these run-time fields; changes made to the fields
    /// afterwards are not written back to PlayerData here.
    /// </summary>
    public static void LoadSavedData()
    {
        TimeSlowlevel = PlayerData.TimeSlow;
        SprintLevel = PlayerData.Sprint;
        InvincibilityLevel = PlayerData.Invincibility;
        CoinMultiplierLevel = PlayerData.CoinMultiplier;
        MagnetLevel = PlayerData.Magnet;
        TripleValueLevel = PlayerData.TripleValue;
        DoubleJumpQuantity = PlayerData.DoubleJump;
        ResurrectionQuantity = PlayerData.Resurrection;
        SuperResurrectionQuantity = PlayerData.SuperResurrection;
        BoostQuantity = PlayerData.Boost;
        SuperBoostQuantity = PlayerData.SuperBoost;

        CoinsToSpend = PlayerData.Coins;
        // The cast drops any fractional part of the saved best score.
        BestScore = (int)PlayerData.BestScore;
	}
}
