/*
 * Shows the player's coin and gem totals above eight offer buttons. Show refreshes the labels and
 * starts tweens that slide the top and bottom anchored groups in from 100 units off each edge
 * while the background fades in. Back, from the on-screen button or the device, plays the reverse
 * tweens and pops the menu once they finish. Hide puts the groups and background straight back
 * into the hidden pose, so the next Show starts from the same state. m_AnimatingMenu is set only
 * while hiding, so only the hide blocks further back presses.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using AceLevelDesign;
using Chartboost;
using AceOffers;

//------------------------------------------------------------------------------------------
/// <summary>
/// GetJar Offers Menu
/// </summary>

public class MenuGetJar : IMenu
{
    /// <summary>
    /// One duration shared by every position and colour tween in both directions and by the wait
    /// before popping.
    /// </summary>
    private const float TWEEN_COLOR_TIME = 0.4f;
    private const float OfferSpacing = 150;

    public ButtonEventHandler BackButton;//onTouchUpInside
    public ButtonEventHandler OfferAButton;
    public ButtonEventHandler OfferBButton;
    public ButtonEventHandler OfferCButton;
    public ButtonEventHandler OfferDButton;

    public ButtonEventHandler OfferEButton;
    public ButtonEventHandler OfferFButton;
    public ButtonEventHandler OfferGButton;
    public ButtonEventHandler OfferHButton;

    public UILabel CurrentCoinsLabel;
    public UILabel CurrentGemsLabel;
    public UITiledSprite BackgroundSprite;
    public GameObject TopAnchorOffsetObject;
    public GameObject BottomAnchorOffsetObject;

    public GameObject OfferAOffsetObject;
    public GameObject OfferBOffsetObject;
    public GameObject OfferCOffsetObject;
    public GameObject OfferDOffsetObject;

    /// <summary>
    /// This is separate from the inherited m_Animating, and it is true from the start of a hide
    /// until after PopMenu.
    /// </summary>
    private bool m_AnimatingMenu = false;

    public MenuGetJar() : base()
    {
    }

    void Start()
    {
        BackButton.onTouchUpInside += new BtnEventHandle(BackButtonOnClick);

        OfferAButton.onTouchUpInside += new BtnEventHandle(OfferAButtonOnClick);
        OfferBButton.onTouchUpInside += new BtnEventHandle(OfferBButtonOnClick);
        OfferCButton.onTouchUpInside += new BtnEventHandle(OfferCButtonOnClick);
        OfferDButton.onTouchUpInside += new BtnEventHandle(OfferDButtonOnClick);

        OfferEButton.onTouchUpInside += new BtnEventHandle(OfferEButtonOnClick);
        OfferFButton.onTouchUpInside += new BtnEventHandle(OfferFButtonOnClick);
        OfferGButton.onTouchUpInside += new BtnEventHandle(OfferGButtonOnClick);
        OfferHButton.onTouchUpInside += new BtnEventHandle(OfferHButtonOnClick);
    }

    public override void Show()
    {
        base.Show();
        

        StartCoroutine(AnimatedShow());

        // The N0 format adds group separators, so 12345 shows as 12,345 in an English culture.
        UpdateCoins();
    }

    public void UpdateCoins()
    {
        CurrentCoinsLabel.text = PlayerData.Coins.ToString("N0");
        CurrentGemsLabel.text = PlayerData.Gems.ToString("N0");
    }

    /// <summary>
    /// Plays the Animation for showing the menu
    /// </summary>
    IEnumerator AnimatedShow()
    {
        // The start pose is set before tweening, so each show begins with the top group 100 units
        // up and the bottom group 100 down.
        TopAnchorOffsetObject.transform.localPosition = new Vector3(0, 100, 0);
        BottomAnchorOffsetObject.transform.localPosition = new Vector3(0, -100, 0);
        // Zero alpha hides the background, and the tween below fades it to Color.white.
        BackgroundSprite.color = new Color(255, 255, 255, 0);

        TweenPosition topTween = TweenPosition.Begin(TopAnchorOffsetObject, TWEEN_COLOR_TIME, Vector3.zero);
        topTween.method = UITweener.Method.EaseInOut;

        TweenPosition bottomTween = TweenPosition.Begin(BottomAnchorOffsetObject, TWEEN_COLOR_TIME, Vector3.zero);
        bottomTween.method = UITweener.Method.EaseInOut;

        TweenColor backgroundColorTween = TweenColor.Begin(BackgroundSprite.gameObject, TWEEN_COLOR_TIME, Color.white);
        backgroundColorTween.method = UITweener.Method.EaseInOut;

        // The coroutine ends at once and the tweens run on their own, so back is accepted while
        // the menu is still sliding in.
        yield break;
    }

    public override void Hide()
    {
        base.Hide();
        // The same offscreen pose that AnimatedShow starts from, applied instantly with no tween.
        TopAnchorOffsetObject.transform.localPosition = new Vector3(0, 100, 0);
        BottomAnchorOffsetObject.transform.localPosition = new Vector3(0, -100, 0);
        BackgroundSprite.color = new Color(255, 255, 255, 0);
    }

    /// <summary>
    /// Plays the Animation for Hiding the menu
    /// </summary>
    IEnumerator AnimatedHide()
    {
        // The flag is set before the tweens, so a second back press during the slide-out does
        // nothing.
        m_AnimatingMenu = true;

        TweenPosition topTween = TweenPosition.Begin(TopAnchorOffsetObject, TWEEN_COLOR_TIME, new Vector3(0, 100, 0));
        topTween.method = UITweener.Method.EaseInOut;

        TweenPosition bottomTween = TweenPosition.Begin(BottomAnchorOffsetObject, TWEEN_COLOR_TIME, new Vector3(0, -100, 0));
        bottomTween.method = UITweener.Method.EaseInOut;

        TweenColor backgroundColorTween = TweenColor.Begin(BackgroundSprite.gameObject, TWEEN_COLOR_TIME, new Color(255, 255, 255, 0));
        backgroundColorTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(TWEEN_COLOR_TIME);
        // PopMenu waits for the tween time, so the menu stays visible while it slides out.
        NMenuManager.Manager.PopMenu();
        m_AnimatingMenu = false;
    }
    
    /// <summary>
    /// On this menus Back button being pressed, hide this menu and pop back to the main menu
    /// </summary>
    void BackButtonOnClick(object sender, System.EventArgs e)
    {
        //--------
        // Make sure animations are complete before allowing a button event
        if (!m_AnimatingMenu)
        {
            //--------
            // Hide this menu
            StartCoroutine(AnimatedHide());

            //--------
            // Play Back audio
            AudioManager.PlayMenuBack();
        }
    }

    public override void OnBackButtonPressed()
    {
        // The device back key shares the button's guard, animation and sound.
        BackButtonOnClick(null, null);
    }

    void OfferAButtonOnClick(object sender, System.EventArgs e)
    {
        
    }
    void OfferBButtonOnClick(object sender, System.EventArgs e)
    {
        
    }
    void OfferCButtonOnClick(object sender, System.EventArgs e)
    {
        
    }
    void OfferDButtonOnClick(object sender, System.EventArgs e)
    {
        
    }

    void OfferEButtonOnClick(object sender, System.EventArgs e)
    {
        
    }
    void OfferFButtonOnClick(object sender, System.EventArgs e)
    {
        
    }
    void OfferGButtonOnClick(object sender, System.EventArgs e)
    {
        
    }
    void OfferHButtonOnClick(object sender, System.EventArgs e)
    {
        
    }

    public override string ToString()
    {
        return string.Format("GetJar");
    }
}
