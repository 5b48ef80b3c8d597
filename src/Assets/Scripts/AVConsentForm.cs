/*
 * A consent menu that stores whether the player allows personalised ads in PlayerPrefs and passes
 * the choice to the Android ad bridge. From Awake it polls an ad config endpoint every 30 seconds
 * while online, until one response parses, and this sets isInEEAOrUnknown. Showing the menu hides
 * the coins/gems panel after a short delay, and either button saves the choice and pops the menu.
 */
using UnityEngine;
using System.Collections;

public class AVConsentForm : IMenu
{
    /// <summary>
    /// Stays false until a request succeeds, and the polling loop ends once it turns true.
    /// </summary>
    private bool downloadedEEALocation = false;

    public ButtonEventHandler YesButton;
    public ButtonEventHandler NoButton;

    /// <summary>
    /// Defaults to true, so the player counts as in the EEA or unknown until a response says
    /// otherwise.
    /// </summary>
    public bool isInEEAOrUnknown = true;

    public GameObject coinsGemsPanel;

    [HideInInspector]
    public bool hasPickedConsent
    {
        // Both flags are kept as 0/1 ints and read as false when the key does not exist yet.
        get { return PlayerPrefs.GetInt("hasPickedConsent", 0) > 0; }
        set { PlayerPrefs.SetInt("hasPickedConsent", value ? 1 : 0); }
    }

    [HideInInspector]
    public bool personalisedAdsAllowed
    {
        get { return PlayerPrefs.GetInt("personalisedAdsAllowed", 0) > 0; }
        set { PlayerPrefs.SetInt("personalisedAdsAllowed", value ? 1 : 0); }
    }

	// Use this for initialization
    private void Awake()
    {
        StartCoroutine(PeriodicallyTryGettingEEALocation());   
    }

    private void Start()
    {
        YesButton.onTouchUpInside += YesOnClick;
        NoButton.onTouchUpInside += NoOnClick;
    }

    private void YesOnClick(object sender, System.EventArgs e)
    {
        SetPersonalisedAdsStatus(true);
        NMenuManager.Manager.PopMenu();
    }

    private void NoOnClick(object sender, System.EventArgs e)
    {
        SetPersonalisedAdsStatus(false);
        NMenuManager.Manager.PopMenu();
    }

    public override void Show()
    {
        StartCoroutine(DisableCoinsGemsPanel());
        base.Show();
    }

    private IEnumerator DisableCoinsGemsPanel()
    {
        // Because of this wait, the panel is hidden after base.Show() has run.
        yield return new WaitForSeconds(0.1f);
        NGUITools.SetActive(coinsGemsPanel, false);
    }

    private IEnumerator PeriodicallyTryGettingEEALocation()
    {
        while (!downloadedEEALocation)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Each pass starts its own request, so a slow request can overlap the next
                // 30-second attempt.
                StartCoroutine(CheckIsInEEAOrUnknown());
            }

            yield return new WaitForSeconds(30);
        }
    }

    public IEnumerator CheckIsInEEAOrUnknown()
    {
        WWW www = new WWW("https://adservice.google.com/getconfig/pubvendors");
        while (!www.isDone)
        {
            yield return null;
        }

        // A failed request leaves both fields unchanged, and the loop tries again.
        if (string.IsNullOrEmpty(www.error))
        {
            SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(www.text);
            bool jsonValue = json["is_request_in_eea_or_unknown"].AsBool;

            downloadedEEALocation = true;

            Debug.Log("isInEEAOrUnknown downloadedString: " + www.text);
            Debug.Log("isInEEAOrUnknown jsonValue: " + jsonValue);

            isInEEAOrUnknown = jsonValue;
        }
    }

    public void SetPersonalisedAdsStatus(bool areAllowed)
    {
        hasPickedConsent = true;
        personalisedAdsAllowed = areAllowed;
        // The choice is saved locally and marked as picked before the native side is told.
        AVAndroidInterface.AdConsentForm.SetPersonalisedAdsStatus(areAllowed);
    }
}
