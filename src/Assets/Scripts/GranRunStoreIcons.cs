/*
 * A serialized set of icon textures for store items. It covers timed power-ups, consumables such
 * as double jump, resurrection and boosts, their permanent versions, and costume thumbnails.
 */
using System;
using UnityEngine;

// Icons used throughout the often confusing world of Grans store
[Serializable]
public class GranRunStoreIcons {
	/// <summary>
	/// Every field starts null, so any icon not assigned in the inspector stays null for whatever
	/// code draws it.
	/// </summary>
	public Texture2D SlowTimeIcon = null;
	public Texture2D SprintIcon = null;
	public Texture2D InvincibleIcon = null;
	public Texture2D CoinMultiplierIcon = null;
	public Texture2D MagnetIcon = null;
	public Texture2D TripleValueIcon = null;

	public Texture2D DoubleJumpIcon = null;
	public Texture2D ResurrectionIcon = null;
	public Texture2D OrangeResurrectionIcon = null;
	public Texture2D BoostIcon = null;
	public Texture2D DoubleBoostIcon = null;

	public Texture2D PermaDoubleJump = null;
	public Texture2D PermaBoost = null;
	public Texture2D PermaSuperBoost = null;
	
	/// <summary>
	/// The thumbnails cover only the ten Gran costumes.
	/// </summary>
	public Texture2D GranSkinNormal = null;
	public Texture2D GranSkinZombie = null;
	public Texture2D GranSkinBanana = null;
	public Texture2D GranSkinHippy = null;
	public Texture2D GranSkinWonder = null;
	public Texture2D GranSkinDino = null;
	public Texture2D GranSkinPenguin = null;
	public Texture2D GranSkinPanda = null;
	public Texture2D GranSkinGirl = null;
	public Texture2D GranSkinNinja = null;
}
