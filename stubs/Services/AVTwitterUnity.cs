// Stands in for the maker's Twitter bridge: no Twitter app here, so posts go nowhere and following opens the profile page.
using System;
using UnityEngine;

public class AVTwitterUnity
{
	private static AVTwitterUnity m_Instance;

	public static AVTwitterUnity Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new AVTwitterUnity();
			}
			return m_Instance;
		}
	}

	public void PostMessage(string message, string url, string[] hashtags)
	{
	}

	// False: it could not follow from inside the app (onFollowed is never called), the page is opened instead.
	public bool FollowUser(string userName, Action<string> onFollowed)
	{
		Application.OpenURL("https://twitter.com/" + userName);
		return false;
	}
}
