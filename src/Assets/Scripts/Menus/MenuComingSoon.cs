using UnityEngine;
using System.Collections;
using System;

public class MenuComingSoon : IMenu {

	public GameObject ScaleParent;
	public ButtonEventHandler closeScreen;
	
	public ButtonEventHandler openPopup;

	// Use this for initialization
	void Start () 
	{
		// Add a click event for the close button
		closeScreen.onTouchUpInside += CloseClick;
	}

	private void OpenMenuClick(object sender, System.EventArgs e)
	{
		NMenuManager.Manager.DisplayComingSoonMenu();
	}

	private void CloseClick(object sender, EventArgs e) 
	{
		//Start the animation
		StartCoroutine(AnimatedHide(delegate {
			NMenuManager.Manager.PopMenu();
		}));
	}
	
	public override void Show ()
	{
		base.Show ();
		
		//Start animation
		StartCoroutine(AnimatedShow());

		// Hide the advert on production
		AVAdwhirlManager.Instance.HideAdvert();
	}
	
	private IEnumerator AnimatedShow()
	{	
		//Start the deflate animation
		ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		// Grows from quarter size to full size over 0.75 seconds; the wait below matches it, so
		// the coroutine ends when the tween does.
		var scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		//Wait Scale
		yield return new WaitForSeconds(0.75f);
	}
	
	private IEnumerator AnimatedHide(Action finishAction)
	{		
		// The callback runs before the first yield, so the menu is popped in the same frame the
		// coroutine starts, with no hide animation.
		finishAction();

		yield break;
	}
	
	// On back button clicked
	private void BackButtonOnClick(object sender, System.EventArgs e)
	{
		AudioManager.PlayMenuBack();
		
		StartCoroutine(AnimatedHide(delegate {
			NMenuManager.Manager.PopMenu();
		}));
	}
	
	public override void OnBackButtonPressed()
	{
		// Null sender and args are fine because the handler never reads them.
		BackButtonOnClick(null, null);
	}
	
	public override string ToString ()
	{
		return string.Format ("Menu Coming Soon");
	}
}
