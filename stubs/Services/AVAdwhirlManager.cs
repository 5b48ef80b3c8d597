// Stands in for the maker's banner ads (AdWhirl/AdMob): no banner is shown, so it takes no height.
public class AVAdwhirlManager
{
	public enum BannerAdSlot
	{
		MainMenu
	}

	private static AVAdwhirlManager m_Instance;

	public static AVAdwhirlManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new AVAdwhirlManager();
			}
			return m_Instance;
		}
	}

	public void ShowAdvertAtBase(BannerAdSlot slot)
	{
	}

	public void HideAdvert()
	{
	}

	public int GetAdvertHeight()
	{
		return 0;
	}
}
