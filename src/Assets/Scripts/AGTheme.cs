/*
 * Defines a fixed catalogue of seasonal themes as shared static instances. Each theme bundles a
 * display name, a version string, a collectable cutoff date, collectable naming and save key, the
 * collectable character with its in-app purchase entry, per-platform leaderboard IDs and an icon
 * folder. Callers get the active theme through CurrentTheme, which hands back one of these
 * instances. GetVersion is separate: it reads the version from the assembly's metadata, not from
 * any theme.
 */
using System;
using System.Reflection;

public class AGTheme 
{
	/// <summary>
	/// The per-theme version strings are consts, so each value is compiled straight into the
	/// initializers below. They rise by 0.01 per theme, from 1.38 for Australia to 1.49 for London.
	/// </summary>
	private const string _VER_AUSTRALIA = "1.38";
	private const string _VER_MIAMI = "1.39";
	private const string _VER_TURKEY = "1.40";
	private const string _VER_BRAZIL = "1.41";
	private const string _VER_JAPAN = "1.42";
	private const string _VER_HALLOWEEN = "1.43";
	private const string _VER_INDIA = "1.44";
	private const string _VER_XMAS = "1.45";
	private const string _VER_RUSSIA = "1.46";
	private const string _VER_PARIS = "1.47";
	private const string _VER_MEXICO = "1.48";
	private const string _VER_LONDON = "1.49";

	/// <summary>
	/// Its first two parts equal _VER_LONDON, the version of the theme that CurrentTheme returns.
	/// </summary>
	public const string _GlobalVersionNumber = "1.49.*.*";

	/// <summary>
	/// Name is display text and need not match the field name; the Xmas instance uses "Christmas",
	/// so anything matching on Name must use that text.
	/// </summary>
	public string Name;
	public string VersionNumber;
	/// <summary>
	/// None of the static themes below set this flag, so it stays false for each of them unless
	/// code changes it at run time.
	/// </summary>
	public bool ShouldUseMidHole = false;
	
	/// <summary>
	/// Each cutoff is built with DateTime(year, month, day), so its time of day is midnight and its
	/// Kind is Unspecified; comparing it with UTC or local times depends on how callers convert.
	/// </summary>
	public DateTime CollectableCutoffDate;
	public string CollectableName;
	public string CollectableCharacterName;
	/// <summary>
	/// Save keys follow no single casing or format across themes (compare "HALLOWEEN_SKULLS" with
	/// "Japan_Rock"), so any code reading or writing them must use the exact text.
	/// </summary>
	public string CollectableSaveDataKey;

	/// <summary>
	/// These three fields are set together for every theme from three separate sources: the
	/// character enum, a character data object and a purchase entry. When a theme is added or
	/// changed, all three must point at the same character.
	/// </summary>
	public GranRunCharacters.CharacterNames CollectableCharacterID;
	public AGCharacterData CollectableCharacter;
	public AVInAppID CollectableCharacterIAP;
	
	/// <summary>
	/// There is one leaderboard ID per platform. For Xmas, Paris and Mexico, the GameCircle field
	/// holds the same text as the Android field.
	/// </summary>
	public string LeaderboardiOSID;
	public string LeaderboardAndroidID;
	public string LeaderboardGameCircleID;

	/// <summary>
	/// Relative path formed as "External Assets/Icons/" plus a per-theme folder name.
	/// </summary>
	public string IconPath;

	/// <summary>
	/// The themes are built with object initializers when the class is first initialised. Their
	/// fields are public and mutable, so a change made through any reference is seen by every
	/// reader of that theme.
	/// </summary>
	public static AGTheme Australia =
		new AGTheme()
		{ 
			Name = "Australia",
			VersionNumber = _VER_AUSTRALIA,
			CollectableCutoffDate = new DateTime(2016, 5, 27),
			CollectableName = "Hats",
			CollectableCharacterName = "Australia_Character",
			CollectableSaveDataKey = "Australia_Collectable",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Kangoroo,
			CollectableCharacter = AGCharacterData.Roo_Kangoroo,
			CollectableCharacterIAP = AVInAppUnity.KangarooPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.australia.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_AUSTRALIA",
			LeaderboardGameCircleID = "agr_leaderboard_distance_australia",
			IconPath = "External Assets/Icons/Australia"
		};
	
	public static AGTheme Miami=
		new AGTheme()
		{
			Name = "Miami",
			VersionNumber = _VER_MIAMI,
			CollectableCutoffDate = new DateTime(2016, 6, 24),
			CollectableName = "Roller Blade",
			CollectableCharacterName = "Miami_Character",
			CollectableSaveDataKey = "Miami_Collectable_1",
			CollectableCharacterID = GranRunCharacters.CharacterNames.RollerSkater,
			CollectableCharacter = AGCharacterData.Chad_RollerSkater,
			CollectableCharacterIAP = AVInAppUnity.RollerBladerPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.miami.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_MIAMI",
			LeaderboardGameCircleID = "agr_leaderboard_distance_miami",
			IconPath = "External Assets/Icons/Miami"
		};

	public static AGTheme Turkey =
		new AGTheme()
		{
			Name = "Turkey",
			VersionNumber = _VER_TURKEY,
			CollectableCutoffDate = new DateTime(2016, 7, 27),
			CollectableName = "Fez",
			CollectableCharacterName = "Turkey_Character",
			CollectableSaveDataKey = "Turkey_Collectable",
			CollectableCharacterID = GranRunCharacters.CharacterNames.CarpetMan,
			CollectableCharacter = AGCharacterData.Ali_CarpetMan,
			CollectableCharacterIAP = AVInAppUnity.CarpetManPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.turkey.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_TURKEY",
			LeaderboardGameCircleID = "agr_leaderboard_distance_turkey" ,
			IconPath = "External Assets/Icons/Turkey"
		};
	
	public static AGTheme Brazil =
		new AGTheme()
		{
			Name = "Brazil",
			VersionNumber = _VER_BRAZIL,
			CollectableCutoffDate = new DateTime(2016, 8, 24),
			CollectableName = "Pinata",
			CollectableCharacterName = "BRAZIL_CHARACTER",
			CollectableSaveDataKey = "Brazil_Pinata",
			CollectableCharacterID = GranRunCharacters.CharacterNames.BrazilianGirl,
			CollectableCharacter = AGCharacterData.Jess_BrazilianGirl,
			CollectableCharacterIAP = AVInAppUnity.BrazilianGirlPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.brazil.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_BRAZIL",
			LeaderboardGameCircleID = "agr_leaderboard_distance_brazil",
			IconPath = "External Assets/Icons/Brazil"
		};
	
	public static AGTheme Japan =
		new AGTheme()
		{
			Name = "Japan",
			VersionNumber = _VER_JAPAN,
			CollectableCutoffDate = new DateTime(2016, 9, 24),
			CollectableName = "Rock",
			CollectableCharacterName = "JAPAN_CHARACTER",
			CollectableSaveDataKey = "Japan_Rock",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Golem,
			CollectableCharacter = AGCharacterData.Golem,
			CollectableCharacterIAP = AVInAppUnity.GolemPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.japan.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_JAPAN",
			LeaderboardGameCircleID = "agr_leaderboard_distance_japan",
			IconPath = "External Assets/Icons/Japan"
		};
	
	public static AGTheme Halloween =
		new AGTheme()
		{
			Name = "Halloween",
			VersionNumber = _VER_HALLOWEEN,
			CollectableCutoffDate = new DateTime(2016, 10, 24),
			CollectableName = "Skulls",
			CollectableCharacterName = "HALLOWEEN_CHARACTER",
			CollectableSaveDataKey = "HALLOWEEN_SKULLS",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Skeleton,
			CollectableCharacter = AGCharacterData.Bones_Skeleton,
			CollectableCharacterIAP = AVInAppUnity.SkeletonPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.halloween.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_HALLOWEEN",
			LeaderboardGameCircleID = "agr_leaderboard_distance_halloween",
			IconPath = "External Assets/Icons/Halloween"
		};
	
	public static AGTheme India =
		new AGTheme()
		{
			Name = "India",
			VersionNumber = _VER_INDIA,
			CollectableCutoffDate = new DateTime(2016, 11, 24),
			CollectableName = "Watches",
			CollectableCharacterName = "INDIA_CHARACTER",
			CollectableSaveDataKey = "India_Watch",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Slumboy,
			CollectableCharacter = AGCharacterData.Raj_Slumboy,
			CollectableCharacterIAP = AVInAppUnity.RajSlumboyPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.india.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_INDIA",
			LeaderboardGameCircleID = "agr_leaderboard_distance_india",
			IconPath = "External Assets/Icons/India"
		};
	
	/// <summary>
	/// The field is named Xmas, but its Name is "Christmas" and its save key is "Xmas_Cane", so
	/// code using these three must not assume they share a spelling.
	/// </summary>
	public static AGTheme Xmas =
		new AGTheme()
		{
			Name = "Christmas",
			VersionNumber = _VER_XMAS,
			CollectableCutoffDate = new DateTime(2016, 12, 27),
			CollectableName = "Candy Canes",
			CollectableCharacterName = "XMAS_CHARACTER",
			CollectableSaveDataKey = "Xmas_Cane",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Santa,
			CollectableCharacter = AGCharacterData.Santa,
			CollectableCharacterIAP = AVInAppUnity.SantaPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.xmas2015.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_XMAS",
			LeaderboardGameCircleID = "ANDROID_LEADERBOARD_ID_XMAS",
			IconPath = "External Assets/Icons/Xmas"
		};

	public static AGTheme Russia =
		new AGTheme()
		{
			Name = "Russia",
			VersionNumber = _VER_RUSSIA,
			CollectableCutoffDate = new DateTime(2017, 1, 27),
			CollectableName = "Red Ushanka",
			CollectableCharacterName = "RUSSIA_CHARACTER",
			CollectableSaveDataKey = "Russia_Hat",
			CollectableCharacterID = GranRunCharacters.CharacterNames.RussiaGirl,
			CollectableCharacter = AGCharacterData.Maria_RussianGirl,
			CollectableCharacterIAP = AVInAppUnity.RussianGirlPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.russia.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_RUSSIA",
			LeaderboardGameCircleID = "agr_leaderboard_distance_Russia",
			IconPath = "External Assets/Icons/Russia"
			
			
		};

	public static AGTheme Paris =
		new AGTheme()
		{
			Name = "Paris",
			VersionNumber = _VER_PARIS,
			CollectableCutoffDate = new DateTime(2017, 2, 27),
			CollectableName = "Hearts",
			CollectableCharacterName = "PARIS_CHARACTER",
			CollectableSaveDataKey = "Paris_Heart",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Cupid,
			CollectableCharacter = AGCharacterData.Cupid,
			CollectableCharacterIAP = AVInAppUnity.Cupid7DaysPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.paris.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_PARIS",
			LeaderboardGameCircleID = "ANDROID_LEADERBOARD_ID_PARIS",
			IconPath = "External Assets/Icons/Paris"
			
		};

	public static AGTheme Mexico =
		new AGTheme()
		{
			Name = "Mexico",
			VersionNumber = _VER_MEXICO,
			CollectableCutoffDate = new DateTime(2017, 3, 27),
			CollectableName = "Pinatas",
			CollectableCharacterName = "MEXICO_CHARACTER",
			CollectableSaveDataKey = "Mexico_Pinata",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Mexican,
			CollectableCharacter = AGCharacterData.Carlos_Mexican,
			CollectableCharacterIAP = AVInAppUnity.MexicanPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.mexico.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_MEXICO",
			LeaderboardGameCircleID = "ANDROID_LEADERBOARD_ID_MEXICO",
			IconPath = "External Assets/Icons/Mexico"
			
		};
	
	public static AGTheme London =
		new AGTheme()
		{
			Name = "London",
			VersionNumber = _VER_LONDON,
			CollectableCutoffDate = new DateTime(2017, 4, 27),
			CollectableName = "Crowns",
			CollectableCharacterName = "LONDON_CHARACTER",
			CollectableSaveDataKey = "London_Pinata",
			CollectableCharacterID = GranRunCharacters.CharacterNames.Guardian,
			CollectableCharacter = AGCharacterData.Harry_Guardian,
			CollectableCharacterIAP = AVInAppUnity.GuardPurchase,
			LeaderboardiOSID = "com.torriro.angrygranrun.london.leaderboard.distance",
			LeaderboardAndroidID = "ANDROID_LEADERBOARD_ID_LONDON",
			LeaderboardGameCircleID = "agr_leaderboard_distance_london",
			IconPath = "External Assets/Icons/London"
			
		};
	
	/// <summary>
	/// Always returns the shared London instance. Changing the active theme means editing this
	/// getter, and every caller then receives the same object.
	/// </summary>
	public static AGTheme CurrentTheme
	{
		get
		{
			return London;
		}
	}

	/// <summary>
	/// Uses reflection to find the assembly that defines AGTheme, then returns that assembly's
	/// version formatted by Version.ToString. The result comes from build metadata and is never
	/// taken from any theme's VersionNumber.
	/// </summary>
	public static string GetVersion()
	{
		return Assembly.GetAssembly(typeof(AGTheme)).GetName().Version.ToString();
	}
}
