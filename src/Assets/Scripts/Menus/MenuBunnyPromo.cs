/*
 * Promo popup for the Easter Bunny costume: it scales in on Show, counts down to the current
 * theme's collectable cutoff each frame while shown, and offers a purchase or a close. Closing
 * clears menuShown and pops the menu at once, with no hide animation.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuBunnyPromo : IMenu
{
	public GameObject ScaleParent;

	public ButtonEventHandler closeScreen;

	public UILabel timeRemaining;

	public ButtonHandler buyButton;
	bool menuShown = false;

	void Start()
	{
		closeScreen.onTouchUpInside += CloseClick;

		buyButton.buttonReleaseEventCustom += BuyButton;
	}

	void OnBuyNowPurchaseBoughtEaster()
	{
		MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
		// Unlocks and selects the bunny only while it is still locked, then lets the costume menu
		// pick up the new skin.
		if(costumeMenu.Characters.IsCharacterLocked(GranRunCharacters.CharacterNames.EasterBunny))
		{
			costumeMenu.Characters.UnlockSkinAndSelect(GranRunCharacters.CharacterNames.EasterBunny);
			costumeMenu.DetectCurrentSkinForCharacterSelect();
		}
	}

	void BuyButton(int buttonID)
	{
		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Easter7DaysPurchase);
		// The popup closes right after the purchase request, without waiting for its result.
		CloseClick(null, EventArgs.Empty);
	}

	void CloseClick(System.Object sender, EventArgs e)
	{
		StartCoroutine(AnimatedHide(
			() =>
			{
				NMenuManager.Manager.PopMenu();
			})
		);
	}

	void Update()
	{
		if(menuShown)
		{
			// Counts against local DateTime.Now. Zero parts are skipped, so 1 day, 0 hours, 5
			// minutes, 3 seconds gives "1 Days, 5 Mins, 3 Seconds"; seconds always appear and
			// hours end with a line break. Past the cutoff TotalSeconds is negative and the text
			// is replaced.
			TimeSpan ts = AGTheme.CurrentTheme.CollectableCutoffDate.Subtract(System.DateTime.Now);

			timeRemaining.text = string.Empty;

			if(ts.Days > 0)
			{
				timeRemaining.text += ts.Days + " Days, ";
			}

			if(ts.Hours > 0)
			{
				timeRemaining.text += ts.Hours + " Hours \n";
			}
			
			if(ts.Minutes > 0)
			{
				timeRemaining.text += ts.Minutes + " Mins, ";
			}

			timeRemaining.text += ts.Seconds + " Seconds";

			if(ts.TotalSeconds < 0)
			{
				timeRemaining.text = "Easter is Over Now";
			}
		}
	}

	public override void Show()
	{
		base.Show();
		menuShown = true;
		StartCoroutine(AnimatedShow());
		AVAdwhirlManager.Instance.HideAdvert();
	}
	
	IEnumerator AnimatedShow()
	{
		menuShown = true;
		ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);

		scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.75f);
	}
	
	IEnumerator AnimatedHide(Action finishAction)
	{
		menuShown = false;
		// StartCoroutine runs this up to its first yield at once, so finishAction fires
		// immediately.
		finishAction();
		yield break;
	}
	
	void BackButtonOnClick(System.Object sender, EventArgs e)
	{
		AudioManager.PlayMenuBack();
		StartCoroutine(AnimatedHide(
			() =>
			{
				NMenuManager.Manager.PopMenu();
			})
		);
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick( null, null);
	}
	
	public override string ToString()
	{
		return string.Format("Menu Resource Promo");
	}
}
