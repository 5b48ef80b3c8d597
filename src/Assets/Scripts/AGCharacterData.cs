/*
 * Defines a fixed catalogue of playable costumes as static instances, and each one adds itself to
 * a shared static list when it is constructed so the lookup helpers can search by enum, ID or
 * name. Each entry's unlock flag is stored under its UnlockKey. Its save type decides whether that
 * flag is read and written through PlayerPrefs or through PlayerData's secure int accessors. The
 * equipped costume is the single ID held in PlayerData.SkinSelected. Menu code asks an entry for
 * its preview object, which is built on first request, parented under the MenuCostume container
 * and cached until destroyed, while GetOrderedCharacters builds the shop order and shows some
 * limited costumes only once they are unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AGCharacterData
{
	/// <summary>
	/// Chooses the store for the unlock flag. Entries that never set it keep the enum's first
	/// value, Unsecure, and go through PlayerPrefs. For example, Banana reads plain prefs while
	/// Barbarian reads through PlayerData.GetIntSecure. Changing an entry's save type moves where
	/// IsUnlocked looks, so a flag written to the old store would no longer be seen.
	/// </summary>
	private AGCharacterData.SaveType m_SaveType;

	/// <summary>
	/// Filled by the constructor as each static entry below is initialised, in declaration order,
	/// and that is the order every lookup helper searches. It has no field initializer. Static
	/// initializers run in textual order, so an initializer placed after the entries would replace
	/// the list they had already joined. Any other new AGCharacterData created at runtime also
	/// joins this list.
	/// </summary>
	public static List<AGCharacterData> StaticList;

	/// <summary>
	/// When true, IsUnlocked returns true without reading any store. Only Gran sets it.
	/// </summary>
	public bool IsFree;

	public bool IsSpecial;

	/// <summary>
	/// Set only on Xmas, the one entry GetOrderedCharacters never lists.
	/// </summary>
	public bool IsPermaLocked;

	public bool IsMobileExclusive;

	public bool IsMonthlyCollectable;

	/// <summary>
	/// Set together with WingsRotation on four entries: ArabPrince, GingerbreadMan, Santa and
	/// CaptainCuddles. Every other entry leaves WingsRotation at the zero vector.
	/// </summary>
	public bool UseWingRotationOverride;

	public bool UsingV2AnimationNames;

	/// <summary>
	/// Gran, Dino, Penguin, Snowman and Xmas leave this at 0. GetPriceForType returns this value,
	/// or -1 when no entry matches.
	/// </summary>
	public int Price;

	/// <summary>
	/// Compared with PlayerData.SkinSelected by IsEquipped and searched by GetDataForID. The
	/// entries use each value from 0 to 36 exactly once, and Gran sets no ID and so holds 0.
	/// </summary>
	public int ID;

	public string Name;

	public string PrefabName;

	public string Description;

	/// <summary>
	/// Key for the unlock flag in whichever store m_SaveType selects. IsUnlocked treats only a
	/// stored value of exactly 1 as unlocked.
	/// </summary>
	public string UnlockKey;

	public string ResourcePath;

	/// <summary>
	/// When set, GetGameObject instantiates the preview from this Resources path instead of
	/// building it from PrefabName. Only Golem, Roo and Raj set it, each alongside ResourcePath.
	/// </summary>
	public string ResourcePathIdle;

	public bool HasGender;

	public bool IsMale;

	/// <summary>
	/// Key for GetDataForType, GetPriceForType and GetIsSpecialCostume. Gran does not set it, so it
	/// holds the enum's zero value, and a search for that value returns the first entry in list
	/// order that holds zero.
	/// </summary>
	public GranRunCharacters.CharacterNames CharacterEnum;

	/// <summary>
	/// Entries that do not set it keep DateTime.MinValue.
	/// </summary>
	public DateTime CollectableCutoffDate;

	/// <summary>
	/// Entries that do not set it keep Vector3.zero. Only EasterBunny and Panda give a shield
	/// offset.
	/// </summary>
	public Vector3 ShieldPositionOffset;

	public Vector3 WingsPositionOffset;

	public Vector3 WingsRotation;

	public Vector3 BasePositionOffset;

	/// <summary>
	/// Null on every entry that names no purchase.
	/// </summary>
	public AVInAppID LinkedIAPData;

	/// <summary>
	/// Preview object created on demand by GetGameObject and set back to null by DestroyGameObject.
	/// ShowGameObject and HideGameObject act on it only while it is non-null.
	/// </summary>
	public GameObject GameObjectData;

	/// <summary>
	/// Taken from the preview's charBoughtSprite child each time GetGameObject builds a new
	/// preview. DestroyGameObject does not clear it, so it can still point at the destroyed
	/// preview's sprite.
	/// </summary>
	public UISprite UnlockedSprite;

	/// <summary>
	/// Each entry uses an object initializer, so the constructor adds it to StaticList before these
	/// fields are assigned. Lookups still see the final values because they run after static
	/// initialisation has finished.
	/// </summary>
	public static AGCharacterData Rozz_Alien = new AGCharacterData
	{
		IsSpecial = true,
		Price = 75000,
		ID = 20,
		Name = "Rozz",
		PrefabName = "Alien",
		Description = "This guy is outta this world!",
		UnlockKey = "SkinAlienUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Alien,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true,
		IsMale = true
	};

	/// <summary>
	/// Highest price in the catalogue, at 900000, and one of the four entries that override the
	/// wing rotation.
	/// </summary>
	public static AGCharacterData ArabPrince = new AGCharacterData
	{
		Price = 900000,
		ID = 13,
		Name = "Arab Prince",
		PrefabName = "ArabPrince",
		Description = "The first revive of a run is free.",
		UnlockKey = "SkinArabPrinceUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.ArabPrince,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.05f, 0f, 0.01f),
		UseWingRotationOverride = true,
		WingsRotation = new Vector3(0f, 20f, 270f),
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Banana = new AGCharacterData
	{
		Price = 30000,
		ID = 4,
		Name = "Banana Gran",
		PrefabName = "BananaGran",
		Description = "Double and Triple coins appear more often.",
		UnlockKey = "SkinEUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranBanana,
		WingsPositionOffset = new Vector3(0f, 0.0125f, 0.0365f),
		UsingV2AnimationNames = true,
		HasGender = true
	};

	public static AGCharacterData Barbarian = new AGCharacterData
	{
		Price = 50000,
		ID = 11,
		Name = "The Barbarian",
		PrefabName = "BarbarianGran",
		Description = "Get double coins for hitting punks!",
		UnlockKey = "SkinBarbarianUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranBarbarian,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Jess_BrazilianGirl = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 32,
		Name = "Jess",
		PrefabName = "BrazilianGirl",
		Description = "Goal for glory!",
		UnlockKey = "SkinBrazilianGirlUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.BrazilianGirl,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 8, 24),
		WingsPositionOffset = new Vector3(0.0523f, 0.013f, 0f),
		LinkedIAPData = AVInAppUnity.BrazilianGirlPurchase,
		HasGender = true
	};

	/// <summary>
	/// One of five entries flagged IsMonthlyCollectable, together with Golem, Heart, Roo and Chad.
	/// Each of the five also sets a cutoff date and a linked purchase.
	/// </summary>
	public static AGCharacterData Ali_CarpetMan = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		IsMonthlyCollectable = true,
		Price = 75000,
		ID = 34,
		Name = "Ali",
		PrefabName = "Carpet",
		Description = "Open says me!",
		UnlockKey = "SkinCarpetManUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.CarpetMan,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 7, 27),
		WingsPositionOffset = new Vector3(0.0523f, 0.013f, 0f),
		LinkedIAPData = AVInAppUnity.CarpetManPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Cricket = new AGCharacterData
	{
		Price = 100000,
		ID = 25,
		Name = "Sachin",
		PrefabName = "Cricket",
		Description = "6x Score Multiplier",
		UnlockKey = "SkinCricketUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Cricket,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(0.04f, 0.04f, 0f),
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Cupid = new AGCharacterData
	{
		IsSpecial = true,
		Price = 75000,
		CollectableCutoffDate = new DateTime(2017, 2, 27),
		ID = 16,
		Name = "Cupid",
		PrefabName = "Cupid",
		Description = "2x Coin Bonus for hitting Punks",
		UnlockKey = "SkinCupidUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Cupid,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(0.0333f, -0.0027f, 0f),
		LinkedIAPData = AVInAppUnity.Cupid7DaysPurchase,
		HasGender = true,
		IsMale = true
	};

	/// <summary>
	/// Dino and Penguin are the only special entries that set no price and no save type, so their
	/// unlock flags live in plain PlayerPrefs.
	/// </summary>
	public static AGCharacterData Dino = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		ID = 5,
		Name = "Dino Gran",
		PrefabName = "DinoGran",
		Description = "Coin Multiplier powerups appear more often.",
		UnlockKey = "SkinFUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranDino,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	public static AGCharacterData EasterBunny = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 17,
		Name = "Easter Bunny",
		PrefabName = "EasterBunny",
		Description = "Increased Run Speed",
		UnlockKey = "SkinEasterBunnyUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.EasterBunny,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2015, 4, 24),
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		ShieldPositionOffset = new Vector3(0f, 0f, 0.08f),
		LinkedIAPData = AVInAppUnity.Easter7DaysPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Rio_Footballer = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 18,
		Name = "Rio",
		PrefabName = "Footballer",
		Description = "3x coins for hitting punks!",
		UnlockKey = "SkinFootballerUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Footballer,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(0f, 0.01f, 0.044f),
		LinkedIAPData = AVInAppUnity.Football7DaysPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData GingerbreadMan = new AGCharacterData
	{
		Price = 75000,
		ID = 15,
		Name = "Gingerbread Man",
		PrefabName = "GingerbreadMan",
		Description = "Sprint appears more often.",
		UnlockKey = "SkinGingerbreadManUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Gingerbreadman,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.0209f, 0.0018f, 0.021f),
		WingsRotation = new Vector3(-1.7f, 61.31f, 270f),
		UseWingRotationOverride = true,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Micky_Gokart = new AGCharacterData
	{
		IsSpecial = true,
		Price = 75000,
		ID = 23,
		Name = "Micky",
		PrefabName = "GoKart",
		Description = "Go faster than the speed of light!",
		UnlockKey = "SkinGoKarterUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GoKarter,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true,
		IsMale = true
	};

	/// <summary>
	/// One of three entries whose preview GetGameObject loads from ResourcePathIdle, here
	/// "Costumes/Golem", rather than from PrefabName.
	/// </summary>
	public static AGCharacterData Golem = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		IsMonthlyCollectable = true,
		UsingV2AnimationNames = true,
		Price = 75000,
		ID = 36,
		Name = "Golem",
		PrefabName = "Golem",
		Description = "Solid as a Rock!",
		UnlockKey = "SkinGolemUnlocked",
		ResourcePath = "Characters/Angry Gran/prefab_player_golem",
		ResourcePathIdle = "Costumes/Golem",
		CharacterEnum = GranRunCharacters.CharacterNames.Golem,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 9, 27),
		WingsPositionOffset = new Vector3(0.0196f, 0.0033f, -0.0007f),
		LinkedIAPData = AVInAppUnity.GolemPurchase,
		HasGender = true,
		IsMale = true
	};

	/// <summary>
	/// The only free entry. It sets no ID, CharacterEnum or save type, so it holds ID 0, the enum's
	/// zero value and Unsecure storage. Because IsFree short-circuits IsUnlocked, its key is never
	/// read.
	/// </summary>
	public static AGCharacterData Gran = new AGCharacterData
	{
		IsFree = true,
		Name = "Angry Gran",
		PrefabName = "DefaultGran",
		Description = "The classic chav buster is back in action!",
		UnlockKey = "SkinAUnlocked",
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	/// <summary>
	/// Of the seventeen entries with a linked purchase, this is the only one GetOrderedCharacters
	/// lists even while it is locked.
	/// </summary>
	public static AGCharacterData Harry_Guardian = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 31,
		Name = "Harry",
		PrefabName = "Guard",
		Description = "Helping to protect the crown jewels",
		UnlockKey = "SkinGuardUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Guardian,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2017, 4, 27),
		WingsPositionOffset = new Vector3(0.0523f, 0.013f, 0f),
		LinkedIAPData = AVInAppUnity.GuardPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Heart = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		IsMonthlyCollectable = true,
		CollectableCutoffDate = new DateTime(2017, 2, 27),
		Price = 75000,
		ID = 29,
		Name = "Heart",
		PrefabName = "Heart",
		Description = "He loves a good run",
		UnlockKey = "SkinHeartUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Heart,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		LinkedIAPData = AVInAppUnity.HeartPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Hippy = new AGCharacterData
	{
		Price = 25000,
		ID = 3,
		Name = "Hippy Gran",
		PrefabName = "HippyGran",
		Description = "The invincibility powerup lasts 250 meters longer.",
		UnlockKey = "SkinDUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranHippy,
		WingsPositionOffset = new Vector3(0f, 0.0125f, 0.0365f),
		UsingV2AnimationNames = true,
		HasGender = true
	};

	public static AGCharacterData Hotdog = new AGCharacterData
	{
		IsSpecial = true,
		Price = 75000,
		ID = 22,
		Name = "Hotdog Hero",
		PrefabName = "Hotdog",
		Description = "Slip and slide further.",
		UnlockKey = "SkinHotDogUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.HotDogGuy,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData India = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 19,
		Name = "India",
		PrefabName = "India",
		Description = string.Empty,
		UnlockKey = "SkinIndiaUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.India,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		LinkedIAPData = AVInAppUnity.India7DaysPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Julia_JudoGirl = new AGCharacterData
	{
		IsSpecial = true,
		Price = 75000,
		ID = 21,
		Name = "Julia",
		PrefabName = "Judo",
		Description = "Kick and chop your way to victory.",
		UnlockKey = "SkinJudoUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.JudoGirl,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	public static AGCharacterData Roo_Kangoroo = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		IsMonthlyCollectable = true,
		UsingV2AnimationNames = true,
		Price = 75000,
		ID = 35,
		Name = "Roo",
		PrefabName = "Kangoroo",
		Description = "Packs a punch!",
		UnlockKey = "SkinKangorooUnlocked",
		ResourcePath = "Characters/Angry Gran/prefab_player_kangoroo",
		ResourcePathIdle = "Costumes/Kangoroo",
		CharacterEnum = GranRunCharacters.CharacterNames.Kangoroo,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 5, 27),
		WingsPositionOffset = new Vector3(0.0523f, 0.013f, 0f),
		LinkedIAPData = AVInAppUnity.KangarooPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Carlos_Mexican = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 30,
		Name = "Carlos",
		PrefabName = "Mexican",
		Description = "He really moustache!",
		UnlockKey = "SkinMexicanUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Mexican,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		CollectableCutoffDate = new DateTime(2017, 3, 27),
		LinkedIAPData = AVInAppUnity.MexicanPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Ninja = new AGCharacterData
	{
		Price = 70000,
		ID = 9,
		Name = "Ninja Gran",
		PrefabName = "NinjaGran",
		Description = "Increases points for hitting punks by 25%!",
		UnlockKey = "SkinNinjaUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranNinja,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	/// <summary>
	/// Besides EasterBunny, the only entry with a shield offset. Its wing offset also sits lower
	/// than any other entry's, with y = -0.08.
	/// </summary>
	public static AGCharacterData Panda = new AGCharacterData
	{
		Price = 50000,
		ID = 7,
		Name = "The Panda",
		PrefabName = "PandaGran",
		Description = "Increases your multiplier by 5.",
		UnlockKey = "SkinHUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranPanda,
		WingsPositionOffset = new Vector3(0f, -0.08f, -0.01f),
		ShieldPositionOffset = new Vector3(0f, -0.01f, 0f),
		UsingV2AnimationNames = true,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Penguin = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		ID = 6,
		Name = "Penguin Gran",
		PrefabName = "PenguinGran",
		Description = "Magnet and Slow Time last 5 seconds longer.",
		UnlockKey = "SkinGUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranPenguin,
		WingsPositionOffset = new Vector3(0f, -0.015f, 0.025f),
		HasGender = true
	};

	public static AGCharacterData Chad_RollerSkater = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		IsMonthlyCollectable = true,
		Price = 75000,
		ID = 33,
		Name = "Chad",
		PrefabName = "RollerBlade",
		Description = "Skate for the win!",
		UnlockKey = "SkinRollerskaterUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.RollerSkater,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 6, 24),
		WingsPositionOffset = new Vector3(0.0523f, 0.013f, 0f),
		LinkedIAPData = AVInAppUnity.RollerBladerPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Maria_RussianGirl = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 28,
		Name = "Maria",
		PrefabName = "RussianGirl",
		Description = "You've got to see her!",
		UnlockKey = "SkinRussianGirlUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.RussiaGirl,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		LinkedIAPData = AVInAppUnity.RussianGirlPurchase,
		CollectableCutoffDate = new DateTime(2017, 1, 27),
		HasGender = true
	};

	public static AGCharacterData Santa = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 27,
		Name = "Santa",
		PrefabName = "Santa",
		Description = "Ho ho ho!",
		UnlockKey = "SkinSantaUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Santa,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(0.028f, 0.034f, 0f),
		UseWingRotationOverride = true,
		WingsRotation = new Vector3(45f, 90f, 180f),
		LinkedIAPData = AVInAppUnity.SantaPurchase,
		CollectableCutoffDate = new DateTime(2016, 12, 27),
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData SkaterGirl = new AGCharacterData
	{
		Price = 60000,
		ID = 8,
		Name = "Angry Grand-Daughter",
		PrefabName = "GirlGran",
		Description = "Magnet lasts 5 seconds longer.",
		UnlockKey = "SkinGirlUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranGirl,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	public static AGCharacterData Bones_Skeleton = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		Price = 75000,
		ID = 24,
		Name = "Bones",
		PrefabName = "Skeleton",
		Description = "Scare the punks!",
		UnlockKey = "SkinSkeletonUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Skeleton,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 10, 27),
		WingsPositionOffset = new Vector3(-0.05f, 0.05f, 0f),
		LinkedIAPData = AVInAppUnity.SkeletonPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Raj_Slumboy = new AGCharacterData
	{
		IsSpecial = true,
		Price = 75000,
		ID = 26,
		Name = "Raj",
		PrefabName = "Slumboy",
		Description = "Dance your way to victory",
		UnlockKey = "SkinSlumboyUnlocked",
		ResourcePath = "Characters/Angry Gran/prefab_player_slumboy",
		ResourcePathIdle = "Costumes/Slumboy",
		CharacterEnum = GranRunCharacters.CharacterNames.Slumboy,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		CollectableCutoffDate = new DateTime(2016, 11, 27),
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		LinkedIAPData = AVInAppUnity.RajSlumboyPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Snowman = new AGCharacterData
	{
		IsSpecial = true,
		IsMobileExclusive = true,
		ID = 14,
		Name = "Mr Snowman",
		PrefabName = "Snowman",
		Description = "Gives a chance to double every coin you pick up!",
		UnlockKey = "SkinSnowmanUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.Snowman,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		LinkedIAPData = AVInAppUnity.Xmas12DaysPurchase,
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData CaptainCuddles = new AGCharacterData
	{
		Price = 300000,
		ID = 12,
		Name = "Captain Cuddles",
		PrefabName = "CaptainCuddles",
		Description = "All powerups appear more often.",
		UnlockKey = "SkinCaptainCuddlesUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.CaptainCuddles,
		m_SaveType = AGCharacterData.SaveType.BasicScramble,
		WingsPositionOffset = new Vector3(-0.0036f, -0.001f, 0.022f),
		UseWingRotationOverride = true,
		WingsRotation = new Vector3(0f, 54f, 270f),
		HasGender = true,
		IsMale = true
	};

	public static AGCharacterData Wonder = new AGCharacterData
	{
		Price = 15000,
		ID = 1,
		Name = "Wonder Gran",
		PrefabName = "WonderGran",
		Description = "Increases your score multiplier by 1.",
		UnlockKey = "SkinBUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranWonder,
		WingsPositionOffset = new Vector3(0f, 0.025f, 0.03f),
		UsingV2AnimationNames = true,
		HasGender = true
	};

	/// <summary>
	/// Sets no PrefabName, no ResourcePathIdle and no price, and it is the only entry
	/// GetOrderedCharacters leaves out.
	/// </summary>
	public static AGCharacterData Xmas = new AGCharacterData
	{
		IsPermaLocked = true,
		ID = 10,
		Name = "Xmas Gran",
		Description = "Merry Christmas!",
		UnlockKey = "SkinXmasGranUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranXmas,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	public static AGCharacterData Zombie = new AGCharacterData
	{
		Price = 20000,
		ID = 2,
		Name = "Thriller Gran",
		PrefabName = "ZombieGran",
		Description = "Increases your score multiplier by 2.",
		UnlockKey = "SkinCUnlocked",
		CharacterEnum = GranRunCharacters.CharacterNames.GranZombie,
		WingsPositionOffset = new Vector3(-0.043f, 0.045f, 0f),
		HasGender = true
	};

	/// <summary>
	/// Free entries return true at once. Otherwise the flag under UnlockKey is read from the store
	/// named by m_SaveType and compared with 1. A missing PlayerPrefs key reads as 0, so an
	/// Unsecure costume that was never unlocked stays locked. For example, Banana checks
	/// PlayerPrefs "SkinEUnlocked", while Cupid checks the secure store under "SkinCupidUnlocked".
	/// </summary>
	public bool IsUnlocked
	{
		get
		{
			if (this.IsFree)
			{
				return true;
			}
			if (this.m_SaveType == AGCharacterData.SaveType.Unsecure)
			{
				return PlayerPrefs.GetInt(this.UnlockKey) == 1;
			}
			return PlayerData.GetIntSecure(this.UnlockKey) == 1;
		}
	}

	/// <summary>
	/// True when the saved selection equals this ID. A SkinSelected of 0 therefore marks Gran as
	/// equipped.
	/// </summary>
	public bool IsEquipped
	{
		get
		{
			return PlayerData.SkinSelected == this.ID;
		}
	}

	/// <summary>
	/// Creates the shared list on first use and registers this instance. The initializer's field
	/// values have not been assigned yet at this point, so the registration cannot depend on ID,
	/// name or enum.
	/// </summary>
	public AGCharacterData()
	{
		if (AGCharacterData.StaticList == null)
		{
			AGCharacterData.StaticList = new List<AGCharacterData>();
		}
		if (!AGCharacterData.StaticList.Contains(this))
		{
			AGCharacterData.StaticList.Add(this);
		}
	}

	/// <summary>
	/// Unlock must run first. SetAsSelected checks IsUnlocked and ignores the request for a costume
	/// that is still locked.
	/// </summary>
	public void UnlockAndSelect()
	{
		this.Unlock();
		this.SetAsSelected();
	}

	/// <summary>
	/// Writes 1 under UnlockKey into the same store IsUnlocked reads, so the two agree only while
	/// m_SaveType stays the same. Unlike SetAsSelected, it does not call PlayerData.SaveAll itself.
	/// </summary>
	public void Unlock()
	{
		if (this.m_SaveType == AGCharacterData.SaveType.Unsecure)
		{
			PlayerPrefs.SetInt(this.UnlockKey, 1);
		}
		else
		{
			PlayerData.SetIntSecure(this.UnlockKey, 1);
		}
	}

	/// <summary>
	/// For a locked costume nothing changes and the previous selection stays. For an unlocked one,
	/// the ID is stored as the selection and PlayerData.SaveAll persists it.
	/// </summary>
	public void SetAsSelected()
	{
		if (this.IsUnlocked)
		{
			PlayerData.SkinSelected = this.ID;
			PlayerData.SaveAll();
		}
	}

	/// <summary>
	/// Builds the preview on the first call and returns the cached object on later calls. Entries
	/// with ResourcePathIdle instantiate that resource, and the rest go through
	/// MenuCostume.CreateCharacterObject with PrefabName. The new object is then parented under the
	/// menu's CharacterParent, activated, and its charBoughtSprite child's UISprite is stored. If
	/// that child is missing, FindChild returns null and the GetComponent call throws.
	/// </summary>
	public GameObject GetGameObject()
	{
		if (this.GameObjectData == null)
		{
			if (string.IsNullOrEmpty(this.ResourcePathIdle))
			{
				this.GameObjectData = MenuCostume.CreateCharacterObject(this.PrefabName);
			}
			else
			{
				// Resources.Load returns a plain Object, so the instantiated copy is cast to
				// GameObject before it is cached.
				this.GameObjectData = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(this.ResourcePathIdle));
			}
			this.GameObjectData.transform.parent = MenuCostume.GetInstance().CharacterParent;
			// Called after GameObjectData is assigned, because ShowGameObject does nothing while
			// the field is null.
			this.ShowGameObject();
			this.UnlockedSprite = this.GameObjectData.transform.FindChild("charBoughtSprite").GetComponent<UISprite>();
		}
		return this.GameObjectData;
	}

	/// <summary>
	/// Hands the preview to MenuCostume for destruction and clears the field, so the next
	/// GetGameObject builds a fresh preview. Does nothing when no preview exists.
	/// </summary>
	public void DestroyGameObject()
	{
		if (this.GameObjectData != null)
		{
			MenuCostume.DestroyCharacterObject(this.GameObjectData);
			this.GameObjectData = null;
		}
	}

	/// <summary>
	/// Does nothing until GetGameObject has built a preview.
	/// </summary>
	public void ShowGameObject()
	{
		if (this.GameObjectData != null)
		{
			this.GameObjectData.SetActive(true);
		}
	}

	/// <summary>
	/// Deactivates the preview but keeps it cached, so a later GetGameObject returns the same
	/// object, still hidden.
	/// </summary>
	public void HideGameObject()
	{
		if (this.GameObjectData != null)
		{
			this.GameObjectData.SetActive(false);
		}
	}

	/// <summary>
	/// Linear search in registration order that returns the first match. Unlike the ID and name
	/// lookups, it throws when nothing matches instead of returning null.
	/// </summary>
	public static AGCharacterData GetDataForType(GranRunCharacters.CharacterNames type)
	{
		foreach (AGCharacterData current in AGCharacterData.StaticList)
		{
			if (current.CharacterEnum == type)
			{
				return current;
			}
		}
		throw new Exception("AGCharacterData.GetDataForType Exception: " + type);
	}

	/// <summary>
	/// Returns null when no entry has this ID. ID 0 finds Gran, the entry that sets no ID.
	/// </summary>
	public static AGCharacterData GetDataForID(int ID)
	{
		foreach (AGCharacterData current in AGCharacterData.StaticList)
		{
			if (current.ID == ID)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// Compares against the display Name with C# string equality, which is exact and
	/// case-sensitive. For example, "Angry Gran" finds Gran, but "angry gran" returns null.
	/// </summary>
	public static AGCharacterData GetDataForName(string name)
	{
		foreach (AGCharacterData current in AGCharacterData.StaticList)
		{
			if (current.Name == name)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// -1 signals no match, which keeps it apart from the 0 returned for unpriced entries such as
	/// Dino.
	/// </summary>
	public static int GetPriceForType(GranRunCharacters.CharacterNames type)
	{
		foreach (AGCharacterData current in AGCharacterData.StaticList)
		{
			if (current.CharacterEnum == type)
			{
				return current.Price;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns false both for entries that are not special and for enum values with no entry at
	/// all.
	/// </summary>
	public static bool GetIsSpecialCostume(GranRunCharacters.CharacterNames type)
	{
		foreach (AGCharacterData current in AGCharacterData.StaticList)
		{
			if (current.CharacterEnum == type)
			{
				return current.IsSpecial;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a fixed shop order that is independent of StaticList order. Twenty entries are always
	/// added, including the unpriced Dino and Penguin. Sixteen are added only when IsUnlocked is
	/// true, so the array holds between 20 and 36 of the 37 entries, and Xmas is never included.
	/// Unlock states are read when this method runs, so an array built before an unlock does not
	/// contain the newly unlocked entry.
	/// </summary>
	public static AGCharacterData[] GetOrderedCharacters()
	{
		List<AGCharacterData> list = new List<AGCharacterData>();
		list.Add(AGCharacterData.Gran);
		list.Add(AGCharacterData.Wonder);
		list.Add(AGCharacterData.Zombie);
		list.Add(AGCharacterData.Hippy);
		list.Add(AGCharacterData.Banana);
		list.Add(AGCharacterData.Dino);
		list.Add(AGCharacterData.Penguin);
		list.Add(AGCharacterData.Panda);
		list.Add(AGCharacterData.SkaterGirl);
		list.Add(AGCharacterData.Ninja);
		list.Add(AGCharacterData.Barbarian);
		list.Add(AGCharacterData.CaptainCuddles);
		list.Add(AGCharacterData.ArabPrince);
		// A limited entry takes its slot only when owned. Skipped entries leave no gap, and the
		// ones that are shown keep their relative order.
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Snowman);
		list.Add(AGCharacterData.GingerbreadMan);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Cupid);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.EasterBunny);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Rio_Footballer);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.India);
		list.Add(AGCharacterData.Rozz_Alien);
		list.Add(AGCharacterData.Julia_JudoGirl);
		list.Add(AGCharacterData.Hotdog);
		list.Add(AGCharacterData.Micky_Gokart);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Bones_Skeleton);
		list.Add(AGCharacterData.Cricket);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Raj_Slumboy);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Santa);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Maria_RussianGirl);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Heart);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Carlos_Mexican);
		list.Add(AGCharacterData.Harry_Guardian);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Jess_BrazilianGirl);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Chad_RollerSkater);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Ali_CarpetMan);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Roo_Kangoroo);
		AGCharacterData.AddIfUnlocked(list, AGCharacterData.Golem);
		return list.ToArray();
	}

	/// <summary>
	/// Appends at the current end of the list only when the entry is unlocked, so callers control
	/// the position through the order of their calls.
	/// </summary>
	private static void AddIfUnlocked(List<AGCharacterData> currentCharacters, AGCharacterData chrData)
	{
		if (chrData.IsUnlocked)
		{
			currentCharacters.Add(chrData);
		}
	}

	/// <summary>
	/// Unsecure goes straight to PlayerPrefs, while BasicScramble goes through
	/// PlayerData.GetIntSecure and SetIntSecure. Unsecure has value 0, so it is the save type of
	/// every entry that does not set m_SaveType.
	/// </summary>
	public enum SaveType
	{
		Unsecure,
		BasicScramble
	}
}
