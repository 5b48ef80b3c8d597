/*
 * Runs the end-of-run screen. Show places a random costume model, shows a banner advert, resets
 * the labels, sets up the social buttons depending on whether Facebook is supported, and then
 * starts AnimatedShow. AnimatedShow slides the main panel in and then either counts up score,
 * distance and coins through TallyScores or writes them at once if the screen was already seen
 * this run. After the count, OnPostTally picks one follow-up from a priority chain: mystery box,
 * rating prompt, resource pack promo, house ad, or an interstitial limited to one per 90 seconds.
 * Navigation buttons leave through AnimatedHide and are ignored while m_Animating is set, and
 * Update keeps the bottom buttons above the banner while the panel shows.
 */
#define DEBUG_TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Menu that is used to show the end of a run.
/// I.e it shows the score, coins and distance.
/// </summary>
public class MenuDeath : IMenu
{
	/// <summary>
	/// Stays true until AnimatedShow finishes and is set again at the start of AnimatedHide;
	/// AdjustButtonHeightForBannerAd returns early while it is true.
	/// </summary>
	private bool hidden = true;
	
	/// <summary>
	/// Widgets for one row of the friend leaderboard; SetupFacebookGUI fills the row or clears it.
	/// </summary>
	[Serializable]
	public class FriendCollection
	{
		public GameObject ParentObject;
		public UILabel PositionLabel;
		public UILabel NameLabel;
		public UILabel ScoreLabel;
		public UITexture ProfilePictureTexture;
	}
	
	/// <summary>
	/// Added to the scaled advert height through GetAndroidHeightOffset; the sum is clamped at
	/// zero, so adverts smaller than 25 units leave the buttons at 0.
	/// </summary>
	private const float ADVERT_HEIGHT_OFFSET = -25;
	private const float AMAZON_ADVERT_HEIGHT_OFFSET = -10;
	/// <summary>
	/// The button being shown is activated before this delay and the other one is hidden after it,
	/// so for 0.05 s both tab buttons are visible rather than neither.
	/// </summary>
	private const float SocialTabButtonSwapDelay = 0.05f;
	private const float CharacterSelectDistance = 0.125f;
	private const float CharacterSelectLargeSize = 1.6f;
	private const float CharacterSelectSmallSize = 0.6f;
	private const float CharacterSelectDotHeight = -0.01f;

	public GameIcons gameIcons;
	
	/** GameObjects */
	public GameObject MainPanelParent;
	public GameObject BottomButtonParent;
	public GameObject StoreItemsAvailableParent; 
	public GameObject ScoreLabelsParent;
	
	/** UILabels */
	public UILabel ScoreValueLabel;
	public UILabel DistanceValueLabel;
	public UILabel CoinValueLabel;
	
	public UILabel FacebookLoginLabel;
	public UILabel StoreItemsAvailableLabel;
	
	/** Button Handlers */
	public ButtonEventHandler HomeButton;
	public ButtonEventHandler StoreButton;
	public ButtonEventHandler PlayAgainButton;
	
	public ButtonEventHandler FacebookButton;
	public ButtonEventHandler TwitterButton;
	public ButtonEventHandler GameCenterButton;
	public ButtonEventHandler FacebookTapToLoginButton;
	
	public ButtonEventHandler MoreCoinsButton;
	
	public ButtonEventHandler SocialTabOpenButton;
	public ButtonEventHandler SocialTabCloseButton;
	public ButtonEventHandler CostumeButtonHandler;
	
	public ButtonEventHandler MoreGamesButton;
	
	public UISprite facebookButtonSprite;
	public UISprite twitterButtonSprite;
    public Texture2D emptyFacebookProfile;
	
	/// <summary>
	/// Show picks one entry at random and loads "CostumeDeath/" plus that name from Resources, so
	/// the array needs at least one entry.
	/// </summary>
	public string[] costumeNames;
	public Transform costumeParent;
	/// <summary>
	/// Costume model instance created by Show under costumeParent; it is destroyed in Hide and
	/// again before Show replaces it.
	/// </summary>
	GameObject lastCostume; 
	
	public Transform androidAdvertWeb;
	
	public ButtonEventHandler WebAdIPhoneButton;
	public ButtonEventHandler WebAdAndroidButton;
	
	public TweenPosition SocialTabPositionTween;
	public AnimationCurve SocialTabOutwardCurve;
	
	/// <summary>
	/// The three leaderboard rows, filled top to bottom by LoadFacebookScores.
	/// </summary>
	public FriendCollection FriendA;
	public FriendCollection FriendB;
	public FriendCollection FriendC;
	
	public GameObject FacebookFriendsParent;
	
	public GranRunCharacters Characters;
	public int CurrentSelectedSkin;
	
	private GameObject[] OrderedCharacters;

	/// <summary>
	/// Counts post-tally checks that reached the rating branch; it is never reset, so the rating
	/// prompt is asked on the second such check and on every one after it.
	/// </summary>
	private int unratedRuns = 0;
	/// <summary>
	/// When true, OnPostTally skips the house ad branch and falls through to the interstitial
	/// check.
	/// </summary>
	private bool isTabDevice = false;
	
	private bool hasAttemptedToLogin = false;
	/// <summary>
	/// Incremented on each OnPostTally and reset to zero when an interstitial is shown.
	/// </summary>
	private int playerDeaths = 0;
	private bool didGetMysteryBox = false;
    
    private bool hasLaunched = false;
    
    private bool shouldLaunchInterstitial = false;
    /// <summary>
    /// Set to the current time in Start, so the first interstitial can come no sooner than 90
    /// seconds after this menu starts.
    /// </summary>
    private DateTime m_TimeOfLastInterstitial = default(DateTime);

    /// <summary>
    /// UIRoot manual height divided by screen pixel height, set in Show; it turns advert pixels
    /// into UI units. Example: manual height 1280 on a 640-pixel screen gives 2, so a 50-pixel
    /// advert becomes 100 units.
    /// </summary>
    private float m_UIRatio = 1f;

    /// <summary>
    /// Set while MoveBottomButtons is tweening; requests that arrive meanwhile are dropped, and
    /// Update asks again next frame if the position still differs.
    /// </summary>
    bool movingButtons = false;   

    /// <summary>
    /// Time read by LoadPromoTime; CheckForCharacterPromo compares its calendar date with today.
    /// </summary>
    private DateTime m_CurrentTimePromo;

	/// <summary>
	/// Runs once: it wires all handlers, places the bottom buttons and clears the three friend rows
	/// so no stale text shows before LoadFacebookScores fills them.
	/// </summary>
	void Start()
	{
		isTabDevice = CheckIfTab();
		
        m_TimeOfLastInterstitial = DateTime.Now;
		
		InitEvents();
		DisableWebPlayerButtons();
        
        MoreCoinsButton.onTouchUpInside += MoreCoinsButtonOnClick;
		
		AdjustButtonsForAvailableScreenSpace();
			
		// The float cast matters. On a 768-pixel screen, 1024 / 768f gives about 1.333, so y is
		// about 66.7. Integer division would give 1 and y would be 50.
		BottomButtonParent.transform.localPosition = new Vector3(0,50 * (1024 / (float)Screen.height),0);
		
		FriendA.NameLabel.text = string.Empty;
		FriendA.PositionLabel.text = string.Empty;
		FriendA.ScoreLabel.text = string.Empty;
		
		FriendB.NameLabel.text = string.Empty;
		FriendB.PositionLabel.text = string.Empty;
		FriendB.ScoreLabel.text = string.Empty;
		
		FriendC.NameLabel.text = string.Empty;
		FriendC.PositionLabel.text = string.Empty;
		FriendC.ScoreLabel.text = string.Empty;
	}
	
	/// <summary>
	/// Subscribes each handler once; a second call would add every handler again. The tween's
	/// current curve is stored first because CloseSocialTab overwrites it and OpenSocialTab puts
	/// this stored curve back. Facebook events are only subscribed on platforms where the manager
	/// reports support.
	/// </summary>
	void InitEvents ()
	{
		SocialTabOutwardCurve = SocialTabPositionTween.animationCurve;
		SocialTabOpenButton.onTouchUpInside += SocialTabOpenClick;
		SocialTabCloseButton.onTouchUpInside += SocialTabCloseClick;
		CostumeButtonHandler.onTouchUpInside += OnCostumeButtonPress;		

		HomeButton.onTouchUpInside += HomeButtonOnClick;
		StoreButton.onTouchUpInside += StoreButtonOnClick;
		PlayAgainButton.onTouchUpInside += PlayAgainButtonOnClick;

		GameCenterButton.onTouchUpInside += GameCenterButtonOnClick;
		FacebookTapToLoginButton.onTouchUpInside += FacebookTapToLoginButtonOnClick;		
		
		FacebookButton.onTouchUpInside += FacebookButtonOnClick;
		TwitterButton.onTouchUpInside += TwitterButtonOnClick;
		
		if (AVFacebookManager.Instance().SupportedPlatforms())
		{
			AVFacebookManager.Instance().loggedInEvent += FacebookLoggedIn;
            AVFacebookManager.Instance().scoresEvent += FacebookUpdateScores;
		}

		MoreGamesButton.onTouchUpInside += OnMoreGamesPressed;
	}
	
	void AdjustButtonsForAvailableScreenSpace ()
	{
	}
	
	void DisableWebPlayerButtons ()
	{
	}

	/// <summary>
	/// Exact, case-sensitive match of SystemInfo.deviceModel against a fixed list of model strings;
	/// any other value gives false.
	/// </summary>
	private bool CheckIfTab()
	{
		string device = SystemInfo.deviceModel;
		
		return (device == "samsung GT-P5210" || device == "samsung GT-P5200" || device == "samsung SM-T210" || device == "samsung SM-T311" || device == "samsung SM-T210R" || device == "samsung SM-T310" || device == "samsung SM-T211" || device == "samsung GT-P5220" || device == "samsung SM-T315");
	}	

	/// <summary>
	/// The login label takes whatever string the manager's hasLoggedIn holds, and then the
	/// leaderboard rows are refreshed.
	/// </summary>
	void FacebookLoggedIn()
	{
		if (AVFacebookManager.Instance().SupportedPlatforms()) {
			FacebookLoginLabel.text = AVFacebookManager.Instance().hasLoggedIn;
			
			LoadFacebookScores();
		}
	}
	
	/// <summary>
	/// LoadFacebookScores may make the login label visible when not logged in; this handler hides
	/// it again afterwards.
	/// </summary>
	void FacebookUpdateScores ()
	{
		LoadFacebookScores();
		NGUITools.SetActive(FacebookLoginLabel.gameObject, false);
	}

	void OnMoreGamesPressed (object sender, EventArgs e)
	{
		MenuWebBranding.OpenBox10Link();
	}
	
	/// <summary>
	/// Runs every frame, but the buttons only track the banner while the panel is showing.
	/// </summary>
	void Update ()
	{
        if (IsPanelShowing())
        {
            BetterBannerAdjustment();
        }
	}

	/// <summary>
	/// Scales the advert height to a 1280-high layout, adds the offset and clamps at zero. Example:
	/// a 100-pixel advert on a 1920 screen gives 66.7, minus 25 gives 41.7; a 20-pixel advert on a
	/// 1280 screen gives -5, clamped to 0.
	/// </summary>
	void AdjustButtonHeightForBannerAd()
	{
		if(hidden)
		{
			return;
		}
		
		float height = 0;

		height = AVAdwhirlManager.Instance.GetAdvertHeight() * (1280f / Screen.height);
		height = Mathf.Max(height + GetAndroidHeightOffset(), 0);
		
		if(BottomButtonParent.transform.localPosition.y != height)
		{
            // There is an advert being shown, and it is being shown on screen,
            // so adjust the position of all the buttons to be above it.
            StartCoroutine(MoveBottomButtons(new Vector3(0, height, 0)));
 		}
	}

	float GetAndroidHeightOffset()
	{
		return ADVERT_HEIGHT_OFFSET;
	}
	
	/// <summary>
	/// Converts the advert height with m_UIRatio; a height of zero is replaced by 20, so the
	/// buttons always keep a 20-unit gap above the bottom. The exact float comparison starts a move
	/// on any difference, and because MoveBottomButtons drops calls while busy, this check retries
	/// every frame until the position matches.
	/// </summary>
	void BetterBannerAdjustment ()
	{
	 	float ourHeight = AVAdwhirlManager.Instance.GetAdvertHeight() * m_UIRatio;
	 	if(ourHeight == 0)
		{
			ourHeight = 20f;
		}

        TorriRo.WindowsPlugin.Utility.DebugLog("Ad height: ", "" + ourHeight);
		
		if(BottomButtonParent.transform.localPosition.y != ourHeight)
		{
			StartCoroutine(MoveBottomButtons(new Vector3(0,ourHeight,0)));
		}
	}
	
	/// <summary>
	/// The ratio is computed first, so Update, which uses it once the panel shows, sees the current
	/// screen size; a UIRoot must exist in the scene.
	/// </summary>
	public override void Show()
	{
		var uiRoot = FindObjectOfType<UIRoot>();
		m_UIRatio = (float)uiRoot.manualHeight / Screen.height;
				
		base.Show();
		androidAdvertWeb.transform.localPosition = new Vector3(-120, 0 , 0);
		
		AVAdwhirlManager.Instance.ShowAdvertAtBase(AVAdwhirlManager.BannerAdSlot.MainMenu);
		
		// The int overload of Random.Range excludes the maximum, so rand is a valid index from 0
		// to Length - 1.
		int rand = UnityEngine.Random.Range(0, costumeNames.Length);
		
		// Both branches load and place the model the same way; this one first destroys the model
		// from the previous showing.
		if(lastCostume != null)
		{
			GameObject.Destroy(lastCostume);
			
			lastCostume = (GameObject) GameObject.Instantiate(Resources.Load("CostumeDeath/" + costumeNames[rand]));
		
			var costumePosition = new Vector3(-153f,-69f,-79f);
			
			var costumeScale = new Vector3(1131f,1131f,1131f);
			
			lastCostume.transform.parent = costumeParent;
			lastCostume.transform.localPosition = costumePosition;
			lastCostume.transform.localScale = costumeScale;
		}
		else
		{
			lastCostume = (GameObject) GameObject.Instantiate(Resources.Load("CostumeDeath/" + costumeNames[rand]));
		
			var costumePosition = new Vector3(-153f,-69f,-79f);
			
			var costumeScale = new Vector3(1131f,1131f,1131f);
			
			lastCostume.transform.parent = costumeParent;
			lastCostume.transform.localPosition = costumePosition;
			lastCostume.transform.localScale = costumeScale;
		}
		
		Resources.UnloadUnusedAssets();
		
		NGUITools.SetActive(SocialTabOpenButton.gameObject, true);
		NGUITools.SetActive(SocialTabCloseButton.gameObject, false);
			
		ScoreValueLabel.text = "0";
		DistanceValueLabel.text = "0m";
		CoinValueLabel.text = "0";
		
		// The social tab starts off-screen at x = -515, the same start point OpenSocialTab tweens
		// from.
		SocialTabPositionTween.gameObject.transform.localPosition = new Vector3(-515f, 0, 0f);
			
		// With Facebook support, the Game Center button is hidden and the Facebook and Twitter
		// buttons are placed side by side. Without it, all social UI and the coins button are
		// hidden and the label shows a message instead.
		if (AVFacebookManager.Instance().SupportedPlatforms()) {
			NGUITools.SetActive(GameCenterButton.gameObject, false);
			
			FacebookButton.gameObject.transform.localPosition = new Vector3(-100, 0, 0);
			TwitterButton.gameObject.transform.localPosition = new Vector3(70, 0, 0);

			ShowFacebook();
		}
		else
		{
			NGUITools.SetActive(MoreCoinsButton.gameObject, false);
			
			NGUITools.SetActive(FacebookButton.gameObject, false);
			NGUITools.SetActive(TwitterButton.gameObject, false);

			NGUITools.SetActive(SocialTabPositionTween.gameObject, false);
			
			NGUITools.SetActive(this.FriendA.ParentObject, false);
			NGUITools.SetActive(this.FriendB.ParentObject, false);
			NGUITools.SetActive(this.FriendC.ParentObject, false);
			
			FacebookLoginLabel.text = "Play on your mobile device to compete with Facebook Friends!";
			
			#region Text fix for HD
			// Resizes each button's Background sprite to its native pixel size; each button needs
			// a child named Background that has a UISprite.
			HomeButton.transform.FindChild("Background").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			StoreButton.transform.FindChild("Background").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			PlayAgainButton.transform.FindChild("Background").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			#endregion
		}
		
		UpdateNumUpgradesAvailable();
		
		StartCoroutine(this.AnimatedShow());
		
		AchievementData.SendAchievementsToGameCenter();
			
		NGUITools.SetActive(this.MoreGamesButton.gameObject, false);
		
		this.MoreGamesButton.transform.localPosition = new Vector3(0, 117, 0);
		this.PlayAgainButton.transform.localPosition = new Vector3(168, 0, 0);

		// The run count is kept in PlayerPrefs and raised by one on each Show. An event fires
		// while NumTimesOpenedApp is 0 or 1, including when the key is missing, and another fires
		// on every fifth run, such as runs 5, 10 and 15.
		int runs = PlayerPrefs.GetInt("TotalNumberOfRuns", 0);
		runs = runs + 1;
		
		int numTimesOpenedApp = PlayerPrefs.GetInt("NumTimesOpenedApp", 0);
		if(numTimesOpenedApp <= 1)
		{
			GA.Event("FirstOpen", "RunsCompleted", runs.ToString(), 0);
		}
		
		if(runs % 5 == 0)
		{
			GA.Event("Runs", "RunsCompleted", runs.ToString(), 0);
		}
		
		PlayerPrefs.SetInt("TotalNumberOfRuns", runs);
	}
	
	/// <summary>
	/// Chooses the login look until the Facebook reward has been received and the post-score look
	/// after it, then refreshes the leaderboard rows.
	/// </summary>
	void ShowFacebook ()
	{
		NGUITools.SetActive(FacebookButton.gameObject, AVFacebookManager.Instance().IsLoggedIn());
		
		if(AVFacebookManager.Instance().HasRecievedFacebookReward() == false)
		{
			SetFacebookAsLogin();
		}
		else
		{
			SetFacebookAsPostScore();
		}
		
		LoadFacebookScores();
	}
	
	/// <summary>
	/// Destroys the costume model, cancels any pending automatic interstitial and hides the banner.
	/// Once the model is destroyed, Unity's overloaded equality makes lastCostume compare equal to
	/// null, so the next Show takes its else branch.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
        gameIcons.HideDeathScreen();

        if (lastCostume != null)
        {
        	GameObject.Destroy(lastCostume);
        }
        
        Resources.UnloadUnusedAssets();
		
		AVInterstitialManager.Instance.CancelAutoShowInterstitial(true);
		AVAdwhirlManager.Instance.HideAdvert();
	}
	
	/// <summary>
	/// Counts how many of the six upgrades are below level 5 and affordable. The level test comes
	/// first, and &amp;&amp; short-circuits, so the price arrays are only indexed from 0 to 4. If
	/// two upgrades qualify, the badge shows "2"; with none, the badge is hidden.
	/// </summary>
	public void UpdateNumUpgradesAvailable ()
	{
		int numUpgradesAvailable = 0;
		
		if(GameData.TimeSlowlevel < 5 && GameData.CoinsToSpend >= PlayerData.TimeSlowPrices[GameData.TimeSlowlevel])
		{
			numUpgradesAvailable += 1;
		}
		
		if(GameData.SprintLevel < 5 && GameData.CoinsToSpend >= PlayerData.SprintPrices[GameData.SprintLevel])
		{
			numUpgradesAvailable += 1;
		}
		
		if(GameData.InvincibilityLevel < 5 && GameData.CoinsToSpend >= PlayerData.InvincibilityPrices[GameData.InvincibilityLevel])
		{
			numUpgradesAvailable += 1;
		}
		
		if(GameData.CoinMultiplierLevel < 5 && GameData.CoinsToSpend >= PlayerData.CoinMultiplierPrices[GameData.CoinMultiplierLevel])
		{
			numUpgradesAvailable += 1;
		}
		
		if(GameData.MagnetLevel < 5 && GameData.CoinsToSpend >= PlayerData.MagnetPrices[GameData.MagnetLevel])
		{
			numUpgradesAvailable += 1;
		}
		
		if(GameData.TripleValueLevel < 5 && GameData.CoinsToSpend >= PlayerData.TripleValuePrices[GameData.TripleValueLevel])
		{
			numUpgradesAvailable += 1;
		}
		
		if(numUpgradesAvailable > 0)
		{
			this.StoreItemsAvailableLabel.text = numUpgradesAvailable.ToString();
			this.StoreItemsAvailableParent.SetActive(true);
		}
		else
		{
			this.StoreItemsAvailableParent.SetActive(false);
		}
	}
	
	#region Button Events
	
	/// <summary>
	/// Ignored while a slide is running. After the slide-out, it pops this menu, restarts the game
	/// and shows the play menu, in that order.
	/// </summary>
	void PlayAgainButtonOnClick (object sender, EventArgs e)
	{
		if(!m_Animating)
		{
            Flurry.TrackEvent("LevelEndNav", "Play", "Button");
            
            AudioManager.Manager.PlaySound(AudioManager.Manager.MenuBongoTry);
            
            StartCoroutine(AnimatedHide( () => {
                NMenuManager.Manager.PopMenu(false);
                NMenuManager.Manager.RestartGame();
                NMenuManager.Manager.DisplayPlayMenu();
            }));
		}
	}
	
	/// <summary>
	/// Ignored while a slide is running; it opens the store only after the panels have slid away.
	/// </summary>
	void StoreButtonOnClick (object sender, EventArgs e)
	{
		if(!m_Animating)
		{
            Flurry.TrackEvent("LevelEndNav", "Store", "Button");
            
            AudioManager.PlayMenuForward();
            StartCoroutine(AnimatedHide( () => {
                NMenuManager.Manager.DisplayStoreMenu();
            }));
        }
	}

	/// <summary>
	/// Ignored while a slide is running; after the slide-out it pops this menu and ends the game.
	/// </summary>
	void HomeButtonOnClick (object sender, EventArgs e)
	{
		if(!m_Animating)
		{
            Flurry.TrackEvent("LevelEndNav", "Home", "Button");
            
            AudioManager.PlayMenuBack();
            StartCoroutine(AnimatedHide( () => {
                NMenuManager.Manager.PopMenu();
                NMenuManager.Manager.EndGame();
            }));
		}
	}

    /// <summary>
    /// The hardware back button acts exactly like Home, including the m_Animating guard.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        HomeButtonOnClick(null, null);
    }

	/// <summary>
	/// Has no m_Animating guard, so the tab can open while the panels slide.
	/// </summary>
	void SocialTabOpenClick (object sender, EventArgs e)
	{
        StartCoroutine(OpenSocialTab());

		Flurry.TrackEvent("SocialTabOpen");
	}
	
	void SocialTabCloseClick (object sender, EventArgs e)
	{
        StartCoroutine(CloseSocialTab());
	}

	/// <summary>
	/// Ignored while a slide is running; it opens the offer wall after the slide-out, and both
	/// analytics events are sent at once, not after the slide.
	/// </summary>
	void MoreCoinsButtonOnClick (object sender, EventArgs e)
	{
		if(!m_Animating)
		{
			AudioManager.PlayMenuForward();
			StartCoroutine(AnimatedHide(new System.Action(() => {
				NMenuManager.Manager.DisplayOfferWall();
			})));

			Flurry.TrackEvent("LevelEndNav", "OfferWall", "Button");
			Flurry.TrackEvent("OpenWall", "Level End", "Location");
		}
	}

	/// <summary>
	/// Forwards to FacebookButtonOnClick, which makes the same panel check, and adds two tracking
	/// events of its own.
	/// </summary>
	void FacebookTapToLoginButtonOnClick (object sender, EventArgs e)
	{
		if(IsPanelShowing())
		{
			FacebookButtonOnClick(sender, e);

			Flurry.TrackEvent("TapToLoginLevelEnd");
			Flurry.TrackEvent("SocialLogin", "Facebook", "Platform", "Level End Tap To Login", "Location");
		}
	}	
	
	void GameCenterButtonOnClick (object sender, EventArgs e)
	{
		if(IsPanelShowing())
		{
			AVGameCenterUnity.ShowLeaderboards();

			Flurry.TrackEvent("OpenGameCenter", "Level End", "Location");
		}
	}
	
	/// <summary>
	/// The first press ever (TwitterLiked is 0) posts a promo message, grants 250 coins, switches
	/// the button look and saves player data. Later presses post the score only while
	/// HasPostedToTwitter is false and then set it, so further presses only play the sound.
	/// </summary>
	void TwitterButtonOnClick (object sender, EventArgs e)
	{
		if(IsPanelShowing())
		{
			if(PlayerData.TwitterLiked == 0)
			{
				AVTwitterUnity.Instance.PostMessage("I'm playing Angry Gran Run on my phone! Get it at", "http://bit.ly/RBnqnX", new string[] { "AngryGran" });
				
				PlayerData.TwitterLiked = 1;
				PlayerData.Coins = PlayerData.Coins + 250;
				
				NMenuManager.Manager.UpdateMenuCoinDisplay();
				
				AudioManager.PlayShopUpgrade();
				AudioManager.PlayMenuForward();
				
				SetTwitterAsPostScore();

				Flurry.TrackEvent("SocialLogin", "Twitter", "Platform", "Level End Button", "Location");
				PlayerData.SaveAll();
			}
			else if(GameData.HasPostedToTwitter == false)
			{
				GameData.HasPostedToTwitter = true;
			
				var txt = new StringBuilder();
				txt.Append("I just got a score of ");
				// The score is cast to int before comma formatting, so any fractional part is
				// dropped.
				txt.Append(AVUtility.NumberWithCommas((int)GameData.ScoreThisRun));
				txt.Append(" in Angry Gran Run! Try and beat me by getting it at");
				AVTwitterUnity.Instance.PostMessage(txt.ToString(), "http://bit.ly/OMoe8V", new string[] { "AngryGran" });
				
				Flurry.TrackEvent("SocialShare", "Twitter", "Platform", "Level End Button", "Location");
			}
			
			AudioManager.PlayMenuForward();
		}
	}

	/// <summary>
	/// When offline, it only shows a message box. When online there are three cases. The first
	/// press ever starts login and grants 1000 coins at once, before the login result is known,
	/// then hides the button and polls for login. A logged-in player posts the score once. Anyone
	/// else simply retries login.
	/// </summary>
	void FacebookButtonOnClick (object sender, EventArgs e)
	{
		if(IsPanelShowing())
		{
			bool isOnline = true;
			
			isOnline = AVAndroidInterface.isOnline();
			
			if(isOnline)
			{
				if(PlayerData.FacebookLiked == 0)
				{
					AVFacebookManager.Instance().CallFBLogin();
					
					NGUITools.SetActive(FacebookButton.gameObject, false);
					
					StartCoroutine(this.ChangeFacebookButtonOnLogin());
					
					PlayerData.FacebookLiked = 1;
					PlayerData.Coins = PlayerData.Coins + 1000;
					
					NMenuManager.Manager.UpdateMenuCoinDisplay();
					
					hasAttemptedToLogin = true;
					FacebookLoginLabel.text = "Attempting to Login ...";
					
					GA.Event("Facebook", "Login", "DeathScreen", 0);
					
					Flurry.TrackEvent("SocialLogin", "Facebook", "Platform", "Level End Button", "Location");
				}
				else if(AVFacebookManager.Instance().IsLoggedIn())
				{					
					// Scores of 0 or 1 are never posted, and HasPostedToFacebook stops a second
					// post.
					if (GameData.ScoreThisRun > 1 && !GameData.HasPostedToFacebook) {
						GameData.HasPostedToFacebook = true;
						
						var txt = new StringBuilder();
						txt.Append("I just got a massive score of ");
						txt.Append(AVUtility.NumberWithCommas((int)GameData.ScoreThisRun));
						txt.Append(" on Angry Gran Run! Try and beat me by downloading Angry Gran Run!");
						AVFacebookManager.Instance().PostWall(txt.ToString());
						
						AVFacebookManager.Instance().PublishScore((int)GameData.ScoreThisRun);
						
						Flurry.TrackEvent("SocialShare", "Facebook", "Platform", "Level End Button", "Location");
						
						hasAttemptedToLogin = true;
					    FacebookLoginLabel.text = "Attempting to Login ...";
					}
				}
				else
				{
					hasAttemptedToLogin = true;
					FacebookLoginLabel.text = "Attempting to Login ...";
					
					AVFacebookManager.Instance().CallFBLogin();
				
					GA.Event("Facebook", "Login", "DeathScreen", 0);
				}
			}
			else
			{			
				AVMsgBox.Show("No Internet", "Your internet connection is not active. Please turn it on and try again later.");
			}
			
			AudioManager.PlayMenuForward();
		}
	}

	/// <summary>
	/// Ignored while a slide is running; it opens the costume panel after the slide-out.
	/// </summary>
	void OnCostumeButtonPress(object sender, EventArgs e)
	{
		if(!m_Animating)
		{
            Flurry.TrackEvent("LevelEndNav", "Costumes", "Button");

            AudioManager.PlayMenuForward();
            StartCoroutine(AnimatedHide(new System.Action(() => {
                    NMenuManager.Manager.DisplayCostumePanel();
            })));

        }
	}
	
	/// <summary>
	/// The key is passed through ScrambleStringFlip. The time is stored with DateTime.ToString in
	/// the current culture, and LoadPromoTime reads it back with DateTime.Parse under the same
	/// culture.
	/// </summary>
	public void SavePromoTime()
	{
		PlayerPrefs.SetString(AVUtility.ScrambleStringFlip("PromoTime"), System.DateTime.Now.ToString());
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reads the saved time, or the current time if none is stored, and then overwrites the stored
	/// value with now. So m_CurrentTimePromo holds the time of the previous load: if the last load
	/// was yesterday, today's check sees a one-day difference.
	/// </summary>
	public void LoadPromoTime()
	{
		string savedPromoTime = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip("PromoTime"), string.Empty);
		
		if(savedPromoTime != string.Empty)
		{
			m_CurrentTimePromo = System.DateTime.Parse(savedPromoTime);
		}
		else
		{
			m_CurrentTimePromo = System.DateTime.Now;
		}
		
		SavePromoTime();
	}
	
	void OpenPromo()
	{
		NMenuManager.Manager.DisplayPromotionMenu();
	}
	
	#endregion
	
	#region Social Login and Buttons
	
	/// <summary>
	/// Login look: hover uses the normal sprite, and the scale is set to 160 by 116 to suit this
	/// artwork.
	/// </summary>
	void SetFacebookAsLogin ()
	{
		NGUITools.SetActive(FacebookButton.gameObject, true);
		
		UIImageButton button = FacebookButton.GetComponent<UIImageButton>();
		
		facebookButtonSprite.spriteName = "button-facebook250sml-normal";
		
		button.normalSprite = "button-facebook250sml-normal";
		button.hoverSprite = "button-facebook250sml-normal";
		button.pressedSprite = "button-facebook250sml-press";
		
		facebookButtonSprite.transform.localScale = new Vector3(160, 116, 0);
	}

	/// <summary>
	/// Post-score look: same structure as the login look, with different sprites and a 129 by 95
	/// scale.
	/// </summary>
	void SetFacebookAsPostScore ()
	{
		NGUITools.SetActive(FacebookButton.gameObject, true);
		
		UIImageButton button = FacebookButton.GetComponent<UIImageButton>();
		
		facebookButtonSprite.spriteName = "button-facebook-postscore";
		
		button.normalSprite = "button-facebook-postscore";
		button.hoverSprite = "button-facebook-postscore";
		button.pressedSprite = "button-facebook-postscore-press";
		
		facebookButtonSprite.transform.localScale = new Vector3(129, 95, 0);
	}
	
	void SetTwitterAsLogin ()
	{			
		
	}
	
	void SetTwitterAsPostScore ()
	{			
		
	}
	
	/// <summary>
	/// Polls every 0.5 s until login succeeds or the panel stops showing. It switches to the
	/// post-score look only if both still hold once the loop ends.
	/// </summary>
	IEnumerator ChangeFacebookButtonOnLogin ()
	{		
		while(AVFacebookManager.Instance().IsLoggedIn() == false && IsPanelShowing())
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		if(IsPanelShowing() && AVFacebookManager.Instance().IsLoggedIn())
		{
			SetFacebookAsPostScore();
		}
		
		yield break;
	}
	
	#endregion
	
	/// <summary>
	/// Resets the tween and plays it from x = -515 to 0 over 0.3 s. SocialTabOutwardCurve is
	/// reassigned each time because CloseSocialTab leaves an empty curve on the tween.
	/// </summary>
	private IEnumerator OpenSocialTab ()
	{
        SocialTabCloseButton.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(SocialTabButtonSwapDelay);
		
		SocialTabOpenButton.gameObject.SetActive(false);
		
		SocialTabPositionTween.Reset();
		
		SocialTabPositionTween.gameObject.transform.localPosition = new Vector3(-515f, 0, 0f);
		SocialTabPositionTween.from = new Vector3(-515f, 0, 0f);
		SocialTabPositionTween.to = new Vector3(0, 0, 0f);
		
		SocialTabPositionTween.duration = 0.3f;
		SocialTabPositionTween.animationCurve = SocialTabOutwardCurve;
		
		SocialTabPositionTween.enabled = true;
		SocialTabPositionTween.Play(true);
	}
	
	/// <summary>
	/// Replaces the tween's curve with an empty one and eases the tab back to x = -515 in 0.15 s
	/// through the helper.
	/// </summary>
	private IEnumerator CloseSocialTab ()
	{
		
		this.SocialTabOpenButton.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(SocialTabButtonSwapDelay);
		
		SocialTabCloseButton.gameObject.SetActive(false);
		
		SocialTabPositionTween.animationCurve = new AnimationCurve();
		
		AVUtility.TweenPositionEaseInOut(SocialTabPositionTween.gameObject, 0.15f, new Vector3(-515f, 0, 0f));
	}

    /// <summary>
    /// The 0.2 s wait matches the tween length, so the flag clears just as the move ends and the
    /// next request can start.
    /// </summary>
    private IEnumerator MoveBottomButtons(Vector3 pos)
    {
        if (movingButtons == true)
            yield break;

        movingButtons = true;

        AVUtility.TweenPositionEaseInOut(BottomButtonParent, 0.2f, pos);
        yield return new WaitForSeconds(0.2f);

        movingButtons = false;
    }
	
	/// <summary>
	/// Sets m_Animating so the navigation buttons ignore presses. The panel starts at y = 1000 and
	/// the buttons at -240, the same spots AnimatedHide sends them to, and the panel eases down to
	/// -75. The first view in a run counts the numbers up; later views show the final values at
	/// once.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;

		MainPanelParent.transform.localPosition = new Vector3(0, 1000, 0);
		BottomButtonParent.transform.localPosition = new Vector3(0, -240, 0);
		
		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0, -75, 0));
		
		if (!GameData.HasSeenDeathScreenThisRun)
		{
			yield return StartCoroutine(TallyScores ());
		}
		else
		{
			ScoreValueLabel.text = GameData.ScoreThisRun.ToString("N0");
			DistanceValueLabel.text = GameData.DistanceThisRun.ToString("N0") + "m";
			CoinValueLabel.text = GameData.CoinsCollectedOnRun.ToString("N0");
            // The death-screen icons open only for aspect ratios other than 3:2 and 4:3.
            if (NGUIResolutionManager.CurrentRatioType != NGUIResolutionManager.RatioType.r3x2 && NGUIResolutionManager.CurrentRatioType != NGUIResolutionManager.RatioType.r4x3)
            {
                gameIcons.OpenDeathScreen();
            }
		}


		// About 0.133 s extra before the buttons accept presses.
		yield return new WaitForSeconds(0.8f/6);

		hidden = false;
		m_Animating = false;
	}
	
	/// <summary>
	/// Sets hidden first so the banner check stops following the advert. The callback runs only
	/// after TWEEN_POSITION_TIME, and m_Animating is cleared only after the callback returns.
	/// </summary>
	private IEnumerator AnimatedHide(System.Action finishAction)
	{
		hidden = true;
		
		m_Animating = true;
		
		AVAdwhirlManager.Instance.HideAdvert();
		
		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0, 1000, 0));
		AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0, -240, 0));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		finishAction();
		
		m_Animating = false;
	}
	
	/// <summary>
	/// Shows the position as "n." and shortens the name to 13 characters through the helper. A
	/// material using the Unlit/Transparent Colored shader is created the first time a row needs
	/// one, and a null picture falls back to the placeholder texture. friend may be null only when
	/// isActive is false.
	/// </summary>
	private void SetupFacebookGUI (AVFacebookFriend friend, FriendCollection friendCollection, bool isActive, int posID)
	{
		NGUITools.SetActive(friendCollection.ParentObject, isActive);
		
		if(isActive)
		{
			friendCollection.PositionLabel.text = posID + ".";
			friendCollection.NameLabel.text = AVUtility.ShortenName(friend.Name, 13);
			friendCollection.ScoreLabel.text = friend.Score.ToString("N0");
			
			if(friendCollection.ProfilePictureTexture.material == null)
			{
				Shader shader = Shader.Find("Unlit/Transparent Colored");
				
				Material newMaterial = new Material(shader);
				
				friendCollection.ProfilePictureTexture.material = newMaterial;				
			}
			
			if(friend.ProfilePicture == null)
			{
				friendCollection.ProfilePictureTexture.material.mainTexture = this.emptyFacebookProfile;
			}
			else
			{
				friendCollection.ProfilePictureTexture.material.mainTexture = friend.ProfilePicture;
			}
		}
		else
		{
			friendCollection.PositionLabel.text = string.Empty;
			friendCollection.NameLabel.text = string.Empty;
			friendCollection.ScoreLabel.text = string.Empty;
		}
		
		friendCollection.ProfilePictureTexture.transform.localScale = new Vector3(64, 64, 1);
	}
	
	/// <summary>
	/// Positions are list index plus one. The player's index is the last entry matching their ID,
	/// or 0 if none matches. With the player in the top three, the first three entries show;
	/// otherwise the player and the two entries above. Example: playerPos 6 shows entries 4, 5 and
	/// 6 labelled "5.", "6." and "7.". An empty list leaves the rows as they were.
	/// </summary>
	public void LoadFacebookScores ()
	{
		if (AVFacebookManager.Instance().SupportedPlatforms()) {
			if(AVFacebookManager.Instance().IsLoggedIn())
			{
				var friends = AVFacebookManager.Instance().facebookFriends;
				
				int playerPos = 0;
				for(int i=0; i<friends.Count; i++)
				{
					if(friends[i].ID == AVFacebookManager.Instance().myFacebookID)
					{
						playerPos = i;
					}
				}
				
				if(friends.Count > 0)
				{
					if(playerPos < 3)
					{
						SetupFacebookGUI(friends[0], this.FriendA, friends.Count > 0, 1);
		
						if(friends.Count > 1)
						{
							SetupFacebookGUI(friends[1], this.FriendB, friends.Count > 1, 2);
						}
						else
						{
							SetupFacebookGUI(null, this.FriendB, false, 2);
						}
						
						if(friends.Count > 2)
						{
							SetupFacebookGUI(friends[2], this.FriendC, friends.Count > 2, 3);
						}
						else
						{
							SetupFacebookGUI(null, this.FriendC, false, 3);
						}
					}
					else
					{
						int displayPos = playerPos+1;
						SetupFacebookGUI(friends[playerPos - 2], this.FriendA, true, displayPos - 2);
						SetupFacebookGUI(friends[playerPos - 1], this.FriendB, true, displayPos - 1);
						SetupFacebookGUI(friends[playerPos    ], this.FriendC, true, displayPos);
					}
				}
							
				FacebookLoginLabel.text = string.Empty;
				NGUITools.SetActive(FacebookLoginLabel.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(FacebookLoginLabel.gameObject, true);
			}
		}
	}

	/// <summary>
	/// Waits for the panel slide to finish, then counts the three labels one after another, each at
	/// its own position. Afterwards it loads the promo time, runs the post-tally chain unless in
	/// the tutorial, and marks the screen as seen so a second showing skips the count.
	/// </summary>
	private IEnumerator TallyScores()
	{
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        yield return StartCoroutine(TallyScoreLabel((int)GameData.ScoreThisRun, ScoreValueLabel, new Vector3(-201, -60, 0)));
        yield return StartCoroutine(TallyScoreLabel(GameData.DistanceThisRun, DistanceValueLabel, new Vector3(0.5f, -60, 0)));
        yield return StartCoroutine(TallyScoreLabel(GameData.CoinsCollectedOnRun, CoinValueLabel, new Vector3(198, -60, 0)));

        LoadPromoTime();
        didShowPromo = false;
        
        if(GameData.DistanceThisRun > 100000)
		{
			GameConstants.hasCompletedMeters = true;
		}

        if (ShouldShowPromo)
        {
            OnPostTally();
        }

        GameData.HasSeenDeathScreenThisRun = true;
    }

    private int deathAmounts = 0;
    private bool didShowPromo = false;

    /// <summary>
    /// Because TallyScores clears didShowPromo just before reading this, there the result depends
    /// only on the tutorial flag.
    /// </summary>
    private bool ShouldShowPromo
    {
        get { return !GameData.IsInTutorial && !didShowPromo; }
    }

    /// <summary>
    /// Only the first matching branch runs: mystery box, rating prompt, resource pack promo, house
    /// ad (skipped on the listed tablets), then an interstitial if 90 seconds have passed since the
    /// last one. If none of these runs, the death-screen icons open on ratios other than 3:2 and
    /// 4:3.
    /// </summary>
    void OnPostTally()
	{
		playerDeaths++;
		PlayerData.NumTimesPlayed++;
		
		shouldLaunchInterstitial = false;
		
		if(GameData.hasGotMysteryBoxTokenThisRun)
		{
			NMenuManager.Manager.DisplayMysteryBox();
		}
		else if(!AVRatingsManager.Manager.HasRated())
		{
			unratedRuns = unratedRuns + 1;
			if(unratedRuns >= 2)
			{
				AVRatingsManager.Manager.AskToRate();
			}
		}
		else if(ShowResourcePackPromo())
		{
		}
		else if(!isTabDevice && NMenuManager.Manager.ShowAdvert(AVHouseAdManager.Manager.GetAdFromSlot("DeathScreenPopup")))
		{
			TorriRo.Debug.Trace("Shown house ad");
		}
		else
		{
			TorriRo.Debug.Trace("Try show interstitial: " + (DateTime.Now - m_TimeOfLastInterstitial));

			// 90 seconds
			if ((DateTime.Now - m_TimeOfLastInterstitial) >= TimeSpan.FromSeconds(90))
			{
				m_TimeOfLastInterstitial = DateTime.Now;
				AVInterstitialManager.Instance.ShowInterstitial(true);
				playerDeaths = 0;
			}
			else
			{
				if (NGUIResolutionManager.CurrentRatioType != NGUIResolutionManager.RatioType.r3x2 && NGUIResolutionManager.CurrentRatioType != NGUIResolutionManager.RatioType.r4x3)
				{
					gameIcons.OpenDeathScreen();
				}
			}
		}
	}
	
	/// <summary>
	/// Works only while "somegreatkey" is 0 and adds one to the counter on every call. At 5, it
	/// shows the promo if it was never shown, or was shown and completed. At 50 or more, it resets
	/// the counter to 5 and shows it, so after the reset it can show again on the 45th later call.
	/// A true result ends the OnPostTally chain.
	/// </summary>
	bool ShowResourcePackPromo()
	{
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 0)
        {
            int currPackPromoNum = PlayerPrefs.GetInt("ResourcePromoKey", 0) + 1;
            
            PlayerPrefs.SetInt("ResourcePromoKey", currPackPromoNum);
            if(currPackPromoNum == 5)
            {
                if(NMenuManager.Manager.GetResourcePackPromoMenu().HasShown() == false || 
                    (NMenuManager.Manager.GetResourcePackPromoMenu().HasShown() && NMenuManager.Manager.GetResourcePackPromoMenu().HasCompleted()))
                    {
                        NMenuManager.Manager.DisplayResourcePackPromoMenu();
                        return true;
                    }
            }
            else if(currPackPromoNum >= 50)
            {
                PlayerPrefs.SetInt("ResourcePromoKey", 5);
                NMenuManager.Manager.DisplayResourcePackPromoMenu();
                return true;
            }
        }
        
        return false;
	}
	
    /// <summary>
    /// Each frame adds scoreForStat * deltaTime * 1.5, at least 1, clamped to the target. So the
    /// count takes about two thirds of a second at a steady frame rate. Example: 900 at 60 fps adds
    /// about 22 per frame and takes around 40 frames. A target of zero or less skips the loop,
    /// leaving the "0" written by Show.
    /// </summary>
    private IEnumerator TallyScoreLabel(int scoreForStat, UILabel label, Vector3 labelPosition)
    {
		bool upDown = false;
		bool upDownEx = false;
		float upDownMod = 2;
		
		float timeMod = 1.5f;
		
		int shownScore = 0;
		while (shownScore < scoreForStat)
		{
			shownScore += Mathf.Max(1, (int)(scoreForStat * ((Time.deltaTime * timeMod))));
			if (shownScore > scoreForStat)
			{
				shownScore = scoreForStat;
			}
			
			// The label is offset by +2 or -2; upDownEx makes upDown flip every second frame, so
			// the sequence is +2, +2, -2, -2 and so on.
			label.transform.localPosition = labelPosition + new Vector3(0, (upDown)?-upDownMod:upDownMod, 0);
			if(upDownEx)
			{
				upDown = !upDown;
				upDownEx = false;
			}
			else
			{
				upDownEx = true;
			}
			
            label.text = shownScore.ToString("N0");
            yield return new WaitForEndOfFrame();
        }
		
		// Restores the exact position after the bounce, then fires particles at the label's world
		// position.
		label.transform.localPosition = labelPosition;
		
		NMenuManager.Manager.FireMenuParticles(label.transform.position);
    }
	
	/// <summary>
	/// Runs only when the promoted character is locked and the special promo is enabled. The
	/// "SpecialShown" count decides when: 0 shows at once, 1 or 2 need one calendar day since
	/// m_CurrentTimePromo, 3 to 5 need two days, and from 6 on it never shows. Each showing raises
	/// the count and sets didShowPromo.
	/// </summary>
	void CheckForCharacterPromo ()
	{
		var timesShown = PlayerPrefs.GetInt("SpecialShown", 0);
		
		MenuPromotion prom = NMenuManager.Manager.GetPromoMenu();
		
		MenuCostume menuCostume = NMenuManager.Manager.GetCostumeMenu();
		
		GranRunCharacters.CharacterData promotedChar = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(prom.costumeID));
		
		// first showing, and it needs to be valid in brand/promotion browser
		if (menuCostume.Characters.IsCharacterLocked(promotedChar.characterName) && prom.isSpecialEnabled) {
		
			if(timesShown == 0)
			{
				didShowPromo = true;
				
				PlayerPrefs.SetInt("SpecialShown", timesShown+1);
				PlayerPrefs.Save();
				OpenPromo();
			}
			else if(timesShown < 3)
			{
				// Compares dates only, so 23:59 one day and 00:01 the next already count as one
				// full day.
				if((System.DateTime.Now.Date - m_CurrentTimePromo.Date).TotalDays >= 1)
				{
					didShowPromo = true;
					
					PlayerPrefs.SetInt("SpecialShown", timesShown + 1);
					PlayerPrefs.Save();
					
					OpenPromo();
				}
			}
			else
			{
				if(PlayerPrefs.GetInt("SpecialShown", 0) < 6)
				{				
					if((System.DateTime.Now.Date - m_CurrentTimePromo.Date).TotalDays >= 2)
					{
						didShowPromo = true;
						
						PlayerPrefs.SetInt("SpecialShown", timesShown+1);
						PlayerPrefs.Save();
						OpenPromo();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fixed name for this menu, "Level End".
	/// </summary>
	public override string ToString()
	{
		return string.Format("Level End");
	}
}
