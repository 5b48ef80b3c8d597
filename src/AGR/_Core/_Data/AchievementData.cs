/*
 * Keeps the game's fixed table of achievements and their progress, awards them, and syncs them
 * with saved preferences and outside services. Each Achievement counts up through its Progress
 * setter, which freezes the value once Goal is reached and raises a notification and an analytics
 * event for the completion. LoadAchievements reads saved progress by table index and must run
 * before any completion is announced: until it finishes, m_HasLoaded is false, so awards stay
 * silent and nothing is marked dirty. CheckAchievements derives the upgrade and costume
 * achievements from player data, SaveAchievements writes progress back, and the two send methods
 * push every completed entry outward.
 */
using System;
using UnityEngine;
using static AVAndroidInterface;

public class AchievementData
{
    /// <summary>
    /// One achievement: display text, a progress counter compared against Goal, a points value and
    /// one identifier per platform service.
    /// </summary>
    public class Achievement
    {
		public string Title;
		public string Description;

		/// <summary>
		/// Backing field for Progress; only the setter below changes it, which is what keeps the
		/// freeze at Goal.
		/// </summary>
		private int _Progress;
		public int Progress
		{
			get { return _Progress; }
			// Progress is assigned, not added, so callers pass the running count. Once the stored
			// value reaches Goal, every later set is ignored, so completion cannot be undone and
			// the award fires only once. Example with Goal 50: setting 49 stores 49 with no award,
			// setting 50 stores 50 and awards, and a later set of 0 leaves 50.
			set {
				if(_Progress < Goal)
				{
					// Dirty marking starts only after the first load, so values restored from
					// preferences are not flagged as changes.
					if(AchievementData.m_HasLoaded) IsDirty = true;

					_Progress = value;

					// The award checks the new value, so a jump straight past Goal (for example
					// from 0 to 80 with Goal 50) still awards once.
					if(_Progress >= Goal)
						AchievementData.AwardAchievement(this);
				}
			}
		}

		/// <summary>
		/// Set when progress changes after loading; LoadAchievements clears it for each restored
		/// entry, and nothing in this class reads it.
		/// </summary>
		public bool IsDirty;
		/// <summary>
		/// Defaults to 1, so most entries complete on their first assignment of 1 or more; entry 10
		/// needs 50.
		/// </summary>
		public int Goal = 1;

		public int Points;
		/// <summary>
		/// Per-service identifiers; SendAchievementsToGameCenter uses only GooglePlayID, and
		/// Facebook is given GetFilename instead.
		/// </summary>
		public string GCID = String.Empty;
		public string GameCircleID = String.Empty;
		public string GooglePlayID = String.Empty;

		/// <summary>
		/// Builds a key from Title: lower case, spaces turned into underscores, apostrophes and
		/// exclamation marks removed. "Banker's Wage" becomes "bankers_wage" and "5K Runs You"
		/// becomes "5k_runs_you". Renaming a Title changes this key and with it the
		/// sent-to-Facebook flag used by SendAchievementsToFacebook.
		/// </summary>
		public string GetFilename()
		{
			return Title.ToLower().Replace(" ", "_").Replace("'", String.Empty).Replace("!", String.Empty);
		}
    }

    /// <summary>
    /// Order matters: the array index is the suffix of each saved preference key, and
    /// CheckAchievements addresses entries 14, 25, 26, 29 and 30 by number, so inserting or
    /// reordering entries moves saved progress onto other achievements.
    /// GameData.CalculateMultiplier also adds one to the score multiplier per completed entry.
    /// </summary>
    public static Achievement[] Achievements = {
        new Achievement // 0
        {
            Title = "Baby Steps",
            Description = "Ran 500 Meters",
            Points = 10,
            GCID = "babysteps",
            GameCircleID = "agr_achievement_baby_steps",
            GooglePlayID = "CgkI3q2u3swBEAIQAA"
        },
        new Achievement // 1
        {
            Title = "Easy Winnings",
            Description = "Collected 100 Coins",
            Points = 10,
            GCID = "easywinnings",
            GameCircleID = "agr_achievement_easy_winnings",
            GooglePlayID = "CgkI3q2u3swBEAIQAQ"
        },
        new Achievement // 2
        {
            Title = "Low Scorer",
            Description = "Scored 25,000 points",
            Points = 10,
            GCID = "lowscorer",
            GameCircleID = "agr_achievement_low_scorer",
            GooglePlayID = "CgkI3q2u3swBEAIQAg"
        },
        new Achievement // 3
        {
            Title = "The Kilometer",
            Description = "Ran 1,000 Meters",
            Points = 10,
            GCID = "thekilometer",
            GameCircleID = "agr_achievement_the_kilometer",
            GooglePlayID = "CgkI3q2u3swBEAIQAw"
        },
        new Achievement { // 4
            Title = "Not Interested",
            Description = "500m collecting no coins",
            Points = 10,
            GCID = "notinterested",
            GameCircleID = "agr_achievement_not_interested",
            GooglePlayID = "CgkI3q2u3swBEAIQBA"
        },
        new Achievement // 5
        {
            Title = "Low-Paid Wage",
            Description = "Collected 250 coins",
            Points = 10,
            GCID = "lowpaidwage",
            GameCircleID = "agr_achievement_low_paid_wage",
            GooglePlayID = "CgkI3q2u3swBEAIQBQ"
        },
        new Achievement // 6
        {
            Title = "Competitor",
            Description = "Scored 50,000 points",
            Points = 10,
            GCID = "competitor",
            GameCircleID = "agr_achievement_competitor",
            GooglePlayID = "CgkI3q2u3swBEAIQBg"
        },
        new Achievement // 7
        {
            Title = "Coin Grinder",
            Description = "Filled the score multiplier 4x",
            Points = 10,
            GCID = "coingrinder",
            GameCircleID = "agr_achievement_coin_grinder",
            GooglePlayID = "CgkI3q2u3swBEAIQBw"
        },
        new Achievement // 8
        {
            Title = "Endurance Run",
            Description = "Ran 2,500 Meters",
            Points = 10,
            GCID = "endurancerun",
            GameCircleID = "agr_achievement_endurance_run",
            GooglePlayID = "CgkI3q2u3swBEAIQCA"
        },
        new Achievement // 9
        {
            Title = "Pay Rise",
            Description = "Collected 500 coins",
            Points = 10,
            GCID = "payrise",
            GameCircleID = "agr_achievement_pay_rise",
            GooglePlayID = "CgkI3q2u3swBEAIQCQ"
        },
        new Achievement // 10
        {
            Title = "Bad Luck Brian",
            Description = "Fail to reach 750m 50 times.",
            Points = 10,
            GCID = "badluckbrian",
            Goal = 50,
            GameCircleID = "agr_achievement_bad_luck_brian",
            GooglePlayID = "CgkI3q2u3swBEAIQCg"
        },
        new Achievement { // 11
            Title = "Good Guy Greg",
            Description = "Miss every enemy for 2,000m",
            Points = 10,
            GCID = "goodguygreg",
            GameCircleID = "agr_achievement_good_guy_greg",
            GooglePlayID = "CgkI3q2u3swBEAIQCw"
        },
        new Achievement // 12
        {
            Title = "Scumbag Steve",
            Description = "Hit every enemy for 2,000m",
            Points = 10,
            GCID = "scumbagsteve",
            GameCircleID = "agr_achievement_scumbag_steve",
            GooglePlayID = "CgkI3q2u3swBEAIQDA"
        },
        new Achievement // 13
        {
            Title = "Resurrection",
            Description = "Resurrected after dying",
            Points = 10,
            GCID = "resurrection",
            GameCircleID = "agr_achievement_resurrection",
            GooglePlayID = "CgkI3q2u3swBEAIQDQ"
        },
        new Achievement // 14
        {
            Title = "Early Upgrades",
            Description = "All level 1 powerups",
            Points = 10,
            GCID = "earlyupgrades",
            GameCircleID = "agr_achievement_early_upgrades",
            GooglePlayID = "CgkI3q2u3swBEAIQDg"
        },
        new Achievement // 15
        {
            Title = "Qualifying Score",
            Description = "Scored 100,000 points",
            Points = 20,
            GCID = "qualifyingscore",
            GameCircleID = "agr_achievement_qualifying_score",
            GooglePlayID = "CgkI3q2u3swBEAIQDw"
        },
        new Achievement // 16
        {
            Title = "Yearly Bonus",
            Description = "Collected 750 coins",
            Points = 20,
            GCID = "yearlybonus",
            GameCircleID = "agr_achievement_yearly_bonus",
            GooglePlayID = "CgkI3q2u3swBEAIQEA"
        },
        new Achievement // 17
        {
            Title = "Flying Start",
            Description = "Used a boost",
            Points = 20,
            GCID = "flyingstart",
            GameCircleID = "agr_achievement_flying_start",
            GooglePlayID = "CgkI3q2u3swBEAIQEQ"
        },
        new Achievement // 18
        {
            Title = "Dodger",
            Description = "1,000m collecting no coins",
            Points = 20,
            GCID = "dodger",
            GameCircleID = "agr_achievement_dodger",
            GooglePlayID = "CgkI3q2u3swBEAIQEg"
        },
        new Achievement // 19
        {
            Title = "High Five",
            Description = "Collect first 500 coins in a row",
            Points = 20,
            GCID = "highfive",
            GameCircleID = "agr_achievement_high_five",
            GooglePlayID = "CgkI3q2u3swBEAIQEw"
        },
        new Achievement // 20
        {
            Title = "5K Runs You",
            Description = "Ran 5,000 meters",
            Points = 20,
            GCID = "5krunsyou",
            GameCircleID = "agr_achievement_5k_runs_you",
            GooglePlayID = "CgkI3q2u3swBEAIQFA"
        },
        new Achievement // 21
        {
            Title = "Quarter Way There",
            Description = "Scored 250,000 points",
            Points = 30,
            GCID = "quarterwaythere",
            GameCircleID = "agr_achievement_quarter_way_there",
            GooglePlayID = "CgkI3q2u3swBEAIQFQ"
        },
        new Achievement { // 22
            Title = "Too Young To Die",
            Description = "Resurrected twice in one run",
            Points = 30,
            GCID = "tooyoungtodie",
            GameCircleID = "agr_achievement_too_young_to_die",
            GooglePlayID = "CgkI3q2u3swBEAIQFg"
        },
        new Achievement // 23
        {
            Title = "Banker's Wage",
            Description = "Collected 1,000 coins",
            Points = 30,
            GCID = "bankerswage",
            GameCircleID = "agr_achievement_bankers_wage",
            GooglePlayID = "CgkI3q2u3swBEAIQFw"
        },
        new Achievement // 24
        {
            Title = "Half Way There",
            Description = "Scored 500,000 points",
            Points = 30,
            GCID = "halfwaythere",
            GameCircleID = "agr_achievement_half_way_there",
            GooglePlayID = "CgkI3q2u3swBEAIQGA"
        },
        new Achievement { // 25
            Title = "Wonder Gran",
            Description = "All level 5 powerups",
            Points = 30,
            GCID = "wondergran",
            GameCircleID = "agr_achievement_wonder_gran",
            GooglePlayID = "CgkI3q2u3swBEAIQGQ"
        },
        new Achievement // 26
        {
            Title = "Hen Party",
            Description = "Unlock one costume",
            Points = 30,
            GCID = "henparty",
            GameCircleID = "agr_achievement_hen_party",
            GooglePlayID = "CgkI3q2u3swBEAIQGg"
        },
        new Achievement // 27
        {
            Title = "One Mil Mark",
            Description = "Scored 1,000,000 points",
            Points = 40,
            GCID = "onemilmark",
            GameCircleID = "agr_achievement_one_mil_mark",
            GooglePlayID = "CgkI3q2u3swBEAIQGw"
        },
        new Achievement // 28
        {
            Title = "High Roller",
            Description = "Collected 2,500 coins",
            Points = 40,
            GCID = "highroller",
            GameCircleID = "agr_achievement_high_roller",
            GooglePlayID = "CgkI3q2u3swBEAIQHA"
        },
        new Achievement // 29
        {
            Title = "Fancy Dress",
            Description = "Unlock two costumes",
            Points = 40,
            GCID = "fancydress",
            GameCircleID = "agr_achievement_fancy_dress",
            GooglePlayID = "CgkI3q2u3swBEAIQHQ"
        },
        new Achievement // 30
        {
            Title = "Party Goer",
            Description = "Unlock four costumes",
            Points = 50,
            GCID = "partygoer",
            GameCircleID = "agr_achievement_party_goer",
            GooglePlayID = "CgkI3q2u3swBEAIQHg"
        },
        new Achievement // 31
        {
            Title = "Mega Runner",
            Description = "Run 10,000 meters",
            Points = 50,
            GCID = "megarunner",
            GameCircleID = "agr_achievement_mega_runner",
            GooglePlayID = "CgkI3q2u3swBEAIQHw"
        },
        new Achievement // 32
        {
            Title = "Lotto Winner",
            Description = "Collect 5,000 coins",
            Points = 50,
            GCID = "lottowinner",
            GameCircleID = "agr_achievement_lotto_winner",
            GooglePlayID = "CgkI3q2u3swBEAIQIA"
        },
        new Achievement { // 33
            Title = "Getting Ridiculous",
            Description = "Score 2,500,000 points",
            Points = 50,
            GCID = "gettingridiculous",
            GameCircleID = "agr_achievement_getting_ridiculous",
            GooglePlayID = "CgkI3q2u3swBEAIQIQ"
        },
        new Achievement { // 34
            Title = "Ridiculous",
            Description = "Score 5,000,000 points",
            Points = 50,
            GCID = "ridiculous",
            GameCircleID = "agr_achievement_ridiculous",
            GooglePlayID = "CgkI3q2u3swBEAIQIg"
        },
        new Achievement { // 35
            Title = "AAAAND It's Gone",
            Description = "1m points without powerups",
            Points = 50,
            GCID = "aaaanditsgone",
            GameCircleID = "agr_achievement_and_its_gone",
            GooglePlayID = "CgkI3q2u3swBEAIQIw"
        },
        new Achievement // 36
        {
            Title = "Beat That Chuck Norris!",
            Description = "Score 10,000,000 points",
            Points = 100,
            GCID = "beatthatchucknorris",
            GameCircleID = "agr_achievement_beat_that_chuck_norris",
            GooglePlayID = "achievementBeatThatChuckNorris"
        }
    };

	/// <summary>
	/// Called from the Progress setter on completion. It shows the in-game notification and sends
	/// the analytics event only after the first load has finished and while no load is running, so
	/// progress restored at startup is not announced again.
	/// </summary>
	static void AwardAchievement(Achievement achievement)
	{
		if(m_HasLoaded && !loading)
		{
			NMenuManager.Manager.SendNotification("Achievement Unlocked", achievement.Title, "achievement-icon2");
			Flurry.TrackEvent("AchievementEarned", achievement.Title, "Title");
		}
	}

	/// <summary>
	/// Recomputes the achievements that come from saved player state rather than from a run. Since
	/// Progress freezes at Goal, calling it repeatedly has no further effect on completed entries.
	/// </summary>
	public static void CheckAchievements()
	{
		// Early Upgrades
		int minPowerupLevel = PlayerData.TimeSlow;
		minPowerupLevel = Mathf.Min(minPowerupLevel, PlayerData.Sprint);
		minPowerupLevel = Mathf.Min(minPowerupLevel, PlayerData.Invincibility);
		minPowerupLevel = Mathf.Min(minPowerupLevel, PlayerData.CoinMultiplier);
		minPowerupLevel = Mathf.Min(minPowerupLevel, PlayerData.Magnet);
		minPowerupLevel = Mathf.Min(minPowerupLevel, PlayerData.TripleValue);

		if(minPowerupLevel > 0) {
			Achievements[14].Progress = 1;

			// Nested because a minimum above 4 is also above 0, so 25 is only reached alongside
			// 14.
			if(minPowerupLevel > 4)
				Achievements[25].Progress = 1;
		}

		// All Costumes
		int unlockedCount = 0;
		// Counts characters that are both paid and unlocked; free characters never count. With 3
		// such characters, 26 and 29 are awarded and 30, which needs 4, is not.
		foreach(var character in AGCharacterData.StaticList) {
			if(!character.IsFree && character.IsUnlocked) {
				unlockedCount++;
			}
		}

		// Hen Party
		if(unlockedCount > 0)
			Achievements[26].Progress = 1;

		// Fancy Dress
		if(unlockedCount > 1)
			Achievements[29].Progress = 1;

		// Party Goer
		if(unlockedCount > 3)
			Achievements[30].Progress = 1;
	}

	/// <summary>
	/// Posts each completed achievement to Facebook at most once per saved flag, and only when the
	/// platform is supported and the player is logged in; otherwise nothing is sent or marked, so a
	/// later call can still post.
	/// </summary>
	public static void SendAchievementsToFacebook()
	{
		if(AVFacebookManager.Instance().SupportedPlatforms() && AVFacebookManager.Instance().IsLoggedIn())
		{
			foreach(var a in Achievements)
			{
				if(a.Progress >= a.Goal)
				{
					var pref = "AchSentToFB" + a.GetFilename();
					// A missing key reads as 0, so achievements never sent before qualify.
					if(PlayerPrefs.GetInt(pref) == 0) // Don't post achievements more than once
					{
						// The flag is written before the send call and is not flushed to disk
						// here; it persists only once PlayerPrefs is saved later.
						PlayerPrefs.SetInt(pref, 1);
						AVFacebookManager.Instance().SendAchivement(a.GetFilename());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlocks every completed achievement through the Google Play interface by GooglePlayID on
	/// each call, without tracking which were already sent.
	/// </summary>
	public static void SendAchievementsToGameCenter()
	{
		foreach(var a in Achievements)
		{
			if(a.Progress >= a.Goal)
			{
				GooglePlay.UnlockAchievement(a.GooglePlayID);
			}
		}
	}

	/// <summary>
	/// Loop state shared by LoadAchievements and SaveAchievements; each resets it before iterating.
	/// </summary>
	static int m_AchievementCount;
	static int m_Iterator;

	/// <summary>
	/// True only while LoadAchievements applies saved values; AwardAchievement checks it to stay
	/// quiet during that time.
	/// </summary>
	private static bool loading = false;

	/// <summary>
	/// Restores saved progress for each index that has a key; entries without one keep their
	/// current progress. Values go through the Progress setter, so an entry already at Goal in
	/// memory keeps its value, and a restored value at or above Goal completes it silently. Setting
	/// m_HasLoaded afterwards turns on notifications and dirty marking for the rest of the session.
	/// </summary>
	public static void LoadAchievements()
	{
		loading = true;
		m_AchievementCount = Achievements.Length;
		m_Iterator = 0;
		while(m_Iterator < m_AchievementCount)
		{
			string key = m_AchievementPrefix + m_Iterator;
			
			if(PlayerPrefs.HasKey(key))
			{
				Achievements[m_Iterator].Progress = PlayerPrefs.GetInt(key);
				Achievements[m_Iterator].IsDirty = false;
			}
			
			m_Iterator++;
		}
		loading = false;
		m_HasLoaded = true;
		
		// The recovery flag reads as 0 while unset, so ReportAllCompletedAchievements runs until
		// it has stored 1, after which this branch is skipped.
		if(PlayerPrefs.GetInt("avgoogleplayachievementsrecovered", 0) != 1)
		{
			ReportAllCompletedAchievements();
		}
	}

	/// <summary>
	/// False until the first LoadAchievements completes; nothing here resets it.
	/// </summary>
	static bool m_HasLoaded = false;

	/// <summary>
	/// Saved progress keys are this prefix followed by the array index.
	/// </summary>
	private const string m_AchievementPrefix = "0xB16B00B5";
	private const string m_GameCenterPrefix = "com.examplestudio.angrygranrun.ach.";
	private const string m_GameCirclePrefix = "agr_achievement_";

	/// <summary>
	/// Writes every entry's Progress under prefix plus index. It neither calls PlayerPrefs.Save nor
	/// clears IsDirty.
	/// </summary>
	public static void SaveAchievements()
	{
		m_AchievementCount = Achievements.Length;
		m_Iterator = 0;
		while(m_Iterator < m_AchievementCount)
		{
			PlayerPrefs.SetInt(m_AchievementPrefix + m_Iterator, Achievements[m_Iterator].Progress);
			m_Iterator++;
		}
	}
	
	/// <summary>
	/// Counts entries whose Progress has reached Goal; the result ranges from 0 to the table
	/// length.
	/// </summary>
	public static int CompletedAchievements()
	{
		int completedAchievements = 0;
		foreach(var item in AchievementData.Achievements)
		{
			if(item.Progress >= item.Goal)
				completedAchievements++;
		}
		
		return completedAchievements;
	}
	
	/// <summary>
	/// Marks the recovery step as done and saves preferences at once, so the flag survives even if
	/// the session ends without another save.
	/// </summary>
	private static void ReportAllCompletedAchievements()
	{
		PlayerPrefs.SetInt("avgoogleplayachievementsrecovered", 1);
		PlayerPrefs.Save();
	}
}
