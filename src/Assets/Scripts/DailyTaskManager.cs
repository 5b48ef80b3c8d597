/*
 * Runs a daily word task. A word is drawn at random from Words, one letter at a time is placed in
 * the level as a pickup, and AwardLetter counts the collected letters. Finishing the word pays a
 * reward from Rewards, chosen by the streak day, and advances CurrentDay. Date checks pick a new
 * word on a new calendar day and restart the streak when a day is missed or the clock goes
 * backward. Awake restores the word, letter count, day and streak start from PlayerPrefs, and Save
 * writes them back.
 */
using UnityEngine;
using System;

public class DailyTaskManager : MonoBehaviour
{
    private const int MAX_STREAK = 5; 
    
    public static DailyTaskManager Manager;

    public GameObject SweetPrefab;
    public GameObject StarburstPrefab;
    public static GameObject LetterObject;
    GameObject StarburstObject;

    float m_SinusoidalTime = 0;

    Texture2D m_CurrentTexture;

    /// <summary>
    /// Indexed by CurrentDay and capped at the last entry: day 0 pays 500, day 2 pays 2000, and day
    /// 4 or later pays 5000.
    /// </summary>
    public static int[] Rewards = new int[5] { 500, 1000, 2000, 3000, 5000};

    public static bool RESET_STREAK_ON_COMPLETE = false;

	// should we be creating a new word & adding letters?
	public static bool SpawningLetters = true;
    
    string m_CurrentWord = string.Empty;
	/// <summary>
	/// Some words appear twice, such as "fish", "fire" and "water", so they are drawn more often.
	/// </summary>
	public static string[] Words = new string[] {	"gran", "stick", "whack", "angry", "granny", "alien", "fish",
													"truck", "mania", "goose", "viral", "board", "tree", "wood",
													"seed", "leaf", "wrath", "boost", "pizza", "party", "cars",
													"snow", "rain", "moon", "star", "dwarf", "giant", "epic",
													"troll", "tiara", "blimp", "star", "ship",  "doom",
													"sword", "wand", "mango", "punch", "kick", "power", "rock",
													"mouse", "comet", "moose", "nose", "king", "queen", "white",
													"snake", "pearl", "dark", "side", "fill", "smith", "gloss",
													"silk", "water", "cliff", "field", "fail", "phone", "surf",
													"nile", "fish", "camp", "face", "plane", "plain", "blame", "logs",
													"merge", "webs", "stir", "fire", "fire", "happy", "rock", "juice",
													"sugar", "hand", "dogs", "throw", "haste", "truth", "laugh",
													"great", "thief", "never", "first", "soft", "water", "best",
													"game", "child", "speak", "loved", "heart", "young", "round",
													"trick", "grind", "stunt", "glide", "boost", "wheel",
													"score", "chain", "combo", "blast", "wild", "rail", "jump", "spin",
													"cool", "coin", "park", "city"};

    /// <summary>
    /// Set by AwardLetter and read-and-cleared by LettersCollectedSinceLastCheck.
    /// </summary>
    public bool m_WordDirty = true;
    
    int m_WordLetterIndex = 0;

    public int DaysSinceStarting = 0;
    public int CurrentDay = 0;

    /// <summary>
    /// Set when a word is completed, but Save does not store it.
    /// </summary>
    public DateTime DateOfMostRecentTaskComplete;
    public DateTime DateOfStartingTaskStreak;
    public DateTime TimeOfLastCheck;

    void Awake()
    {
        Manager = this;
        
        // Defaults to today's date when no stored check time exists.
        TimeOfLastCheck = DateTime.Now.Date;
        
        if (PlayerPrefs.HasKey("TimeOfLastCheck"))
        {
            TimeOfLastCheck = DateTime.Parse(PlayerPrefs.GetString("TimeOfLastCheck")).Date;
        }
        
        // A stored empty word makes CheckForWordReset draw a new one at the end of Awake.
        m_WordLetterIndex = PlayerPrefs.GetInt("NumLetters", 0);

		m_CurrentWord = PlayerPrefs.GetString("CurrentWord", string.Empty);

		if (m_CurrentWord != string.Empty) {
		}

		CurrentDay = PlayerPrefs.GetInt("CurrentDay", 0);

        // Defaults to today when the key is missing or empty; a parse failure is logged and also
        // leaves today.
        DateOfStartingTaskStreak = DateTime.Now.Date;

        if (PlayerPrefs.HasKey("StartingDate"))
        {
            string timeString = PlayerPrefs.GetString("StartingDate", string.Empty);

            if (!string.IsNullOrEmpty(timeString))
            {
                try
                {
                    DateOfStartingTaskStreak = DateTime.Parse(timeString).Date;
                }
                catch (Exception)
                {
                	Debug.Log("DateOfStartingTaskStreak set exception");
                }     
            }	
        }

        // The word check runs first, then the streak check, and the version check runs last so it
        // can replace a word that is no longer in the list.
        CheckForWordReset();
        CheckForStreakReset();
        CheckForVersionUpdate();
    }

    ///// Allow words to carry over versions /////
    /// If the CurrentWord doesn't exist in the new word list, 
    /// we need to reset it otherwise players may not be able to collect the letters. /////

    private void CheckForVersionUpdate() 
    {
        string versionKey = "DailyTaskManager.LastVersionChecked";

        // The default "1.0" counts as a version change on first run. The stored word is kept only
        // if Words still contains it; otherwise a new one is drawn.
        if(AVPrefs.GetString(versionKey, "1.0") != AGTheme.CurrentTheme.VersionNumber) 
        { 
            AVPrefs.SetString(versionKey, AGTheme.CurrentTheme.VersionNumber); 
            AVPrefs.Save(); 

            string currentWord = GetCurrentWord();

            foreach (string s in Words)
            {
                if(s == currentWord) 
                {
                    return; 
                }
            }

            ResetWord(); 
        }
    }

    public int GetCurrentDayIntoStreak()
    {
        // Days into the current streak, capped at MAX_STREAK (5).
        return Mathf.Min(MAX_STREAK, DaysSinceStarting);
    }

    public int GetDaysCompleted()
    {
        return CurrentDay;
    }

	public string GetCurrentWord() {
		return m_CurrentWord;
	}

	public int GetNumLettersCollected() {
		return m_WordLetterIndex;
	}

	public bool WordAvailable {
		get { return SpawningLetters; }
	}

	public bool LettersCollectedSinceLastCheck() {
		bool ret = m_WordDirty;

		m_WordDirty = false;

		return ret;
	}

    void Update()
    {
        CheckForWordReset();
    }

    public void CheckForStreakReset()
    {
        // DaysSinceStarting counts whole days from the streak start to today, and CurrentDay
        // counts completed words. For example, if the streak started two days ago and CurrentDay
        // is 1, then 2 > 1 means a day was missed, so the streak restarts at day 0 with a new
        // word.
        TimeSpan timespan = DateTime.Now.Date - DateOfStartingTaskStreak.Date;

        DaysSinceStarting = timespan.Days;
        
        if (DaysSinceStarting > CurrentDay)
        {
            CurrentDay = 0;
            DateOfStartingTaskStreak = DateTime.Now.Date;
            ResetWord();
            
			// recheck just in case
			CheckForStreakReset();
        }

        // More words are completed than days have passed, meaning today's word is done, so no
        // letters spawn until the next day.
        if(DaysSinceStarting < CurrentDay)
        {
			SpawningLetters = false;

            // The day was changed to the past which could give the player an advantage
            if (DaysSinceStarting < 0)
            {
                CurrentDay = 0;
                DateOfStartingTaskStreak = DateTime.Now.Date;
                ResetWord();
                CheckForStreakReset();
            }
        }
        
        // Only when RESET_STREAK_ON_COMPLETE is true: once day 5 or later is reached and matched
        // by completions, the streak restarts.
        if (DaysSinceStarting == CurrentDay && RESET_STREAK_ON_COMPLETE && DaysSinceStarting > (MAX_STREAK - 1))
        {
            CurrentDay = 0;
            DateOfStartingTaskStreak = DateTime.Now.Date;
            ResetWord();
            CheckForStreakReset();
        }

        Save();
    }
    
    public void CheckForWordReset()
    {
        if (m_CurrentWord == string.Empty)
        {
            ResetWord();
            return;
        }
        
        // Runs at most once every 10 seconds while a word exists. A new day is detected by
        // comparing only the day and month, after which TimeOfLastCheck takes the full current
        // time.
        TimeSpan dateDiff = DateTime.Now - TimeOfLastCheck;
        
        if (dateDiff.TotalSeconds > 10)
        {
            if (DateTime.Now.Date.Day != TimeOfLastCheck.Date.Day
                || DateTime.Now.Date.Month != TimeOfLastCheck.Date.Month)
            {
                ResetWord();

                CheckForStreakReset();
            }
               
            TimeOfLastCheck = DateTime.Now;
        }
    }

    public void ResetWord()
    {
        PlayerData.ShowingNewDailyMissionTag = true;
        
        // The integer Random.Range excludes its maximum, so any index of Words can be drawn.
        m_CurrentWord = Words[UnityEngine.Random.Range(0, Words.Length)];

        m_WordLetterIndex = 0;

		SpawningLetters = true;

        CheckForStreakReset();
        Save();
    }

    public void UpdateTimer()
    {
    }

    public void OnUpdate()
    {
        if (StarburstObject != null)
        {
            // Pulses the starburst: X swings between 0 and 1 at 7 radians per second, giving a
            // scale between 0.3 and 0.4, and it also turns 3 degrees on every call.
            m_SinusoidalTime += Time.deltaTime * 7;
            
            float X = ((float)Math.Sin(m_SinusoidalTime) + 1) * 0.5f;
            
            float scale = 0.3f + (X * 0.1f);
            
            StarburstObject.transform.Rotate( new Vector3(0, 0, 3));
            StarburstObject.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void SpawnLetter(stCell cell, Vector3 pos)
    {
        // Only one letter exists at a time; a null static LetterObject means none is placed.
        if (LetterObject == null)
        {
			LetterObject = PoolingManager.Create(SweetPrefab);
            
            LetterObject.transform.position = pos;
			LetterObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

			// The previous letter's texture is unloaded before the next one is loaded.
			if(m_CurrentTexture != null) {
				Resources.UnloadAsset(m_CurrentTexture);
				m_CurrentTexture = null;
			}

			// Requires a non-empty word and a letter index inside it. string + char appends the
			// letter itself, so the word "gran" at index 0 loads "Art/DailyTaskTextures/letter_g".
			m_CurrentTexture = Resources.Load("Art/DailyTaskTextures/letter_" + m_CurrentWord.ToLower()[m_WordLetterIndex], typeof(Texture2D)) as Texture2D;			
			
			if (m_CurrentTexture != null)
            	(LetterObject.GetComponentInChildren<MeshRenderer>()).material.SetTexture("_MainTex", m_CurrentTexture);

            // The letter is attached to the cell as its DailyTaskLetter power-up.
            cell.PowerUp = new PowerUpObject( LetterObject, PowerUpType.DailyTaskLetter );
            
            if (StarburstObject == null)
            {
                StarburstObject = PoolingManager.Create(StarburstPrefab);
                StarburstObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            }

            StarburstObject.transform.position = LetterObject.transform.position;

            // The letter and the starburst are both turned to face the cell direction, and the
            // starburst is shifted 0.2 units along that direction's axis from the letter.
            switch (cell.CellDirection)
            {
            case enCellDir.North:
				LetterObject.transform.rotation = Quaternion.Euler(new Vector3( 0, 0, 0 ));
				StarburstObject.transform.rotation = Quaternion.Euler(new Vector3( 0, 0, 0 ));
                StarburstObject.transform.position += new Vector3(0, 0, 0.2f);
                break;
            case enCellDir.East:
				LetterObject.transform.rotation = Quaternion.Euler(new Vector3( 0, 90, 0 ));
                StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                StarburstObject.transform.position += new Vector3(0.2f, 0, 0);
                break;
            case enCellDir.South:
                LetterObject.transform.rotation = Quaternion.Euler(new Vector3( 0, 180, 0 ));
                StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                StarburstObject.transform.position += new Vector3(0, 0, -0.2f);
                break;
            case enCellDir.West:
                LetterObject.transform.rotation = Quaternion.Euler(new Vector3( 0, 270, 0 ));
                StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                StarburstObject.transform.position += new Vector3(-0.2f, 0, 0);
                break;
            }
            
            StarburstObject.SetActive(true);
        }
    }
    
	// this is when we should update the daily task icons
    public void KillLetter()
    {
        if (LetterObject != null)
        {
            // Clearing the static reference lets the next SpawnLetter create a new letter; the
            // starburst is only hidden and is reused.
            PoolingManager.Recycle(LetterObject);
            LetterObject = null;
        }

        if (StarburstObject != null)
            StarburstObject.SetActive(false);
    }
    
    public void AwardLetter()
    {
        m_WordDirty = true;

        KillLetter();
        
        m_WordLetterIndex ++;

        // Completing the word pays by CurrentDay before it is incremented. For example, CurrentDay
        // 1 pays 1000, and CurrentDay 6 falls back to Rewards[4] = 5000.
        if (m_WordLetterIndex >= m_CurrentWord.Length)
        {
            Mission.AddProgressToMissions(MissionType.CompleteDailyTask, 1);
            
            // Update's CheckForWordReset sees the empty word on the next frame and calls
            // ResetWord. That call's streak check then finds DaysSinceStarting below the
            // incremented CurrentDay and turns SpawningLetters off again until the next day.
            m_CurrentWord = string.Empty;
            SpawningLetters = false;

            DateOfMostRecentTaskComplete = DateTime.Now.Date;

            if (CurrentDay >= MAX_STREAK - 1)
            {
                PlayerData.Coins += Rewards[MAX_STREAK - 1];
                NMenuManager.Manager.SendNotification("Daily Task Complete", Rewards[MAX_STREAK - 1] + " coin reward!", "");
            }
            else
            {
                PlayerData.Coins += Rewards[CurrentDay];
                NMenuManager.Manager.SendNotification("Daily Task Complete", Rewards[CurrentDay] + " coin reward!", "");
            }

            GameData.CoinsToSpend = PlayerData.Coins;
            
            // Incremented before Save and before tracking, so the event reports the number of
            // words completed in this streak.
            CurrentDay ++;

            Save();


			Flurry.TrackEvent("DailyTaskComplete", CurrentDay.ToString(), "Current Day");
        }
        else 
        {
            NMenuManager.Manager.SendLetterNotification();
        }
    }
    
    public void Save()
    {
        PlayerPrefs.SetString("CurrentWord", m_CurrentWord);
        
        PlayerPrefs.SetInt("CurrentDay", CurrentDay);
        PlayerPrefs.SetInt("NumLetters", m_WordLetterIndex);
        // Written with the culture-dependent DateTime.ToString and read back in Awake with
        // DateTime.Parse.
        PlayerPrefs.SetString("StartingDate", DateOfStartingTaskStreak.Date.ToString());
        
        PlayerPrefs.Save();
    }
}
