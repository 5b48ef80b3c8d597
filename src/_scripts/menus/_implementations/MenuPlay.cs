/*
 * Drives the in-run heads-up display: it wires the pause and powerup buttons, and shows score,
 * coins, the multiplier bar, resurrections, sliding notification and distance panels, the
 * punk-bash counter, tutorial prompts and the next Facebook friend to beat. Show resets the panels
 * and chooses between showing or hiding the powerup buttons. Update then polls GameData every
 * frame to refresh labels and start panel animations. The tweening flag lets only one notification
 * coroutine use the panel at a time, and m_DistanceShown stops repeat distance popups.
 * LoadTutorialSprites calls StopAllCoroutines, so any coroutine started before it in Show is
 * cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuPlay : IMenu
{
	#region Notification Type Enum

	/// <summary>
	/// Chooses the panel layout in StartNotificationTween: DailyTaskLetter shows only the letters
	/// label, DailyTaskComplete shows title and subtitle without an icon, and Mission and
	/// Achievement also show an icon with their own sprite.
	/// </summary>
	public enum NotificationType
	{
		Achievement,
		Mission,
		DailyTaskLetter,
		DailyTaskComplete
	}

	#endregion

	#region Tutorial Instruction Class

	public class TutorialInstruction
	{
		public TutorialInstruction()
		{
		}
	}

	#endregion

	#region Constants

	private const float MULTIPLIER_HEIGHT_DAMPING = 3f;

	/// <summary>
	/// Turns GameData.MultiplierHeight into the fill sprite's y scale; a height of 0.5 gives 185.
	/// </summary>
	private const float MULTIPLIER_HEIGHT_SCALE = 370f;

	/// <summary>
	/// Slide time for the notification, distance and punk panels. It is also waited out after a
	/// slide-out before a flag is cleared, so the next slide-in never starts mid-tween.
	/// </summary>
	private const float POSITION_TWEEN_TIME = 0.50f;

	/// <summary>
	/// With the extra 0.5 s added at each use, notifications, the distance panel and the multiplier
	/// glow each stay up for 3.5 s.
	/// </summary>
	private const float ACHIEVEMENT_HOLD_TIME = 3f;

	private const bool ALLOWING_NIL_FACEBOOK_SCORES = false;
	#endregion

	#region Members

	/// <summary>
	/// Fallback texture for a friend to beat who has no profile picture.
	/// </summary>
	public Texture2D emptyFacebookPic;

	public GameObject ScorePanelObject;

	public UISprite ScorePanelBack;

	public UILabel ScoreLabel;

	public GameObject CoinPanelSprite;

	public UILabel CoinLabel;

	public GameObject ResurrectionPanelSprite;

	public UISprite ResurrectionPanelBack;

	public UILabel ResurrectionLabel;

	public GameObject MultiplierBarObject;

	public UISprite MultiplierBarFill;

	public UISprite MultiplierBarGlow;

	public UILabel MultiplierBarLabel;

	public ButtonEventHandler PauseButton;

	public ButtonEventHandler BoostButton;

	public ButtonEventHandler SuperBoostButton;

	public ButtonEventHandler SuperResurrectionButton;

	public GameObject AchievementPanelObject;

	public UISprite AchievementIcon;

	public UILabel AchievementTitleLabel;

	public UILabel AchievementSubTitleLabel;

	public UILabel LettersLabel;

	public GameObject DistancePanelObject;

	public UILabel DistancePanelLabel;

	public GameObject PunkPanelObject;

	public UILabel PunkPanelLabel;

	public UILabel CollectPanelLabel;

	public UILabel ResumeLabel;

	public UILabel ResumeCountdownLabel;

	/// <summary>
	/// Friend-to-beat widgets, filled by CalculateNextFriend and refreshed with the remaining score
	/// gap by Update.
	/// </summary>
	public UILabel FacebookFriendScore;
	public UITexture FacebookFriendProfileTexture;
	public GameObject FacebookFriendParent;

	#endregion

	#region State

	/// <summary>
	/// True while ShowDistanceASync runs. Update checks it so that a distance sitting on a multiple
	/// for many frames starts only one popup.
	/// </summary>
	private bool m_DistanceShown;

	/// <summary>
	/// Tracks whether the punk panel is slid in, so its position tween starts only when the player
	/// enters or leaves a bash cell.
	/// </summary>
	private bool m_ChavPanelShowing;

	/// <summary>
	/// Last punk count shown, stored as GameData.ChavsHit - 1. Update redraws the label only when
	/// this value changes.
	/// </summary>
	private int ChavsBashed;

	private GamePlayer m_PlayerObject;

	private bool Showing;

	/// <summary>
	/// Starts true, so Update does no friend tracking until CalculateNextFriend has found a
	/// higher-scoring friend.
	/// </summary>
	bool hasBeatAll = true;

	public GameObject ResumeCountdownParent;

	AVFacebookFriend toBeatFriend;

	public double resetTimeInMin = 0.1;		//player gets killed if pause for longer than this

	/// <summary>
	/// Deadline in Unix seconds by which the app must resume; -1 means no deadline is pending.
	/// </summary>
	double pauseTime = -1;

	#endregion

	#region Standard Callbacks

	/// <summary>
	/// m_PlayerObject is cached here, and the button handlers call it without another lookup.
	/// </summary>
	private void Start()
	{
		PauseButton.onTouchUpInside += PauseButtonOnClick;
		BoostButton.onTouchUpInside += BoostButtonOnClick;
		SuperBoostButton.onTouchUpInside += SuperBoostButtonOnClick;
		SuperResurrectionButton.onTouchUpInside += SuperResurrectionButtonOnClick;

		m_PlayerObject = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;

		NGUITools.SetActive(PauseButton.gameObject, true);

		InitCollectableItem();
	}

	/// <summary>
	/// On suspend, stores a deadline of now plus resetTimeInMin * 60 seconds. With 0.1 and a
	/// suspend at t=1000, the deadline is 1006. Resuming at 1010 ends the run if the game is still
	/// Playing. An earlier resume opens the pause menu instead.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		// Only the difference between two readings matters, so any fixed epoch would give the same
		// result.
		System.DateTime epoch= new System.DateTime(1970,1,1, 0, 0, 0, DateTimeKind.Utc);
		double currentTime =(System.DateTime.UtcNow - epoch).TotalSeconds;

		if(pauseStatus == true)
		{
			pauseTime = currentTime + (resetTimeInMin * 60);
		}
		else
		{
			if(pauseTime > 0 && currentTime > pauseTime)
			{
				GamePlayer player = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
					
				// The run is ended only if a GamePlayer still exists and the state is still
				// Playing.
				if(player != null && GameData.GameState == GameState.Playing)
				{		
					NMenuManager.Manager.PopMenu();
					player.KillPlayer(true);
					NMenuManager.Manager.EndGame();
				}

				pauseTime = -1;
			}
			else
			{
				// Routed through the pause handler, whose guards skip the pause menu if the player
				// is dead, not Playing or in a cutscene.
				PauseButtonOnClick(null, null);
			}
		}
	}

	private void SuperResurrectionButtonOnClick(object sender, EventArgs e)
	{
		if (GameData.IsInTutorial) {
			return;
		}

		// The button is hidden after use and shows again only when ShowPowerups runs.
		m_PlayerObject.ActivateSuperResurrection();
		
		NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
	}

	private void SuperBoostButtonOnClick(object sender, EventArgs e)
	{
		if (GameData.IsInTutorial) {
			return;
		}

		// Counts as Boost mission progress. Stock is consumed only while PermaSuperBoost is 0.
		Mission.AddProgressToMissions(MissionType.Boost, 1);
		if (PlayerData.PermaSuperBoost == 0) {
			--GameData.SuperBoostQuantity;
		}
		GameData.IsSuperBoosting = true;
		m_PlayerObject.SetPlayerAsPowered();

		// Both boost buttons are hidden, so only one boost can be used until ShowPowerups shows
		// them again.
		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
	}

	private void BoostButtonOnClick(object sender, EventArgs e)
	{
		if (GameData.IsInTutorial) {
			return;
		}

		// Same pattern as the super boost: mission progress, then a stock decrement unless
		// PermaBoost is nonzero.
		Mission.AddProgressToMissions(MissionType.Boost, 1);
		if (PlayerData.PermaBoost == 0) {
			--GameData.BoostQuantity;
		}
		GameData.IsBoosting = true;
		m_PlayerObject.SetPlayerAsPowered();

		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
	}

	private void PauseButtonOnClick(object sender, EventArgs e)
	{
		// Opens the pause menu only for a live player in the Playing state with no camera cutscene
		// running.
		if(m_PlayerObject!= null && !m_PlayerObject.IsDead && GameData.GameState == GameState.Playing && !GameData.IsCameraInCutscene)
		{
		NMenuManager.Manager.DisplayPauseMenu();
		}
	}

	public override void OnBackButtonPressed()
	{
		PauseButtonOnClick(null, null);
	}

	#endregion

	#region Public Functions

	/// <summary>
	/// Runs a 3-2-1 countdown, one step per second. Each digit's parent starts at 5x scale and the
	/// label at alpha 0, then both tween to normal over 0.6 s. GameState is set back to Playing
	/// only after about 3 s, once the countdown ends.
	/// </summary>
	public IEnumerator WaitForPauseResume()
	{
		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
		NGUITools.SetActive(SuperResurrectionButton.gameObject, false);

		NGUITools.SetActive(ResumeLabel.gameObject, true);
		NGUITools.SetActive(ResumeCountdownLabel.gameObject, true);

		if(GameData.IsInTutorial)
		{
			ResumeCountdownParent.transform.localPosition = new Vector3(0, 200f, 0f);
		}
		else
		{
			ResumeCountdownParent.transform.localPosition = new Vector3(0, 40f, 0f);
		}

		ResumeCountdownLabel.text = "3";
		// The parent is scaled rather than the label itself, so the tween returns it to
		// Vector3.one without changing the label's own scale.
		ResumeCountdownLabel.transform.parent.localScale = new Vector3(5f, 5f, 5f);
		ResumeCountdownLabel.alpha = 0f;
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.parent.gameObject, 0.6f, Vector3.one);
		TweenAlpha.Begin(ResumeCountdownLabel.gameObject, 0.6f, 1f);

		yield return new WaitForSeconds(1f);
		
		ResumeCountdownLabel.text = "2";
		ResumeCountdownLabel.transform.parent.localScale = new Vector3(5f, 5f, 5f);
		ResumeCountdownLabel.alpha = 0f;
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.parent.gameObject, 0.6f, Vector3.one);
		TweenAlpha.Begin(ResumeCountdownLabel.gameObject, 0.6f, 1f);
		
		yield return new WaitForSeconds(1f);
		
		ResumeCountdownLabel.text = "1";
		ResumeCountdownLabel.transform.parent.localScale = new Vector3(5f, 5f, 5f);
		ResumeCountdownLabel.alpha = 0f;
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.parent.gameObject, 0.6f, Vector3.one);
		TweenAlpha.Begin(ResumeCountdownLabel.gameObject, 0.6f, 1f);

		yield return new WaitForSeconds(1f);

		ResumeLabel.gameObject.SetActive(false);
		ResumeCountdownLabel.gameObject.SetActive(false);

		// Past 20 m, ShowPause keeps all powerup buttons hidden. Before that, ShowPowerups
		// restores the ones the player owns.
		if (GameData.DistanceThisRun >= 20) {

		ShowPause();
		} else {
			ShowPowerups();
		}

		GameData.GameState = GameState.Playing;
	}

	/// <summary>
	/// LoadTutorialSprites stops every coroutine on this component, including any notification or
	/// distance slide in progress. That is why tweening and m_DistanceShown are reset below and
	/// both panels are sent back to their resting positions. UpdateMultiplierDisplay runs after it,
	/// so its glow coroutine survives.
	/// </summary>
	public override void Show()
	{
		base.Show();

		AVAdwhirlManager.Instance.HideAdvert();
		
		Showing = true;

		UpdateCoinDisplay();

		LoadTutorialSprites();

		UpdateMultiplierDisplay();
		UpdateMultiplierBar(false);
		
		UpdateResurrectionDisplay();

		// Restarts the punk count for this showing.
		ChavsBashed = 0;
		
		// y 42 is the notification panel's resting position; StartNotificationTween slides it to
		// -42 to show it.
		AchievementPanelObject.transform.localPosition = new Vector3(0f, 42f, 0f);

		tweening = false;

		TweenPosition.Begin(AchievementPanelObject, POSITION_TWEEN_TIME, new Vector3(0f, 42f, 0f));

		// The distance panel rests at x -100 and moves to x 100 while a distance is shown.
		TweenPosition.Begin(DistancePanelObject, POSITION_TWEEN_TIME, new Vector3(-100f, -270f, 0f));

		m_DistanceShown = false;

		// Button layout is applied only while Playing, using the same 20 m rule as the end of the
		// resume countdown.
		if (GameData.GameState == GameState.Playing) {
		if(GameData.DistanceThisRun >= 20) { 

		ShowPause();
		} else {
			ShowPowerups();
		}
		}
		
		// Recomputed on each show because the run score may have passed the previous target.
		CalculateNextFriend();
		
		
		NGUITools.SetActive(ResumeLabel.gameObject, false);
		NGUITools.SetActive(ResumeCountdownLabel.gameObject, false);


	}

	/// <summary>
	/// Scans the friend list from the last index to the first. It stops at the first friend who is
	/// not the player, has a positive score, and scores above the current run. With scores [900,
	/// 500, 200] and a run score of 300, it skips 200 and picks 500 at index 1. If the list is
	/// sorted descending, that is the lowest score still ahead.
	/// </summary>
	public void CalculateNextFriend()
	{
		if (AVFacebookManager.Instance().SupportedPlatforms () )
				{
									
						int my_score = (int)GameData.ScoreThisRun;
						int next_friend_index = -1;
						for (int i = AVFacebookManager.Instance().facebookFriends.Count - 1; i >= 0; i--) {
							if ((AVFacebookManager.Instance().facebookFriends [i].ID != AVFacebookManager.Instance().myFacebookID) && (AVFacebookManager.Instance().facebookFriends [i].Score > 0) && (my_score < AVFacebookManager.Instance().facebookFriends [i].Score)) {
							next_friend_index = i;
								break;
							}
						}
	
						if (next_friend_index == -1) {
				hasBeatAll = true;
				toBeatFriend =null;
					} else {
				hasBeatAll = false;
				toBeatFriend = AVFacebookManager.Instance().facebookFriends [next_friend_index];
					}
					
					if (!hasBeatAll) {

				// The material is created once, with an unlit transparent shader, so later calls
				// only swap its mainTexture.
				FacebookFriendParent.SetActive(true);

				FacebookFriendProfileTexture.gameObject.SetActive(true);
				FacebookFriendScore.text = toBeatFriend.Score.ToString("#,##0");
				
				// do the image
				if(FacebookFriendProfileTexture.material == null)
				{
					Shader highlightShader = Shader.Find("Unlit/Transparent Colored");
					Material transparentMaterial = new Material(highlightShader);
					
					FacebookFriendProfileTexture.material = transparentMaterial;
				}
				
				if (toBeatFriend.ProfilePicture != null)
					{
					FacebookFriendProfileTexture.material.mainTexture =  toBeatFriend.ProfilePicture;
					}
					else
					{
					FacebookFriendProfileTexture.material.mainTexture = 
						emptyFacebookPic;
					}

					FacebookFriendParent.transform.localPosition = new Vector3(-39, 0, 0);

					FacebookFriendProfileTexture.transform.localScale = new Vector3(64, 64, 1);
					} else {
					
					// No one left to beat: the score text is cleared and the friend widgets are
					// hidden.
					FacebookFriendScore.text = string.Empty;

					NGUITools.SetActive(FacebookFriendParent, false);

					NGUITools.SetActive (FacebookFriendProfileTexture.gameObject, false);
					}
				}
	}

	public override void Hide()
	{
		base.Hide();

		Showing = false;
	}

	/// <summary>
	/// Hides all three powerup buttons; resuming after 20 m uses this to keep them hidden.
	/// </summary>
	private void ShowPause()
	{
		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
		NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
	}

	/// <summary>
	/// Each button shows when the player holds at least one of that item or its permanent flag is
	/// 1. In the tutorial all three are hidden.
	/// </summary>
	private void ShowPowerups()
	{
		if (!GameData.IsInTutorial) {
			if (PlayerData.Boost > 0 || PlayerData.PermaBoost == 1) {
				NGUITools.SetActive (BoostButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive (BoostButton.gameObject, false);
			}
			if (PlayerData.SuperBoost > 0 || PlayerData.PermaSuperBoost == 1) {
				NGUITools.SetActive (SuperBoostButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive (SuperBoostButton.gameObject, false);
			}
			if (PlayerData.SuperResurrection > 0 || PlayerData.PermaResurrection == 1) {
				NGUITools.SetActive (SuperResurrectionButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive (SuperResurrectionButton.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive (BoostButton.gameObject, false);
			NGUITools.SetActive (SuperBoostButton.gameObject, false);
			NGUITools.SetActive (SuperResurrectionButton.gameObject, false);
		}
	}

	public void HideStartingConsumables()
	{
		NGUITools.SetActive (BoostButton.gameObject, false);
		NGUITools.SetActive (SuperBoostButton.gameObject, false);
		NGUITools.SetActive (SuperResurrectionButton.gameObject, false);
	}

	/// <summary>
	/// Coins are shown with thousands separators. The panel is then shifted left by the label's
	/// measured width to keep its right edge near x 120; a label 40 wide puts the panel at x 80.
	/// </summary>
	public void UpdateCoinDisplay()
	{
		CoinLabel.text = GameData.CoinsCollectedOnRun.ToString("N0");
		Bounds size = NGUIMath.CalculateRelativeWidgetBounds(CoinPanelSprite.transform, CoinLabel.transform);
		CoinPanelSprite.transform.localPosition = new Vector3(120 - size.size.x, -105, 0);
		UpdateMultiplierBar();
	}

	public void UpdateMultiplierDisplay()
	{
		// Shows the multiplier rounded to a whole number with an "x" suffix, for example "3x".
		// Every call, including the one from Show, plays the sound and glow.
		MultiplierBarLabel.text = GameData.GetCurrentInGameMultiplier().ToString("N0") + "x";

		AudioManager.Manager.PlaySound(AudioManager.Manager.MenuMultiplierPower);

		StartCoroutine(FadeInMultiplierGlow());

		UpdateMultiplierBar();
	}

	/// <summary>
	/// The glow fades in over 0.5 s, holds for 3.5 s, then fades out over 0.5 s.
	/// </summary>
	private IEnumerator FadeInMultiplierGlow()
	{
		MultiplierBarGlow.color = new Color(255, 255, 255, 0);
		TweenColor.Begin(MultiplierBarGlow.gameObject, 0.5f, Color.white);

		yield return new WaitForSeconds(ACHIEVEMENT_HOLD_TIME + 0.5f);

		TweenColor.Begin(MultiplierBarGlow.gameObject, 0.5f, new Color(255, 255, 255, 0));
	}

	public void UpdateMultiplierBar()
	{
		UpdateMultiplierBar(true);
	}

	public void UpdateMultiplierBar(bool animated)
	{
		// Width stays fixed at 23 and only the height follows the multiplier. A zero or negative
		// height is floored to 0.01 so the y scale stays above zero.
		float barHeight = MULTIPLIER_HEIGHT_SCALE * GameData.MultiplierHeight;

		if (barHeight <= 0)
		{
			barHeight = 0.01f;
		}

		if (animated) {
			// The animated path eases to the new height over 0.3 s. The other path snaps to it.
			TweenScale tween = TweenScale.Begin (MultiplierBarFill.gameObject, 0.3f, new Vector3 (23, barHeight, 1));
			tween.method = UITweener.Method.EaseOut;
		}
		else {
			MultiplierBarFill.transform.localScale = new Vector3 (23, barHeight, 1);
		}
	}

	/// <summary>
	/// Uses the same right-alignment as the coin panel, at y -175. The panel is hidden when the
	/// player has no resurrections.
	/// </summary>
	public void UpdateResurrectionDisplay()
	{
		if (GameData.ResurrectionQuantity > 0)
		{
			if (!ResurrectionPanelSprite.activeSelf)
			{
				NGUITools.SetActive(ResurrectionPanelSprite, true);
			}

			ResurrectionLabel.text = GameData.ResurrectionQuantity.ToString("N0");
			Bounds size = NGUIMath.CalculateRelativeWidgetBounds(ResurrectionPanelSprite.transform, ResurrectionLabel.transform);
			ResurrectionPanelSprite.transform.localPosition = new Vector3(120 - size.size.x, -175, 0);
		}
		else
		{
			NGUITools.SetActive(ResurrectionPanelSprite, false);
		}
	}

	/// <summary>
	/// The icon name only picks the type: empty means daily task complete, "achievement-icon2"
	/// means achievement, and anything else means mission. StartNotificationTween then sets the
	/// sprite itself.
	/// </summary>
	public void DisplayNotification(string title, string message, string iconName)
	{
		if (iconName == string.Empty) // empty string for daily task
		{
			StartCoroutine(StartNotificationTween(title, message, NotificationType.DailyTaskComplete));
		}
		else if (iconName == "achievement-icon2")
		{
			StartCoroutine(StartNotificationTween(title, message, NotificationType.Achievement));
		}
		else
		{
			StartCoroutine(StartNotificationTween(title, message, NotificationType.Mission));
		}
	}

	public void DisplayLetterNotification()
	{
		StartCoroutine(StartNotificationTween(string.Empty, string.Empty, NotificationType.DailyTaskLetter));
	}

	/// <summary>
	/// True while a notification holds the panel. Other StartNotificationTween calls poll each
	/// frame until it clears.
	/// </summary>
	bool tweening;

	/// <summary>
	/// Waits its turn, or gives up if the menu's Panel becomes inactive. It then fills the panel,
	/// slides it to y -42, holds for 3.5 s, slides back, and waits 0.5 s more before releasing the
	/// panel. Each notification takes about 4.5 s.
	/// </summary>
	private IEnumerator StartNotificationTween(string title, string message, NotificationType type)
	{
		while (tweening) 
		{
			if(!Panel.activeSelf){ yield break; }
			yield return new WaitForEndOfFrame();
		}

		// Clears the flag when giving up, so later notifications are not stuck waiting.
		if(!Panel.activeSelf)
		{
			tweening = false;
			yield break;
		}

		tweening = true;
		
		// Builds the word in uppercase. One colour tag goes before the first collected letter and
		// another before the first uncollected letter. For "PUNK" with 2 collected, the result is
		// tag, "PU", second tag, "NK".
		if (type == NotificationType.DailyTaskLetter)
		{
			string currentWord = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
			string displayedWordString = string.Empty;

			bool hitYellow = false, hitGrey = false;
			for (int i = 0; i < currentWord.Length; i++)
			{
				if (i < DailyTaskManager.Manager.GetNumLettersCollected())
				{
					if (!hitYellow)
					{
						hitYellow = true;
						displayedWordString += "[FFBA00]";
					}
				}
				else
				{
					if (!hitGrey)
					{
						hitGrey = true;
						displayedWordString += "[888888]";
					}
				}

				displayedWordString += currentWord[i];
			}
			
			LettersLabel.text = displayedWordString;
			
			NGUITools.SetActive(LettersLabel.gameObject, true);
			NGUITools.SetActive(AchievementIcon.gameObject, false);
			NGUITools.SetActive(AchievementTitleLabel.gameObject, false);
			NGUITools.SetActive(AchievementSubTitleLabel.gameObject, false);
		}
		else
		{
			if (type == NotificationType.DailyTaskComplete)
			{
				NGUITools.SetActive(AchievementIcon.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(AchievementIcon.gameObject, true);

				string iconName = (type == NotificationType.Mission) ? "mission-icon" : "achievement-icon2";
				
				AchievementIcon.spriteName = iconName;
				// MakePixelPerfect sets the sprite to its native size, and the next line halves
				// it.
				AchievementIcon.MakePixelPerfect();
				AchievementIcon.transform.localScale *= 0.5f;
			}

			NGUITools.SetActive(AchievementTitleLabel.gameObject, true);
			NGUITools.SetActive(AchievementSubTitleLabel.gameObject, true);
			NGUITools.SetActive(LettersLabel.gameObject, false);

			AchievementTitleLabel.text = title;
			AchievementSubTitleLabel.text = message;
		}

		TweenPosition posTween = TweenPosition.Begin(AchievementPanelObject, POSITION_TWEEN_TIME, new Vector3(0f, -42f, 0f));
		posTween.method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(ACHIEVEMENT_HOLD_TIME + 0.5f);
		
		posTween = TweenPosition.Begin(AchievementPanelObject, POSITION_TWEEN_TIME, new Vector3(0f, 42f, 0f));
		posTween.method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(POSITION_TWEEN_TIME);
		
		tweening = false;
	}

	/// <summary>
	/// Slides in to x 100, holds for 3.5 s, slides out, then waits for the slide to end before
	/// Update may start another popup.
	/// </summary>
	private IEnumerator ShowDistanceASync(int distance)
	{
		m_DistanceShown = true;

		DistancePanelLabel.text = distance.ToString("N0") + "m";

		TweenPosition posTween = TweenPosition.Begin(DistancePanelObject, POSITION_TWEEN_TIME, new Vector3(100f, -270f, 0f));
		
		yield return new WaitForSeconds(ACHIEVEMENT_HOLD_TIME + 0.5f);
		
		posTween = TweenPosition.Begin(DistancePanelObject, POSITION_TWEEN_TIME, new Vector3(-100f, -270f, 0f));
		posTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(POSITION_TWEEN_TIME);
		
		m_DistanceShown = false;
	}

	#endregion

	#region Utility Functions

	/// <summary>
	/// Hides every tutorial sprite and the lean labels, then stops all coroutines on this
	/// component. In the tutorial it schedules one coroutine per prompt, each waiting for its run
	/// distance. Several prompts share the same sprite, so a later prompt takes it over.
	/// </summary>
	private void LoadTutorialSprites()
	{
		NGUITools.SetActive(PrimaryTutorialSprite.gameObject, false);
		NGUITools.SetActive(SecondaryTutorialSprite.gameObject, false);
		NGUITools.SetActive(TertiaryTutorialSprite.gameObject, false);
		NGUITools.SetActive(TutorialSprite4.gameObject, false);
		NGUITools.SetActive(TutorialSprite5.gameObject, false);
		NGUITools.SetActive(TutorialSprite6.gameObject, false);
		NGUITools.SetActive(LeanLeftLabel.gameObject, false);
		NGUITools.SetActive(LeanRightLabel.gameObject, false);

		StopAllCoroutines();

		if (GameData.IsInTutorial)
		{
			// Up arrows move from y -150 to 150, and down arrows reverse the pair. Left and right
			// arrows use x ±150.
			Vector3 vecUp = new Vector3(0, -150, 0);
			Vector3 vecDown = new Vector3(0, 150, 0);
			Vector3 vecLeft = new Vector3(-150, 0, 0);
			Vector3 vecRight = new Vector3(150, 0, 0);

			UITweener[] tweens = PrimaryTutorialSprite.GetComponentsInChildren<UITweener>();

			foreach (UITweener tween in tweens)
			{
				// Resets the tweens under the primary sprite so an earlier run's animation does
				// not carry over.
				tween.Reset();
				tween.StopAllCoroutines();
			}

			// Each step pairs a text sprite with an arrow sprite over the same distance and
			// duration. Rotations of 180, 90 and 270 reuse the up-arrow sprite for the other
			// directions.
			StartCoroutine(ShowTutorialText(TutorialSprite5, "tut-device-bashpunks", new Vector3(0, 70, 0), TutorialData.DISTANCE_BASH_PUNKS, 2.5f));
			StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-arrow-tilt", new Vector3(0, -50, 0), TutorialData.DISTANCE_BASH_PUNKS, 2.5f));

			StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-swipeup", new Vector3(0, -70, 0), TutorialData.DISTANCE_JUMPING, 3f));
			StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-uparrow", new Vector3(0, 70, 0), TutorialData.DISTANCE_JUMPING, 3f));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 225, vecUp, vecDown));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 275, vecUp, vecDown));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 325, vecUp, vecDown));

			StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-swipedown", new Vector3(0, 70, 0), TutorialData.DISTANCE_SLIDING, 3f));
			StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-uparrow", new Vector3(0, -70, 0), TutorialData.DISTANCE_SLIDING, 3f, 180));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 400, vecDown, vecUp, 180));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 450, vecDown, vecUp, 180));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 500, vecDown, vecUp, 180));

			StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-swipeleftright", new Vector3(0, 70, 0), TutorialData.DISTANCE_TURNING, 3f));
			StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-uparrow", new Vector3(-130, -50, 0), TutorialData.DISTANCE_TURNING, 3f, 90f));
			StartCoroutine(ShowTutorialText(TertiaryTutorialSprite, "tut-uparrow", new Vector3(130, -50, 0), TutorialData.DISTANCE_TURNING, 3f, 270f));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 600, vecRight, vecLeft, 90f));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 650, vecLeft, vecRight, 270f));
			StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 700, vecRight, vecLeft, 90f));
			
			StartCoroutine(ShowTutorialText(TutorialSprite5, "tut-device-avoidnarrow", new Vector3(0, 100, 0), TutorialData.DISTANCE_TILTING, 3f));
			StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-arrow-tilt", new Vector3(0, -50, 0), TutorialData.DISTANCE_TILTING, 3f));

			StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-scoremultiplier", new Vector3(0, -50, 0), TutorialData.DISTANCE_SCORE_MULTIPLIER, 4f));
			StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-scoremultiplier-arrow", new Vector3(-120, 110, 0), TutorialData.DISTANCE_SCORE_MULTIPLIER, 4f));
		}
	}

	private IEnumerator ShowTutorialTextWithSprite()
	{
		yield break;
	}

	private IEnumerator ShowTutorialText(UISprite sprite, string spriteName, Vector3 pos, int distance, float time)
	{
		// These overloads default rotation to 0 and showKeys to false. Yielding the nested
		// StartCoroutine makes the wrapper finish only when the full version does.
		yield return StartCoroutine(ShowTutorialText(sprite, spriteName, pos, distance, time, 0));
	}

	private IEnumerator ShowTutorialText(UISprite sprite, string spriteName, Vector3 pos, int distance, float time, float rotation)
	{
		yield return StartCoroutine(ShowTutorialText(sprite, spriteName, pos, distance, time, rotation, false));
	}

	private IEnumerator ShowTutorialText(UISprite sprite, string spriteName, Vector3 pos, int distance, float time, float rotation, bool showKeys)
	{
		// Polls once per frame until the run reaches the prompt's distance.
		while (GameData.DistanceThisRun < distance)
		{
			yield return new WaitForEndOfFrame();
		}

		// A prompt is skipped if the run is already more than 25 m past its distance. A prompt at
		// 100 is dropped if the first check sees 130.
		if (GameData.DistanceThisRun > distance + 25)
		{
			yield break;
		}

		NGUITools.SetActive(sprite.gameObject, true);
		
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();

		sprite.transform.localPosition = pos;
		sprite.transform.localRotation = Quaternion.Euler(0, 0, rotation);

		// Places the A and D labels 77 units either side of the sprite and 40 below it, fading
		// them in over 0.5 s.
		if (showKeys)
		{
			LeanLeftLabel.gameObject.SetActive(true);
			LeanRightLabel.gameObject.SetActive(true);
			LeanLeftLabel.transform.localPosition = new Vector3(-77f, pos.y - 40f, 0);
			LeanRightLabel.transform.localPosition = new Vector3(77f, pos.y - 40f, 0);
			LeanLeftLabel.text = "A";
			LeanRightLabel.text = "D";
			LeanLeftLabel.alpha = 0;
			LeanRightLabel.alpha = 0;
			TweenAlpha.Begin(LeanLeftLabel.gameObject, 0.5f, 1);
			TweenAlpha.Begin(LeanRightLabel.gameObject, 0.5f, 1);
		}
		
		sprite.color = new Color(255, 255, 255, 0);
		TweenColor.Begin(sprite.gameObject, 0.5f, Color.white);

		yield return new WaitForSeconds(time);

		// The sprite may be destroyed during the wait; Unity's == null is true for destroyed
		// objects.
		if (sprite == null)
		{
			yield break;
		}

		TweenColor.Begin(sprite.gameObject, 0.5f, new Color(255, 255, 255, 0));

		if (showKeys)
		{
			TweenAlpha.Begin(LeanLeftLabel.gameObject, 0.5f, 0);
			TweenAlpha.Begin(LeanRightLabel.gameObject, 0.5f, 0);
		}
	}

	private IEnumerator ShowArrow(UISprite sprite, string spriteName, int distance, Vector3 vecFrom, Vector3 vecTo)
	{
		yield return StartCoroutine(ShowArrow(sprite, spriteName, distance, vecFrom, vecTo, 0));
	}

	/// <summary>
	/// Uses the same distance window as the text prompts. The arrow fades in over 0.25 s while
	/// moving from vecFrom to vecTo over 1 s, and starts fading out at 0.5 s, so it vanishes as it
	/// arrives.
	/// </summary>
	private IEnumerator ShowArrow(UISprite sprite, string spriteName, int distance, Vector3 vecFrom, Vector3 vecTo, float rotation)
	{
		while (GameData.DistanceThisRun < distance)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if (GameData.DistanceThisRun > distance + 25)
		{
			yield break;
		}

		NGUITools.SetActive(sprite.gameObject, true);

		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();

		sprite.transform.localPosition = vecFrom;
		sprite.color = new Color(255, 255, 255, 0);

		sprite.transform.localRotation = Quaternion.Euler(0, 0, rotation);

		TweenColor.Begin(sprite.gameObject, 0.25f, Color.white);
		TweenPosition posTween = TweenPosition.Begin(sprite.gameObject, 1f, vecTo);
		posTween.method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(0.5f);
		
		if (sprite == null)
		{
			yield break;
		}

		TweenColor.Begin(sprite.gameObject, 0.5f, new Color(255, 255, 255, 0));
	}

	#endregion

	#region Mono Behaviour

	private void Update()
	{
		CollectPanelLabel.text = NMenuManager.Manager.GetCollectablesMenu().GetAmountString();
		
		string scoreText = GameData.ScoreThisRun.ToString("N0");

		// The score panel background is re-laid out only when the formatted length changes. Going
		// from 999 to 1,000 (3 to 5 characters) moves it to -0.8 times the label width.
		if (ScoreLabel.text.Length != scoreText.Length)
		{
			ScoreLabel.text = scoreText;

			Bounds size = NGUIMath.CalculateRelativeWidgetBounds(ScorePanelObject.transform, ScoreLabel.transform);
			ScorePanelBack.transform.localPosition = new Vector3(-size.size.x * 0.8f, 0, 0);
		}
		else
		{
			ScoreLabel.text = scoreText;
		}

		// Pops up at every nonzero exact multiple of GameConstants.DistanceToDisplayCounter,
		// unless a popup is already showing.
		if (!m_DistanceShown && GameData.DistanceThisRun % GameConstants.DistanceToDisplayCounter == 0 && GameData.DistanceThisRun != 0)
		{
			StartCoroutine(ShowDistanceASync(GameData.DistanceThisRun));
		}

		// The label is redrawn when the hit count changes. Each change sets its scale to 48, then
		// eases it down to 41 over 0.2 s.
		if (m_ChavPanelShowing && ChavsBashed != GameData.ChavsHit - 1)
		{
			ChavsBashed = GameData.ChavsHit - 1;
			PunkPanelLabel.text = "Punks Bashed:" + Environment.NewLine + ChavsBashed.ToString("N0");
			PunkPanelLabel.transform.localScale = new Vector3(48, 48, 1);
			
			TweenScale tweenScale = TweenScale.Begin(PunkPanelLabel.gameObject, 0.2f, new Vector3(41, 41, 1));
			tweenScale.method = UITweener.Method.EaseOut;
		}
		
		// The punk panel slides to x 100 while the player is in a ChavBash cell and back to x -100
		// otherwise. Outside such cells the count is reset to -1.
		if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.CellType == enCellType.ChavBash)
		{
			if (!m_ChavPanelShowing)
			{
				m_ChavPanelShowing = true;

				TweenPosition tweenPos = TweenPosition.Begin(PunkPanelObject, POSITION_TWEEN_TIME, new Vector3(100f, -360f, 0f));
				tweenPos.method = UITweener.Method.EaseInOut;
			}
		}
		else
		{
			ChavsBashed = -1;

			if (m_ChavPanelShowing)
			{
				m_ChavPanelShowing = false;

				TweenPosition tweenPos = TweenPosition.Begin(PunkPanelObject, POSITION_TWEEN_TIME, new Vector3(-100f, -360f, 0f));
				tweenPos.method = UITweener.Method.EaseInOut;
			}
		}

		// Resurrection widgets are drawn at half alpha while a cooldown or an active resurrection
		// remains.
		if (GameData.ResurrectionCooldownLeft > 0 || GameData.ResurrectionTimeLeft > 0)
		{
			ResurrectionPanelBack.alpha = 0.5f;
			ResurrectionLabel.alpha = 0.5f;
		}
		else
		{
			ResurrectionPanelBack.alpha = 1;
			ResurrectionLabel.alpha = 1;
		}
		
		// While a message box is up, a pause is requested every frame; PauseButtonOnClick's guards
		// decide whether the menu opens.
		if(AVMsgBox.IsShowingDialog())
		{
			PauseButtonOnClick(this, null);
		}

		if (AVFacebookManager.Instance().SupportedPlatforms () && !hasBeatAll && toBeatFriend != null) 
				{
			// Once the score reaches the target, the next friend is chosen. Otherwise the gap is
			// shown: a target of 5,000 with a score of 4,200 shows "800".
			if (GameData.ScoreThisRun >= toBeatFriend.Score) 
						{
							CalculateNextFriend ();
						} else {
				FacebookFriendScore.text = (toBeatFriend.Score - GameData.ScoreThisRun).ToString ("#,##0");
			}
				}
	}

	#endregion
	
	#region ToString

	public override string ToString()
	{
		return string.Format("Play");
	}

	#endregion

	#region collectable

	/// <summary>
	/// Places the collectable character prefab under the container with an identity local
	/// transform. The container's layer is copied to the root and its direct children only; foreach
	/// over a Transform visits only immediate children.
	/// </summary>
	private void InitCollectableItem()
	{
		csGranRun granRun = FindObjectOfType<csGranRun>();

		GameObject goCollectable = (GameObject)Instantiate(granRun.PickupPrefabs.CollectablesCharacterPrefab);
		goCollectable.transform.parent = CollectableParentContainer.transform;
		goCollectable.layer = CollectableParentContainer.layer;
		goCollectable.transform.localPosition = Vector3.zero;
		goCollectable.transform.localRotation = Quaternion.identity;
		goCollectable.transform.localScale = Vector3.one;

		foreach(Transform t in goCollectable.transform)
		{
			t.gameObject.layer = CollectableParentContainer.layer;
		}
	}
	
	#endregion

	/// <summary>
	/// Parent that receives the collectable instance in InitCollectableItem.
	/// </summary>
	public GameObject CollectableParentContainer;

	/// <summary>
	/// Shared sprites that LoadTutorialSprites hides and its coroutines reuse for text prompts and
	/// arrows.
	/// </summary>
	public UISprite PrimaryTutorialSprite;
	public UISprite SecondaryTutorialSprite;
	public UISprite TertiaryTutorialSprite;
	public UISprite TutorialSprite4;
	public UISprite TutorialSprite5;
	public UISprite TutorialSprite6;

	/// <summary>
	/// Key hint labels, shown only by the showKeys version of ShowTutorialText.
	/// </summary>
	public UILabel LeanLeftLabel;
	public UILabel LeanRightLabel;
}
