/*
 * Shows a timed resource-pack offer whose deadline is saved in PlayerPrefs as a DateTime binary
 * string, so the countdown survives restarts. Start restores the deadline and the shown and
 * completed flags. The first Show sets the deadline one day ahead, and later Shows reload the
 * saved value. While the menu is shown, Update rewrites the remaining time every frame. HasShown,
 * HasTimeLeft and HasCompleted report the offer's state to other code, and the yes button forwards
 * to the more-coins menu's resource purchase before closing.
 */
using System;
using com.ootii.DynamicAds;
using UnityEngine;

public class MenuResourcePackPromo : IMenu
{
    public GameObject ScaleParent;

    public ButtonEventHandler closeScreen;
    public UILabel storeResourcePrice;
    public UILabel resourcePrice;
    public UILabel timeRemaining;
    public ButtonHandler yesButton;

    private DateTime resourcePackDate;
    private bool menuShown = false;
    private bool hasCompleted;
    private bool hasShownYet;
	
	private void Start()
    {
        closeScreen.onTouchUpInside += new BtnEventHandle(CloseClick);
        yesButton.buttonReleaseEventCustom += new ButtonHandlerReleaseCustom(YesButton);

        // Flags are saved as ints and any nonzero value counts as true; a missing key reads as 0,
        // so it counts as false.
        hasCompleted = PlayerPrefs.GetInt("ResourcePromoComplete") != 0;
        hasShownYet = PlayerPrefs.GetInt("ResourcePromoShown") != 0;

        if (PlayerPrefs.GetString("ResourceOfferDate", string.Empty) != string.Empty)
        {
            // The date is saved as the string form of DateTime.ToBinary, so it is parsed back to a
            // long before FromBinary rebuilds it.
            long temp = Convert.ToInt64(PlayerPrefs.GetString("ResourceOfferDate"));
            DateTime lastComplete = DateTime.FromBinary(temp);
            resourcePackDate = lastComplete;
        }
        
    }

    public bool HasShown()
    {
        return hasShownYet;
    }

    public bool HasTimeLeft()
    {
        // True only after the offer has been shown at least once, before it is marked complete,
        // and while the deadline is still in the future.
        if (hasShownYet && !hasCompleted)
        {
            if (resourcePackDate.Subtract(DateTime.Now).TotalSeconds > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasCompleted()
    {
        // Before any deadline is loaded or set, resourcePackDate holds DateTime's default value,
        // so the first test is true and the promo is recorded as complete. A "somegreatkey" pref
        // equal to 1 also completes it. Once written, ResourcePromoComplete is never set back to 0
        // here.
        if (resourcePackDate.Subtract(DateTime.Now).TotalSeconds <= 0 || PlayerPrefs.GetInt("somegreatkey", 0) == 1)
        {
            hasCompleted = true;
            PlayerPrefs.SetInt("ResourcePromoComplete", 1);
            PlayerPrefs.Save();
            return true;
        }
        hasCompleted = false;
        return false;
    }

    private void YesButton(int buttonID)
    {
        NMenuManager.Manager.GetMoreCoinsMenu().ResourcesButtonOnClick(null,EventArgs.Empty);
        CloseClick(null, EventArgs.Empty);
    }

	private void CloseClick(object sender, EventArgs e)
	{

        StartCoroutine(AnimatedHide(delegate
        {
            NMenuManager.Manager.PopMenu();
        }));
        
	}

    public override void Show()
    {
        base.Show();
        menuShown = true;
        // Only the first Show fixes the deadline. For example, a first showing at 10:00 expires at
        // 10:00 the next day, and later Shows reuse that value instead of extending it.
        if (PlayerPrefs.GetString("ResourceOfferDate",string.Empty) == string.Empty)
        {
            resourcePackDate = DateTime.Now.AddDays(1);
            PlayerPrefs.SetString("ResourceOfferDate", resourcePackDate.ToBinary().ToString());
        }
        else
        {
            long temp = Convert.ToInt64(PlayerPrefs.GetString("ResourceOfferDate"));
            DateTime lastComplete = DateTime.FromBinary(temp);
            resourcePackDate = lastComplete;
        }

        PlayerPrefs.SetInt("ResourcePromoShown", 1);
        hasShownYet = true;
        PlayerPrefs.Save();

        // The price is copied from storeResourcePrice after the more-coins menu sets up its
        // resource price. If that label reads "BUY", "No Price" is shown instead.
        NMenuManager.Manager.GetMoreCoinsMenu().SetUpResourcePrice();
        resourcePrice.text = storeResourcePrice.text;
        if (storeResourcePrice.text == "BUY")
        {
            resourcePrice.text = "No Price";
        }

        StartCoroutine(AnimatedShow());
        AVAdwhirlManager.Instance.HideAdvert();
    }
	
	private System.Collections.IEnumerator AnimatedShow()
	{
        menuShown = true;
		ScaleParent.transform.localScale = new UnityEngine.Vector3(0.25f, 0.25f, 0.25f);
        
		TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, UnityEngine.Vector3.one);
		scaleTween.method = UITweener.Method.EaseInOut;

        
        yield return new UnityEngine.WaitForSeconds(0.75f);

	}
	
	private System.Collections.IEnumerator AnimatedHide(Action finishAction)
	{
		// The finish action runs inside StartCoroutine before it returns, so the menu is popped in
		// the same frame as the click.
		menuShown = false;
		finishAction.Invoke();

		yield break;
	}

    private void BackButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuBack();
        StartCoroutine(AnimatedHide(delegate
        {
            NMenuManager.Manager.PopMenu();
        }));
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return string.Format("Menu Resource Promo");
    }

    void Update()
    {
        if(menuShown){
            TimeSpan timeLeft = resourcePackDate.Subtract(System.DateTime.Now);
            timeRemaining.text = string.Empty;
            // Hours and Minutes are TimeSpan components, not totals, and zero parts are left out.
            // For example, 1h 0m 7s left shows "1 Hours, 7 Seconds". Days are never shown.
            if (timeLeft.Hours > 0)
            {
                timeRemaining.text += timeLeft.Hours + " Hours, ";
            }
            if (timeLeft.Minutes > 0)
            {
                timeRemaining.text += timeLeft.Minutes + " Mins, ";
            }
            timeRemaining.text += timeLeft.Seconds + " Seconds";

            // Past the deadline, the string built above is replaced.
            if (timeLeft.TotalSeconds < 0)
            {
                timeRemaining.text = "Event is Over";
            }
        }
    }
}
