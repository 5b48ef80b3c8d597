// Stands in for the maker's full-screen interstitial ads: each one is presented and dismissed at once.
using System;

public class AVInterstitialManager
{
	private static AVInterstitialManager m_Instance;

	public static AVInterstitialManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new AVInterstitialManager();
			}
			return m_Instance;
		}
	}

	public event Action InterstitialPresentedAction;
	public event Action InterstitialDismissedAction;

	public void ShowInterstitial(bool isEndScreen)
	{
		if (InterstitialPresentedAction != null)
		{
			InterstitialPresentedAction();
		}
		if (InterstitialDismissedAction != null)
		{
			InterstitialDismissedAction();
		}
	}

	// An interstitial is never left waiting to show itself, so there is nothing to cancel.
	public void CancelAutoShowInterstitial(bool isEndScreen)
	{
	}
}
