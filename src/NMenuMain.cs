/*
 * Runs the main menu screen. Start wires every button and interstitial event, creates the rewarded
 * video slot and puts the title and label in their hidden start state, so it must run before Show
 * or Hide touch m_VideoSlot. Most navigation buttons share one pattern: if m_Animating is clear
 * they start AnimatedHide, which slides the title away, waits TWEEN_POSITION_TIME and then runs a
 * callback that asks NMenuManager for the next menu. Show refreshes alert badges, promo buttons
 * and the gem video button, may force a first run, and ends by restacking the visible icons
 * through UpdateIconButtonPositions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

using TorriRo;

public class MenuMain : IMenu {

	/// <summary>
	/// PlayerPrefs key holding the date of the last gem award; IsGemDailyRewardAvailable compares
	/// it with today.
	/// </summary>
	private const string key_MainMenuGemDate = "MainMenuGemDate";

	/// <summary>
	/// Vertical gap used by SortPositions: the first icon sits at y = 130, the second at 0 and the
	/// third at -130.
	/// </summary>
	const float Spacing = 130.0f;
	

	public WhatsNewServerData	whatNew;

	public UISprite				TitleSprite;
	public UISprite				StoreAlert;
	public UISprite				DailyTaskAlert;
	public UISprite				MissionAlert;
	public UISprite				SubtitleSprite;
	public ButtonEventHandler	btn_DailyTask;
	public ButtonEventHandler	btn_Missions;
	public ButtonEventHandler	btn_Costumes;
	public ButtonEventHandler	btn_Options;
	public ButtonEventHandler	btn_Store;
	public ButtonEventHandler	btn_Screen;
	public ButtonEventHandler	btn_Logo;
	public ButtonEventHandler	btn_PlayWeb;
	public ButtonEventHandler	btn_Debug;
	public ButtonEventHandler	btn_ResourcePromo;
	public ButtonEventHandler	btn_EasterPromo;
    public ButtonEventHandler   btn_CollectableCharacter;
	public ButtonEventHandler   btn_ComingSoon;
	public ButtonEventHandler   btn_GemVideo;
	public ButtonEventHandler	btn_DailyEvents;

	public ButtonEventHandler	btn_12DaysOfXmas;
	public DayPromoData			xmasPromoData;
	public GameObject			xmasButtonHighlight;

	public GameObject			interstitalStopper;

	public GameObject			ButtonsParent;
	public GameObject			TitleParentObject;
	public UILabel				TapToPlayLabel;
	public Transform			mysteryMachine;
	public GameObject			screenshotObject;

	bool						hasShownYet					= false;

	public TweenScale			wobbleTween;	

	/// <summary>
	/// Filled by LoadData with the time stored by the previous SaveData call for the same key, or
	/// DateTime.MinValue if none was stored.
	/// </summary>
	DateTime					m_CurrentTimeStamp;

	public bool					hasLaunched					= true;

	/// <summary>
	/// Created in Start; Show, Hide and the gem button all call into it, so those need Start to
	/// have run first.
	/// </summary>
	private VideoInterstitialSlot m_VideoSlot;

	private int pressTimes;
	private int pressTimes1;
	private int pressTimes2;

	private string[] m_AdColonyKeys = new string[] { "YOUR_ADCOLONY_APP_ID", "YOUR_ADCOLONY_ZONE_ID" };
	private string[] m_UnityAdsKeys = new string[] { "YOUR_UNITY_ADS_GAME_ID", "angryGranRunAndroidQuickplay" };

	void Start() {
		// apply override for screenshots
		SetupForScreenshots();
		InitEventHandles();
		InitWinRTSettings();
		InitDebugSettings();
		ResetTransformsForAnimation();
		MenuOfferWall.CheckForUncollectedRewards();
		PlayerPrefs.SetInt("menu_AppPreviouslyLaunched", 1);
		PlayerPrefs.Save();

        // The slot's reward, load and failure events drive the gem button's visibility through the
        // three handlers registered below.
        m_VideoSlot = VideoInterstitialManager.Instance.CreateVideoSlot<UnityAdsVideoSlot>("MainMenuGemButton", m_UnityAdsKeys, true);
		m_VideoSlot.OnGivenReward += OnVideoGivenReward;
		m_VideoSlot.OnLoaded += OnVideoLoaded;
		m_VideoSlot.OnFailedToLoad += OnVideoFailedLoad;

		if(btn_DailyEvents != null) {
			// The daily events button is only visible when AGDailyEvents.IsProductionCode is true.
			btn_DailyEvents.gameObject.SetActive(AGDailyEvents.IsProductionCode);
		}

		AudioManager.PlayAmbientStreet();
	}

    void OnApplicationPause(bool pauseStatus) {
		// The stopper is also cleared on every pause or resume, so it is turned off here even if
		// no dismissed event arrives.
		interstitalStopper.SetActive(false);
        if (pauseStatus == false) {
            //check for whats new everytime app is actived (for some reason)
            TryDisplayWhatsNewPopup();
        }
    }

    void SetupForScreenshots() {
        if (GameConstants.screenshotMode) {
			screenshotObject.SetActive(false);
        }
    }

	void InitEventHandles() {

		// The stopper object is active from the moment an interstitial is presented until it is
		// dismissed.
		AVInterstitialManager.Instance.InterstitialPresentedAction	+= OnInterstitialPresented;
		AVInterstitialManager.Instance.InterstitialDismissedAction	+= OnInterstitialDismissed;

        btn_Logo.onTouchUpInside			+= btn_Logo_OnClick;
		btn_DailyTask.onTouchUpInside		+= btn_DailyTask_OnClick;
		btn_Missions.onTouchUpInside		+= btn_Missions_OnClick;
		btn_Costumes.onTouchUpInside		+= btn_Costumes_OnClick;
		btn_Options.onTouchUpInside			+= btn_Options_OnClick;
		btn_Store.onTouchUpInside			+= btn_Store_OnClick;
		btn_Screen.onTouchUpInside			+= btn_Screen_OnClick;
		btn_Debug.onTouchUpInside			+= btn_Debug_OnClick;
		// The play-web button shares the screen handler, so tapping either one starts a run.
		btn_PlayWeb.onTouchUpInside			+= btn_Screen_OnClick;
		btn_ResourcePromo.onTouchUpInside	+= btn_ResourcePromo_OnClick;
		btn_EasterPromo.onTouchUpInside		+= btn_EasterPromo_OnClick;
        btn_CollectableCharacter.onTouchUpInside += btn_CollectableCharacter_OnClick;
		btn_ComingSoon.onTouchUpInside      += btn_ComingSoon_OnClick;
		btn_GemVideo.onTouchUpInside		+= btn_GemVideo_OnClick;

		btn_DailyEvents.onTouchUpInside		+= btn_DailyEvent_OnClick;


		btn_12DaysOfXmas.onTouchUpInside	+= DayButtonOnClick;
	}

	void InitWinRTSettings() {
		// On devices without a touchscreen, the prompt text is replaced so it does not ask for a
		// tap.
		if(!AVApplication.HasTouchscreen()) {
			TapToPlayLabel.text = "PRESS SCREEN TO PLAY!";
		}
	}

	void InitDebugSettings() {
        btn_Debug.gameObject.SetActive(GameConstants.enableDebugButton);
        // The editor shortcut marks the tutorial as finished both in prefs and in GameData, so
        // later checks such as the forced first play in Show are skipped.
        if (GameConstants.ShouldSkipTutorialInEditor)
        {
            PlayerPrefs.SetInt("Tutorial", 1);
            GameData.IsInTutorial = false;
            PlayerPrefs.SetInt("FinishedTutorial", 1);
        }
	}

    // INTERSTITIAL METHODS

    void OnInterstitialPresented() {
		TorriRo.Debug.Trace("MenuMain", "OnInterstitialPresented");
		interstitalStopper.SetActive(true);
    }

    void OnInterstitialDismissed() {
		TorriRo.Debug.Trace("MenuMain", "OnInterstitialDismissed");
		interstitalStopper.SetActive(false);
    }



	void btn_Logo_OnClick(System.Object sender, EventArgs e) {
		wobbleTween.enabled = true;
		// Reset before Play restarts the wobble from its beginning on every tap, even while one is
		// still running.
		wobbleTween.Reset();
		wobbleTween.Play(true);
    }

	void btn_ResourcePromo_OnClick(System.Object sender, EventArgs e) {
		NMenuManager.Manager.DisplayResourcePackPromoMenu();
	}

	void btn_EasterPromo_OnClick(System.Object sender, EventArgs e) {
		DateTime date = AGCharacterData.EasterBunny.CollectableCutoffDate;
		// The Easter menu only opens before the character's cutoff date; later taps do nothing.
		if(date > DateTime.Now) {
			NMenuManager.Manager.DisplayEasterBunny();
		}
	}

	void btn_Screen_OnClick(System.Object sender, EventArgs e) {
		// The m_Animating guard stops a second tap from starting another hide while one is
		// running; the sound plays at once, while the menu change waits for the tween.
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate(){
				NMenuManager.Manager.PlayGame();
			}));
			AudioManager.Manager.PlaySound(AudioManager.Manager.MenuBongoTry);
		}
	}

	void btn_Store_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate(){
				NMenuManager.Manager.DisplayStoreMenu();
			}));
			AudioManager.PlayMenuForward();
		}
	}

	void btn_Options_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate(){
				NMenuManager.Manager.DisplayOptionsMenu();
			}));
			AudioManager.PlayMenuForward();
		}
	}

	void btn_Costumes_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayCostumePanel();
			}));
			AudioManager.PlayMenuForward();
		}
	}

	void btn_Missions_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayMissionsMenu();
			}));
			AudioManager.PlayMenuForward();
		}
	}
	
	void btn_DailyTask_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayDailyTaskMenu();
			}));
			AudioManager.PlayMenuForward();
		}
	}

	void btn_ComingSoon_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayComingSoonMenu();
			}));
			AudioManager.PlayMenuForward();
		}
	}

	void btn_GemVideo_OnClick(System.Object sender, EventArgs e) {
		// Audio is stopped before the video plays; any gem award arrives later through
		// OnVideoGivenReward.
		AudioManager.StopAllAudio ();
		m_VideoSlot.Show();
	}

	void DayButtonOnClick(object sender, EventArgs e)
	{
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayXmasMenu();
			}));
			AudioManager.PlayMenuForward();
		}
	}

	//DEBUG ONLY
	void btn_Debug_OnClick(System.Object sender, EventArgs e) {
        NMenuManager.Manager.DisplayDebugMenu();
	}

    void btn_CollectableCharacter_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayCollectableMenu();
			}));
			AudioManager.PlayMenuForward();
		}
    }

	void btn_DailyEvent_OnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			// Unlike the other buttons, this opens a popup over the menu without running
			// AnimatedHide.
			AGDailyEvents.Instance.GetPopupWindow().Present();
			AudioManager.PlayMenuForward();
		}
	}
	
	

	void TryDisplayWhatsNewPopup() {
    }

    void TryShowInterstitial() {
        // No interstitial is shown during the tutorial. Otherwise one is shown only when a flag is
        // set, and HasLaunched is cleared so the launch case fires only once.
        if (GameData.IsInTutorial) return;
		if(GameData.HasLaunched || GameData.HasJustBeenInRun) {
			GameData.HasLaunched = false;
			AVInterstitialManager.Instance.ShowInterstitial(false);
		}
    }

	void UpdateCollectableCostumeButton() {
        // The collectable button is visible only before the theme's cutoff and while the character
        // is still locked; the icons are then restacked.
        btn_CollectableCharacter.gameObject.SetActive(DateTime.Now < AGTheme.CurrentTheme.CollectableCharacter.CollectableCutoffDate && !MenuCollectables.HasUnlocked());
		UpdateIconButtonPositions();
	}

	void UpdateIconButtonPositions() {
		// Builds two separate stacks, a column of promo icons and a row of reward icons. Each
		// stack is laid out on its own from y = 130 down, in the order added, skipping hidden
		// icons. For example, with only ResourcePromo and DailyEvents active, ResourcePromo goes
		// to 130 and DailyEvents to 0.
		List<GameObject> colIcons = new List<GameObject>();

		AddIfActive(btn_ComingSoon.gameObject, colIcons);
		AddIfActive(btn_ResourcePromo.gameObject, colIcons);
		AddIfActive(btn_EasterPromo.gameObject, colIcons);
		AddIfActive(btn_12DaysOfXmas.gameObject, colIcons);
		AddIfActive(btn_DailyEvents.gameObject, colIcons);


		SortPositions(colIcons);

		List<GameObject> rowIcons = new List<GameObject>();


		AddIfActive(btn_GemVideo.gameObject, rowIcons);
		AddIfActive(NMenuManager.Manager.m_MysteryPrizeMenu.openPopup.gameObject, rowIcons);
		AddIfActive(btn_CollectableCharacter.gameObject, rowIcons);

		SortPositions(rowIcons);

	}

	void AddIfActive(GameObject obj, List<GameObject> iconsList) {
		// activeSelf checks only the object's own flag, not its parents. Null objects are skipped
		// as well.
		if(obj != null && obj.activeSelf)
			iconsList.Add(obj);
	}

	void SortPositions(List<GameObject> iconsList) {
		for(int i = 0; i < iconsList.Count; i++) {
			// x and z are zeroed, so each icon is placed straight below the previous one in its
			// parent's local space.
			iconsList[i].transform.localPosition = new Vector3(0.0f, Spacing - i * Spacing, 0.0f);
		}
	}

	/// <summary>
	/// Calls to this method are dropped unless the UNITY_EDITOR symbol is defined.
	/// </summary>
	[ConditionalAttribute("UNITY_EDITOR")]
	static void UnitTestIsCurrentVersionLower(string current, string cmp) {
		TorriRo.Debug.Trace("UnitTestIsCurrentVersionLower", "(" + current + " - " + cmp + "): " + IsCurrentVersionLower(current, cmp).ToString());
	}

	/// <summary>
	/// Compares dot-separated versions part by part as integers. "1.2.3" against "1.10" gives true,
	/// since 2 &lt; 10. "1.2" against "1.2.1" gives true because cmp has more parts. "1.2.1"
	/// against "1.2" gives false. Equal versions also give false. A non-numeric part or a null
	/// argument throws, and the catch turns that into false.
	/// </summary>
	static bool IsCurrentVersionLower(string current, string cmp) {
		try {
			string[] currentVersions = current.Split('.');
			string[] cmpVersions = cmp.Split('.');

			for(int i = 0; i < currentVersions.Length; i++) {
				if(i < cmpVersions.Length) {
					int currentVersion = int.Parse(currentVersions[i]);
					int cmpVersion = int.Parse(cmpVersions[i]);

					if(currentVersion > cmpVersion) {
						//larger number - current version is larger - not lower
						return false;
					} else if (currentVersion < cmpVersion) {
						//smaller number - current version is smaller - lower
						return true;
					}
				} else {
					return false;
				}
			}

			if(cmpVersions.Length > currentVersions.Length) {
				return true;
			}
		} catch(Exception) {
		}

		return false;
	}

	public void OnVideoGivenReward() {
		// The button is hidden after any completed video, but the gem is only given once per
		// calendar day: today's date is stored before the award.
		btn_GemVideo.gameObject.SetActive(false);
		if(IsGemDailyRewardAvailable) {
			AVPrefs.SetDateTime(key_MainMenuGemDate, DateTime.Now.Date);
			AGRewards.AwardGems(1);
		}

		UpdateIconButtonPositions();
	}

	public void OnVideoLoaded() {
		// A loaded video whose daily reward is already claimed is handled like a failed load,
		// which keeps the button hidden.
		if(IsGemDailyRewardAvailable) {
			btn_GemVideo.gameObject.SetActive(true);
		} else {
			OnVideoFailedLoad();
		}

		UpdateIconButtonPositions();
	}

	public void OnVideoFailedLoad() {
		btn_GemVideo.gameObject.SetActive(false);
		UpdateIconButtonPositions();
	}


	public bool IsGemDailyRewardAvailable {
		get {
			// The fallback date lies in the past, so when nothing has been stored yet the reward
			// counts as available. Only the date parts are compared, so the reward reopens at
			// local midnight.
			return AVPrefs.GetDateTime(key_MainMenuGemDate, new DateTime(2000, 1, 1)).Date < DateTime.Now.Date;
		}
	}

	public override void OnDebugUpdate() {
		// In debug updates, the space key opens the daily event popup as if its button were
		// tapped.
		if(Input.GetKeyDown(KeyCode.Space)) {
			btn_DailyEvent_OnClick(null, null);
		}
	}

    // -------- Store and load timestamp -----------
    public void SaveData(string cutOffTime) {
        // The key is derived from cutOffTime through AVUtility.ScrambleStringFlip. The value uses
        // the current culture's DateTime.ToString format, which LoadData reads back with
        // DateTime.Parse.
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip(cutOffTime), DateTime.Now.ToString());
		PlayerPrefs.Save();
    }

    public void LoadData(string cutOffTime) {
        // Reads the previous stamp, then overwrites it with the current time through SaveData, so
        // each call sees the time of the call before it.
        string timestamp = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip(cutOffTime), string.Empty);

        if (timestamp != string.Empty) {
            m_CurrentTimeStamp = DateTime.Parse(timestamp);
        }
        else {
            m_CurrentTimeStamp = DateTime.MinValue;
        } 

        SaveData(cutOffTime);
    }

	public override void Show() {
		base.Show();

		GameData.HasJustBeenInRun = false;
		
		TryShowInterstitial();

		bool forcePlay = false;
		// On the first Show before the tutorial is finished, InitalPlay is set so this happens
		// only once, and play is pressed automatically.
		if(PlayerPrefs.GetInt("FinishedTutorial") == 0 && PlayerPrefs.GetInt("InitalPlay") == 0) {
			PlayerPrefs.SetInt("InitalPlay", 1);
			PlayerPrefs.Save();
			forcePlay = true;
			btn_Screen_OnClick(null, EventArgs.Empty);
		}

		if(!forcePlay) {
			if(MenuCollectables.isCollectablesActive) {
				// hasShownCollect limits the collectable menu to the first Show of this instance.
				// It opens only while the character is locked and the cutoff has not passed;
				// otherwise the daily event is shown.
				if(!hasShownCollect) {
					hasShownCollect = true;
					if(!MenuCollectables.HasUnlocked() && DateTime.Now <= AGTheme.CurrentTheme.CollectableCharacter.CollectableCutoffDate) {
						NMenuManager.Manager.DisplayCollectableMenu();
					} else {
						AGDailyEvents.Instance.DisplayDailyEvent();
					}
				} else {
					AGDailyEvents.Instance.DisplayDailyEvent();
				}
			}
		}

		StartCoroutine(AnimatedShow());

		AchievementData.SendAchievementsToGameCenter();

		NGUITools.SetActive(btn_PlayWeb.gameObject, false);

		if(SaleManager.IsSaleDay()) {
			NGUITools.SetActive(StoreAlert.gameObject, true);
		} else {
			NGUITools.SetActive(StoreAlert.gameObject, false);
		}

		if(MissionAlert != null) {
			if(PlayerData.ShowingNewMissionTag) {
				NGUITools.SetActive(MissionAlert.gameObject, true);
			} else {
				NGUITools.SetActive(MissionAlert.gameObject, false);
			}
		}
		
		if(DailyTaskAlert != null) {
			if(PlayerData.ShowingNewDailyMissionTag) {
				NGUITools.SetActive(DailyTaskAlert.gameObject, true);
			} else {
				NGUITools.SetActive(DailyTaskAlert.gameObject, false);
			}
		}

		if(SubtitleSprite != null) {
			NGUITools.SetActive(SubtitleSprite.gameObject, false);
		}

		MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
		// The Easter button is turned off once the character is unlocked or its cutoff has passed;
		// nothing in Show turns it back on.
		if(!costumeMenu.Characters.IsCharacterLocked(GranRunCharacters.CharacterNames.EasterBunny) || DateTime.Now > AGCharacterData.EasterBunny.CollectableCutoffDate) {
			btn_EasterPromo.gameObject.SetActive(false);
		}

		// The resource pack button appears only when that promo has been shown before but not
		// completed.
		if(NMenuManager.Manager.GetResourcePackPromoMenu().HasShown() && !NMenuManager.Manager.GetResourcePackPromoMenu().HasCompleted()) {
			btn_ResourcePromo.gameObject.SetActive(true);
		} else {
			btn_ResourcePromo.gameObject.SetActive(false);
		}

		UpdateCollectableCostumeButton();
		
		TryDisplayWhatsNewPopup();

		// A video that is already loaded goes through OnVideoLoaded, so the same daily-reward
		// check decides whether the button shows.
		if(m_VideoSlot.IsReady) {
			OnVideoLoaded();
		} else {
			//hide the thing
			btn_GemVideo.gameObject.SetActive(false);
		}

		// Runs only when all the Christmas references are set and the button component is enabled.
		// The highlight follows CheckNumberOfDaysCompleted, and the button hides once the Snowman
		// is unlocked.
		if(xmasPromoData != null && xmasButtonHighlight != null && btn_12DaysOfXmas != null && btn_12DaysOfXmas.enabled) {
			xmasPromoData.LoadData();
			xmasButtonHighlight.SetActive(xmasPromoData.CheckNumberOfDaysCompleted());
			btn_12DaysOfXmas.gameObject.SetActive(!AGCharacterData.Snowman.IsUnlocked);
		}

		// Restacks the icons after all the visibility changes above, so positions match the final
		// set of active buttons.
		UpdateIconButtonPositions();
	}

	public override void Hide() {
		base.Hide();
        // Hiding the menu cancels any pending automatic interstitial or video.
        AVInterstitialManager.Instance.CancelAutoShowInterstitial(false);
		m_VideoSlot.CancelAutoShow();
	}

	IEnumerator MoveBottomButtons(Vector3 pos) {
		// movingButtons drops calls that arrive while a move is in progress; it is cleared once
		// the tween time has passed.
		if(movingButtons)
			yield break;
		movingButtons = true;
		AVUtility.TweenPositionEaseInOut(ButtonsParent, TWEEN_POSITION_TIME, pos);

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		movingButtons = false;
	}

	bool movingButtons = false;
	bool hasShownCollect = false;

	IEnumerator AnimatedShow() {
		// Starts from the hidden state, then fades the prompt in and slides the title to y = -250.
		// m_Animating is not set here, so buttons respond during the show tween.
		ResetTransformsForAnimation();

		TweenAlpha.Begin(TapToPlayLabel.gameObject, TWEEN_POSITION_TIME, 1.0f);
		AVUtility.TweenPositionEaseInOut(TitleParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -250.0f, 0.0f));

		yield break;
	}

	IEnumerator AnimatedHide(Action finishAction) {
		// m_Animating stays set from the start of the tween until after the callback has run,
		// which blocks the guarded buttons for the whole hide.
		m_Animating = true;

		AVAdwhirlManager.Instance.HideAdvert();
		TweenAlpha.Begin(TapToPlayLabel.gameObject, TWEEN_POSITION_TIME, 0.0f);
		AVUtility.TweenPositionEaseInOut(TitleParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 142.0f, 0.0f));
		AVUtility.TweenPositionEaseInOut(ButtonsParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);

		finishAction.Invoke();

		m_Animating = false;
	}

	void ResetTransformsForAnimation() {
		// The hidden state: the prompt is transparent and the title sits at y = 142, the same
		// target AnimatedHide tweens to.
		TapToPlayLabel.alpha = 0.0f;
		TitleParentObject.transform.localPosition = new Vector3(0.0f, 142.0f, 0.0f);
		ButtonsParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

	public override void OnBackButtonPressed() {
		// Acts only when no dialog is open and the platform allows quitting. Player data is saved
		// before the prompt; a YES answer pops this menu after the hide, but only if no animation
		// is running at that moment.
		if(!AVMsgBox.IsShowingDialog() && AVApplication.CanQuitToDesktop()) {

			PlayerData.SaveAll();

			AVMsgBox.Show("Are You Sure?", "Gran still needs you to help her!" + Environment.NewLine + "Are you sure you want to quit?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response) {
				if(response == AVMsgBoxResponse.YES && !m_Animating) {
					StartCoroutine(AnimatedHide(delegate() {
						NMenuManager.Manager.PopMenu();
					}));
					AudioManager.PlayMenuBack();
				}
			});
		}
	}

	public override string ToString() {
		return string.Format("Main Menu");
	}
}
