/*
 * Runs the mystery box screen. The player taps a token to play a ball animation, and when the
 * animation times out or the screen is tapped, a reward is chosen, credited to PlayerData, saved
 * and shown in a popup. Update watches a wait started by StartWait and then calls
 * CompletedAnimation. CompletedAnimation takes the next scripted reward from the
 * MysterySpreadsheet while the PlayerPrefs counter lasts and a weighted random one afterwards,
 * then hands off to GiveReward. CloseClick either replays the next ball for multi-box purchases
 * through SetupGacha(true) or closes the menu, and Show resets the screen through
 * SetupGacha(false) each time it opens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text;

public class MenuMysteryBox : IMenu {
    /// <summary>
    /// Number of draws TestRandomRewards makes on each call.
    /// </summary>
    private const int NumTests = 500;
    /// <summary>
    /// Values are cast directly from the spreadsheet's integer type columns and used as indexes
    /// into rewardObject; Coins2 is credited exactly like Coins but displays the prefab at index 8.
    /// </summary>
    public enum RewardType { Coins, Characters, Gems, Resurrections, DoubleJump, Boost, SuperBoost, SuperResurrections, Coins2 };
    public RewardType currentReward;
    
    /// <summary>
    /// Compared with boughtAmount in CloseClick, and reset to 0 once every bought box has been
    /// opened.
    /// </summary>
    [HideInInspector] public int timesPlayed = 0; // Counts how many times we've opened
    /// <summary>
    /// Reset to 1 after the last box, so a later single open closes after one ball.
    /// </summary>
    public int boughtAmount = 0; // How many does the player have for this purchase
    
    /// <summary>
    /// Amount of the current reward; GiveReward may double it or replace it with 1000 coins, and a
    /// value of 1 or less singularizes the label.
    /// </summary>
    public int currentRewardValue;
    /// <summary>
    /// 1-based: subtract one to index characterNames, characterTypes, characterAmounts and
    /// characterTokenObjects.
    /// </summary>
    public int currentCharacterID;
    
    public GameObject[] rewardObject;
    public GameObject[] characterTokenObjects;

    // Reward prefabs, indexed by reward type:
    // Coins = 0,
    // Characters = 1,
    // Gems = 2,
    // Resurrections = 3,
    // DoubleJump = 4,
    // Boost = 5,
    // SuperBoost = 6,
    // SuperResurrections = 7

    public static string[] characterNames = {
                                        "Zappers",
                                        "Belts",
                                        "Ketchup Bottles",
                                        "Wheels"
                                    };

    /// <summary>
    /// Parallel to characterNames and characterAmounts: position k holds the character unlocked by
    /// token ID k+1.
    /// </summary>
    public static GranRunCharacters.CharacterNames[] characterTypes = {
                                                GranRunCharacters.CharacterNames.Alien,
                                                GranRunCharacters.CharacterNames.JudoGirl,
                                                GranRunCharacters.CharacterNames.HotDogGuy,
                                                GranRunCharacters.CharacterNames.GoKarter
                                            };

    /// <summary>
    /// Tokens needed to unlock each character, e.g. ID 3 needs 100 tokens.
    /// </summary>
    public static int[] characterAmounts = {
                                        25,
                                        50,
                                        100,
                                        200
                                    };

    public UILabel rewardLabel;
    public UILabel collectableLabel;

    public AudioSource mysteryAudio;

    /// <summary>
    /// Set by StartWait and cleared when Update completes the reveal; while true, Update drives the
    /// audio and checks for a tap or a timeout.
    /// </summary>
    private bool isWaitingForComplete = false;
    private double waitStartTime = 0;
    /// <summary>
    /// Seconds after waitStartTime before the reveal completes without a tap.
    /// </summary>
    private float completeTime = 0;

    public MysterySpreadsheet mysterySheet;

    public GameObject popupScreen;
    public GameObject ScaleParent;

    public Animation ballObject;
    
    public ScaleUp sparkle;

    private float startTime;
    /// <summary>
    /// Time of the previous Show, used to average the gaps between openings.
    /// </summary>
    private float lastBoughtTime;
    private float averageTimeBought;
    private int boxesBought = 0;

    public ButtonEventHandler closeScreen;
    public ButtonEventHandler tokenButton;
    
    /// <summary>
    /// True when the current ball was started by SetupGacha(true), which selects the faster sparkle
    /// timing in Update.
    /// </summary>
    private bool isDoubleBalls;

    /// <summary>
    /// Reset on each Show and set when GiveReward credits a reward; m_TimesBoughtThisOpen counts
    /// the rewards given in this open.
    /// </summary>
    private bool m_HasBoughtThisOpen;
    private int m_TimesBoughtThisOpen;

    /// <summary>
    /// Holds the percentage report built by TestRandomRewards.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    
    /// <summary>
    /// The button handlers are subscribed only here, so the buttons respond only after Start has
    /// run.
    /// </summary>
    void Start() {
        startTime = Time.time;
        lastBoughtTime = Time.time;
        
        closeScreen.onTouchUpInside += new BtnEventHandle(CloseClick);
        tokenButton.onTouchUpInside += new BtnEventHandle(TokenClick);

        // Fix the animation being too slow
        ballObject["Play"].speed = 1.2f;
        ballObject["FastPlay"].speed = 1.2f;
    }

    /// <summary>
    /// Starts the clip and then seeks to 4.5 seconds, so only the tail of the clip plays, at 1.2
    /// pitch and the option volume.
    /// </summary>
    private void PlaySparkleSound()
    {
        mysteryAudio.Play();
        mysteryAudio.volume = GameData.OptionSoundVolume;
        mysteryAudio.pitch = 1.2f;
        mysteryAudio.time = 4.5f;
    }

    void Update()
    {
        // Nothing happens until StartWait arms the wait.
        if (isWaitingForComplete) {
            
            if (isDoubleBalls) {

                // Fast multi-ball reveal: the sparkle tail starts 1.9 seconds in, and the
                // isPlaying check keeps it from restarting every frame.
                if (Time.time - waitStartTime > 1.9f && !mysteryAudio.isPlaying) {
                    
                    PlaySparkleSound();
                }

            } else {

                // Normal reveal: the full clip starts from its beginning once, 2.5 seconds after
                // the wait began.
                if (Time.time - waitStartTime > 2.5f && !mysteryAudio.isPlaying) {
                    mysteryAudio.Play();
                    mysteryAudio.pitch = 1.2f;
                    mysteryAudio.time = 0;
                }
            }

            // A tap skips the remaining wait; both branches restart the sparkle sound, reveal the
            // reward and disarm the wait, so the reveal runs once per wait.
            if (Input.GetMouseButtonDown(0))
            {
                mysteryAudio.Stop();
                PlaySparkleSound();
                
                CompletedAnimation();
                isWaitingForComplete = false;
            }
            else if (Time.time - waitStartTime > completeTime)
            {
                mysteryAudio.Stop();
                PlaySparkleSound();
                
                CompletedAnimation();
                isWaitingForComplete = false;
            }
        }
    }

    /// <summary>
    /// Arms the reveal timer polled by Update; calling it again restarts the countdown.
    /// </summary>
    public void StartWait(float waitTime)
    {
        completeTime = waitTime;
        waitStartTime = Time.time;
        isWaitingForComplete = true;
    }

    // Given a list of number chances, work out a random number in that range
    int RandomValue(List<int> chancesList) {
        
        
        // Picks an index with probability proportional to its weight. Only for the box-rarity
        // list, and only while a JackpotChanceIncrease event is active, index 3 (jackpot) is
        // scaled by the event multiplier, both when totalling and when walking the list.
        int totalChance = 0;
        bool isJackpotIncreased = chancesList == mysterySheet.boxChances && AGDailyEvents.Instance.IsEventActive() && AGDailyEvents.Instance.CurrentEvent.Type == AGEventType.JackpotChanceIncrease;
        for (int i = 0; i < chancesList.Count; i++) {    
            if (i == 3 && isJackpotIncreased) {
                totalChance += ((int)(chancesList[i] * AGDailyEvents.Instance.CurrentEvent.Multiplier));                
            } else {
                totalChance += chancesList[i];
            }
        }
        
        // Random.Range with int arguments excludes its upper bound, so the roll is 0..totalChance
        // inclusive. For example, weights [10, 20] give a total of 30: rolls 0..10 return 0 and
        // rolls 11..30 return 1.
        int newRndChance = UnityEngine.Random.Range (0, totalChance + 1);    
        
        int currentChance = 0;
        for (int i = 0; i < chancesList.Count; i++) {
            
            currentChance += (i == 3 && isJackpotIncreased) ? (int)(chancesList[i] * AGDailyEvents.Instance.CurrentEvent.Multiplier) : chancesList[i];

            if (newRndChance <= currentChance) {
                return i;
            }
        }
        // Reached when no running total covers the roll; for an empty list the roll is 0, neither
        // loop runs, and this returns -1.
        return chancesList.Count - 1;
     }
    
    /// <summary>
    /// Unlocks and selects the character only if it is still locked, then refreshes the costume
    /// menu's current skin.
    /// </summary>
    void GiveCostume(GranRunCharacters.CharacterNames characterIDToUnlock) {
        MenuCostume menuCostume = NMenuManager.Manager.GetCostumeMenu();
        if (menuCostume.Characters.IsCharacterLocked(characterIDToUnlock)) {
            menuCostume.Characters.UnlockSkinAndSelect(characterIDToUnlock);
            menuCostume.DetectCurrentSkinForCharacterSelect();
        }
    }
    
    void GiveReward() {
        
        // Credits the chosen reward and sets the label; each label ends in a plural word so the
        // trim after the switch can singularize it.
        switch (currentReward) {

            case RewardType.Coins:
            case RewardType.Coins2:
                PlayerData.Coins += currentRewardValue;
                rewardLabel.text = currentRewardValue + "x Coins";
                break;

            case RewardType.Characters:

                // Checks only the current event's type, not IsEventActive, so the doubling applies
                // whenever the current event has this type.
                if (AGDailyEvents.Instance.CurrentEvent != null && AGDailyEvents.Instance.CurrentEvent.Type == AGEventType.DoubleGachaCharacterTokens) {
                    currentRewardValue *= 2;
                }

                // Tokens are stored per character under a key built from the 1-based ID.
                string characterIDString = "CharacterToken" + currentCharacterID;
                int characterArrayIndex = currentCharacterID - 1;
                
                MenuCostume menuCostumeCharacter = NMenuManager.Manager.GetCostumeMenu();
	            
                // Tokens count only toward locked characters; an already unlocked one is turned
                // into 1000 coins in the else branch.
                if (menuCostumeCharacter.Characters.IsCharacterLocked(characterTypes[characterArrayIndex])) {
    	            int amountSoFar = PlayerData.GetCharacterTokenUnlocked("CharacterToken" + currentCharacterID);
    	            
    	            PlayerData.SetCharacterTokenUnlocked(characterIDString, amountSoFar + currentRewardValue);
    	            
    	            // E.g. ID 2 holding 40 tokens and receiving 10 reaches 50 and unlocks the
    	            // character.
    	            if ((amountSoFar + currentRewardValue) >= characterAmounts[characterArrayIndex])
                    {
    	                GiveCostume(characterTypes[characterArrayIndex]);
    	            }
    	            
                    // Falls back to a generic label when the index lies past the end of
                    // characterNames.
                    if (characterArrayIndex < characterNames.Length) {
    	            	rewardLabel.text = currentRewardValue + "x " + characterNames[characterArrayIndex];
                    } else {
    	            	rewardLabel.text = currentRewardValue + "x Collectables";
                    }

                
    	            string characterName = menuCostumeCharacter.Characters.GetCharacterDataForPrefab(characterTypes[characterArrayIndex]).Name;
			
			        collectableLabel.gameObject.SetActive(true);
			        // Shows the tokens still needed, e.g. 100 needed and 60 held gives "Collect 40
			        // More to Unlock".
			        if (characterAmounts[characterArrayIndex] - (amountSoFar + currentRewardValue) > 0) {
                	    collectableLabel.text = "Collect " + (characterAmounts[characterArrayIndex] - (amountSoFar + currentRewardValue)) + " More to Unlock \n" + characterName;
				    } else {
                	    collectableLabel.text = characterName + " Unlocked!";
				    }

                } else {
	            	// Switches to coins so that the prefab swap and the singular-label check below
	            	// both see the replacement reward.
	            	currentReward = RewardType.Coins;
	            	currentRewardValue = 1000;
             
                    characterTokenObjects[characterArrayIndex].SetActive(false);
                    rewardObject[(int)currentReward].SetActive(true);   
                
				    PlayerData.Coins += 1000;
		            rewardLabel.text = currentRewardValue + "x Coins";
                }
                
                
                break;

            case RewardType.Gems:
                PlayerData.Gems += currentRewardValue;
                rewardLabel.text = currentRewardValue + "x Gems";
                break;

            case RewardType.Resurrections:
                PlayerData.Resurrection += currentRewardValue; 
                rewardLabel.text = currentRewardValue + "x Resurrections";
                break;

            case RewardType.DoubleJump:
                PlayerData.DoubleJump += currentRewardValue;
                rewardLabel.text = currentRewardValue + "x Double Jumps";
                break;

            case RewardType.Boost:
                PlayerData.Boost += currentRewardValue; 
                rewardLabel.text = currentRewardValue + "x Boosts";
                break;

            case RewardType.SuperBoost:
                PlayerData.SuperBoost += currentRewardValue;
                // Super items are added to both the PlayerData and the GameData quantities.
                GameData.SuperBoostQuantity += currentRewardValue;
                rewardLabel.text = currentRewardValue + "x Super Boosts";
                break;

            case RewardType.SuperResurrections:
                PlayerData.SuperResurrection += currentRewardValue;
                GameData.SuperResurrectionQuantity += currentRewardValue;
                rewardLabel.text = currentRewardValue + "x Super Resurrections";
                break;
        }
        
        // Drops the last character, so "1x Coins" becomes "1x Coin".
        if (currentRewardValue <= 1) {
            rewardLabel.text = rewardLabel.text.Substring(0, rewardLabel.text.Length - 1);
        }
        // Saved once after crediting, for every reward type.
        PlayerData.SaveAll();

        m_HasBoughtThisOpen = true;
        m_TimesBoughtThisOpen++;

        FinalBit();
    }

    /// <summary>
    /// Shows the close button and the result popup, and hides the ball.
    /// </summary>
    void FinalBit() {
        closeScreen.gameObject.SetActive(true);
        ballObject.gameObject.SetActive(false);        
        popupScreen.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adjusts a drawn reward. A Double Jump, Super Boost or Boost the player already owns
    /// permanently becomes one Resurrection, and Coins from the rare box (rarity 2) become Coins2.
    /// Scripted rewards pass rarity 0, so their coins stay Coins.
    /// </summary>
    void GetRewardPerma( ref RewardType objectType, ref int objectValue, int rarityBox) {
        if (objectType == RewardType.DoubleJump && PlayerData.PermaDoubleJump >= 1) {
            objectType = RewardType.Resurrections;
            objectValue = 1;
        }
        
        if (objectType == RewardType.SuperBoost && PlayerData.PermaSuperBoost >= 1) {
            objectType = RewardType.Resurrections;
            objectValue = 1;
        }
        
        if (objectType == RewardType.Boost && PlayerData.PermaBoost >= 1) {
            objectType = RewardType.Resurrections;
            objectValue = 1;
        }
        
        if (objectType == RewardType.Coins && rarityBox == 2) {

            objectType = RewardType.Coins2;
        }

    }

    void CompletedAnimation() {
                
        // Index of the next scripted reward, persisted across sessions in PlayerPrefs.
        int boxCounterNumber = PlayerPrefs.GetInt("CurrentMysteryBox", 0);
        
        // Once every entry in the initial scripted lists has been given, rewards come from the
        // weighted random tables.
        if (boxCounterNumber >= mysterySheet.initalObjectType.Count) {
            // We have an empty mystery box force it to give us some random content
            WorkOutRandomReward();
        } else {
            int boxNumberReward = boxCounterNumber;
            
            currentReward = (RewardType)mysterySheet.initalObjectType[boxNumberReward];    
            currentRewardValue = mysterySheet.initalObjectValue[boxNumberReward];
            currentCharacterID = mysterySheet.initalCharacterIDs[boxNumberReward];

            GetRewardPerma(ref currentReward, ref currentRewardValue, 0);
            
            // Advanced and saved immediately, so each scripted reward is handed out once.
            boxNumberReward++;
            
            // Save back our box count
            PlayerPrefs.SetInt("CurrentMysteryBox", boxNumberReward);
            PlayerPrefs.Save();
        }
        
        // Activate the popup texts
        rewardLabel.gameObject.SetActive(true);
        sparkle.gameObject.SetActive(true);
        sparkle.ActivateScale();
        
        // Turn off all prefs
        for (int i = 0; i < rewardObject.Length; i++) {
            rewardObject[i].SetActive(false);
        }
        for (int i = 0; i < characterTokenObjects.Length; i++) {
            characterTokenObjects[i].SetActive(false);
        }
        
        // Character rewards show the token object for their 1-based ID; other rewards use the
        // prefab indexed by the reward type.
        if (currentReward == RewardType.Characters) {
            characterTokenObjects[currentCharacterID - 1].SetActive(true);
        } else {
            rewardObject[(int)currentReward].SetActive(true);
        }
        
        // Give it to the reward out to the player
        GiveReward();
    }

    /// <summary>
    /// Counts per reward name; the dictionary is created only once, so the counts accumulate across
    /// TestRandomRewards calls.
    /// </summary>
    public Dictionary<string, int> m_TestRewards;
    /// <summary>
    /// Total recorded draws; together with m_TestRewards it gives each reward's share.
    /// </summary>
    private int m_TotalTests;

    /// <summary>
    /// At the moment this generates the type for you
    /// </summary>
    public void TestRandomRewards()
    {
        // Draws through the live random path, so it overwrites the current reward fields and can
        // prune the common list just as a real open does.
        if (m_TestRewards == null)
        {
            m_TestRewards = new Dictionary<string, int>();
        }
        for (int i = 0; i < NumTests; i++)
        {
            WorkOutRandomReward();
            AddTestResult(currentReward.ToString());
        }

        var keys = m_TestRewards.Keys.ToList();
        keys.Sort();
        sb = new StringBuilder();
        foreach (var key in keys)
        {
            // E.g. 500 draws with 125 Coins gives 100/500*125 = 25.00%.
            var percent = 100f/(m_TotalTests)*m_TestRewards[key];
            sb.AppendLine(key + ": (" + percent.ToString("N2") + "%)");
        }
    }

    /// <summary>
    /// Calls to this method are compiled out outside the editor, so there the test counts stay
    /// empty and the report has no lines.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    void AddTestResult(string name)
    {
        if (m_TestRewards != null)
        {
            if (m_TestRewards.ContainsKey(name)) m_TestRewards[name]++;
            else m_TestRewards.Add(name, 1);
            m_TotalTests++;
        }
    }

    /// <summary>
    /// First rolls a rarity tier 0-3 from boxChances (common, uncommon, rare, jackpot), then rolls
    /// a weighted entry from that tier's parallel type, value, chance and character-ID lists.
    /// </summary>
    void WorkOutRandomReward() {
        int whichBox = RandomValue(mysterySheet.boxChances);
        
        if (whichBox == 0) {
            // Removes common character entries whose character is already unlocked from all four
            // parallel lists together, and i-- revisits the index that shifted down. The removal
            // changes the sheet itself, so later draws see the pruned lists.
            for (int i = 0; i < mysterySheet.commonObjectType.Count; i++) {
                if (mysterySheet.commonObjectType[i] == (int)RewardType.Characters) {
                    int characterArrayIndex = mysterySheet.commonCharacterIDs[i] - 1;
                    MenuCostume menuCostume = NMenuManager.Manager.GetCostumeMenu();
                    if (!menuCostume.Characters.IsCharacterLocked(characterTypes[characterArrayIndex])) {
                        mysterySheet.commonObjectType.RemoveAt(i);
                        mysterySheet.commonObjectValue.RemoveAt(i);
	                    mysterySheet.commonObjectChance.RemoveAt(i);
                        mysterySheet.commonCharacterIDs.RemoveAt(i);
                        i--;
                    }
                }
            }
            
            // If pruning empties the common tier, the sheet reloads it, at most once per instance.
            if (mysterySheet.commonObjectType.Count <= 0 && !hasLoadedSheet) {
                hasLoadedSheet = true;
                mysterySheet.LoadNewCommon();
            }
            
            int randomValue = RandomValue(mysterySheet.commonObjectChance);
            currentReward = (RewardType)mysterySheet.commonObjectType[randomValue];
            currentRewardValue = mysterySheet.commonObjectValue[randomValue];
            currentCharacterID = mysterySheet.commonCharacterIDs[randomValue];
            
            GetRewardPerma(ref currentReward, ref currentRewardValue, whichBox);
        }

        if (whichBox == 1) {
            int randomValue = RandomValue(mysterySheet.uncommonObjectChance);
            
            currentReward = (RewardType)mysterySheet.uncommonObjectType[randomValue];
            currentRewardValue = mysterySheet.uncommonObjectValue[randomValue];
            currentCharacterID = mysterySheet.uncommonCharacterIDs[randomValue];

            GetRewardPerma(ref currentReward, ref currentRewardValue, whichBox);
        }

        if (whichBox == 2) {
            int randomValue = RandomValue(mysterySheet.rareObjectChance);
            
            currentReward = (RewardType)mysterySheet.rareObjectType[randomValue];
            currentRewardValue = mysterySheet.rareObjectValue[randomValue];
            currentCharacterID = mysterySheet.rareCharacterIDs[randomValue];

            GetRewardPerma(ref currentReward, ref currentRewardValue, whichBox);
        }
        
        if (whichBox == 3) {
            int randomValue = RandomValue(mysterySheet.jackPotObjectChance);
            
            currentReward = (RewardType)mysterySheet.jackPotObjectType[randomValue];
            currentRewardValue = mysterySheet.jackPotObjectValue[randomValue];
            currentCharacterID = mysterySheet.jackPotCharacterIDs[randomValue];
            
            GetRewardPerma(ref currentReward, ref currentRewardValue, whichBox);
        }
    }
    
    /// <summary>
    /// Plays the normal ball animation and hides the token button so it can't be tapped again; the
    /// reveal follows 6.8 seconds later or on a tap.
    /// </summary>
    void TokenClick(object sender, EventArgs e) {
        
        mysteryAudio.Stop();
        ballObject.Play("Play");

        tokenButton.gameObject.SetActive(false);
        StartWait(6.8f);
    }
    
    void CloseClick(object sender, EventArgs e) {
        timesPlayed++;
        // E.g. with boughtAmount 3, the first two closes play another fast ball and the third
        // closes the menu.
        if (timesPlayed < boughtAmount) {
            SetupGacha(true);
        } else {
            timesPlayed = 0;
            boughtAmount = 1;
            
		    StartCoroutine(AnimatedHide(delegate {
		        NMenuManager.Manager.PopMenu();
		    }));
        }
    }   
    
    public void ShowGacha()
    {
        ballObject.gameObject.SetActive(true);
        ballObject.Play("Idle");
    }

    /// <summary>
    /// Resets the screen for another ball. With false, the ball reappears in Idle after
    /// TWEEN_POSITION_TIME and waits for the token tap. With true, the ball plays FastPlay at once
    /// and reveals after 2 seconds without a tap.
    /// </summary>
    public void SetupGacha(bool isMultiBall) {
        mysteryAudio.Stop();
        if (isMultiBall == false)
        {
            ballObject.gameObject.SetActive(false);
            Invoke("ShowGacha", TWEEN_POSITION_TIME);
            tokenButton.gameObject.SetActive(true);
        } else {
            ballObject.gameObject.SetActive(true);
            tokenButton.gameObject.SetActive(false);
            ballObject.Play("FastPlay");
            
            // Effectively wait for game based on time
            StartWait(2);
        }
        
        isDoubleBalls = isMultiBall;
        
        popupScreen.gameObject.SetActive(false);
        collectableLabel.gameObject.SetActive(false);
        rewardLabel.gameObject.SetActive(false);

        for (int i = 0; i < rewardObject.Length; i++) {
            rewardObject[i].SetActive(false);
        }

        for (int i = 0; i < characterTokenObjects.Length; i++) {
            characterTokenObjects[i].SetActive(false);
        }

        sparkle.gameObject.SetActive(false);

        closeScreen.gameObject.SetActive(false);
    }
    
    public override void Show()
    {
        base.Show();

        boxesBought++;
        
        //Reset button
        isWaitingForComplete = false;
        
        // Averages only gaps shorter than 43200 seconds (12 hours); e.g. an average of 100 and a
        // 300-second gap give 200.
        if (Time.time - lastBoughtTime < 43200) {
            averageTimeBought = (averageTimeBought + (Time.time - lastBoughtTime)) / 2f;
        }
        
        lastBoughtTime = Time.time;

		// Records in PlayerPrefs, once, that the box screen has been opened.
		if (PlayerPrefs.GetInt("HasBoughtMysteryToken") == 0)
		{
			PlayerPrefs.SetInt("HasBoughtMysteryToken", 1);
			PlayerPrefs.Save();
		}

		//New setup
		SetupGacha(false);
		
		StartCoroutine(AnimatedShow());
        AVAdwhirlManager.Instance.HideAdvert();
        
        // Per-open purchase tracking starts fresh on every Show.
        m_HasBoughtThisOpen = false;
        m_TimesBoughtThisOpen = 0;
		
    }
    
    public override void Hide()
    {
        base.Hide();
    }

    private bool hasLoadedSheet = false;

    public override string ToString()
    {
        return "Character Advertisement";
    }
    
    
    /// <summary>
    /// Grows the panel from quarter size to full size over 0.75 seconds.
    /// </summary>
    IEnumerator AnimatedShow() {
        
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;
        
        yield return new WaitForSeconds(0.75f);
    }
    
    /// <summary>
    /// Runs the action at once, with no animation.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction) {
        
        finishAction();
        yield break;
    }
    
}
