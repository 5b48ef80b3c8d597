/*
 * Builds an offer-wall menu of reward tiles and pays coins or gems when an offer completes. The
 * tiles are a rewarded video, a social-network like and follow, and the house-ad install offers
 * built by AddHouseAdOfferButtons. Every tile goes through CreateOfferButton, which picks a prefab
 * by reward type, parents it under the scroll table, names it after its priority and wires the
 * click handler; CompleteReward then pays through AwardCoins, AwardGems or AwardRandomVideoReward
 * and can destroy the tile. Claim state is kept in PlayerPrefs flags and PlayerData fields so each
 * social reward is paid once, and offers that send the user out of the app are finished in
 * OnApplicationPause on resume. A PeriodicUpdater ticked from Update switches the video tile from
 * its loading icon to its ready icon, and Start must run before Show because Show uses the updater
 * and video slot built there.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuOfferWall : IMenu
{
    #region STATIC REWARD VARIABLES
    /// <summary>
    /// Coin amounts for the social offers; CheckForUncollectedRewards pays the same constants, so a
    /// reward finished outside this menu is worth the same.
    /// </summary>
    private const int Facebook_Like_Reward = 1000;
    private const int Twitter_Follow_Reward = 1000;
    private const int Twitter_Tweet_Reward = 500;
    /// <summary>
    /// A tweet counts as recent until this many hours pass since PlayerData.TwitterTweetTime; for
    /// example, a tweet 11.5 hours ago keeps canTweet false in CreateOfferButtons.
    /// </summary>
    private const int TweetResetTimeInHours = 12;
    #endregion
    private const string FacebookRewardToCollectKey = "fb_reward_to_collect";
    /// <summary>
    /// Set to 1 while a follow is pending and back to 0 once it is paid, so
    /// CheckForUncollectedRewards can pay a follow that this menu never finished.
    /// </summary>
    private const string TwitterFollowRewardToCollectKey = "twt_follow_reward_to_collect";
    private const string TwitterTweetRewardToCollectKey = "twt_twt_to_reward_to_collect";
    private const string FacebookLikeCheckKey = "fb_check_like";
    /// <summary>
    /// Prefix for per-ad PlayerPrefs flags: the prefix plus the ad's last URL segment set to 1
    /// marks that ad as rewarded, and AddHouseAdOfferButtons then builds no tile for it.
    /// </summary>
    private const string houseAdRewardsPrefixKey = "harwpk";
    /// <summary>
    /// Set in Start so the static AwardRandomVideoReward can refresh the video tile's label; it
    /// stays null until an instance has started.
    /// </summary>
    private static MenuOfferWall m_Instance;
    public ButtonEventHandler BackButton;
    public GameObject ScrollPanel;
    public GameObject ButtonParentObject;
    public UITable ScrollTable;
    public AudioSource musicSource;
    public GameObject ScrollAnimatorParent;
    public GameObject RandomOfferTilePrefab;
    public GameObject GemOfferTilePrefab;
    public GameObject CoinOfferTilePrefab;

    
    private GameObject videoAdButton;
    private OfferWallSlot videoAdSlot;
    /// <summary>
    /// Child icons of the video tile: TileIcon is shown once a video is ready and TileLoadIcon
    /// while waiting; every method that touches them turns one on and the other off.
    /// </summary>
    private GameObject videoAdTile;
    private GameObject videoAdLoading;


    static readonly string[] m_InterstitialKeys = new string[] { "INTERSTITIAL_KEY_1", "INTERSTITIAL_KEY_2" };

    private OfferWallSlot fbSlot;
    private OfferWallSlot twitterSlot;

    private TorriRo.VideoInterstitialSlot m_VideoInterstitialSlot;

    /// <summary>
    /// Calls UpdateAdverts on a period (2 is passed in Start); it is ticked from Update and forced
    /// in Show.
    /// </summary>
    private PeriodicUpdater m_AdvertPeriodicUpdater;

    public System.Action OnRenterApp;
    /// <summary>
    /// Set when the like link is opened; OnApplicationPause pays the like on the next resume only
    /// while this is true and the like flag is still 0.
    /// </summary>
    private bool didClickFB;
    /// <summary>
    /// Multicast callbacks queued by offers that leave the app; CompleteAnyResumeRewards runs them
    /// on resume.
    /// </summary>
    private System.Action OnAppResumeRewardCompletions;
    private bool hasGivenTwitter;
    private OfferWallSlot facebookOfferBtn;

    /// <summary>
    /// Every tile made by CreateOfferButton; its count also goes into each new tile's name, and
    /// CompleteReward drops the tiles it destroys.
    /// </summary>
    private System.Collections.Generic.List<OfferWallSlot> m_RewardButtons
        = new System.Collections.Generic.List<OfferWallSlot>();

    // house ad slots need to be kept because they're redundant if the house ad app is already installed
    private System.Collections.Generic.List<string> HouseAdSlots = new System.Collections.Generic.List<string>();

    #region MENU SETUP AND RESPONSES


    #region RUN MANAGER INTERACTIONS
    /// <summary>
    /// Invokes all queued resume callbacks, then clears the delegate so each runs at most once; if
    /// nothing is queued it does nothing.
    /// </summary>
    private void CompleteAnyResumeRewards()
    {
        if (OnAppResumeRewardCompletions != null)
        {
            OnAppResumeRewardCompletions();
            OnAppResumeRewardCompletions = null;
        }
    }
    #endregion

    /// <summary>
    /// The video tile is created before the other tiles, and the updater exists before Show can
    /// force it.
    /// </summary>
    void Start()
    {
        m_Instance = this;


        InitVideoRewardButton();
        lastLoadedTime = Time.time - 100f; // initially force to load video ad


        CreateOfferButtons();


        m_AdvertPeriodicUpdater = new PeriodicUpdater(UpdateAdverts, 2);

        BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
    }

    double lastLoadedTime;


    private void InitVideoRewardButton()
    {
        // When the video ad grants its reward, the handler pays a random video reward, which also
        // rewrites this tile's label.
        m_VideoInterstitialSlot = TorriRo.VideoInterstitialManager.Instance.CreateVideoSlot<TorriRo.UnityAdsVideoSlot>(
            "OfferWall", m_InterstitialKeys, true);
        m_VideoInterstitialSlot.OnGivenReward += () =>
        {
            AwardRandomVideoReward();
        };


        // Registered as Random with amount 0; UpdateVideoRewardButton later rewrites it as 1 gem
        // or 100 coins.
        videoAdSlot = CreateOfferButton("Watch A Video", "Get 1 gem!",
                                        "i-icon-reward-playvideo",
                                        OfferWallSlot.eRewardType.Random,
                                        0, // reward amount isn't fixed
                                        VideoRewardButtonOnClick,
                                        9,
                                        isVideo: true
                                        );
        videoAdTile = videoAdSlot.transform.FindChild("TileIcon").gameObject;
        videoAdLoading = videoAdSlot.transform.FindChild("TileLoadIcon").gameObject;
        // The tile starts on the loading icon until UpdateAdverts sees the slot ready.
        videoAdTile.SetActive(false);
        videoAdLoading.SetActive(true);
    }

    /// <summary>
    /// Shows the video and puts the tile back on its loading icon, so UpdateAdverts shows the ready
    /// icon again once the next ad is ready; repositionNow asks the table to relayout.
    /// </summary>
    private void VideoRewardButtonOnClick(OfferWallSlot offerBtn)
    {
        m_VideoInterstitialSlot.Show();
        if (videoAdTile.activeSelf)
            videoAdTile.SetActive(false);
        if (!videoAdLoading.activeSelf)
            videoAdLoading.SetActive(true);
        lastLoadedTime = Time.time;
        ScrollTable.repositionNow = true;
    }

    /// <summary>
    /// Marks the like tile done when either the PlayerPrefs flag or PlayerData says so, writing the
    /// flag back so both agree; no reward is paid here, that is CompleteReward's job.
    /// </summary>
    private void UpdateFBSlot()
    {
        if (PlayerPrefs.GetInt("OfferWallFacebookButton", 0) == 1 || PlayerData.FacebookLiked == 1)
        {
            PlayerPrefs.SetInt("OfferWallFacebookButton", 1);
            PlayerPrefs.Save();

            fbSlot.CompleteTick();
        }
    }

    /// <summary>
    /// Same as UpdateFBSlot for the follow tile, using the follow flag and
    /// PlayerData.TwitterFollowed.
    /// </summary>
    private void UpdateTwitterSlot()
    {
        if (PlayerPrefs.GetInt("OfferWallTwitterButton", 0) == 1 || PlayerData.TwitterFollowed == 1)
        {
            PlayerPrefs.SetInt("OfferWallTwitterButton", 1);
            PlayerPrefs.Save();

            twitterSlot.CompleteTick();
        }
    }

    /// <summary>
    /// Only stores the tweet flag when it is already set or a tweet is still within the cooldown;
    /// no tile is touched.
    /// </summary>
    private void UpdateTwitter2Slot(bool canTweet)
    {
        if (PlayerPrefs.GetInt("OfferWallTwitter2Button", 0) == 1 || !canTweet)
        {
            PlayerPrefs.SetInt("OfferWallTwitter2Button", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Creates the offer buttons. They will be filled later, but ordered here
    /// </summary>
    private void CreateOfferButtons()
    {
        // If the like is unclaimed and PlayerData shows no like: when logged in, open the like
        // link and set didClickFB so payment waits for the resume; otherwise start login, and the
        // user has to tap again. If PlayerData already shows a like, pay now and set the flag.
        fbSlot = CreateOfferButton("Facebook", "Like us on Facebook",
                                        "i-icon-reward-facebook",
                                        OfferWallSlot.eRewardType.Coins, Facebook_Like_Reward, delegate(OfferWallSlot offerBtn)
        {
            if (PlayerPrefs.GetInt("OfferWallFacebookButton", 0) == 0)
            {
                if (PlayerData.FacebookLiked == 0)
                {
                    if (AVFacebookManager.Instance().IsLoggedIn())
                    {
                        Application.OpenURL(AVFacebookManager.Instance().GetBitlyLink());
                        facebookOfferBtn = offerBtn;
                        didClickFB = true;
                    }
                    else
                    {
                        AVFacebookManager.Instance().CallFBLogin();
                        GA.Event("Facebook", "Login", "OfferWall", 0);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("OfferWallFacebookButton", 1);
                    PlayerPrefs.Save();
                    UpdateFBSlot();
                    // false keeps the tile in place; UpdateFBSlot has just marked it done.
                    CompleteReward(offerBtn, false);
                    PlayerData.FacebookLiked = 1;
                }
            }

        }, 7);

        // Captured once while tiles are built; the follow handler below keeps these values and
        // does not see later changes.
        bool hasFollowed = PlayerData.TwitterFollowed == 1;

        string tweetTimeString = PlayerData.TwitterTweetTime;
        bool canTweet = true;
        // A null or empty time means no tweet yet, so canTweet stays true; DateTime.Parse throws
        // on a string it cannot parse.
        if (tweetTimeString != null && tweetTimeString.Length > 0)
        {
            DateTime tweetTime = DateTime.Parse(tweetTimeString);
            TimeSpan dif = DateTime.Now - tweetTime;
            // Example: tweeted 3 hours ago gives 3 < 12, so canTweet is false; after 13 hours it
            // stays true.
            if (dif.TotalHours < TweetResetTimeInHours)
            {
                canTweet = false;
            }
        }

        // follow
        twitterSlot = CreateOfferButton("Twitter", "Follow Us!",
                                        "i-icon-reward-twitter",
                                        OfferWallSlot.eRewardType.Coins, Twitter_Follow_Reward, delegate(OfferWallSlot offerBtn)
        {
            if (PlayerPrefs.GetInt("OfferWallTwitterButton", 0) == 0) //Hasn't already claimed
            {
                // Goes on when there is no follow yet or when the tweet cooldown has passed.
                if (!hasFollowed || canTweet) //haven't already collected reward
                {
                    // FollowUser is only called when there is no follow yet, and the block below
                    // runs only if it returns false, marking the follow pending and queuing a
                    // resume callback. The FollowUser callback and the resume callback both check
                    // the claim flag first, so whichever runs first pays and the other finds the
                    // flag set.
                    if (!hasFollowed && !AVTwitterUnity.Instance.FollowUser("ExampleHandle", delegate(string userName)
                    {
                        //If didn't get OnRenterApp call, then we know we were here first so we are still awaiting
                        if (PlayerPrefs.GetInt("OfferWallTwitterButton", 0) == 0)
                        {
                            if (PlayerData.TwitterFollowed == 0)
                            {
                                PlayerPrefs.SetInt("OfferWallTwitterButton", 1);
                                PlayerPrefs.Save();
                                UpdateTwitterSlot();
                                CompleteReward(offerBtn, false);

                            }
                            // Set even when PlayerData already showed a follow.
                            PlayerData.TwitterFollowed = 1;


                            // Clears the pending key so CheckForUncollectedRewards won't pay this
                            // follow again.
                            PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 0);
                            PlayerPrefs.Save();
                        }
                    }))
                    {
                        // The pending key lets CheckForUncollectedRewards pay the follow if this
                        // menu never finishes it.
                        PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 1);
                        PlayerPrefs.Save();
                        OnAppResumeRewardCompletions += delegate()
                        {
                            //If we r still here, the reward wasnt collected
                            if (PlayerPrefs.GetInt("OfferWallTwitterButton", 0) == 0)
                            {
                                if (PlayerData.TwitterFollowed == 0)
                                {
                                    PlayerPrefs.SetInt("OfferWallTwitterButton", 1);
                                    PlayerPrefs.Save();
                                    UpdateTwitterSlot();
                                    CompleteReward(offerBtn, false);

                                }
                                PlayerData.TwitterFollowed = 1;

                                PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 0);
                                PlayerPrefs.Save();
                            }
                        };
                    }
                }
            }
        }, 6);

        // update twitter initial state
        UpdateFBSlot();
        // Applies the stored claim state to the tiles just built, so offers claimed in an earlier
        // session show as done.
        UpdateTwitterSlot();
        UpdateTwitter2Slot(canTweet);
    }

    /// <summary>
    /// Walks the slots OfferWallAd1, OfferWallAd2 and so on until the manager returns null, adding
    /// at most 5 tiles. Each ad URL is split on '#' into at most four parts: title, info, reward
    /// and a last part (kept whole even if it contains '#') that names the ad. Ads without four
    /// parts, or whose last part already has a tile or was rewarded, are skipped.
    /// </summary>
    private void AddHouseAdOfferButtons()
    {
        string slotPrefix = "OfferWallAd"; // _1,_2,etc get added to this
        int nextIteration = 1;
        int slotCount = 0;
        AVHouseAd ad = AVHouseAdManager.Manager.GetAdvertAtSlot(slotPrefix + nextIteration.ToString());
        // slotCount counts only tiles actually added, while nextIteration advances for every ad,
        // skipped or not.
        while (ad != null && slotCount < 5)
        {
            TorriRo.Debug.Trace("MenuOfferWall", ad.adURL);
            string[] segments = ad.adURL.Split(new char[] { '#' }, 4); // four segments, last one is the url
            if (segments.Length == 4)
            {

                int reward;
                // TryParse leaves 0 on failure, so a missing or non-numeric reward becomes 50; for
                // example, "T#D#abc#x" pays 50.
                int.TryParse(segments[2], out reward);
                if (reward == 0)
                    reward = 50;
                if (!HasAddedHouseAdRewardSlot(segments[3]))
                {
                    if (PlayerPrefs.GetInt(houseAdRewardsPrefixKey + segments[3], 0) != 1) // not already rewarded
                    {
                        AddHouseAdRewardSlot(segments[3]);
                        slotCount++;

                        // Copies the counter so each click handler keeps its own slot number, not
                        // the loop's final value.
                        int slotIteration = nextIteration;
                        CreateOfferButton(segments[0], segments[1], null,
                                          OfferWallSlot.eRewardType.Coins, reward,

                            delegate(OfferWallSlot slot)
                            {
                                AVHouseAdInterface.OpenHouseAdUrl(segments[3], slotPrefix + slotIteration.ToString());

                                // Pays only if the app is already installed at click time; the
                                // rewarded flag is set before the delayed payout so this ad gets
                                // no tile on a later build.
                                if (AVAndroidInterface.AppUtility.CheckIfAppInstalled(segments[3]))
                                {
                                    PlayerPrefs.SetInt(houseAdRewardsPrefixKey + segments[3], 1);
                                    StartCoroutine(DelayedRewardCompletion(slot));
                                }
                            }, 0, ad.image);
                    }
                }
            }
            nextIteration++;
            ad = AVHouseAdManager.Manager.GetAdvertAtSlot(slotPrefix + nextIteration.ToString());
        }
    }

    private bool HasAddedHouseAdRewardSlot(string url)
    {
        return HouseAdSlots.Contains(url);
    }

    /// <summary>
    /// Keeps HouseAdSlots free of duplicates.
    /// </summary>
    private void AddHouseAdRewardSlot(string url)
    {
        if (!HasAddedHouseAdRewardSlot(url))
            HouseAdSlots.Add(url);
    }

    private void DestroyRewardButtons()
    {
        // Iterates backwards so RemoveAt does not shift entries still to be visited.
        for (int i = m_RewardButtons.Count - 1; i >= 0; i--)
        {
            Destroy(m_RewardButtons[i].gameObject);
            m_RewardButtons.RemoveAt(i);
        }
    }

    /// <summary>
    /// Requests a table relayout, then waits briefly; nothing runs after the wait.
    /// </summary>
    IEnumerator DelayedReorderTable()
    {
        ScrollTable.repositionNow = true;
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// Pays 2 seconds after the click and destroys the tile.
    /// </summary>
    IEnumerator DelayedRewardCompletion(OfferWallSlot slot)
    {
        yield return new WaitForSeconds(2f);
        CompleteReward(slot, true);
    }

    OfferWallSlot CreateOfferButton(string title,
                           string info,
                           string iconSpriteName,
                           OfferWallSlot.eRewardType rewardType,
                           int reward,
                           Action<OfferWallSlot> OnClick,
                           int listPriority = 0,
                           Texture2D iconTexture = null,
                           bool isVideo = false)
    {

        GameObject newOfferBtn = null;
        // Only Coins, Gems and Random have a prefab here.
        if (rewardType == OfferWallSlot.eRewardType.Coins)
            newOfferBtn = Instantiate(CoinOfferTilePrefab) as GameObject;
        else if (rewardType == OfferWallSlot.eRewardType.Gems)
            newOfferBtn = Instantiate(GemOfferTilePrefab) as GameObject;
        else if (rewardType == OfferWallSlot.eRewardType.Random)
            newOfferBtn = Instantiate(RandomOfferTilePrefab) as GameObject;

        // add to rewardbuttons list for maintenance purposes
        OfferWallSlot RewardButton = newOfferBtn.GetComponent<OfferWallSlot>();
        m_RewardButtons.Add(RewardButton);

        // Remembers the video tile's GameObject.
        if (isVideo)
            videoAdButton = newOfferBtn;

        // place button in scroll
        newOfferBtn.transform.parent = ScrollTable.transform;
        // Reset after reparenting so the tile starts at the table origin at unit scale, leaving
        // placement to the table.
        newOfferBtn.transform.localScale = new Vector3(1, 1, 1);
        newOfferBtn.transform.localPosition = new Vector3(0, 0, 0);

        // give button info
        if (iconTexture == null)
        {
            RewardButton.SetButtonInfo(title, info,
                                       iconSpriteName, rewardType, reward);
        }
        else
        {
            RewardButton.SetButtonInfo(title, info, null, rewardType, reward, iconTexture);
        }
        // set priority 
        newOfferBtn.name = listPriority + " Offer_btn_" + rewardType + " " + (m_RewardButtons.Count - 1);

        // set call back on press
        RewardButton.GetComponent<ButtonEventHandler>().onTouchUpInside
            += delegate(object sender, EventArgs e)
            {
                // Each press logs an analytics event with the title and plays the forward sound
                // before the offer's own handler, which receives the tile.
                Flurry.TrackEvent("OfferButton", title, "Button");
                AudioManager.PlayMenuForward();
                if (OnClick != null)
                    OnClick(RewardButton);
            };

        // Only tiles with a positive priority request a relayout here; the name above starts with
        // the priority, so the like tile, created second, is named "7 Offer_btn_Coins 1".
        if (listPriority > 0)
            StartCoroutine(DelayedReorderTable());

        return RewardButton;
    }

    /// <summary>
    /// Pays by the tile's current RewardType: Coins and Gems use RewardAmount, any other type pays
    /// a random video reward. A null tile does nothing. removeButton destroys the tile and drops it
    /// from m_RewardButtons; in every other case the table is still relaid out.
    /// </summary>
    void CompleteReward(OfferWallSlot RewardButton, bool removeButton)
    {
        if (RewardButton == null)
            return;

        if (RewardButton.RewardType == OfferWallSlot.eRewardType.Coins)
            AwardCoins(RewardButton.RewardAmount);
        else if (RewardButton.RewardType == OfferWallSlot.eRewardType.Gems)
            AwardGems(RewardButton.RewardAmount);
        else
            AwardRandomVideoReward();

        if (removeButton)
        {
            Destroy(RewardButton.gameObject);
            m_RewardButtons.Remove(RewardButton);
        }

        StartCoroutine(DelayedReorderTable());
    }
    /// <summary>
    /// Grants coins and logs the amount to analytics; AwardGems does the same for gems.
    /// </summary>
    private static void AwardCoins(int amount)
    {
        AGRewards.AwardCoins(amount);
        Flurry.TrackEvent("OfferWallReward", "Coins", amount.ToString(), " ", " ");
    }
    private static void AwardGems(int amount)
    {
        AGRewards.AwardGems(amount);
        Flurry.TrackEvent("OfferWallReward", "Gems", amount.ToString(), " ", " ");
    }

    /// <summary>
    /// Pays 1 gem if no gem was given on today's date and records today; otherwise it pays 100
    /// coins. For example, two videos on one day give 1 gem, then 100 coins. It is static so it can
    /// run without the menu, and it refreshes the tile only when an instance exists.
    /// </summary>
    public static void AwardRandomVideoReward()
    {
        
        if (ShouldGetVideoGemReward())
        {
            AwardGems(1);
            SetAwardedGemRewardToday();
        }
        else
        {
            AwardCoins(100);
        }

        if (m_Instance != null)
            m_Instance.UpdateVideoRewardButton();

    }

    #region showing / hiding

    public override void Show()
    {
        base.Show();
         
        // Forces an immediate readiness check so the video tile is current as soon as the menu
        // opens.
        m_AdvertPeriodicUpdater.ForceUpdate();

        // Menu music is off while the offer wall is open; AnimatedHide turns it back on.
        musicSource.enabled = false;
        
        StartCoroutine(AnimatedShow());

        UpdateVideoRewardButton(); // need to get correct gem reward amount - in case it changes on home screen

        ScrollTable.repositionNow = true;
    }

    /// <summary>
    /// Sets the panel's drag amount in proportion to position, then moves the panel to match its
    /// clip range.
    /// </summary>
    public void ScrollToPosition(int position)
    {
        UIDraggablePanel scroll = ScrollPanel.GetComponent<UIDraggablePanel>();

        scroll.SetDragAmount(0f, 0.0002752546f * position, true);
        ScrollPanel.transform.localPosition = new Vector3(-160f, -ScrollPanel.GetComponent<UIPanel>().clipRange.y, 0f);
    }

    /// <summary>
    /// m_Animating stays true for the whole tween so BackButtonOnClick ignores presses; the scroll
    /// area slides in first and the buttons follow after a short stagger.
    /// </summary>
    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        ResetTransformsForAnimation(); // ensure nice initial position

        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, Vector3.zero);
        yield return new WaitForSeconds(0.06666667f);
        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, Vector3.zero);
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        m_Animating = false;
    }

    void ResetTransformsForAnimation()
    {
        ButtonParentObject.transform.localPosition = new Vector3(0, -240f, 0f);
        ScrollAnimatorParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0, 0);
    }

    /// <summary>
    /// Reverses AnimatedShow and calls finishAction only after the tween time; m_Animating stays
    /// true until finishAction has run.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction)
    {
        musicSource.enabled = true;

        m_VideoInterstitialSlot.CancelAutoShow(); // cancel anytime back is pressed

        m_Animating = true;

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0, -240f, 0));
        yield return new WaitForSeconds(0.06666667f);
        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0, 0));
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        finishAction();
        m_Animating = false;
    }
    #endregion

    private void DoubleCoinsButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuForward();

        // Requests the double-coins purchase only when the purchase manager instance exists.
        if (AVInAppUnity.Instance != null)
        {
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.DoubleCoinsPurchase);
        }
    }

    /// <summary>
    /// Ignored while animating, so a second press cannot start a second hide and pop the menu
    /// twice.
    /// </summary>
    private void BackButtonOnClick(object sender, EventArgs e)
    {
        if (m_Animating)
            return;
        AudioManager.PlayMenuBack();
        StartCoroutine(AnimatedHide(
             delegate()
             {
                 NMenuManager.Manager.PopMenu();
             }
             ));
    }

    /// <summary>
    /// The device back key takes the same guarded path as the on-screen button.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return "OfferWall";
    }
    #endregion

    #region SUPPLEMENTARY REWARDS
    /// <summary>
    /// Unity passes false on resume. A like whose link was opened is paid then, once, guarded by
    /// its flag, and the queued follow callbacks run after it.
    /// </summary>
    void OnApplicationPause(bool pauseState)
    {
        if (!pauseState)
        {
            if (didClickFB && facebookOfferBtn != null && PlayerPrefs.GetInt("OfferWallFacebookButton", 0) == 0)
            {
                PlayerPrefs.SetInt("OfferWallFacebookButton", 1);
                PlayerPrefs.Save();
                CompleteReward(facebookOfferBtn, false);
                PlayerData.FacebookLiked = 1;
                UpdateFBSlot();
            }
            CompleteAnyResumeRewards();
        }
    }

    #endregion

    #region VIDEOS AND SPECIAL REWARDS
    bool DoesDeviceSuck()
    {
        return false;
    }
   
    /// <summary>
    /// Does the same as tapping the video tile, but only when the slot is ready.
    /// </summary>
    public void DisplayVideo()
    {
        if (DoesDeviceSuck() == true)
        {

        }
        else
        {
            if (m_VideoInterstitialSlot.IsReady)
            {
                m_VideoInterstitialSlot.Show();
                if (videoAdTile.activeSelf)
                    videoAdTile.SetActive(false);
                if (!videoAdLoading.activeSelf)
                    videoAdLoading.SetActive(true);
                lastLoadedTime = Time.time;
                ScrollTable.repositionNow = true;
            }
        }
    }

    void Update()
    {
        m_AdvertPeriodicUpdater.Update();
    }

    /// <summary>
    /// Only moves the tile to its ready icon; the switch back to loading happens when a video is
    /// shown.
    /// </summary>
    void UpdateAdverts()
    {

        if (DoesDeviceSuck() == true)
        {

        }
        else
        {
            if (m_VideoInterstitialSlot.IsReady)
            {
                if (!videoAdTile.activeSelf)
                    videoAdTile.SetActive(true);
                if (videoAdLoading.activeSelf)
                    videoAdLoading.SetActive(false);
            }
        }
    }
    #endregion

    #region APP RESUMPTIONS
    /// <summary>
    /// Pays rewards left pending when the menu did not finish them; each key is reset before
    /// paying, so a second call pays nothing. The like needs a login and no like yet, the follow
    /// needs no follow yet, and the tweet pays whenever its key is 1.
    /// </summary>
    public static void CheckForUncollectedRewards()
    {
        if (PlayerPrefs.GetInt(MenuOfferWall.FacebookLikeCheckKey, 0) == 1 &&
            PlayerData.FacebookLiked != 1 &&
            AVFacebookManager.Instance().IsLoggedIn())
        {
            PlayerPrefs.SetInt(MenuOfferWall.FacebookLikeCheckKey, 0);
            PlayerData.FacebookLiked = 1;
            AwardCoins(Facebook_Like_Reward);
        }
        if (PlayerPrefs.GetInt(MenuOfferWall.TwitterFollowRewardToCollectKey, 0) == 1 && PlayerData.TwitterFollowed != 1)
        {
            PlayerPrefs.SetInt(MenuOfferWall.TwitterFollowRewardToCollectKey, 0);
            PlayerData.TwitterFollowed = 1;
            AwardCoins(Twitter_Follow_Reward);
        }
        if (PlayerPrefs.GetInt(MenuOfferWall.TwitterTweetRewardToCollectKey, 0) == 1)
        {
            PlayerPrefs.SetInt(MenuOfferWall.TwitterTweetRewardToCollectKey, 0);
            AwardCoins(Twitter_Tweet_Reward);
        }
    }
    #endregion

    #region VID REWARD HELPERS
    /// <summary>
    /// Compares calendar dates only, so a gem at 23:59 allows another at 00:01; the default of
    /// DateTime(0) makes the first video eligible.
    /// </summary>
    private static bool ShouldGetVideoGemReward()
    {
        return AVPrefs.GetDateTime("VideoGemRewardTime", new DateTime(0)).Date < DateTime.Now.Date;
    }

    private static void SetAwardedGemRewardToday()
    {
        AVPrefs.SetDateTime("VideoGemRewardTime", DateTime.Now);
        AVPrefs.Commit();
    }

    /// <summary>
    /// Rewrites the tile's type and amount to match what AwardRandomVideoReward would pay right
    /// now.
    /// </summary>
    private void UpdateVideoRewardButton()
    {
        if (ShouldGetVideoGemReward())
            videoAdSlot.SetButtonInfo("Watch A Video", "Get 1 gem!",
                                        "i-icon-reward-playvideo",
                                        OfferWallSlot.eRewardType.Gems,
                                        1);
        else
            videoAdSlot.SetButtonInfo("Watch A Video", "Get 100 coins!",
                                        "i-icon-reward-playvideo",
                                        OfferWallSlot.eRewardType.Coins,
                                        100);
    }
    #endregion




}
