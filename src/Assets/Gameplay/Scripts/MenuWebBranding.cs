/*
 * Shows up to three buttons that link to outside web pages, and picks which are visible from the
 * type of a companion menu. A tapped button opens a fixed page with a tracking query string. Start
 * wires each button's touch-up event to a private handler. Each handler forwards to a public
 * static opener, so other code can open the same pages without an instance. CurrentMenu must be
 * set before Show runs, because Show reads it once to choose the visible buttons.
 */
#define DEBUG_TRACE

using UnityEngine;
using System;

public class MenuWebBranding : IMenu
{
    /// <summary>
    /// Appended as the utm_medium query value to each of the three links opened below.
    /// </summary>
    private static readonly string UTM_MEDIUM = "angrygranrunindia";

    public ButtonEventHandler IPhoneAdButton;
    public ButtonEventHandler AndroidAdButton;
    public ButtonEventHandler PlayBox10Button;

    /// <summary>
    /// Only Show reads this. The object's type, not its identity, picks the buttons, and null falls
    /// to the last branch, which hides all three.
    /// </summary>
    public IMenu CurrentMenu = null;

    public MenuWebBranding()
    {
    }

    /// <summary>
    /// All three button references must be assigned before Start runs, or these subscriptions
    /// throw.
    /// </summary>
    void Start ()
    {
        IPhoneAdButton.onTouchUpInside += OnIPhoneAdPressed;
        AndroidAdButton.onTouchUpInside += OnAndroidAdPressed;
        PlayBox10Button.onTouchUpInside += OnBox10AdPressed;
    }

    private void OnIPhoneAdPressed(System.Object sender, EventArgs e)
    {
        OpenIPhoneLink();
    }

    private void OnAndroidAdPressed(System.Object sender, EventArgs e)
    {
        OpenAndroidLink ();
    }

    private void OnBox10AdPressed(System.Object sender, EventArgs e)
    {
        OpenBox10Link ();
    }
    
    public override void Show()
    {
        base.Show();
        // Branches are tested top to bottom and the first matching type wins. For example, a
        // MenuStore shows the two store buttons and hides the Box10 button, while a MenuPlay shows
        // only the Box10 button.
        if(CurrentMenu is MenuMain)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, true);
        }
        else if(CurrentMenu is MenuStore)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if(CurrentMenu is MenuDailyTask)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if(CurrentMenu is MenuMissions)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuCostume)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuDeath)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if(CurrentMenu is MenuPlay)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, false);
            NGUITools.SetActive(AndroidAdButton.gameObject, false);
            NGUITools.SetActive(PlayBox10Button.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, false);
            NGUITools.SetActive(AndroidAdButton.gameObject, false);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
    }

    /// <summary>
    /// This empty override does not call the base Hide, so hiding leaves the buttons as Show last
    /// set them.
    /// </summary>
    public override void Hide()
    {

    }

    public static void OpenIPhoneLink()
    {
        Application.OpenURL("http://www.games-portal.example/iphone/angrygranrun-free-iphone.html?utm_source=brandedgames&utm_medium=" + UTM_MEDIUM);
    }

    public static void OpenAndroidLink()
    {
        Application.OpenURL("http://www.games-portal.example/iphone/angrygranrun-free-android.html?utm_source=brandedgames&utm_medium=" + UTM_MEDIUM);
    }

    public static void OpenBox10Link()
    {
        Application.OpenURL("http://www.games-portal.example/action-adventure-games.html?utm_source=brandedgames&utm_medium=" + UTM_MEDIUM);
    }
}
