/*
 * Options menu that shows build and version info and edits sensitivity, sound and music through
 * sliders, writing changed values back to PlayerData when leaving. Only the music slider reports
 * live changes, setting the main camera's volume as it moves; the other two are read when back is
 * pressed. Show reloads the sliders and slides three rows in from offscreen with staggered tweens,
 * and back saves, animates them out and pops the menu.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuOptions : IMenu
{
    public ButtonEventHandler BackButton;
    public ButtonEventHandler PrivacyPolicyButton;
    public ButtonEventHandler SendFeedbackButton;
    public UISlider SensitivitySlider;
    public UISlider SoundSlider;
    public UISlider MusicSlider;

    public GameObject SensParent;
    public GameObject SoundParent;
    public GameObject MusicParent;

    public GameObject ButtonParentObject;

    public UILabel versionText;

    private bool m_UsingBasicShaders;

    float TabXOffscreenOffset = 768f;

    void Start()
    {
	  // The build number comes from a "version" text resource; without it the label shows -1.
	  var version = Resources.Load<TextAsset>("version");
	  var buildNumber = "-1";
	  if (version != null)
	  {
      buildNumber = version.text;
	  }

      versionText.text = "Build: " + buildNumber + Environment.NewLine + 
                          "Version: " + AGTheme.GetVersion() + Environment.NewLine + 
                          "Created By Example Games LTD" + Environment.NewLine +
                          "Support:[FFAA00] support@games.example[-]";

        BackButton.onTouchUpInside += BackButtonOnClick;
        PrivacyPolicyButton.onTouchUpInside += PrivacyPolicyButton_onTouchUpInside;
        SendFeedbackButton.onTouchUpInside += FeedbackButtonOnClick;

        SensitivitySlider.sliderValue = PlayerData.Sensitivity;
        // Clearing the receiver and function name stops change messages from this slider; its
        // value is read in BackButtonOnClick.
        SensitivitySlider.eventReceiver = null;
        SensitivitySlider.functionName = string.Empty;

        SoundSlider.sliderValue = PlayerData.Sound;
        SoundSlider.eventReceiver = null;
        SoundSlider.functionName = string.Empty;

        MusicSlider.sliderValue = PlayerData.Music;
        // The music slider sends OnMusicSliderChanged to this object, so the volume follows the
        // slider while it is dragged.
        MusicSlider.eventReceiver = this.gameObject;
        MusicSlider.functionName = "OnMusicSliderChanged";

        CameraManager.Instance.MainCamera.audio.volume = MusicSlider.sliderValue;

        // Raised to at least the screen width.
        TabXOffscreenOffset = Mathf.Max(TabXOffscreenOffset, Screen.width);
    }

    private void PrivacyPolicyButton_onTouchUpInside(object sender, EventArgs e)
    {
        Application.OpenURL("http://www.games.example/privacy.php");
    }

    #region showing / hiding
    /// <summary>
    /// Reloads the sliders from PlayerData before each show.
    /// </summary>
    public override void Show()
    {
        SensitivitySlider.sliderValue = PlayerData.Sensitivity;
        SoundSlider.sliderValue = PlayerData.Sound;
        MusicSlider.sliderValue = PlayerData.Music;

        base.Show();
        StartCoroutine(AnimatedShow());
    }

    /// <summary>
    /// Rows start offscreen and slide to x 0 at 0.04 s intervals while the button bar rises from y
    /// -280; m_Animating blocks back presses until the tween ends.
    /// </summary>
    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        ButtonParentObject.transform.localPosition = new Vector3(0, -280f, 0);
        SensParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, -300f, 0);
        SoundParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, -500f, 0);
        MusicParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, -700f, 0);
        AVUtility.TweenPositionEaseInOut(SensParent, TWEEN_POSITION_TIME, new Vector3(0, -300f, 0));

        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(SoundParent, TWEEN_POSITION_TIME, new Vector3(0, -500f, 0));

        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(MusicParent, TWEEN_POSITION_TIME, new Vector3(0, -700f, 0));

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        m_Animating = false;
    }

    IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;
        AVUtility.TweenPositionEaseInOut(SensParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, -300f, 0));
        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(SoundParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, -500f, 0));
        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(MusicParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, -700f, 0));

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0, -280f, 0));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        finishAction();
        m_Animating = false;
    }
    
    /// <summary>
    /// Saves changed sliders before the animation check, so a press during animation still stores
    /// values but does not hide. Each change logs its value rounded to one decimal, so 0.73 is sent
    /// as "0.7".
    /// </summary>
    private void BackButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.Sensitivity != SensitivitySlider.sliderValue)
        {
            PlayerData.Sensitivity = SensitivitySlider.sliderValue;

            Flurry.TrackEvent("LeanChanged", Math.Round(SensitivitySlider.sliderValue, 1).ToString(), "Lean");
        }
        if (PlayerData.Sound != SoundSlider.sliderValue)
        {
            PlayerData.Sound = SoundSlider.sliderValue;
            GameData.OptionSoundVolume = SoundSlider.sliderValue;
            Flurry.TrackEvent("SoundChanged", Math.Round(SoundSlider.sliderValue, 1).ToString(), "Sound");
        }
        if (PlayerData.Music != MusicSlider.sliderValue)
        {
            PlayerData.Music = MusicSlider.sliderValue;
            GameData.OptionMusicVolume = MusicSlider.sliderValue;
            Flurry.TrackEvent("MusicChanged", Math.Round(MusicSlider.sliderValue, 1).ToString(), "Music");
        }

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

    private void FeedbackButtonOnClick(object sender, EventArgs e)
    {
        SendEmail();
    }

    /// <summary>
    /// Builds a mailto URL: the subject is escaped with spaces as %20, and the body joins OS,
    /// device model, GPU vendor and GPU name with '=' and then strips all spaces.
    /// </summary>
    private void SendEmail()
    {
        //Then send it out to the world!
        const string email = "support@games.example";
        string subject = MyEscapeURL("Angry Gran Run: Feedback (" + AGTheme.CurrentTheme.VersionNumber.ToString() + ")");

        string bodyParams =
        SystemInfo.operatingSystem + "="
        + SystemInfo.deviceModel + "="
        + SystemInfo.graphicsDeviceVendor + "="
        + SystemInfo.graphicsDeviceName;

        string body = bodyParams.Replace(" ", string.Empty);

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body); 
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }


    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    /// <summary>
    /// val is the slider's boxed float value.
    /// </summary>
    public void OnMusicSliderChanged(object val)
    {
        CameraManager.Instance.MainCamera.audio.volume = (float)val;
    }

    public override string ToString()
    {
        return "Options";
    }
    #endregion
}
