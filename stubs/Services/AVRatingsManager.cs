// Stands in for the maker's rate-this-app manager: asking sends the player to the store's page, and from then on the game counts as rated.
using UnityEngine;

public class AVRatingsManager
{
	private const string m_HasRatedKey = "AVRatingsManager_HasRated";

	private static AVRatingsManager m_Manager;

	public static AVRatingsManager Manager
	{
		get
		{
			if (m_Manager == null)
			{
				m_Manager = new AVRatingsManager();
			}
			return m_Manager;
		}
	}

	public bool HasRated()
	{
		return PlayerPrefs.GetInt(m_HasRatedKey, 0) == 1;
	}

	public void AskToRate()
	{
		Application.OpenURL("market://details?id=com.torriro.angrygranrunbase");
		PlayerPrefs.SetInt(m_HasRatedKey, 1);
		PlayerPrefs.Save();
	}
}
