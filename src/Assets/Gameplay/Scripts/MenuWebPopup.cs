/*
 * Runs a pop-up with four store-link buttons and a close button. Start wires each link button to a
 * handler that opens a fixed URL, and wires the close button to a handler that pops this menu
 * through NMenuManager. Show bounces the panel in and hides the advert. The close button and the
 * hardware back path both end in PopMenu, but only the back path plays the back sound.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuWebPopup : IMenu
{
    public GameObject ScaleParent;

    public ButtonEventHandler closeScreen;
    public ButtonEventHandler iosButton;
    public ButtonEventHandler androidButton;
    public ButtonEventHandler windowsButton;
    public ButtonEventHandler windowsPhoneButton;

    public MenuWebPopup()
    {

    }

    void Start()
    {
        closeScreen.onTouchUpInside += CloseClick;
        iosButton.onTouchUpInside += IosOpenLink;
        androidButton.onTouchUpInside += AndroidOpenLink;
        windowsButton.onTouchUpInside += WindowsOpenLink;
        windowsPhoneButton.onTouchUpInside += WindowsPhoneOpenLink;
    }

    private void IosOpenLink(System.Object sender, EventArgs e)
    {
        Application.OpenURL ("https://itunes.apple.com/us/app/angry-gran-run/id563544551?mt=8");
    }

    private void AndroidOpenLink(System.Object sender, EventArgs e)
    {
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.torriro.angrygranrun");
    }

    private void WindowsOpenLink(System.Object sender, EventArgs e)
    {
        Application.OpenURL ("http://apps.microsoft.com/windows/en-gb/app/angry-gran-run/de7a7a9a-40c6-4164-9de2-00e27d07713a");
    }

    private void WindowsPhoneOpenLink(System.Object sender, EventArgs e)
    {
        Application.OpenURL ("http://www.windowsphone.com/en-us/store/app/angry-gran-run/2a7b582e-52fb-4455-bcd2-759b825d0d19");
    }

    private void CloseClick(System.Object sender, EventArgs e)
    {
        // AnimatedHide runs its callback before its first yield, and StartCoroutine runs that far
        // before returning, so the menu is popped inside this call.
        StartCoroutine(AnimatedHide(delegate()
        {            
            NMenuManager.Manager.PopMenu();
        }));
    }

    public override void Show()
    {
        base.Show();
        StartCoroutine(AnimatedShow());
        // By this point the scale tween has already started, because StartCoroutine runs
        // AnimatedShow up to its first yield before returning.
        AVAdwhirlManager.Instance.HideAdvert();
    }

    private IEnumerator AnimatedShow()
    {
        // The panel starts at a quarter size so the 0.75 second bounce tween grows it to full
        // scale. The wait below matches the tween length.
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.75f);       
    }

    private IEnumerator AnimatedHide(System.Action finishAction)
    {
        finishAction();        
        yield break;
    }

    private void BackButtonOnClick(System.Object sender, EventArgs e)
    {
        AudioManager.PlayMenuBack();
        StartCoroutine(AnimatedHide(delegate()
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
        return string.Format("Menu Coming Soon");
    }
}
