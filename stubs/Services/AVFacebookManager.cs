// Stands in for the maker's Facebook bridge: no Facebook here, so the player is never signed in, has no friends, and posts go nowhere.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AVFacebookFriend
{
	public string ID;
	public string Name;
	public int Score;
	public Texture ProfilePicture;
}

public class AVFacebookManager
{
	private static AVFacebookManager m_Instance;

	public static AVFacebookManager Instance()
	{
		if (m_Instance == null)
		{
			m_Instance = new AVFacebookManager();
		}
		return m_Instance;
	}

	public List<AVFacebookFriend> facebookFriends = new List<AVFacebookFriend>();
	public string myFacebookID = string.Empty;
	public string hasLoggedIn = "Logged In";

	public event Action loggedInEvent;
	public event Action scoresEvent;

	public bool SupportedPlatforms()
	{
		return false;
	}

	public bool IsLoggedIn()
	{
		return false;
	}

	public bool HasRecievedFacebookReward()
	{
		return false;
	}

	public void CallFBLogin()
	{
	}

	public string GetBitlyLink()
	{
		return "https://www.facebook.com/AngryGranRun";
	}

	public void PostWall(string message)
	{
	}

	public void PublishScore(int score)
	{
	}

	public void SendAchivement(string achievement)
	{
	}

	public void CompletedMissionSet(int missionSet)
	{
	}
}
