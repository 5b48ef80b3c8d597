/*
 * Shows a full-screen in-house advert and records its show and click events with Flurry and Google
 * Analytics. A caller hands over the advert through SetAd before Show, which sizes the texture,
 * places the close button and then slides the panel in. Tapping the advert pops the menu at once
 * and passes control to the advert's AdvertPressed. The close button and device back instead play
 * audio and slide the panel out before popping. The inherited m_Animating flag, set by both
 * coroutines, makes close requests wait until a slide has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AceLevelDesign;
using TorriRoWindows;

//------------------------------------------------------------------------------------------
/// <summary>
/// Fullscreen Dynamic In-House Advert Screen
/// </summary>

public class MenuDynamicAd : IMenu
{
	public GameObject TransformParent;

	//-------------
	// Ad
	
	public ButtonEventHandler CloseAdButton;//onTouchUpInside
	public ButtonEventHandler Advert;//onTouchUpInside
	UITexture AdvertTexture;

	/// <summary>
	/// Set only through SetAd; Show, the click handler and the analytics calls all read it, so
	/// SetAd must run before Show.
	/// </summary>
	AVHouseAd m_CurrentAdvert;

	public MenuDynamicAd() : base()
	{
	}

	void Start()
	{
		// The cached texture's scale later drives both the close-button position and the slide
		// distance.
		AdvertTexture = Advert.GetComponent<UITexture>();
		CloseAdButton.onTouchUpInside += BackButtonOnClick;
		Advert.onTouchUpInside += AdvertOnClick;
	}

    public void SetAd(AVHouseAd advert)
    {
        m_CurrentAdvert = advert;
    }

	/// <summary>
	/// Call this to show the Dynamic Advert menu
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		Advert.gameObject.name = "Advert Texture: "+m_CurrentAdvert.slotId;
		AdvertTexture.transform.localPosition = new Vector3(0, 0, -1);
		AdvertTexture.material.mainTexture = m_CurrentAdvert.image;
		// MakePixelPerfect sizes the texture to the image's pixels, so the localScale read below
		// is the advert's size.
		AdvertTexture.MakePixelPerfect();
		AdvertTexture.depth = 2;
		var ButtonScale = AdvertTexture.gameObject.AddComponent<UIButtonScale>();
		ButtonScale.hover = new Vector3(1.0f, 1.0f, 1.0f);
		ButtonScale.pressed = new Vector3(0.975f, 0.975f, 0.975f);
		ButtonScale.duration = 0.2f;
		
		float AdvertWidth = AdvertTexture.transform.localScale.x;
		float AdvertHeight = AdvertTexture.transform.localScale.y;
		// With the texture centred at the origin, a 400 by 300 advert puts the close button at
		// (200, 150), its top-right corner; z of -2 draws it in front of the texture at -1.
		CloseAdButton.transform.localPosition = new Vector3(AdvertWidth / 2, AdvertHeight / 2, -2);
        
       	Flurry.TrackEvent("HouseAdShow", m_CurrentAdvert.slotId, "Slot", m_CurrentAdvert.adURL, "URL");
		AVAndroidInterface.GoogleAnalytics.SendEvent("House Advert", "Show", m_CurrentAdvert.slotId, 0);
		
		StartCoroutine(AnimatedShow());
	}

	/// <summary>
	/// Animates the Menu in
	/// </summary>
	IEnumerator AnimatedShow()
	{
		m_Animating = true;

		// Starting offscreen by the manager's offset plus the advert width keeps a wide advert
		// fully hidden before it tweens to the origin.
		TransformParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset + AdvertTexture.transform.localScale.x, 0, 0);
		AVUtility.TweenPositionEaseInOut(TransformParent, TWEEN_POSITION_TIME, Vector3.zero);

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);

		m_Animating = false;
	}

	/// <summary>
	/// Animates the Menu out
	/// </summary>
	IEnumerator AnimatedHide(System.Action finishAction)
	{
		m_Animating = true;

		AVUtility.TweenPositionEaseInOut(TransformParent, TWEEN_POSITION_TIME, new Vector3(-NMenuManager.TabXOffscreenOffset - AdvertTexture.transform.localScale.x, 0, 0));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		// The menu is popped before the flag clears, so no close request can slip in between.
		finishAction();
		m_Animating = false;
	}

    void AdvertOnClick(object sender, System.EventArgs e)
    {
	    // There is no m_Animating check here, and the menu pops without the slide-out animation.
	    NMenuManager.Manager.PopMenu();
	    Flurry.TrackEvent("HouseAdClick", m_CurrentAdvert.slotId, "Slot", m_CurrentAdvert.adURL, "URL");
		AVAndroidInterface.GoogleAnalytics.SendEvent("House Advert", "Click", m_CurrentAdvert.slotId, 0);

        m_CurrentAdvert.AdvertPressed();
    }

	void BackButtonOnClick(object sender, System.EventArgs e)
	{
		//--------
		// Make sure all animations are complete before allowing a button event
		if (m_Animating == false)
		{
			//--------
			// Play Back audio
			AudioManager.PlayMenuBack();

			StartCoroutine(AnimatedHide(() =>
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
		return string.Format("{0}", "Dynamic Advert");
	}
}
