/*
 * Groups the GUIStyle for each immediate-mode GUI button so they can be assigned together in the
 * inspector as one serialized field. This covers the menu, social, store and coin-pack buttons.
 */
using System;
using UnityEngine;

[Serializable]
public class GranRunGUIButtonStyles
{
	public GUIStyle FreeCoins;
	public GUIStyle FacebookIcon;
	public GUIStyle Facebook250Icon;
	public GUIStyle TwitterIcon;
	public GUIStyle Twitter250Icon;
	public GUIStyle Restore;
	public GUIStyle GameCenterIcon;
	public GUIStyle RunAgain;
	public GUIStyle UnlockCostume;
	public GUIStyle Store;
	public GUIStyle Home;
	public GUIStyle Play;
	public GUIStyle MoreCoins;
	public GUIStyle Settings;
	public GUIStyle Achievements;
	public GUIStyle MoreCoinsBack;
	public GUIStyle MoreGames;
	public GUIStyle AndroidOne;
	public GUIStyle AndroidTwo;
	public GUIStyle IOSOne;
	public GUIStyle IOSTwo;
	public GUIStyle MoreCoinsBronze;
	public GUIStyle MoreCoinsSilver;
	public GUIStyle MoreCoinsGold;
	public GUIStyle MoreCoinsGoldLarge;
	public GUIStyle MoreCoinsDiamond;
	
	/// <summary>
	/// Separate styles for the store, play-again and unlock-costume buttons, named for Android.
	/// </summary>
	public GUIStyle StyleStoreAndroid;
	public GUIStyle StylePlayAgainAndroid;
	public GUIStyle StyleUnlockCostumeAndroid;
}
