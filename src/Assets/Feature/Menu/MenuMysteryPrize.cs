/*
 * Shows the mystery prize menu with a grow-in animation and wires its buttons. Buying a token for
 * 750 through the menu manager opens the mystery box, another button opens this prize menu, and
 * the close and back buttons pop the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuMysteryPrize : IMenu {
    
    public GameObject ScaleParent;
    
    public ButtonEventHandler closeScreen;
    public ButtonEventHandler openPopup;
    
    public ButtonEventHandler buyToken;

	void Start ()
	{
        closeScreen.onTouchUpInside += new BtnEventHandle(CloseClick);
        openPopup.onTouchUpInside += new BtnEventHandle(OpenMenuClick);

        buyToken.onTouchUpInside += new BtnEventHandle(BuyTokenClick);
	}

    void BuyTokenClick(object sender, EventArgs e)
    {
        // The box opens only when the manager reports Success for the 750 cost.
        if (NMenuManager.Manager.CanSpendAmountAndPurchase(750) == NMenuManager.CanPurchaseResult.Success)
        {
            NMenuManager.Manager.DisplayMysteryBox();
        }
    }

    void OpenMenuClick(object sender, EventArgs e) {
        NMenuManager.Manager.DisplayMysteryPrizeMenu();
    }

    void CloseClick(object sender, EventArgs e)
    {
        StartCoroutine(AnimatedHide(delegate {
			NMenuManager.Manager.PopMenu();
        }));
    }

    public override void Show() {
        
        base.Show();

        StartCoroutine(AnimatedShow());
        AVAdwhirlManager.Instance.HideAdvert();
    }
    
    /// <summary>
    /// Scales the panel from 0.25 to full size over 0.75 seconds.
    /// </summary>
    IEnumerator AnimatedShow() {
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.75f);
    }

    /// <summary>
    /// Invokes the action immediately.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction) {
        
        finishAction();
        yield break;
    }
    
    void BackButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuBack();

        StartCoroutine(AnimatedHide(delegate
        {
            NMenuManager.Manager.PopMenu();
        }));
    }
    
    /// <summary>
    /// Routes the hardware back button through the same handler, which plays the back sound and
    /// pops the menu.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return "Menu Prizes";
    }
    
}
