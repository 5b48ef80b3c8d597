/*
 * Shows the missions screen with the completed achievement count, the current mission index and
 * their sum as a multiplier. The buttons slide the panel down and wait for NMenuManager to hide
 * the mission tabs before navigating. Each button checks both the local m_Animating and the
 * manager's MissionsAnimating flag, so taps during either animation are ignored.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuMissions : IMenu {

	public ButtonEventHandler BackButton;
	public ButtonEventHandler AchievementsButton;
	public ButtonEventHandler PlayButton;
	public GameObject ButtonParentObject;
	public UILabel AchievementsLabel;
	public UILabel MissionLabel;
	public UILabel TotalMultiplierLabel;

	public UILabel lbl_FinishedMission;

	// Use this for initialization
	void Start() {	
		// GetComponent returns the ButtonEventHandler on the same object as the assigned field.
		BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
		AchievementsButton.GetComponent<ButtonEventHandler>().onTouchUpInside += AchievementsButtonOnClick;
		PlayButton.GetComponent<ButtonEventHandler>().onTouchUpInside += PlayButtonOnClick;
	}
	
	public override void Show() {
		base.Show();

		UpdateAllMissionTabs();

		StartCoroutine(AnimatedShow());

		// Clearing this flag turns off the mission alert badge the next time the main menu is
		// shown.
		PlayerData.ShowingNewMissionTag = false;
	}

	IEnumerator AnimatedShow() {
		// The panel starts at y = -240 and slides up to 0. m_Animating stays set for the tween
		// time, so the buttons ignore taps until the panel is in place.
		m_Animating = true;
		
		ButtonParentObject.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);

		m_Animating = false;
		yield break;
	}

	IEnumerator AnimatedHide(Action finishAction) {
		m_Animating = true;

		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));
		// Waiting on the manager's coroutine delays the callback until the mission tabs have
		// finished hiding.
		yield return StartCoroutine(NMenuManager.Manager.AnimateHideMissionTabs());
		finishAction.Invoke();

		m_Animating = false;
		yield break;
	}					

	public void UpdateAllMissionTabs() {
		AchievementsLabel.text						= AchievementData.CompletedAchievements().ToString("N0");

		MissionLabel.text							= Mission.CurrentMissionIndex.ToString("N0");

		// The multiplier is achievements plus mission index: 12 achievements at mission index 5
		// gives "x17". The "N0" format adds group separators with no decimals.
		TotalMultiplierLabel.text					= "x" + (AchievementData.CompletedAchievements() + Mission.CurrentMissionIndex).ToString("N0");
	}

	void PlayButtonOnClick(System.Object sender, EventArgs e) {
		if(!NMenuManager.Manager.MissionsAnimating && !m_Animating) {
			Flurry.TrackEvent("PlayGame", "Missions", "Location");
			Flurry.TrackEvent("MissionNav", "Play", "Button");
			AudioManager.Manager.PlaySound(AudioManager.Manager.MenuBongoTry);
			StartCoroutine(AnimatedHide(delegate() {
				// This menu is popped first, then a run is started.
				NMenuManager.Manager.PopMenu();
				NMenuManager.Manager.PlayGame();
			}));
		}
	}

	void AchievementsButtonOnClick(System.Object sender, EventArgs e) {
		if(!NMenuManager.Manager.MissionsAnimating && !m_Animating) {
			Flurry.TrackEvent("MissionNav", "Achievements", "Button");
			AudioManager.PlayMenuForward();
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayAchievementsMenu();
			}));
		}
	}

	void BackButtonOnClick(System.Object sender, EventArgs e) {
		if(!NMenuManager.Manager.MissionsAnimating && !m_Animating) {
			Flurry.TrackEvent("MissionNav", "Back", "Button");
			AudioManager.PlayMenuBack();
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.PopMenu();
			}));
		}
	}

	public override void OnBackButtonPressed() {
		// The hardware back button goes through the same handler, with the same animation guards.
		BackButtonOnClick(null, null);
	}

	public override string ToString() {
		return string.Format("Missions");
	}
}
