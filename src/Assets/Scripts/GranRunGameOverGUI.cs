/*
 * A serialized bundle of the textures, text styles, labels and controls that make up the game-over
 * screen. It covers the score, distance, coins, multiplier and store-count readouts and a
 * high-score star and caption placed by their own Rects. It also holds social share buttons in
 * normal and coin-reward variants, plus a character picker with arrows, selection dots and a
 * padlock.
 */
using System;
using UnityEngine;

[Serializable]
public class GranRunGameOverGUI
{
	public Texture2D TexturePanel;
	public Texture2D TextureScore;
	public Texture2D TextureDistance;
	public Texture2D TextureCoins;
	public Texture2D TextureMultiplier;
	public Texture2D TextureStoreCount;

	public Texture2D TextureHighScoreStar;
	public Texture2D TextureHighScoreText;
	
	public GUIStyle StyleDeathReasonText;
	public GUIStyle StyleScoreText;
	public GUIStyle StyleStatsText;
	public GUIStyle StyleStoreCounterText;
	
	public GUILabelControl LabelDeathReason;
	public GUILabelControl LabelScoreText;
	public GUILabelControl LabelDistanceText;
	public GUILabelControl LabelCoinsText;
	public GUILabelControl LabelMultiplierText;
	public GUILabelControl LabelStoreCount;
	
	public GUITextureControl ControlBackPanel;
	public GUITextureControl ControlScoreTitle;
	public GUITextureControl ControlStoreCount;
	
	public GUIButtonControl ButtonStore;
	
	public Rect RectHighScoreStar;
	public Rect RectHighScoreText;
	
	public GUIButtonControl ControlTwitterNormal;
	public GUIButtonControl ControlFacebookNormal;

	public GUIButtonControl ControlTwitterCoins;
	public GUIButtonControl ControlFacebookCoins;

	public Texture2D TextureLeftArrow;
	public Texture2D TextureRightArrow;	
	public Texture2D TextureCharacterDot;
	public Texture2D TextureCharacterDotSelect;
	public Texture2D TexturePadlock;
	
	public GUITextureControl ControlTexLeft;
	public GUITextureControl ControlTexRight;
	
	public GUITextureControl ControlPadlock;
	
	/// <summary>
	/// Its length comes from the inspector, not from any character count in this class.
	/// </summary>
	public GUITextureControl[] SelectionDots;
	
	public GUIButtonControl ControlRunAgainButton;
	public GUIButtonControl ControlUnlockCostumeButton;
}
