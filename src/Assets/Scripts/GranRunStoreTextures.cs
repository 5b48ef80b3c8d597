/*
 * Serialized store screen textures for the title, upgrade levels, upgrade, buy, quantity, equip
 * and pack graphics.
 */
using UnityEngine;
using System;

[Serializable]
public class GranRunStoreTextures
{
	public SmartTexture2D StoreTitleTexture = null;
	public Texture2D[] UpgradeLevelTextures = null;
	public SmartTexture2D UpgradeTextButtonTexture = null;
	public SmartTexture2D UpgradeMoneyIconTexture = null;
	public SmartTexture2D FullyUpgradedTexture = null;
	public SmartTexture2D BuyTextButtonTexture = null;
	
	public SmartTexture2D QuantityTexture = null;
	
	public SmartTexture2D StoreEquippedTexture = null;
	public SmartTexture2D StoreEquipTexture = null;
	
	public SmartTexture2D StoreGoToPackTexture = null;
	
	/// <summary>
	/// Defaults to false; nothing in this class reads or sets it.
	/// </summary>
	public bool Constructed;
}
