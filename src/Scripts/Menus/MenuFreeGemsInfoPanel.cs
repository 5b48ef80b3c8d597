/*
 * Offers a one-time award of five gems, shown as a pop-up that scales in, with a web dialog that
 * starts hidden. A PlayerPrefs flag records that the award was claimed. The award button adds the
 * gems, keeps GameData in step, saves, then pops the menu. The dialog's Yes and No buttons both
 * pop the menu, and Yes then opens a web page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------------------
/// <summary>
/// Free Gems Info Panel
/// </summary>

public class MenuFreeGemsInfoPanel : IMenu
{
    public GameObject ScaleParent;
    public ButtonEventHandler ButtonGetFreeGems;
    public ButtonEventHandler ButtonWebWindows8No;
    public ButtonEventHandler ButtonWebWindows8Yes;
    public GameObject WebWindows8DialogParent;
    public GameObject FreeGemsParent;

    public MenuFreeGemsInfoPanel() : base()
    {
    }

    void Start()
    {
        ButtonGetFreeGems.onTouchUpInside += ButtonGetFreeGemsOnClick;
        ButtonWebWindows8Yes.onTouchUpInside += OnWebWindows8YesPressed;
        ButtonWebWindows8No.onTouchUpInside += OnWebWindows8NoPressed;
    }

    void ButtonGetFreeGemsOnClick(object sender, System.EventArgs e)
    {
        if (m_Animating)
            return;

        // A nonzero flag means the award was already given, so the tap does nothing and the menu
        // stays open.
        if (PlayerPrefs.GetInt("AwardedSaveMe", 0) != 0)
            return;
        
        // The flag is set before the gems are added; SaveAll then persists the new total, which
        // GemsToSpend mirrors.
        PlayerPrefs.SetInt("AwardedSaveMe", 1);
        PlayerData.Gems += 5;
        GameData.GemsToSpend = PlayerData.Gems;
        PlayerData.SaveAll();

        AudioManager.PlayMenuBack();

        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.PopMenu();
        }));
    }

    /// <summary>
    /// Call this to show the Free Gems menu
    /// </summary>
    public override void Show()
    {
        base.Show();
        // The web dialog is hidden again on every show.
        WebWindows8DialogParent.SetActive(false);

        StartCoroutine(AnimatedShow());
    }

    void OnWebWindows8YesPressed(object sender, System.EventArgs e)
    {
        AudioManager.PlayMenuBack();

        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.PopMenu();
            // The page opens only after the menu has been popped.
            Application.OpenURL("http://www.gamestudio.example/mobile/angrygranrun/w8/8.1.php");
        }));
    }

    void OnWebWindows8NoPressed(object sender, System.EventArgs e)
    {
        AudioManager.PlayMenuBack();

        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.PopMenu();
        }));
    }

    /// <summary>
    /// Animates the Menu in
    /// </summary>
    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        // The pop-up grows from quarter size to full size over 0.75 s, and the wait matches the
        // tween so m_Animating clears as it ends.
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.75f);
        m_Animating = false;
    }

	/// <summary>
	/// Animates the Menu out
	/// </summary>
	IEnumerator AnimatedHide(System.Action finishAction)
	{
		m_Animating = true;

		// No tween runs, so the finish action pops the menu in the same frame the coroutine
		// starts.
		finishAction();
		m_Animating = false;
		
		yield break;
	}

	void BackButtonOnClick(object sender, System.EventArgs e)
	{
	    // Backing out goes through the award handler, so it claims the gems if they are unclaimed.
	    ButtonGetFreeGemsOnClick(null,null);
	}
}
