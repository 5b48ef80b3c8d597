using UnityEngine;

/// <summary>
/// What the device the game runs on offers.
/// </summary>
public class AVApplication
{
	public static bool CanQuitToDesktop()
	{
		return Application.platform != RuntimePlatform.IPhonePlayer;
	}

	public static bool HasKeyboard()
	{
		return Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer;
	}

	public static bool HasTouchscreen()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
}
