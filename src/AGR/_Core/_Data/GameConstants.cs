/*
 * Central tuning values for the runner: store pack sizes, camera damping, movement and speed
 * limits, tile and coin spawn rules, powerup and resurrection timings, the tutorial cell sequence
 * and death messages. Most entries are const and are inlined into the code that reads them at
 * compile time, while the static fields can be changed at runtime.
 */
using UnityEngine;

public class GameConstants
{
    public const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";
    
    /// <summary>
    /// The only version string here; VersionBase and VersionNumber both return it unchanged, and
    /// GameData copies it when it initialises.
    /// </summary>
    private const string _BaseVersionNumber = "1.42";

    public static bool CompileForKibaWebPortal = false;
	// Released prices
    public const int GemPack1Amount = 30;
    /// <summary>
    /// Pack sizes rise with each tier; the promo variant of the first gem pack is larger than its
    /// normal 30.
    /// </summary>
    public const int GemPack1PromoAmount = 50;
    public const int GemPack2Amount = 150;
    public const int GemPack3Amount = 450;
    public const int GemPack4Amount = 1500;

    /// <summary>
    /// Coin pack amounts per tier, from 4,999 up to 1,000,000.
    /// </summary>
    public const int CoinPack1Amount = 4999;
    public const int CoinPack2Amount = 50000;
    public const int CoinPack3Amount = 300000;
    public const int CoinPack4Amount = 1000000;

    /// <summary>
    /// Debug and capture switches, all off by default and changeable at runtime.
    /// </summary>
    public static bool screenshotMode = false;
    public static bool enableDebugButton = false;
    public static bool ShouldSkipTutorialInEditor = false;
    public static string GoogleAnalyticsKey = "YOUR_GOOGLE_ANALYTICS_KEY";
    public static string WindowsRTAppID = "YOUR_WINDOWS_RT_APP_ID";
    public static string WindowsPhoneAppID = "YOUR_WINDOWS_PHONE_APP_ID";

    public const float CameraStartDamping = 2;
    public const float CameraEndDamping = 6;
    public const float CameraNormalDistance = 0.6f;
    public const float CameraChaseDistance = 1;
    public const float CameraDistanceStartDamping = 100;
    public const float CameraDistanceEndDamping = 6;

    public const bool CanStumble = false;
    public const float SprintSpeed = 4;
    /// <summary>
    /// Static rather than const, so code may change the upgrade cap at runtime.
    /// </summary>
    public static int UpgradeMaxLevel = 7;
    public const float SpeedIncrease = .0015f; //NEW BALANCING
    /// <summary>
    /// The starting speed of 0.55 lies between MinSpeed 0.4 and MaxSpeed 1.15.
    /// </summary>
    public const float SpeedStart = .55f;
    public const float MinSpeed = 0.4f;
    public const float MaxSpeed = 1.15f;
    public const float SensitivityLowest = 0.1f;

    public const float CellSpacing = 6;
    public const float ScenerySpawnRate = 0.9f;

    public const float TileBaseHeightRuin = -0.1f;
    public const float TileBaseHeightBridge = 0.65f;
    public const float CoinHeight = 0.05f;
    public const float ChavAttackDistance = 0.75f;
    public const float PickupDistance = 0.1f;
    public const float PickupDistanceY = 0.15f;
    public const float CoinWidth = 0.24f;
    public const float PlayerBaseHeight = 0.0f;
    public const float PlayerFlyingHeight = 0.25f;
    public const float TiltRange = 0.27f;
    public const float TiltSpeed = 0.1f;
    public const float TiltSpeedIncrease = 0.1f;
    public const float MobileTiltSpeed = 0.175f;
    public const float TiltLerpSpeed = 1.5f;

    /// <summary>
    /// Gravity is negative and the jump force positive, so a jump rises first and is then pulled
    /// back down.
    /// </summary>
    public const float PlayerJumpGravity = -22;
    public const float PlayerJumpForce = 8;
    public const float PlayerJumpVisualMultiplier = 0.2f;

    public const int DistancePerTile = 25;
    public const int DistanceToDisplayCounter = 250;

    public const int MaxCells = 4;
    /// <summary>
    /// Distance thresholds in ascending order; the junction and left/right entries share the 1,000
    /// threshold.
    /// </summary>
    public const int DistanceUntilSlideCells = 250;
    public const int DistanceUntilCornerCells = 500;
    public const int DistanceUntilSlideJumpCells = 750;
    public const int DistanceUntilJunctionCells = 1000;
    public const int DistanceUntilLeftRightCells = 1000;
    public const int DistanceUntilDinosaurCells = 1250;
    public const int DistanceUntilHardLeftRightCells = 1500;
    /// <summary>
    /// A fraction in the 0 to 1 range, like the other float chances here.
    /// </summary>
    public const float ChanceOfHardLeftRightCell = 0.2f;

    public const float AnimationSpeedJump = 1;
    public const float AnimationSpeedRun = 3.5f;
    public const float AnimationSpeedAttack = 1.5f;
    /// <summary>
    /// Static, unlike the other animation speeds, so its value can be changed at runtime.
    /// </summary>
    public static float AnimationSpeedSlide = 0.7f;

    public static bool hasCompletedMeters = false;

    public const float PowerupChance = 0.15f;
    public const float PowerupMinSpeed = 0.4f;
    public const float PowerupSpeedAdjustRateSlow = 0.8f;
    public const float PowerupSpeedAdjustRateFast = 0.3f;
    public const float PowerupMaxSpeed = 2f;
    public const float PowerupHeight = 0.3f;

    public const float ResurrectionTime = 29;
    public const float ResurrectionTimeout = 4;

    /// <summary>
    /// Each Min/Max pair bounds a range: 0.425 to 0.575 for broken tiles and 0.49 to 0.51 for
    /// jumps.
    /// </summary>
    public const float ObstacleBrokenTileMinTimer = 0.425f;
    public const float ObstacleBrokenTileMaxTimer = 0.575f;
    public const float ObstacleJumpMinTimer = 0.49f;
    public const float ObstacleJumpMaxTimer = 0.51f;
    public const float CoinHeightRange = 0.075f;
    public const float CoinHeightCurve = 10;
    public const float CoinHeightOffset = 0;
    public const float CoinHeightMultiplier = 0.3f;
    public const float CoinSinMultiplier = 3;
    public const float CoinNumberPerSpawn = 10f;
    public const float CoinSpawnChance = 0.25f;
    // ADDED TO BALANCE
    public const int DoubleCoinChance = 15;
    public const int TripleCoinChance = 15;
    public const float CoinDualLaneChance = 0.35f;
    public const int CoinNumberPerLaneSpawn = 10;
    public const int CoinsSpawnedUntilDualLanes = 500;

    public const float CoinDiagonalChance = 0.8f;
    public const int CoinNumberPerDiagonalSpawn = 10;
    public const int CoinsSpawnedUntilDiagonal = 300;

    public const float GemToCoinRatio = 50;

	// ADDITION TO BALANCE
	public static bool UsingGems()
	{
		// Always returns true, so every caller sees gems as in use.
		return true;
	}
	
    public static string VersionBase()
    {
        return _BaseVersionNumber;
    }

    /// <summary>
    /// Same value as VersionBase, offered as a property.
    /// </summary>
    public static string VersionNumber
    {
        get { return _BaseVersionNumber; }
    }

    /// <summary>
    /// Player-facing death messages, one per kind of failure named in each constant.
    /// </summary>
    public const string DeathTextDuck = "Ouch!  Migraine.  Duck next time!";
    public const string DeathTextJump = "Don't forget to jump.  Boxes hurt.";
    public const string DeathTextLedge = "Watch your footing!  Use the mouse to slide to the side.";
    public const string DeathTextGap = "Swan dive with triple bone-crunch!  (don't forget to jump at the right time...)";
    public const string DeathTextCornerJump = "Wheeeeeeeee!";
    public const string DeathTextCorner = "Good job your face was there to take the brunt of the impact.";
    /// <summary>
    /// Fixed sequence of cell types in which Run cells separate groups of repeated obstacles, such
    /// as four ChavBash cells and three each of LedgeLeft and LedgeRight. Being a static array, its
    /// contents can be changed at runtime.
    /// </summary>
    public static enCellType[] TutorialCells = {
        enCellType.Run,
        enCellType.Run,
		
        enCellType.ChavBash,
        enCellType.ChavBash,
        enCellType.ChavBash,
        enCellType.ChavBash,
		
        enCellType.Run,
        enCellType.Run,

        enCellType.JumpObstacle,

        enCellType.Run,

        enCellType.JumpObstacle,

        enCellType.Run,

        enCellType.DuckJump,
		
        enCellType.Run,
        enCellType.Run,

        enCellType.DuckObstacle,

        enCellType.Run,

        enCellType.DuckObstacle,

        enCellType.Run,

        enCellType.DuckJump,

        enCellType.Run,
        enCellType.Run,
        enCellType.Run,

        enCellType.CornerLeft,

        enCellType.Run,

        enCellType.CornerRight,

        enCellType.Run,

        enCellType.CornerLeft,

        enCellType.Run,
        enCellType.Run,
        enCellType.Run,

        enCellType.LedgeLeft,
        
        enCellType.LedgeLeft,
		
        enCellType.LedgeLeft,

        enCellType.Run,

        enCellType.LedgeRight,
		
        enCellType.LedgeRight,
		
        enCellType.LedgeRight,

        enCellType.Run,
        enCellType.Run,
        enCellType.Run,
 
        enCellType.Run,
        enCellType.Run

    };

    public const float CullingDistance = 10;
    public const int ChaserAmount = 3;
    public const bool RenderChasers = false;
    public const float ChaserTime = 7.5f;
    public const int ParticleSmokeAmount = 20;

    public const float ChavTileChance = 0.2f;
    public const int ChavNumTilesToSpawn = 5;
    public const float ChavMaxWidth = 0.4f;

	
}
