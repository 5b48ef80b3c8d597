/*
 * A costume advert popup: Show scales the panel in, logs a Flurry view event, hides the banner
 * advert and stores a PlayerPrefs flag under costumeName + "Popup" so the popup counts as seen.
 * The Store and Later buttons each log their choice, then run AnimatedHide, which calls its finish
 * action straight away and writes the same flag again. Store swaps this menu for the Xmas menu or
 * the costume panel depending on shouldShowBunnyInfo, while Later only pops it.
 */
using System;
using System.Collections;
using UnityEngine;

public class BarbarianInfoPanel : IMenu
{
    public string costumeName = "Gingerbread";
    public bool shouldShowBunnyInfo = false;
    public GameObject ScaleParent;
    public ButtonEventHandler ButtonStore;
    public ButtonEventHandler ButtonLater;

    // Use this for initialization
    void Start () 
    {
        // The button handlers are attached here, so taps do nothing until Unity has run Start.
        ButtonStore.onTouchUpInside += new BtnEventHandle(ButtonStoreOnClick);
        ButtonLater.onTouchUpInside += new BtnEventHandle(ButtonLaterOnClick);
    }

    void ButtonStoreOnClick(object sender, EventArgs e)
    {
        Flurry.TrackEvent("Close" + costumeName + "Ad", "Store", "Choice");

        StartCoroutine(AnimatedHide(delegate
        {
            if (shouldShowBunnyInfo)
            {
                NMenuManager.Manager.PopMenu(false);
                NMenuManager.Manager.DisplayXmasMenu();
            }
            else
            {
                NMenuManager.Manager.PopMenu(false);
                NMenuManager.Manager.DisplayCostumePanel(1, true, false);
            }
        }));
    }

    void ButtonLaterOnClick(object sender, EventArgs e)
    {
        Flurry.TrackEvent("Close" + costumeName + "Ad", "Cancel", "Choice");

        StartCoroutine(AnimatedHide(delegate
        {
            NMenuManager.Manager.PopMenu();
        }));
    }

	public override void Show()
	{
		base.Show();

        Flurry.TrackEvent(costumeName + "AdvertShow");
	    StartCoroutine(AnimatedShow());
        
		AVAdwhirlManager.Instance.HideAdvert();

		PlayerPrefs.SetInt(costumeName + "Popup", 1);
		PlayerPrefs.Save();
	}

    IEnumerator AnimatedShow()
    {
        // Starts at a quarter of full size and tweens to scale 1 over 0.75 s, which matches the
        // wait below.
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.75f);
    }

    IEnumerator AnimatedHide(System.Action finishAction)
    {
		finishAction();
		
		PlayerPrefs.SetInt(costumeName + "Popup", 1);
		PlayerPrefs.Save();
	    
        yield return null;
    }

    void BackButtonOnClick(object sender, EventArgs e)
    {
        ButtonLaterOnClick(sender, e);
    }

    public override string ToString()
    {
        return string.Format("Character Advertisement");
    }
}
