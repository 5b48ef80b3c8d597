/*
 * Inspector-assigned assets for the more-coins screen. It holds text styles for amounts, shadows
 * and prices, four coin icons with matching price labels, social and buy textures, and the scroll
 * view with its purchase, social and restore controls.
 */
using System;
using UnityEngine;

[Serializable]
public class GranRunGUIMoreCoins
{
	public GUIStyle StyleCoinAmountText;
	public GUIStyle StyleCoinAmountShadowText;
	public GUIStyle StyleCoinPriceText;
	
	public Texture2D CoinIconA;
	public Texture2D CoinIconB;
	public Texture2D CoinIconC;
	public Texture2D CoinIconD;
	
	public Texture2D FacebookLike;
	public Texture2D FacebookIcon;
	public Texture2D TextureBuyIcon;
	
	public GUIScrollViewControl MahPhatScrollView;
	public GUIButtonControl ButtonCoinPurchaseA;
	public GUIButtonControl ButtonFacebookLike;
	public GUIButtonControl ButtonTwitterLike;
	public GUIButtonControl ButtonRestore;
	
	public GUILabelControl LabelCoinPriceA;
	public GUILabelControl LabelCoinPriceB;
	public GUILabelControl LabelCoinPriceC;
	public GUILabelControl LabelCoinPriceD;
}
