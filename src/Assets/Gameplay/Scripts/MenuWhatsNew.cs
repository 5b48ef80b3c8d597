/*
 * Slides a what's-new panel in from one side and out the other. It shows the current version and
 * the update description from the server data. The close button and the hardware back path both
 * play the back sound and slide the panel out, and the menu is popped only after the slide ends.
 * While either slide runs, m_Animating makes both paths ignore presses.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuWhatsNew : IMenu
{
    public WhatsNewServerData whatsNew;

    public GameObject TransformParent;
    public GameObject backdrop;

    public ButtonEventHandler CloseAdButton;
    public ButtonEventHandler OpenStore;

    public UILabel versionNumber;

    public UILabel updateText;
   
    public MenuWhatsNew()
    {

    }

    void Start()
    {
        CloseAdButton.onTouchUpInside += BackButtonOnClick;
        OpenStore.onTouchUpInside += OpenStoreButtonOnClick;

        versionNumber.text = "Current Version " + GameConstants.VersionBase();
    }

    public override void Show()
    {
        base.Show();

        // A null or empty description leaves the label with its existing text.
        if (!string.IsNullOrEmpty(whatsNew.updateDescription))
        {
            updateText.text = whatsNew.updateDescription;
        }

        StartCoroutine(AnimatedShow());
    }

    private IEnumerator AnimatedShow()
    {
        m_Animating = true;

        // Places the panel to the right by the offscreen offset plus the backdrop's x scale, then
        // eases it to the origin. The hide tween moves it the same distance to the left.
        TransformParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset + backdrop.transform.localScale.x, 0, 0);
        AVUtility.TweenPositionEaseInOut(TransformParent, TWEEN_POSITION_TIME, new Vector3(0,0,0));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        m_Animating = false;
    }

    private IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;

        AVUtility.TweenPositionEaseInOut(TransformParent, TWEEN_POSITION_TIME, new Vector3(-NMenuManager.TabXOffscreenOffset - backdrop.transform.localScale.x, 0, 0));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        finishAction();

        m_Animating = false;
    }

    private void OpenStoreButtonOnClick(System.Object sender, EventArgs e)
    {
        Application.OpenURL("market://details?id=com.torriro.angrygranrun");
    }

    private void BackButtonOnClick(System.Object sender, EventArgs e)
    {
        // Presses during a slide are dropped, so repeated taps cannot start a second hide and pop
        // the menu twice.
        if (!m_Animating)
        {
            AudioManager.PlayMenuBack();
            StartCoroutine(AnimatedHide(delegate ()
            {
                NMenuManager.Manager.PopMenu();
            }));
        }
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return string.Format("Dynamic Advert");
    }
}
