// Stands in for the maker's house adverts (cross-promotion read from the maker's ad server): that server is not here, so there are no adverts.
using UnityEngine;

public class AVHouseAd
{
	public string adURL;
	public Texture2D image;
	public string slotId;

	public void AdvertPressed()
	{
		Application.OpenURL(adURL);
	}
}

public class AVHouseAdManager
{
	private static AVHouseAdManager m_Manager;

	public static AVHouseAdManager Manager
	{
		get
		{
			if (m_Manager == null)
			{
				m_Manager = new AVHouseAdManager();
			}
			return m_Manager;
		}
	}

	// The adverts' XML would come from the maker's server, which cannot be reached.
	public void GetXMLFromServer(bool forceDownload)
	{
	}

	public AVHouseAd GetAdFromSlot(string slotId)
	{
		return null;
	}

	public AVHouseAd GetAdvertAtSlot(string slotId)
	{
		return null;
	}
}

public class AVHouseAdInterface
{
	public static void OpenHouseAdUrl(string packageName, string slotId)
	{
		Application.OpenURL("market://details?id=" + packageName + "&referrer=utm_source%3D" + slotId);
	}
}
