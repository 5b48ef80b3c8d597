/*
 * Tutorial screen controls and their textures, assigned in the inspector. There is one pair per
 * hint (bash, jump, slide, corner, tilt and multiplier), plus four direction arrows.
 */
using System;
using UnityEngine;

[Serializable]
public class GranRunTutorialScreen
{
	public GUITextureControl ControlChavBashTexture;
	public GUITextureControl ControlJumpTexture;
	public GUITextureControl ControlSlideTexture;
	public GUITextureControl ControlCornerTexture;
	public GUITextureControl ControlTiltTexture;
	public GUITextureControl ControlMultiplierTexture;
	
	public Texture2D ChavBashTex;
	public Texture2D JumpTex;
	public Texture2D SlideTex;
	public Texture2D CornerTex;
	public Texture2D TiltTex;
	public Texture2D MultiplierTex;

	/// <summary>
	/// A single float that starts at 1, kept alongside the controls rather than on any one of them.
	/// </summary>
	public float TutorialAlpha = 1;
	
	public GUITextureControl ControlUpArrow;
	public GUITextureControl ControlDownArrow;
	public GUITextureControl ControlLeftArrow;
	public GUITextureControl ControlRightArrow;
	
	public Texture2D TexUpArrow;
	public Texture2D TexDownArrow;
	public Texture2D TexLeftArrow;
	public Texture2D TexRightArrow;
}
