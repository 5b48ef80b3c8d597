/*
 * Shows the player's lifetime stats and a row of achievement tabs whose icons mark each
 * achievement as reached or not. Start wires the back and leaderboard buttons and binds each tab's
 * Icon, Title and Desc by child name at fixed positions. Show refreshes icons and stats, slides
 * ButtonParentObject up from 240 units below, sends pending achievements and reskins the
 * leaderboard button with Google Play sprites. Back slides the bar down and pops the menu
 * afterwards, and m_Animating blocks both buttons while either slide runs.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuAchievements : IMenu
{
	/// <summary>
	/// Start overwrites Icon, Title and Desc from ParentObject's children.
	/// </summary>
	[System.Serializable]
	public class AchievementTab
	{
		public GameObject ParentObject;
		public UISprite Icon;
		public UILabel Title;
		public UILabel Desc;
	}

	public ButtonEventHandler BackButton;
	public ButtonEventHandler GameCenterButton;

	public UILabel BestScore;
	public UILabel MostCoins;
	public UILabel FarthestDistance;
	public UILabel TotalCoins;
	public UILabel TotalDistance;

	public UIPanel ScrollPanel;

	public GameObject ButtonParentObject;

	public AchievementTab[] Achievements;

	static Vector3 AchievementIconPos = new Vector3(-90f, 0f, 0f);
	static Vector3 AchievementTitlePos = new Vector3(-90f, 14.5f, 0f);
	static Vector3 AchievementDescPos = new Vector3(-86f, -15.5f, 0f);

	void Start()
	{
		BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
		GameCenterButton.GetComponent<ButtonEventHandler>().onTouchUpInside += GameCenterButtonOnClick;

		for(int i=0; i<Achievements.Length; i++)
		{
			AchievementTab achTab = Achievements[i];
			if(achTab.ParentObject != null)
			{
				// A tab missing the AchievementIcon, Title or Desc child throws here.
				achTab.Icon = achTab.ParentObject.transform.FindChild("AchievementIcon").gameObject.GetComponent<UISprite>();
				achTab.Icon.transform.localPosition = AchievementIconPos;

				achTab.Title = achTab.ParentObject.transform.FindChild("Title").gameObject.GetComponent<UILabel>();
				achTab.Title.transform.localPosition = AchievementTitlePos;

				achTab.Desc = achTab.ParentObject.transform.FindChild("Desc").gameObject.GetComponent<UILabel>();
				achTab.Desc.transform.localPosition = AchievementDescPos;
			}
			else
			{
				// Tabs without a parent are logged and left unbound.
				TorriRo.Debug.Trace("MenuAchievements", "Achievement [" + i.ToString() + "] parent object null!!!!", LogType.Error);
			}
		}
	}

	public override void Show()
	{
		for(int i = 0; i < Achievements.Length; i++)
		{
			// Tabs and AchievementData.Achievements are paired by index, so the data list needs at
			// least as many entries; Progress 10 against Goal 10 counts as reached.
			AchievementData.Achievement currAch = AchievementData.Achievements[i];

			if(currAch.Progress >= currAch.Goal)
			{
				Achievements[i].Icon.spriteName = "achievement-icon2";
			}
			else
			{
				Achievements[i].Icon.spriteName = "achievement-icon-disabled";
			}
		}
		
		// "N0" adds group separators and drops decimals, e.g. 12345 shows as 12,345 in an English
		// culture.
		BestScore.text = PlayerData.BestScore.ToString("N0");
		MostCoins.text = PlayerData.MostCoins.ToString("N0");
		FarthestDistance.text = PlayerData.FurthestDistance.ToString("N0") + "m";
		TotalCoins.text = PlayerData.TotalCoins.ToString("N0");
		TotalDistance.text = PlayerData.TotalDistance.ToString("N0") + "m";

		base.Show();
		
		StartCoroutine(AnimatedShow());
		
		// Send any unsent achievements
		AchievementData.SendAchievementsToGameCenter();

		UIImageButton imageButton = GameCenterButton.GetComponent<UIImageButton>();
		
		imageButton.GetComponentInChildren<UISprite>().atlas = NMenuManager.Manager.CrossplatformAtlas;
		imageButton.normalSprite = "button3-googleplay";
		imageButton.hoverSprite = "button3-googleplay";
		imageButton.pressedSprite = "button3-googleplay-press";
		imageButton.GetComponentInChildren<UISprite>().spriteName = "button3-googleplay";

	}
	
	IEnumerator AnimatedShow()
	{
		m_Animating = true;
		
		ButtonParentObject.transform.localPosition = new Vector3(0f, -240f, 0f);
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, 0f, 0f));
		
		// The wait matches the tween length before m_Animating is cleared.
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		m_Animating = false;
	}
	
	IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, -240f, 0f));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		// finishAction runs only after the slide-out ends.
		finishAction();
		
		m_Animating = false;
	}
	
	void BackButtonOnClick(System.Object sender, EventArgs e)
	{
		if(!m_Animating)
		{
			AudioManager.PlayMenuBack();
			StartCoroutine(AnimatedHide(
				() =>
				{
					NMenuManager.Manager.PopMenu();
				})
			);
		}
	}

	void GameCenterButtonOnClick(System.Object sender, EventArgs e)
	{
		if(!m_Animating)
		{
			AVGameCenterUnity.ShowLeaderboards();
			AudioManager.PlayMenuForward();

			Flurry.TrackEvent("OpenGameCenter", "Achievements", "Location");
		}
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick( null, null);
	}
	
	public override string ToString()
	{
		return string.Format("Achievements");
	}
}
