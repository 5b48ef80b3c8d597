/*
 * Keeps the game's player state in static members: shop prices, per-level upgrade tables,
 * skin-dependent bonus values, and properties that read and write PlayerPrefs entries. Each
 * upgrade effect takes its table value at the current GameData level and adds a bonus chosen by
 * the cached selected skin ID. Most counters are plain PlayerPrefs ints. Gems, the later skin
 * unlocks and a few flags go through the Secure helpers, which store values under keys scrambled
 * by AVUtility.ScrambleStringFlip. Writes reach disk when PlayerPrefs.Save runs, either through
 * SaveAll or through the few setters that call it themselves.
 */
using UnityEngine;

public class PlayerData
{
	/// <summary>
	/// The social properties below use these PlayerPrefs key names without scrambling. Renaming a
	/// constant orphans any value already saved under the old name.
	/// </summary>
	public const string FacebookLikeKey = "liktK";

	public const string TwitterLikeKey = "likfK";

	public const string TwitterFollowKey = "twtfolK";

	public const string TwitterTweetKey = "twttwtK";

	public const int SkinBPrice = 15000;

	public const int SkinCPrice = 20000;

	public const int SkinDPrice = 25000;

	public const int SkinEPrice = 30000;

	public const int SkinHPrice = 50000;

	public const int SkinIPrice = 60000;

	public const int SkinJPrice = 70000;

	public const int SkinBarbarianPrice = 50000;

	public const int SkinCaptainCuddlesPrice = 300000;

	public const int SkinArabPrincePrice = 900000;

	public const int SkinGingerbreadManPrice = 75000;

	public const int SkinCupidPrice = 75000;

	public const int SkinEasterBunnyPrice = 75000;

	public const int SkinFootballerPrice = 75000;

	public const int SkinIndiaPrice = 75000;

	public const int SkinAlienPrice = 75000;

	public const int SkinJudoGirlPrice = 75000;

	public const int SkinHotDogGuyPrice = 75000;

	public const int SkinGoKarterPrice = 75000;

	public const int SkinSkeletonPrice = 75000;

	public const int SkinCricketPrice = 100000;

	public const int SkinSlumboyPrice = 75000;

	public const int SkinMonthlyPrice = 75000;

	public const int ResurrectionGemPrice = 5;

	/// <summary>
	/// Sensitivity, Music and Sound return these defaults while no value has been saved.
	/// </summary>
	private const float DefaultSensitivity = 0.5f;

	private const float DefaultMusicLevel = 1f;

	private const float DefaultSoundLevel = 1f;

	/// <summary>
	/// Eleven per-level prices, the same length as effect tables such as TimeSlowLengths. Entries
	/// run from 0x1f4 = 500 up to 0xea60 = 60000, and the last four are 0.
	/// </summary>
	public static int[] TimeSlowPrices = new int[]
	{
		0x1f4,
		0x3e8,
		0x9c4,
		0x1388,
		0x2710,
		0x7530,
		0xea60,
		0,
		0,
		0,
		0
	};

	public static int[] SprintPrices = new int[]
	{
		0x1f4,
		0x3e8,
		0x9c4,
		0x1388,
		0x2710,
		0x7530,
		0xea60,
		0,
		0,
		0,
		0
	};

	public static int[] InvincibilityPrices = new int[]
	{
		0x1f4,
		0x3e8,
		0x9c4,
		0x1388,
		0x2710,
		0x7530,
		0xea60,
		0,
		0,
		0,
		0
	};

	/// <summary>
	/// A dearer tier than the other price tables: from 0x320 = 800 up to 0x15f90 = 90000, with the
	/// same four trailing zeros.
	/// </summary>
	public static int[] CoinMultiplierPrices = new int[]
	{
		0x320,
		0x6d6,
		0x1388,
		0x2328,
		0x445c,
		0x88b8,
		0x15f90,
		0,
		0,
		0,
		0
	};

	public static int[] MagnetPrices = new int[]
	{
		0x1f4,
		0x3e8,
		0x9c4,
		0x1388,
		0x2710,
		0x7530,
		0xea60,
		0,
		0,
		0,
		0
	};

	/// <summary>
	/// Runs from 0x2ee = 750 to 0x15f90 = 90000, with four trailing zeros like the other price
	/// tables.
	/// </summary>
	public static int[] TripleValuePrices = new int[]
	{
		0x2ee,
		0x5dc,
		0xfa0,
		0x1d4c,
		0x3a98,
		0x88b8,
		0x15f90,
		0,
		0,
		0,
		0
	};

	/// <summary>
	/// Single-item prices: 0x7d0 = 2000 here, 0x2710 = 10000 for the super version, and 0xc8 = 200
	/// for a double jump.
	/// </summary>
	public static int ResurrectionPrice = 0x7d0;

	public static int SuperResurrectionPrice = 0x2710;

	public static int DoubleJumpPrice = 0xc8;

	public static int BoostPrice = 0x7d0;

	public static int SuperBoostPrice = 0x1388;

	/// <summary>
	/// Computed once during static initialization as 200 * 50 = 10000. It depends on
	/// DoubleJumpPrice being declared earlier, because C# runs static initializers in textual
	/// order. A later change to DoubleJumpPrice does not update it.
	/// </summary>
	public static int PermaDoubleJumpPrice = PlayerData.DoubleJumpPrice * 50;

	/// <summary>
	/// 0x249f0 = 150000; the perma super boost is 0x55730 = 350000.
	/// </summary>
	public static int PermaBoostPrice = 0x249f0;

	public static int PermaSuperBoostPrice = 0x55730;

	public static int MysteryBoxPrice = 0x2ee;

	public static int MysteryBoxMorePrice = 0x1b58;

	/// <summary>
	/// SlowTime indexes this table by GameData.TimeSlowlevel. Level 0 gives 5 and level 10 gives
	/// 22, and any level outside 0..10 throws IndexOutOfRangeException.
	/// </summary>
	public static float[] TimeSlowLengths = new float[]
	{
		5f,
		6f,
		7f,
		8f,
		10f,
		12f,
		14f,
		16f,
		18f,
		20f,
		22f
	};

	/// <summary>
	/// Distances rise in steps of 100, from 0x64 = 100 at level 0 to 0x44c = 1100 at level 10.
	/// </summary>
	public static int[] SprintDistances = new int[]
	{
		0x64,
		0xc8,
		0x12c,
		0x190,
		0x1f4,
		0x258,
		0x2bc,
		0x320,
		0x384,
		0x3e8,
		0x44c
	};

	public static int[] InvincibilityDistances = new int[]
	{
		0x64,
		0xc8,
		0x12c,
		0x190,
		0x1f4,
		0x258,
		0x2bc,
		0x320,
		0x384,
		0x3e8,
		0x44c
	};

	/// <summary>
	/// Starts at 1.02 for level 0 and rises by 0.02 per level to 1.22 at level 10.
	/// </summary>
	public static float[] CoinMultiplierAmounts = new float[]
	{
		1.02f,
		1.04f,
		1.06f,
		1.08f,
		1.1f,
		1.12f,
		1.14f,
		1.16f,
		1.18f,
		1.2f,
		1.22f
	};

	/// <summary>
	/// Steps are 1 apart except the jump from 8 to 10 between levels 3 and 4.
	/// </summary>
	public static float[] MagnetLengths = new float[]
	{
		5f,
		6f,
		7f,
		8f,
		10f,
		11f,
		12f,
		13f,
		14f,
		15f,
		16f
	};

	public static int[] TripleValueDistances = new int[]
	{
		0x64,
		0xc8,
		0x12c,
		0x190,
		0x1f4,
		0x258,
		0x2bc,
		0x320,
		0x384,
		0x3e8,
		0x44c
	};

	public static int BoostDistance = 1000;

	public static int SuperBoostDistance = 2500;

	/// <summary>
	/// Caches the selected skin ID, with -1 meaning not yet loaded from PlayerPrefs. The bonus
	/// properties read this field directly. Until SkinSelected has been read or written once, they
	/// compare against -1 rather than the saved skin.
	/// </summary>
	private static int _SkinSelected = -1;

	/// <summary>
	/// The pet flags and distances are plain static fields, not PlayerPrefs entries. They start as
	/// false and 0 on every launch.
	/// </summary>
	public static bool PetSiameseCatUnlocked = false;

	public static int PetSiameseCatDistance = 0;

	public static bool PetChihuahuaDogUnlocked = false;

	public static int PetChihuahuaDogDistance = 0;

	public static bool PetClaudeTheCrabUnlocked = false;

	public static int PetClaudeTheCrabDistance = 0;

	public static bool PetToySoldierUnlocked = false;

	public static int PetToySoldierDistance = 0;

	public static bool PetAngryGrandadUnlocked = false;

	public static int PetAngryGrandadDistance = 0;

	/// <summary>
	/// Adds the table value for the current level to the Penguin bonus. At level 2 this is 7 + 5 =
	/// 12 with Penguin selected, and 7 otherwise.
	/// </summary>
	public static float SlowTime
	{
		get
		{
			return PlayerData.TimeSlowLengths[GameData.TimeSlowlevel] + PlayerData.TimeSlowIncrease;
		}
	}

	/// <summary>
	/// At level 3 the table gives 0x190 = 400, and the Hippy skin adds 250 for 650.
	/// </summary>
	public static int InvincibilityDistance
	{
		get
		{
			return PlayerData.InvincibilityDistances[GameData.InvincibilityLevel] + ((PlayerData._SkinSelected != AGCharacterData.Hippy.ID) ? 0 : 250);
		}
	}

	/// <summary>
	/// At level 4 the table gives 10, which MagnetTimeIncrease raises to 15 for SkaterGirl or
	/// Penguin.
	/// </summary>
	public static float MagnetTime
	{
		get
		{
			return PlayerData.MagnetLengths[GameData.MagnetLevel] + PlayerData.MagnetTimeIncrease;
		}
	}

	/// <summary>
	/// Penguin is the only skin that gets both this bonus and TimeSlowIncrease.
	/// </summary>
	public static float MagnetTimeIncrease
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.SkaterGirl.ID && PlayerData._SkinSelected != AGCharacterData.Penguin.ID) ? 0f : 5f;
		}
	}

	public static float TimeSlowIncrease
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.Penguin.ID) ? 0f : 5f;
		}
	}

	/// <summary>
	/// Each skin bonus returns a neutral value unless the cached skin matches one specific
	/// character ID. The neutral value is 1 for a multiplier and 0 for an added chance or time.
	/// </summary>
	public static float PunkPointMultiplier
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.Ninja.ID) ? 1f : 1.25f;
		}
	}

	public static float PowerupChanceIncrease
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.CaptainCuddles.ID) ? 0f : 0.1f;
		}
	}

	/// <summary>
	/// Barbarian gives 2, Rio_Footballer gives 3, and any other skin gives 1.
	/// </summary>
	public static float PunkCoinMultiplier
	{
		get
		{
			if (PlayerData._SkinSelected == AGCharacterData.Barbarian.ID)
			{
				return 2f;
			}
			if (PlayerData._SkinSelected == AGCharacterData.Rio_Footballer.ID)
			{
				return 3f;
			}
			return 1f;
		}
	}

	public static float CupidCoinMultiplier
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.Cupid.ID) ? 1f : 2f;
		}
	}

	public static float SprintChanceIncrease
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.GingerbreadMan.ID) ? 0f : 0.3f;
		}
	}

	public static float DoubleCoinChance
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.Snowman.ID) ? 0f : 0.25f;
		}
	}

	public static float FasterSpeed
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.EasterBunny.ID) ? 1f : 1.2f;
		}
	}

	public static float FasterSpeed2
	{
		get
		{
			return (PlayerData._SkinSelected != AGCharacterData.Micky_Gokart.ID) ? 1f : 1.4f;
		}
	}

	/// <summary>
	/// Switches on raw skin IDs rather than AGCharacterData entries. IDs 1, 2, 7 and 25 add 1, 2, 5
	/// and 6. Every other ID adds 0, including the -1 not-loaded value.
	/// </summary>
	public static int CostumeMultiplierIncrease
	{
		get
		{
			switch (PlayerData._SkinSelected)
			{
			case 1:
				return 1;
			case 2:
				return 2;
			case 7:
				return 5;
			case 25:
				return 6;
			default:
				return 0;
			}
		}
	}

	/// <summary>
	/// Flushes pending PlayerPrefs writes to disk. Setters that do not call Save themselves depend
	/// on this.
	/// </summary>
	public static void SaveAll()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the flag under the scrambled key only, with no cross-check like GetIntSecure. Any
	/// stored value other than 1 counts as false, and a missing entry reads as false.
	/// </summary>
	public static bool GetBoolSecure(string key)
	{
		return PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(key), 0) == 1;
	}

	/// <summary>
	/// A missing entry yields defaultVal instead of false.
	/// </summary>
	public static bool GetBoolSecure(string key, bool defaultVal)
	{
		return PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(key), (!defaultVal) ? 0 : 1) == 1;
	}

	public static void SetBoolSecure(string key, bool value)
	{
		PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip(key), (!value) ? 0 : 1);
	}

	/// <summary>
	/// Reads the int under the scrambled key and accepts it only if its scrambled decimal text
	/// equals the string SetIntSecure stored under the plain key. If the two copies disagree the
	/// result is 0. An unset key also gives 0, because the stored int then defaults to 0.
	/// </summary>
	public static int GetIntSecure(string key)
	{
		int storedValue = PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(key));
		if (AVUtility.ScrambleStringFlip(storedValue.ToString()) == PlayerPrefs.GetString(key))
		{
			return storedValue;
		}
		return 0;
	}

	/// <summary>
	/// Writes both copies that GetIntSecure compares: the int under the scrambled key and the
	/// scrambled text under the plain key. Writing either key on its own leaves the pair
	/// disagreeing, and GetIntSecure then returns 0.
	/// </summary>
	public static void SetIntSecure(string key, int value)
	{
		PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip(key), value);
		PlayerPrefs.SetString(key, AVUtility.ScrambleStringFlip(value.ToString()));
	}

	/// <summary>
	/// Each social entry is a plain int or string under the key constants above, and reads as 0 or
	/// empty when never set.
	/// </summary>
	public static int FacebookLiked
	{
		get
		{
			return PlayerPrefs.GetInt(PlayerData.FacebookLikeKey, 0);
		}
		set
		{
			PlayerPrefs.SetInt(PlayerData.FacebookLikeKey, value);
		}
	}

	public static int TwitterLiked
	{
		get
		{
			return PlayerPrefs.GetInt(PlayerData.TwitterLikeKey, 0);
		}
		set
		{
			PlayerPrefs.SetInt(PlayerData.TwitterLikeKey, value);
		}
	}

	public static int TwitterFollowed
	{
		get
		{
			return PlayerPrefs.GetInt(PlayerData.TwitterFollowKey, 0);
		}
		set
		{
			PlayerPrefs.SetInt(PlayerData.TwitterFollowKey, value);
		}
	}

	public static string TwitterTweetTime
	{
		get
		{
			return PlayerPrefs.GetString(PlayerData.TwitterTweetKey, string.Empty);
		}
		set
		{
			PlayerPrefs.SetString(PlayerData.TwitterTweetKey, value);
		}
	}

	/// <summary>
	/// The setter saves at once, which also flushes every other pending PlayerPrefs write.
	/// </summary>
	public static int NumTimesPlayed
	{
		get
		{
			return PlayerPrefs.GetInt("TimesPlayed", 0);
		}
		set
		{
			PlayerPrefs.SetInt("TimesPlayed", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Passes the play count and 100 to AVUtility.RoundToNumber and returns the result as text.
	/// </summary>
	public static string NumTimesPlayedBracketed
	{
		get
		{
			return AVUtility.RoundToNumber(PlayerData.NumTimesPlayed, 100).ToString();
		}
	}

	public static int AskedToRate
	{
		get
		{
			return PlayerPrefs.GetInt("Rated", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Rated", value);
		}
	}

	public static float Sensitivity
	{
		get
		{
			return PlayerPrefs.GetFloat("Sensitivity", PlayerData.DefaultSensitivity);
		}
		set
		{
			PlayerPrefs.SetFloat("Sensitivity", value);
		}
	}

	public static float Music
	{
		get
		{
			return PlayerPrefs.GetFloat("Music", PlayerData.DefaultMusicLevel);
		}
		set
		{
			PlayerPrefs.SetFloat("Music", value);
		}
	}

	public static float Sound
	{
		get
		{
			return PlayerPrefs.GetFloat("Sound", PlayerData.DefaultSoundLevel);
		}
		set
		{
			PlayerPrefs.SetFloat("Sound", value);
		}
	}

	/// <summary>
	/// Getters called without a default argument return 0 when their key is missing.
	/// </summary>
	public static int Tutorial
	{
		get
		{
			return PlayerPrefs.GetInt("Tutorial");
		}
		set
		{
			PlayerPrefs.SetInt("Tutorial", value);
		}
	}

	/// <summary>
	/// Coins is a plain int that can be rewritten directly. Gems, by contrast, goes through the
	/// scrambled, cross-checked pair.
	/// </summary>
	public static int Coins
	{
		get
		{
			return PlayerPrefs.GetInt("Coins");
		}
		set
		{
			PlayerPrefs.SetInt("Coins", value);
		}
	}

	/// <summary>
	/// A tampered or half-written pair reads back as 0 gems.
	/// </summary>
	public static int Gems
	{
		get
		{
			return PlayerData.GetIntSecure("GemValue");
		}
		set
		{
			PlayerData.SetIntSecure("GemValue", value);
		}
	}

	public static int FurthestDistance
	{
		get
		{
			return PlayerPrefs.GetInt("FurthestDistance");
		}
		set
		{
			PlayerPrefs.SetInt("FurthestDistance", value);
		}
	}

	public static int MostCoins
	{
		get
		{
			return PlayerPrefs.GetInt("MostCoins");
		}
		set
		{
			PlayerPrefs.SetInt("MostCoins", value);
		}
	}

	public static int TotalDistance
	{
		get
		{
			return PlayerPrefs.GetInt("TotalDistance");
		}
		set
		{
			PlayerPrefs.SetInt("TotalDistance", value);
		}
	}

	/// <summary>
	/// Exposed as a float but stored as an int. The setter truncates toward zero, so 123.9 is saved
	/// and read back as 123.
	/// </summary>
	public static float BestScore
	{
		get
		{
			return PlayerPrefs.GetInt("BestScore");
		}
		set
		{
			PlayerPrefs.SetInt("BestScore", (int)value);
		}
	}

	public static int TotalCoins
	{
		get
		{
			return PlayerPrefs.GetInt("TotalCoins");
		}
		set
		{
			PlayerPrefs.SetInt("TotalCoins", value);
		}
	}

	/// <summary>
	/// These item entries are plain ints under keys equal to the property names, and read as 0 when
	/// unset. The effect properties above take their levels from GameData, not from these entries.
	/// </summary>
	public static int TimeSlow
	{
		get
		{
			return PlayerPrefs.GetInt("TimeSlow");
		}
		set
		{
			PlayerPrefs.SetInt("TimeSlow", value);
		}
	}

	public static int Sprint
	{
		get
		{
			return PlayerPrefs.GetInt("Sprint");
		}
		set
		{
			PlayerPrefs.SetInt("Sprint", value);
		}
	}

	public static int Invincibility
	{
		get
		{
			return PlayerPrefs.GetInt("Invincibility");
		}
		set
		{
			PlayerPrefs.SetInt("Invincibility", value);
		}
	}

	public static int CoinMultiplier
	{
		get
		{
			return PlayerPrefs.GetInt("CoinMultiplier");
		}
		set
		{
			PlayerPrefs.SetInt("CoinMultiplier", value);
		}
	}

	public static int Magnet
	{
		get
		{
			return PlayerPrefs.GetInt("Magnet");
		}
		set
		{
			PlayerPrefs.SetInt("Magnet", value);
		}
	}

	public static int TripleValue
	{
		get
		{
			return PlayerPrefs.GetInt("TripleValue");
		}
		set
		{
			PlayerPrefs.SetInt("TripleValue", value);
		}
	}

	public static int DoubleJump
	{
		get
		{
			return PlayerPrefs.GetInt("DoubleJump");
		}
		set
		{
			PlayerPrefs.SetInt("DoubleJump", value);
		}
	}

	public static int Resurrection
	{
		get
		{
			return PlayerPrefs.GetInt("Resurrection");
		}
		set
		{
			PlayerPrefs.SetInt("Resurrection", value);
		}
	}

	public static int SuperResurrection
	{
		get
		{
			return PlayerPrefs.GetInt("SuperResurrection");
		}
		set
		{
			PlayerPrefs.SetInt("SuperResurrection", value);
		}
	}

	public static int Boost
	{
		get
		{
			return PlayerPrefs.GetInt("Boost");
		}
		set
		{
			PlayerPrefs.SetInt("Boost", value);
		}
	}

	public static int SuperBoost
	{
		get
		{
			return PlayerPrefs.GetInt("SuperBoost");
		}
		set
		{
			PlayerPrefs.SetInt("SuperBoost", value);
		}
	}

	public static int PermaDoubleJump
	{
		get
		{
			return PlayerPrefs.GetInt("PermaDoubleJump");
		}
		set
		{
			PlayerPrefs.SetInt("PermaDoubleJump", value);
		}
	}

	public static int PermaBoost
	{
		get
		{
			return PlayerPrefs.GetInt("PermaBoost");
		}
		set
		{
			PlayerPrefs.SetInt("PermaBoost", value);
		}
	}

	public static int PermaSuperBoost
	{
		get
		{
			return PlayerPrefs.GetInt("PermaSuperBoost");
		}
		set
		{
			PlayerPrefs.SetInt("PermaSuperBoost", value);
		}
	}

	public static int PermaResurrection
	{
		get
		{
			return PlayerPrefs.GetInt("PermaResurrection");
		}
		set
		{
			PlayerPrefs.SetInt("PermaResurrection", value);
		}
	}

	/// <summary>
	/// The getter loads from PlayerPrefs on first use and then serves the cache. The setter updates
	/// both, so the skin bonus properties see the change at once. A stored value of -1 is re-read
	/// on every call, since -1 is the not-loaded marker.
	/// </summary>
	public static int SkinSelected
	{
		get
		{
			if (PlayerData._SkinSelected == -1)
			{
				PlayerData._SkinSelected = PlayerPrefs.GetInt("SkinSelected");
			}
			return PlayerData._SkinSelected;
		}
		set
		{
			PlayerPrefs.SetInt("SkinSelected", value);
			PlayerData._SkinSelected = value;
		}
	}

	/// <summary>
	/// Skins A to H, Girl and Ninja use plain PlayerPrefs ints. From SkinBarbarianUnlocked onward
	/// the unlocks use the secure pair, so each group must be written through its own properties.
	/// </summary>
	public static int SkinAUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinAUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinAUnlocked", value);
		}
	}

	public static int SkinBUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinBUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinBUnlocked", value);
		}
	}

	public static int SkinCUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinCUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinCUnlocked", value);
		}
	}

	public static int SkinDUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinDUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinDUnlocked", value);
		}
	}

	public static int SkinEUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinEUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinEUnlocked", value);
		}
	}

	public static int SkinFUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinFUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinFUnlocked", value);
		}
	}

	public static int SkinGUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinGUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinGUnlocked", value);
		}
	}

	public static int SkinHUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinHUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinHUnlocked", value);
		}
	}

	public static int SkinGirlUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinGirlUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinGirlUnlocked", value);
		}
	}

	public static int SkinNinjaUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt("SkinNinjaUnlocked");
		}
		set
		{
			PlayerPrefs.SetInt("SkinNinjaUnlocked", value);
		}
	}

	/// <summary>
	/// Goes through GetIntSecure, so a mismatched pair reads as 0.
	/// </summary>
	public static int SkinBarbarianUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinBarbarianUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinBarbarianUnlocked", value);
		}
	}

	public static int SkinCaptainCuddlesUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinCaptainCuddlesUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinCaptainCuddlesUnlocked", value);
		}
	}

	public static int SkinArabPrinceUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinArabPrinceUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinArabPrinceUnlocked", value);
		}
	}

	public static int SkinSnowmanUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinSnowmanUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinSnowmanUnlocked", value);
		}
	}

	public static int SkinGingerbreadManUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinGingerbreadManUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinGingerbreadManUnlocked", value);
		}
	}

	public static int SkinCupidUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinCupidUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinCupidUnlocked", value);
		}
	}

	public static int SkinEasterBunnyUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinEasterBunnyUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinEasterBunnyUnlocked", value);
		}
	}

	public static int SkinFootballerUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinFootballerUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinFootballerUnlocked", value);
		}
	}

	public static int SkinIndiaUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinIndiaUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinIndiaUnlocked", value);
		}
	}

	public static int SkinAlienUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinAlienUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinAlienUnlocked", value);
		}
	}

	public static int SkinJudoUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinJudoUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinJudoUnlocked", value);
		}
	}

	public static int SkinHotDogUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinHotDogUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinHotDogUnlocked", value);
		}
	}

	public static int SkinGoKarterUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinGoKarterUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinGoKarterUnlocked", value);
		}
	}

	public static int SkinSkeletonUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinSkeletonUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinSkeletonUnlocked", value);
		}
	}

	public static int SkinSantaUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinSantaUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinSantaUnlocked", value);
		}
	}

	public static int SkinRussianGirlUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinRussianGirlUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinRussianGirlUnlocked", value);
		}
	}

	public static int SkinHeartUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinHeartUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinHeartUnlocked", value);
		}
	}

	public static int SkinMexicanUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinMexicanUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinMexicanUnlocked", value);
		}
	}

	public static int SkinGuardUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinGuardUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinGuardUnlocked", value);
		}
	}

	public static int SkinCricketUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinCricketUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinCricketUnlocked", value);
		}
	}

	public static int SkinSlumboyUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinSlumboyUnlocked");
		}
		set
		{
			PlayerData.SetIntSecure("SkinSlumboyUnlocked", value);
		}
	}

	/// <summary>
	/// This is the only unlock exposed as a bool, saved as 1 or 0. Any other stored value reads as
	/// false, including the 0 returned by a failed check.
	/// </summary>
	public static bool SkinBrazilianGirlUnlocked
	{
		get
		{
			return PlayerData.GetIntSecure("SkinBrazilianGirlUnlocked") == 1;
		}
		set
		{
			PlayerData.SetIntSecure("SkinBrazilianGirlUnlocked", (!value) ? 0 : 1);
		}
	}

	/// <summary>
	/// Uses the caller's key exactly as given, with no scrambling, and returns 0 when it is unset.
	/// </summary>
	public static int GetCharacterTokenUnlocked(string characterNameToken)
	{
		return PlayerPrefs.GetInt(characterNameToken);
	}

	public static void SetCharacterTokenUnlocked(string characterNameToken, int tokenCount)
	{
		PlayerPrefs.SetInt(characterNameToken, tokenCount);
	}

	/// <summary>
	/// The setter writes the secure pair and then saves at once.
	/// </summary>
	public static int CoinSkinPack
	{
		get
		{
			return PlayerData.GetIntSecure("CoinSkinPack");
		}
		set
		{
			PlayerData.SetIntSecure("CoinSkinPack", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Defaults to true when nothing is stored, so the flag stays true until the setter first
	/// records false. The setter saves immediately.
	/// </summary>
	public static bool ShowingNewMissionTag
	{
		get
		{
			return PlayerData.GetBoolSecure("ShowingNewMissionTag", true);
		}
		set
		{
			PlayerData.SetBoolSecure("ShowingNewMissionTag", value);
			PlayerPrefs.Save();
		}
	}

	public static bool ShowingNewDailyMissionTag
	{
		get
		{
			return PlayerData.GetBoolSecure("ShowingNewDailyMissionTag", true);
		}
		set
		{
			PlayerData.SetBoolSecure("ShowingNewDailyMissionTag", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The body runs only while AwardedNewYear is 0, and it sets that flag to 1 before anything
	/// else. If the Xmas skin is selected at that point, the selection resets to 0. Reading
	/// SkinSelected here also fills the skin cache.
	/// </summary>
	public static void NewYearUpdate()
	{
		if (PlayerPrefs.GetInt("AwardedNewYear", 0) == 0)
		{
			PlayerPrefs.SetInt("AwardedNewYear", 1);
			if (PlayerData.SkinSelected == AGCharacterData.Xmas.ID)
			{
				PlayerData.SkinSelected = 0;
			}
		}
	}

	/// <summary>
	/// NewYearUpdate runs first, so its one-time check happens whenever this is called.
	/// </summary>
	public static void SaveMeUpdate()
	{
		PlayerData.NewYearUpdate();
		if (GameConstants.UsingGems() && PlayerPrefs.GetInt("AwardedSaveMe", 0) == 0)
		{
		}
	}
}
