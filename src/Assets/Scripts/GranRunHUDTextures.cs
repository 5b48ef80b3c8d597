/*
 * Assets for the in-run HUD: coin, score and multiplier textures, and SmartTexture2D backgrounds
 * for the bashed counter, double jump and resurrection. It also holds GUIStyles with their screen
 * Rects for the boost and resurrection buttons, and the score and coin panel backgrounds.
 */
using System;
using UnityEngine;

[Serializable]
public class GranRunHUDTextures
{
	public Texture2D HUDCoinBack;
	public Texture2D HUDMultiplierTexture;
	public Texture2D HUDMultiplierFill;
	public Texture2D HUDMultiplierGlow;
	public Texture2D HUDScoreTexture;
	
	public SmartTexture2D stChavsBashed;
	public SmartTexture2D stChavsBashedBack;
	
	public SmartTexture2D stDoubleJumpBack;
	
	public SmartTexture2D stResurrectionBack;
	
	public GUIStyle ButtonBoost;
	public GUIStyle ButtonSuperBoost;
	
	public GUIStyle ButtonSuperResurrection;
	
	public Rect RectBoost;
	public Rect RectSuperBoost;
	
	public Rect RectSuperResurrection;
	
	public GUITexture ScorePanelBack;
	public GUITexture CoinPanelBack;
	
	public SmartTexture2D s_TexScorePanelBack;
	public SmartTexture2D s_TexCoinPanelBack;
}
