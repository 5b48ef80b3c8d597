/*
 * Offers the player a resurrection after dying, priced in gems that double with each resurrection
 * bought in the current run. Show works out the cost and starts a 3-second countdown that sends
 * the player to the death menu when it runs out. The first time the menu ever appears, it shows a
 * gem tutorial and grants gems. Save Me either resurrects at once or, when gems are short, asks
 * the player to buy a gem pack. In that case WaitOnGemsPurchased finishes the resurrection once
 * GameData.GemsToSpend covers the cost. m_Showing is the shared flag that the countdown, the
 * purchase wait and the purchase-failure handler check to see whether the menu is still up.
 */
using System;
using UnityEngine;
using AVInAppPurchase;
using com.ootii.DynamicAds;

using System.Collections;
using System.Collections.Generic;

public class MenuResurrection : IMenu
{
	/// <summary>
	/// Seconds the countdown runs before the menu closes itself and goes to the death menu.
	/// </summary>
	private const float TIME_ALLOWED = 3f;

	public UILabel GemsRequiredLabel;
	public UILabel GemsRemainingLabel;
	public UIFilledSprite CountdownTimerSprite;

	public GameObject ScaleParent;
	
	public ButtonEventHandler ButtonSaveMe;
	public ButtonEventHandler ButtonAreaCancel;

	private bool m_Showing = false;
	private bool m_Paused = false;
	
	private GamePlayer m_Player;

    public GameObject TutorialParent;
    private bool m_ShowingTutorial = false;

    private int resurrectionCost = 1;
	
	private void Start()
	{
		ButtonSaveMe.onTouchUpInside += new BtnEventHandle(ButtonSaveMeOnClick);
		m_Player = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
		
		AVInAppUnity.Instance.PurchaseFailedHandle += OnPurchaseFailed;
        ButtonAreaCancel.onTouchUpInside += new BtnEventHandle(ButtonAreaCancelOnClick);

	}
	
	private void OnPurchaseFailed(AVInAppID id)
	{
		//this could have been from the app being shown and then failing so make sure it's because the interface is up, not the App Store that closed
		if (id == AVInAppUnity.GemPurchase1 ||
		    id == AVInAppUnity.GemPurchase2 ||
		    id == AVInAppUnity.GemPurchase3 ||
		    id == AVInAppUnity.GemPurchase4)
		{
			// A failed gem purchase while this menu is open closes it as a cancel, which sends the
			// player to the death menu.
			if (m_Showing == true)
			{
				BackButtonOnClick(null, null);
			}
		}
	}
	
	private void ButtonSaveMeOnClick(object sender, EventArgs e)
	{
		// Stops the countdown first, so it cannot close the menu while a resurrection or purchase
		// prompt is being handled.
		StopAllCoroutines();

        // The first resurrection of a run is free when skin 13 is selected; no gems are checked or
        // spent on this path.
        if (resurrectionCost == 1 && PlayerData.SkinSelected == 13)
        {
            m_Showing = false;
            GameData.BoughtResurrectionsThisRun++;
            m_Player.OnMenuResurrect();
            AVAdwhirlManager.Instance.HideAdvert();
            NMenuManager.Manager.PopMenu();
            Flurry.TrackEvent("Resurrected", "Arabian Prince Ability (1)", "Cost");

            if (m_ShowingTutorial)
            {
                PlayerPrefs.SetInt("GemTutorial", 1);
                PlayerPrefs.Save();
                m_ShowingTutorial = false;
            }
        }
		else if (NMenuManager.Manager.CanSpendGemAmountAndPurchase(resurrectionCost) == NMenuManager.PurchaseResult.HAS_ENOUGH_GEMS)
		{
			m_Showing = false;
			
			GameData.BoughtResurrectionsThisRun++;
			m_Player.OnMenuResurrect();
            AVAdwhirlManager.Instance.HideAdvert();
            NMenuManager.Manager.PopMenu();

            Flurry.TrackEvent("Resurrected", resurrectionCost.ToString(), "Cost");
          

            if (m_ShowingTutorial)
            {
                PlayerPrefs.SetInt("GemTutorial", 1);
                PlayerPrefs.Save();
                m_ShowingTutorial = false;
            }
		}else
		{
			// During the tutorial, a shortfall only marks the tutorial done and leaves the menu
			// open, with no purchase prompt and the countdown already stopped. Clearing the flag
			// makes the back button work again.
			if (m_ShowingTutorial)
            {
                PlayerPrefs.SetInt("GemTutorial", 1);
                PlayerPrefs.Save();
                m_ShowingTutorial = false;
            }
            else
            {

                // Started before the prompt so that the resurrection completes by itself once a
                // purchase raises GemsToSpend to the cost.
                StartCoroutine(WaitOnGemsPurchased());

                int gemsNeeded = (resurrectionCost - PlayerData.Gems);

                
                AVInAppID purchaseID = null;
                int quantity = 0;

                // Each later test overwrites the earlier choice, so the smallest pack whose
                // threshold exceeds the shortfall wins. A shortfall of 100 picks 150 gems
                // (GemPurchase2), a shortfall of 30 also picks 150, and a shortfall of 1600 picks
                // none, so the menu closes.
                if (gemsNeeded < 1500)
                {
                    quantity = 1500;
                    purchaseID = AVInAppUnity.GemPurchase4;
                }
                if (gemsNeeded < 450)
                {
                    quantity = 450;
                    purchaseID = AVInAppUnity.GemPurchase3;
                }
                if (gemsNeeded < 150)
                {
                    quantity = 150;
                    purchaseID = AVInAppUnity.GemPurchase2;
                }

                if (gemsNeeded < 30)
                {
                    quantity = 30;
                    purchaseID = AVInAppUnity.GemPurchase1;
                }

                if (purchaseID != null && quantity != 0)
                {

                    AVMsgBox.Show("NOT ENOUGH GEMS!", "You need an extra " + (gemsNeeded).ToString("N0") + " gems to afford this. Do you want to buy " + quantity.ToString("N0") + " gems to cover the cost?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response)
                    {
                        if (response == AVMsgBoxResponse.YES)
                        {
                            Flurry.TrackEvent("ResBuyGems", (gemsNeeded).ToString(), "Cost");
                            AVInAppUnity.Instance.RequestPurchase(purchaseID);
                        }
                        else
                        {
                            Flurry.TrackEvent("ResBuyGemsCancel", (gemsNeeded).ToString(), "Cost");
                            BackButtonOnClick(null, null);
                        }
                    }
                   );
                }
                else
                {
                    BackButtonOnClick(null, null);
                } 
            }
		}
	}
	
	IEnumerator WaitOnGemsPurchased()
	{
		// The wait compares the cost against GemsToSpend, which starts at the current gem count.
		// Nothing in this class raises it during the loop.
		GameData.GemsToSpend = PlayerData.Gems;
		
		//loop checking for a yes/no prompt
		while(resurrectionCost > GameData.GemsToSpend)
		{
			// Leaving the menu by any path clears m_Showing, which ends the wait without spending
			// any gems.
			if (m_Showing == false)
			{
				yield break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		//wait until purchase window is closed
		while(AVMsgBox.IsShowingDialog() == true)
		{
			yield return new WaitForEndOfFrame();
		}
		
		//decrease the gems by the amount
		if (m_Showing == true)
		{
			// The cost is deducted here and GemsToSpend is synced to the new balance. The same
			// resurrection steps as a direct Save Me then follow.
			PlayerData.Gems -= resurrectionCost;
			GameData.GemsToSpend = PlayerData.Gems;
			
			//we've spent the gems so just do the same functionaility as the button was hit
			m_Showing = false;
			
			GameData.BoughtResurrectionsThisRun++;
			m_Player.OnMenuResurrect();
            AVAdwhirlManager.Instance.HideAdvert();
            NMenuManager.Manager.PopMenu();
		}
	}
	
	public override void Show()
	{
        base.Show();

        AVAdwhirlManager.Instance.ShowAdvertAtBase(AVAdwhirlManager.BannerAdSlot.MainMenu);
		// On the first-ever showing, the tutorial appears and 5 gems are granted, which covers the
		// first cost of 1. The countdown is skipped and back is blocked until the tutorial is
		// cleared.
		if (PlayerPrefs.GetInt("GemTutorial", 0) == 0)
        {
            m_ShowingTutorial = true;
			TutorialParent.SetActive(true);
			PlayerData.Gems += 5;
			GameData.GemsToSpend = PlayerData.Gems;
		}
		else
        {
            m_ShowingTutorial = false;
			TutorialParent.SetActive(false);
		}

        resurrectionCost = 1;
			
		// The cost is 2 raised to the number of resurrections bought this run: 0 bought gives 1, 1
		// gives 2, and 3 gives 8.
		for (int ii=0; ii < GameData.BoughtResurrectionsThisRun; ++ii)
		{
			resurrectionCost *= 2;
		}

        if (resurrectionCost == 1 && PlayerData.SkinSelected == 13)
        {
            GemsRequiredLabel.text = "FREE";
        }
        else
        {
            GemsRequiredLabel.text = resurrectionCost.ToString("N0");
        }
		GemsRemainingLabel.text = PlayerData.Gems.ToString("N0");

		m_Paused = false;
		m_Showing = true;
		StartCoroutine(AnimatedShow());
    }
	
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;
		
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, .3f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(.3f);
		// The countdown starts only after the 0.3-second scale-in has finished.
		StartCoroutine(CountdownMenu());
		
		m_Animating = false;
	}

	private IEnumerator CountdownMenu()
	{
		if (m_ShowingTutorial == true)
		{
			yield break;
		}
		
		float timeInCountdown = 0.0f;
		
		// Time only accumulates while m_Paused is false. The fill runs from 1 down to 0; for
		// example, 1.5 seconds in gives 0.5.
		while(timeInCountdown < TIME_ALLOWED)
		{
			if (m_Paused == false)
			{
				timeInCountdown += Time.deltaTime;
				CountdownTimerSprite.fillAmount = 1.0f - (timeInCountdown / TIME_ALLOWED);
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		// The check skips closing if the menu was already closed another way before time ran out.
		if (m_Showing == true)
		{
			BackButtonOnClick(null, null);
		}
	}
	
	private IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		finishAction.Invoke();
		m_Animating = false;
		
		yield break;
	}
	
	private void BackButtonOnClick(object sender, EventArgs e)
	{
		// Ignored while animating or while the tutorial is up, so the tutorial can only be left
		// through Save Me.
		if (m_Animating == false && m_ShowingTutorial == false)
		{
			StopAllCoroutines();
			
			m_Showing = false;

            AudioManager.PlayMenuBack();

			// The action runs inside StartCoroutine before it returns: the menu is popped first
			// and then the player is sent to the death menu.
			StartCoroutine(AnimatedHide(delegate
			{
				NMenuManager.Manager.PopMenu();
                m_Player.SendToDeathMenu();
			}));
		}
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick(null, null);
	}

    public void ButtonAreaCancelOnClick(object sender, EventArgs e)
    {
        BackButtonOnClick(null, null);    
    }

    public override string ToString()
    {
        return string.Format("Resurrection");
    }
}
