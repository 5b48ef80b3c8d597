/*
 * Shows the daily word task: the current word with its collected letters coloured, the day of the
 * streak, and each day's reward, with completed days coloured. Show fills the labels, slides the
 * button panel up into place and clears PlayerData.ShowingNewDailyMissionTag. The back button and
 * the device back key both slide the panel down, and only then pop the menu. Both coroutines set
 * m_Animating while they run, so a back press during a slide does nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuDailyTask : IMenu {

	public ButtonEventHandler BackButton;
	public GameObject ButtonParentObject;
	public GameObject WordParent;
	public UILabel WordLabel;
	public UILabel DayLabel;
	public UILabel[] RewardLabels;

	void Start() {
		BackButton.onTouchUpInside += BackButtonOnClick;
	}

	public override void Show() {
		base.Show();

		UpdateDailyTask();

		StartCoroutine(AnimatedShow());

		PlayerData.ShowingNewDailyMissionTag = false;
	}

	public override void OnUpdate() {
		DailyTaskManager.Manager.UpdateTimer();
	}

	void UpdateDailyTask() {
		DailyTaskManager task = DailyTaskManager.Manager;

		// GetCurrentWord must not return null, because ToUpper runs before the empty check.
		string currentWord = task.GetCurrentWord().ToUpper();
		if(currentWord == string.Empty || !task.WordAvailable) {
			WordLabel.text = "Come back tomorrow for a new word!";
		} else {
			// Clamped so that Substring cannot run past the word. For example, HOUSE with 3
			// letters collected shows HOU in the first colour and SE in the second.
			int collected = Mathf.Min(task.GetNumLettersCollected(), currentWord.Length);
			WordLabel.text = "[FFBA00]" + currentWord.Substring(0, collected) + "[888888]" + currentWord.Substring(collected);
		}

		if(task.LettersCollectedSinceLastCheck()) {
			WordParent.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			AVUtility.TweenScaleEaseInOut(WordParent, TWEEN_SCALE_TIME, Vector3.one);
		}

		// The streak day is shown counting from one and capped at the number of rewards. For
		// example, with 7 rewards, day index 9 shows DAY 7.
		DayLabel.text = "DAY " + Mathf.Min(task.GetCurrentDayIntoStreak() + 1, DailyTaskManager.Rewards.Length);

		for(int i = 0; i < RewardLabels.Length; i++) {
			// Rewards is indexed by label position, so it needs at least as many entries as
			// RewardLabels. The first GetDaysCompleted() rewards get the completed colour.
			RewardLabels[i].text = (i < task.GetDaysCompleted() ? "[FFBA00]" : "[888888]") + DailyTaskManager.Rewards[i].ToString("N0");
		}
	}

	IEnumerator AnimatedShow() {
		m_Animating = true;

		ButtonParentObject.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);

		m_Animating = false;
	}

	IEnumerator AnimatedHide(Action finishAction) {
		m_Animating = true;

		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);

		// The menu is popped only after the slide down has finished.
		finishAction.Invoke();

		m_Animating = false;
	}

	void BackButtonOnClick(System.Object sender, EventArgs e) {
		if(!m_Animating) {
			AudioManager.PlayMenuBack();
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.PopMenu();
			}));
		}
	}

	public override void OnBackButtonPressed() {
		BackButtonOnClick(null, null);
	}

	public override string ToString() {
		return string.Format("Daily Task");
	}
}
