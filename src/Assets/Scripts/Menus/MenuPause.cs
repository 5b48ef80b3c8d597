/*
 * Runs the pause screen. Showing it sets the game state to paused and fills the labels with the
 * current run's score, distance and coins. Resuming pops this menu and starts a resume countdown.
 * Confirming a return to the main menu ends the run. The device back button takes the same path as
 * the resume button.
 */
using UnityEngine;

public class MenuPause : IMenu
{
    public ButtonEventHandler ResumeButton;
    public ButtonEventHandler MainMenuButton;

    public ButtonEventHandler AchievementsButton;

    public UILabel ScoreLabel;
    public UILabel DistanceLabel;

    public UILabel CoinsLabel;

    private GamePlayer m_PlayerObject;

    void Start()
    {
        // Handlers are attached in Start, and the player found here is used later when the
        // main-menu choice is confirmed.
        ResumeButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
        MainMenuButton.GetComponent<ButtonEventHandler>().onTouchUpInside += MainMenuButtonOnClick;
		AchievementsButton.onTouchUpInside += OnAchButtonPress;
        m_PlayerObject = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
    }
	
	void OnAchButtonPress (System.Object sender, System.EventArgs e)
	{
		NMenuManager.Manager.DisplayAchievementsMenu();
	}

    public override void Show()
    {
        base.Show();
		GameData.GameState = GameState.Pause;

        // "N0" gives whole numbers with group separators, so in an en-US culture 12345 shows as
        // "12,345".
        ScoreLabel.text = (GameData.ScoreThisRun).ToString("N0");
        DistanceLabel.text = (GameData.DistanceThisRun).ToString("N0");
        CoinsLabel.text = (GameData.CoinsCollectedOnRun).ToString("N0");
		
		// The achievements button is hidden on every show.
		NGUITools.SetActive (AchievementsButton.gameObject, false);
        Flurry.TrackEvent("PauseScreenShow");
    }

    void MainMenuButtonOnClick(System.Object sender, System.EventArgs e)
    {
        AVMsgBox.Show("Main Menu", "Are you sure you want to go back to the menu?", AVMsgBoxType.YES_NO,
                                 (response) =>
                                 {
                                     // Only a YES answer acts; any other response leaves the game
                                     // paused.
                                     if (response == AVMsgBoxResponse.YES)
                                     {

                                         // Pops the menu stack twice before the player is killed
                                         // and the game is ended.
                                         NMenuManager.Manager.PopMenu();
                                         NMenuManager.Manager.PopMenu();
                                         m_PlayerObject.KillPlayer(true);
                                         NMenuManager.Manager.EndGame();
                                         Flurry.TrackEvent("PauseEndGame");
                                     }
                                 });
    }

    void BackButtonOnClick(System.Object sender, System.EventArgs e)
    {
        // While missions are animating, the press is ignored and the game stays paused.
        if (!NMenuManager.Manager.MissionsAnimating)
        {
            NMenuManager.Manager.PopMenu();
            NMenuManager.Manager.SetPlayResumeCountdown();
            AudioManager.PlayMenuForward();
        }
    }

    public override void OnBackButtonPressed()
    {
        // Passing null works because the handler reads neither argument.
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return string.Format("Pause");
    }
}
