/*
 * Drives the store screen. It binds each serialized StoreProduct row to its child widgets,
 * refreshes prices, level sprites, descriptions and quantities from PlayerData on every Show, and
 * turns taps into coin purchases through NMenuManager. Start must call FindChildren on each
 * product before subscribing, because FindChildren is what fills OnClickHandler. A successful
 * purchase always runs in this order: change PlayerData, SaveAll, refresh the row, fire particles,
 * then send analytics. The back, free coins, more coins and costumes buttons go through
 * AnimatedHide, which runs the next menu's action only after the slide-out, and m_Animating blocks
 * repeated taps meanwhile.
 */
#define DEBUG_TRACE

using UnityEngine;
using System.Collections;
using System;
using TorriRo;
using Debug = TorriRo.Debug;

/// <summary>
/// All logic for the store menu, which allows for player purchases of goods.
/// </summary>
public class MenuStore : IMenu
{	
	public ButtonEventHandler BackButton;
	public ButtonEventHandler FreeCoinsButton;
	public ButtonEventHandler MoreCoinsButton;
	public ButtonEventHandler MoreGamesButton;
    public UISprite StoreAlert;
	/// <summary>
	/// Used only by ScrollToPosition, which reads both its UIDraggablePanel and its UIPanel
	/// components.
	/// </summary>
	public GameObject ScrollPanel;
    /// <summary>
    /// Slid to local y -240 when hidden and back to the origin when shown, by the two animation
    /// coroutines.
    /// </summary>
    public GameObject ButtonParentObject;
    public UITable ScrollTable;
    /// <summary>
    /// Slid horizontally to NMenuManager.TabXOffscreenOffset when hidden and back to the origin
    /// when shown.
    /// </summary>
    public GameObject ScrollAnimatorParent;
	
	/// <summary>
	/// Counts Show calls for the free-coins video prompt. It resets to 0 on the fifth call and is
	/// never saved, so the count restarts whenever this component is recreated.
	/// </summary>
	int m_TimesOpened;
	
	// Products
	public StoreProduct DoubleCoinsProduct;
	public StoreProduct SlowTimeProduct;
	public StoreProduct SprintProduct;
	public StoreProduct InvincibilityProduct;
	public StoreProduct CoinMultiplierProduct;
	public StoreProduct MagnetProduct;
	public StoreProduct MultiCoinProduct;
	public StoreProduct DoubleJumpProduct;
	public StoreProduct ResurrectionProduct;
	public StoreProduct SuperResurrectionProduct;
	public StoreProduct BoostProduct;
	public StoreProduct SuperBoostProduct;
	public StoreProduct PermaDoubleJumpProduct;
	public StoreProduct PermaBoostProduct;
	public StoreProduct PermaSuperBoostProduct;
	public StoreProduct MysteryBoxProduct;
	public StoreProduct MysteryBoxProductMore;
    public ButtonEventHandler CostumesButtonHandler;

	
	/// <summary>
	/// Serializable wrapper class for a store product, allows us to cleanly set attributes, call methods, etc.
	/// </summary>
	[Serializable]
	public class StoreProduct
	{
		/// <summary>
		/// Root of one product row. FindChildren finds every widget below it by a fixed child name.
		/// </summary>
		public GameObject ParentObject;
		public ButtonEventHandler OnClickHandler;
		public UILabel DescriptionLabel;
		public UILabel PriceLabel;
		public UILabel QuantityLabel;
		public UISprite UpgradeBar;
		public UISprite UpgradeText;
		public UISprite CoinIcon;
		
		/// <summary>
		/// Fills the widget fields from ParentObject's children. ItemDescriptionLabel must exist,
		/// because its lookup is dereferenced without a check. The other children are optional:
		/// when one is missing, its field keeps the value set in the inspector, or null.
		/// </summary>
		public void FindChildren()
		{
			OnClickHandler = ParentObject.GetComponent( typeof(ButtonEventHandler) ) as ButtonEventHandler;
			DescriptionLabel = ( ParentObject.transform.FindChild( "ItemDescriptionLabel" ).gameObject.GetComponent(typeof(UILabel)) as UILabel );
			
			Transform child = ParentObject.transform.FindChild( "PriceLabel" );
			if(child != null)
			{
				PriceLabel = ( child.gameObject.GetComponent(typeof(UILabel)) as UILabel );
			}
			
			child = ParentObject.transform.FindChild( "UpgradeBarSprite" );
			if(child != null)
			{
				UpgradeBar = ( child.gameObject.GetComponent(typeof(UISprite)) as UISprite );
			}
			
			child = ParentObject.transform.FindChild( "QuantityLabel" );
			if(child != null)
			{
				QuantityLabel = ( child.gameObject.GetComponent(typeof(UILabel)) as UILabel );
			}
			
			child = ParentObject.transform.FindChild( "UpgradeTextSprite" );
			if(child != null)
			{
				UpgradeText = ( child.gameObject.GetComponent(typeof(UISprite)) as UISprite );
			}
			
			child = ParentObject.transform.FindChild( "CoinIconSprite" );
			if(child != null)
			{
				CoinIcon = ( child.gameObject.GetComponent(typeof(UISprite)) as UISprite );
			}
		}
		
		/// <summary>
		/// When price is 0 or less, hides the price label and the coin icon but still writes the
		/// number, so the label reads "0". The N0 format adds group separators with no decimals,
		/// e.g. 12500 becomes "12,500".
		/// </summary>
		public void SetPrice(int price)
		{
			// a product with 0 coins has no price to show
			if(price <= 0)
			{
				if(PriceLabel != null)
				{
					NGUITools.SetActive(PriceLabel.gameObject, false);
				}
				if(CoinIcon != null)
				{
					NGUITools.SetActive(CoinIcon.gameObject, false);
				}
			}
			
			// Runs for every price, so a non-positive price also reaches this line.
			if(PriceLabel != null)
			{
				PriceLabel.text = price.ToString("N0");
			}
			
			// A new price changes the label's width, so the icon must be placed again after the
			// text changes.
			AdjustCoinIcon();
		}
		
		/// <summary>
		/// Puts the coin icon just left of the price label. Worked example: label at (100,0), text
		/// width 40, icon scale x 20 gives x = 100 - (40 + 10) = 50 and y = 0 + 3 = 3. A missing
		/// PriceLabel or ParentObject only writes a trace line. A missing CoinIcon is skipped
		/// silently.
		/// </summary>
		public void AdjustCoinIcon()
		{
			// re-adjust coin icon relative to price
			if(ParentObject != null)
			{
				if(PriceLabel != null)
				{
					Bounds numBounds = NGUIMath.CalculateRelativeWidgetBounds(ParentObject.transform, PriceLabel.transform);
					
					if(CoinIcon != null)
					{
						Vector3 numberPosition = PriceLabel.transform.localPosition;
						CoinIcon.transform.localPosition = numberPosition - new Vector3(numBounds.size.x + CoinIcon.transform.localScale.x / 2, -3, 0); // this -3 is a hack, that's okay!
					}
				}
				else
				{
					Debug.Trace("MenuStore", "PriceLabel was null for - " + ParentObject.gameObject.name);
				}
			}
			else
			{
				Debug.Trace("MenuStore", "ParentObject was null for unknown object");
			}
		}
		
		/// <summary>
		/// Returns the price label's bounds relative to the row root. Needs both ParentObject and
		/// PriceLabel to be set.
		/// </summary>
		public Bounds CalcPriceBounds()
		{
			return NGUIMath.CalculateRelativeWidgetBounds(ParentObject.transform, PriceLabel.transform);
		}
		
		/// <summary>
		/// Changes only the sprite name and size, not the position. The sprite keeps any x of 250
		/// set earlier by the other SetText methods.
		/// </summary>
		public void SetTextAsUpgrade()
		{
			UpgradeText.spriteName = "upgrade-text"; 
			UpgradeText.MakePixelPerfect();
		}

		/// <summary>
		/// Also calls SetPrice(0), so a maxed product hides its price and coin icon.
		/// </summary>
		public void SetTextAsFullyUpgraded()
		{
			UpgradeText.spriteName = "fully-upgraded"; 
			UpgradeText.transform.localPosition = new Vector3(250,0,0);
			UpgradeText.MakePixelPerfect();
			SetPrice( 0 );
		}

		public void SetTextAsEquip()
		{
			UpgradeText.spriteName = "title-equip";
			UpgradeText.transform.localPosition = new Vector3(250,0,0);
			UpgradeText.MakePixelPerfect();
		}

		public void SetTextAsEquipped()
		{
			UpgradeText.spriteName = "title-equipped";
			UpgradeText.transform.localPosition = new Vector3(250,0,0);
			UpgradeText.MakePixelPerfect();
		}

		
		/// <summary>
		/// Needs UpgradeBar and UpgradeText to be set. The bar sprite name depends on
		/// GameConstants.UpgradeMaxLevel, e.g. level 3 gives "upgrade-tabs-3-5d" when the max is 5,
		/// or "upgrade-tab-amount7-3" otherwise.
		/// </summary>
		public void SetLevel(int level)
		{
			if(GameConstants.UpgradeMaxLevel == 5)
			{
				UpgradeBar.spriteName = "upgrade-tabs-" + level + "-5d";
			}
			else
			{
				UpgradeBar.spriteName = "upgrade-tab-amount7-" + level;
			}
			
			// fully upgraded hack, bleh
			if(level == GameConstants.UpgradeMaxLevel)
			{
				SetTextAsFullyUpgraded();
			}
			else
			{
				SetTextAsUpgrade();
			}
		}
		
		/// <summary>
		/// Asks the menu manager to emit particles at the description label's world position,
		/// shifted by -0.05 on z. It needs DescriptionLabel, which FindChildren always sets.
		/// </summary>
		public void FireParticles()
		{
			if(QuantityLabel != null)
			{
				NMenuManager.Manager.FireMenuParticles(DescriptionLabel.gameObject.transform.position + new Vector3(0.00f,0,-0.05f));
			}
			else
			{
				NMenuManager.Manager.FireMenuParticles(DescriptionLabel.gameObject.transform.position + new Vector3(0.00f,0,-0.05f));
			}
		}
	}
	
	void Awake () 
	{
	
	}
	
	// Use this for initialization
	void Start () 
	{
		// Get Button event handlers
		BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
        // BackButton and MoreCoinsButton are ButtonEventHandlers already, so GetComponent here
        // returns the handler on the same GameObject.
        MoreCoinsButton.GetComponent<ButtonEventHandler>().onTouchUpInside += MoreCoinsButtonOnClick;
		FreeCoinsButton.onTouchUpInside += FreeCoinsButtonOnClick;
		MoreGamesButton.onTouchUpInside += OnMoreGamesClick;
		
		// get button event handler for each product
		DoubleCoinsProduct.FindChildren();
		// FindChildren must come before each subscription, because FindChildren is what assigns
		// OnClickHandler. Subscribing first would dereference a null or stale handler.
		DoubleCoinsProduct.OnClickHandler.onTouchUpInside += DoubleCoinsButtonOnClick;
		
		SlowTimeProduct.FindChildren();
		SlowTimeProduct.OnClickHandler.onTouchUpInside += SlowTimeButtonOnClick;
		
		SprintProduct.FindChildren();
		SprintProduct.OnClickHandler.onTouchUpInside += SprintButtonOnClick;
		
		InvincibilityProduct.FindChildren();
		InvincibilityProduct.OnClickHandler.onTouchUpInside += InvincibilityButtonOnClick;
		
		CoinMultiplierProduct.FindChildren();
		CoinMultiplierProduct.OnClickHandler.onTouchUpInside += CoinMultiplierButtonOnClick;
		
		MagnetProduct.FindChildren();
		MagnetProduct.OnClickHandler.onTouchUpInside += MagnetButtonOnClick;
		
		MultiCoinProduct.FindChildren();
		MultiCoinProduct.OnClickHandler.onTouchUpInside += MultiCoinsButtonOnClick;
		
		DoubleJumpProduct.FindChildren();
		DoubleJumpProduct.OnClickHandler.onTouchUpInside += DoubleJumpButtonOnClick;
		
		ResurrectionProduct.FindChildren();
		ResurrectionProduct.OnClickHandler.onTouchUpInside += ResurrectionButtonOnClick;
		
		SuperResurrectionProduct.FindChildren();
		SuperResurrectionProduct.OnClickHandler.onTouchUpInside += SuperResurrectionButtonOnClick;
		
		BoostProduct.FindChildren();
		BoostProduct.OnClickHandler.onTouchUpInside += BoostButtonOnClick;
		
		SuperBoostProduct.FindChildren();
		SuperBoostProduct.OnClickHandler.onTouchUpInside += SuperBoostButtonOnClick;
		
		PermaDoubleJumpProduct.FindChildren();
		PermaDoubleJumpProduct.OnClickHandler.onTouchUpInside += PermaDoubleJumpButtonOnClick;

		PermaBoostProduct.FindChildren();
		PermaBoostProduct.OnClickHandler.onTouchUpInside += PermaBoostButtonOnClick;
		
		PermaSuperBoostProduct.FindChildren();
		PermaSuperBoostProduct.OnClickHandler.onTouchUpInside += PermaSuperBoostButtonOnClick;
		
		MysteryBoxProduct.FindChildren();
		MysteryBoxProduct.OnClickHandler.onTouchUpInside += MysteryBoxButtonOnClick;
		
		MysteryBoxProductMore.FindChildren();
		MysteryBoxProductMore.OnClickHandler.onTouchUpInside += MysteryBoxMoreButtonOnClick;

        // Get Button event handlers
        CostumesButtonHandler.onTouchUpInside += OnCostumesButtonPress;
		
		// Update written values
		DoubleJumpProduct.DescriptionLabel.text = "Swipe up while jumping for an" + Environment.NewLine + "extra jump in mid-air";
		// Overrides the description text found on the prefab with fixed text for these two
		// consumables.
		ResurrectionProduct.DescriptionLabel.text = "Lasts for 30 seconds." + Environment.NewLine + "Tap icon/double tap to activate.";
	}
	
    /// <summary>
    /// Stays subscribed, but Show turns MoreGamesButton off every time.
    /// </summary>
    void OnMoreGamesClick(object sender, EventArgs e)    {
		MenuWebBranding.OpenBox10Link();
    }

    /// <summary>
    /// Ignored while a slide animation runs. Otherwise it slides the store out, then shows the
    /// costume panel and logs an event.
    /// </summary>
    void OnCostumesButtonPress(object sender, EventArgs e)
    {
        if (!m_Animating)
        {
            AudioManager.PlayMenuForward();
            StartCoroutine( AnimatedHide( delegate() {
                NMenuManager.Manager.DisplayCostumePanel();
                Flurry.TrackEvent( "OpenCostumes", "Store", "Location" );
            }) );
        }
    }
	
	/// <summary>
	/// Refreshes every row from PlayerData before the slide-in, so the player never sees stale
	/// prices or levels. Then it handles the every-fifth-open video prompt, the sale alert and the
	/// one-time pro pack prompt.
	/// </summary>
	public override void Show () 
	{
        base.Show();
        UpdateSlowTimeProduct();
		UpdateSprintProduct();
		UpdateInvincibilityProduct();
		UpdateCoinMultiplierProduct();
		UpdateMagnetProduct();
		UpdateMultiCoinsProduct();
		// UpdateConsumables also sets prices for the perma and mystery box rows and re-places the
		// coin icon on most rows.
		UpdateConsumables();
		UpdateDoubleCoinsProduct();	
		// Hides the advert.
		AVAdwhirlManager.Instance.HideAdvert();
		// Also called again at the end of AnimatedHide.
		CheckForStoreBasedAchievements();
		StartCoroutine(AnimatedShow());
		// Counts opens: the first four do nothing, the fifth shows the dialog and sets the counter
		// back to 0.
		m_TimesOpened++;
		if(m_TimesOpened >=5 )
		{
			m_TimesOpened = 0;
			AVMsgBox.Show("Free Coins?", "Watch a video to get a FREE prize",AVMsgBoxType.YES_NO,
				delegate (AVMsgBoxResponse response) {
					if(response == AVMsgBoxResponse.YES)
					{
						Flurry.TrackEvent( "OpenGetJar", "Popup", "Location" );
						NMenuManager.Manager.GetOfferWall().DisplayVideo();
						// Passes nulls because the handler ignores its arguments. If the player
						// answers while AnimatedShow is still running, m_Animating is true and
						// this call does nothing.
						FreeCoinsButtonOnClick(null, null);
					}
				}
			);
		}

        // The StoreAlert sprite is visible only when SaleManager reports a sale day.
        if (SaleManager.IsSaleDay())
            NGUITools.SetActive(StoreAlert.gameObject, true);
        else
            NGUITools.SetActive(StoreAlert.gameObject, false);

		NGUITools.SetActive(MoreGamesButton.gameObject, false);

		// Needs all of these: hasShownPro is 0, somegreatkey is 1, somegreatkey_pro is 0, and the
		// meters goal is complete. PlayerPrefs.GetInt returns 0 for keys that were never set.
		if (PlayerPrefs.GetInt("hasShownPro") == 0 && PlayerPrefs.GetInt("somegreatkey",0) == 1 && PlayerPrefs.GetInt("somegreatkey_pro") == 0 && GameConstants.hasCompletedMeters) {
			// The flag is saved before the dialog opens, so the prompt appears at most once,
			// whatever the answer.
			PlayerPrefs.SetInt("hasShownPro", 1);
			PlayerPrefs.Save ();
			AVMsgBox.Show("Get Pro Pack!", "Would you like to get the pro resource pack?", AVMsgBoxType.YES_NO,
			              delegate (AVMsgBoxResponse response) {
				if(response == AVMsgBoxResponse.YES)
				{
					NMenuManager.Manager.DisplayMoreCoinsMenu();
				}
			}
			              );				
		}		
	}
	
	/// <summary>
	/// Sets the vertical drag amount to 0.0002752546 times position, e.g. 1000 gives about 0.275.
	/// It then moves the panel to x -160 and to the negative of the clip range's y.
	/// </summary>
	public void ScrollToPosition(int position)
	{
		UIDraggablePanel scrollPanelScript = ScrollPanel.GetComponent<UIDraggablePanel>();
		scrollPanelScript.SetDragAmount( 0, 0.0002752546f * position, true);
		ScrollPanel.transform.localPosition = new Vector3 (-160, -ScrollPanel.GetComponent<UIPanel>().clipRange.y, 0);
	}
	
	/// <summary>
	/// Both groups start off screen, so the slide-in has a known starting point. Total time is four
	/// thirds of TWEEN_POSITION_TIME.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;
		ResetTransformsForAnimation();
		AVUtility.TweenPositionEaseInOut( ScrollAnimatorParent, TWEEN_POSITION_TIME, Vector3.zero );
        // The buttons start a third of the tween time after the scroll list.
        yield return new WaitForSeconds(TWEEN_POSITION_TIME / 3f);
		AVUtility.TweenPositionEaseInOut( ButtonParentObject, TWEEN_POSITION_TIME, Vector3.zero );
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        // Cleared only after the button tween has had its full time, so navigation taps are
        // ignored for the whole slide-in.
        m_Animating = false;
	}

	/// <summary>
	/// These positions match the end targets used by AnimatedHide.
	/// </summary>
	private void ResetTransformsForAnimation()
	{
		ButtonParentObject.transform.localPosition = new Vector3(0, -240, 0);
		ScrollAnimatorParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0, 0);
	}

	/// <summary>
	/// Mirrors AnimatedShow in reverse: buttons out first, then the list a third of the tween time
	/// later. finishAction runs only once both have had time to finish.
	/// </summary>
	private IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;		
		AVUtility.TweenPositionEaseInOut( ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0, -240, 0) );
		yield return new WaitForSeconds(TWEEN_POSITION_TIME/3);
        AVUtility.TweenPositionEaseInOut( ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0, 0) );
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		// Runs before m_Animating is cleared, so a tap can't start another hide while the next
		// menu is opening.
		finishAction();
		CheckForStoreBasedAchievements();
		m_Animating = false;
	}
	
	/// <summary>
	/// A secure int "dblCoins" of 1 shows "Bought". Otherwise it shows the store price string only
	/// when that string is not empty. If it is empty, the label keeps its current text.
	/// </summary>
	public void UpdateDoubleCoinsProduct()
	{
		bool bought = PlayerData.GetIntSecure( "dblCoins" ) == 1;
		if( bought )
		{
			if(DoubleCoinsProduct.PriceLabel != null)
			{
				DoubleCoinsProduct.PriceLabel.text = "Bought";
			}
		}
		else if(DoubleCoinsProduct.PriceLabel != null && !string.IsNullOrEmpty(AVInAppUnity.DoubleCoinsPurchase.Price))
		{
			// update price
			DoubleCoinsProduct.PriceLabel.text = AVInAppUnity.DoubleCoinsPurchase.Price;
		}
	}
	
	/// <summary>
	/// The current level indexes TimeSlowPrices and TimeSlowLengths. Both arrays need an entry at
	/// UpgradeMaxLevel, because a maxed product still reads there; SetLevel then hides that price.
	/// </summary>
	private void UpdateSlowTimeProduct()
	{
		int slowTimeLevel = PlayerData.TimeSlow;
		
		SlowTimeProduct.SetPrice(PlayerData.TimeSlowPrices[slowTimeLevel]);
		
		if(slowTimeLevel == 0)
		{
			SlowTimeProduct.DescriptionLabel.text = "Unlock the Time Slow powerup." + Environment.NewLine + "Slows time when picked up.";
		}
		else
		{
			// The int cast truncates, e.g. 7.9 seconds shows as 7.
			SlowTimeProduct.DescriptionLabel.text = "Slows time when picked up." + Environment.NewLine + "Slows time for " + ( (int)PlayerData.TimeSlowLengths[slowTimeLevel] ).ToString() + " seconds.";
		}
		SlowTimeProduct.SetLevel( slowTimeLevel );
	}
	
	/// <summary>
	/// Same pattern as the slow time row, using SprintPrices and SprintDistances at the current
	/// level.
	/// </summary>
	private void UpdateSprintProduct()
	{
		int sprintLevel = PlayerData.Sprint;
		
		SprintProduct.SetPrice(PlayerData.SprintPrices[sprintLevel]);
		
		if(sprintLevel == 0)
		{
			SprintProduct.DescriptionLabel.text = "Unlock the Sprint pickup." + Environment.NewLine + "Be invincible and move quickly.";
		}
		else
		{
			SprintProduct.DescriptionLabel.text = "Sprint on pickup." + Environment.NewLine + "Lasts for " + PlayerData.SprintDistances[sprintLevel] + " meters.";
		}
		SprintProduct.SetLevel( sprintLevel );
	}
	
	/// <summary>
	/// Same pattern, using InvincibilityPrices and InvincibilityDistances at the current level.
	/// </summary>
	private void UpdateInvincibilityProduct()
	{
		int invincibilityLevel = PlayerData.Invincibility;
		
		InvincibilityProduct.SetPrice(PlayerData.InvincibilityPrices[invincibilityLevel]);
		
		if(invincibilityLevel == 0)
		{
			InvincibilityProduct.DescriptionLabel.text = "Unlock the Invincibility pickup." + Environment.NewLine + "Bypass any obstacle while in use.";
		}
		else
		{
			InvincibilityProduct.DescriptionLabel.text = "Become invincible on pickup." + Environment.NewLine + "Lasts for " + PlayerData.InvincibilityDistances[invincibilityLevel] + " meters.";
		}
		InvincibilityProduct.SetLevel( invincibilityLevel );
	}
	
	/// <summary>
	/// Same pattern, using CoinMultiplierPrices and CoinMultiplierAmounts.
	/// </summary>
	private void UpdateCoinMultiplierProduct()
	{
		int coinMultiplierLevel = PlayerData.CoinMultiplier;
		
		CoinMultiplierProduct.SetPrice(PlayerData.CoinMultiplierPrices[coinMultiplierLevel]);
		
		if(coinMultiplierLevel == 0)
		{
			CoinMultiplierProduct.DescriptionLabel.text = "Unlock the Coin Multiplier pickup." + Environment.NewLine + "Multiplies current coins when used.";
		}
		else
		{
			// The amount is shown as a rounded percentage, e.g. 1.5 becomes 150%.
			CoinMultiplierProduct.DescriptionLabel.text = "Multiply coins on pickup." + Environment.NewLine + "Multiplies by " + (Mathf.RoundToInt(PlayerData.CoinMultiplierAmounts[coinMultiplierLevel] * 100)).ToString() + "%.";
		}
		CoinMultiplierProduct.SetLevel( coinMultiplierLevel );
	}
	
	/// <summary>
	/// Same pattern, using MagnetPrices and MagnetLengths. The lengths are truncated to whole
	/// seconds.
	/// </summary>
	private void UpdateMagnetProduct()
	{
		int magnetLevel = PlayerData.Magnet;
		
		MagnetProduct.SetPrice(PlayerData.MagnetPrices[magnetLevel]);
		
		if(magnetLevel == 0)
		{
			MagnetProduct.DescriptionLabel.text = "Unlock the Magnet powerup." + Environment.NewLine + "Draws coins towards you.";
		}
		else
		{
			MagnetProduct.DescriptionLabel.text = "Draws coins to you when picked up." + Environment.NewLine + "Active for " + ( (int)PlayerData.MagnetLengths[magnetLevel] ).ToString() + " seconds.";
		}
		MagnetProduct.SetLevel( magnetLevel );
	}
	
	/// <summary>
	/// Copies the saved level into GameData.TripleValueLevel on each refresh, and again after each
	/// purchase through the button handler.
	/// </summary>
	private void UpdateMultiCoinsProduct()
	{
		GameData.TripleValueLevel = PlayerData.TripleValue;
		int multiCoinsLevel = PlayerData.TripleValue;
		
		MultiCoinProduct.SetPrice(PlayerData.TripleValuePrices[multiCoinsLevel]);
		
		// Only levels 0 to 10 have a text. Any other level leaves the previous description in
		// place.
		switch(multiCoinsLevel)
		{
		case 0:
			MultiCoinProduct.DescriptionLabel.text = "Adds double value coins\nafter 2,000m.";
			break;
		case 1:
			MultiCoinProduct.DescriptionLabel.text = "Adds double value coins\nafter 2,000m.";
			break;
		case 2:
			MultiCoinProduct.DescriptionLabel.text = "Adds double value coins\nafter 1,500m.";
			break;
		case 3:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 2,000m.";
			break;
		case 4:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,500m.";
			break;
		case 5:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m.";
			break;
		case 6:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 750m.";
			break;
		case 7:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 500m.";
			break;
		case 8:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m.";
			break;
		case 9:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m.";
			break;
		case 10:
			MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m.";
			break;
		}
		MultiCoinProduct.SetLevel( multiCoinsLevel );
	}
	
	/// <summary>
	/// Needs QuantityLabel on the five consumable rows, because it is written without checks. A
	/// perma flag of 1 shows UNLIMITED instead of the count.
	/// </summary>
	private void UpdateConsumables()
	{
		DoubleJumpProduct.QuantityLabel.text = "QUANTITY: " + (PlayerData.PermaDoubleJump == 1 ? "UNLIMITED" : PlayerData.DoubleJump.ToString("N0"));
		ResurrectionProduct.QuantityLabel.text = "QUANTITY: " +  PlayerData.Resurrection.ToString("N0");
		SuperResurrectionProduct.QuantityLabel.text = "QUANTITY: " + PlayerData.SuperResurrection.ToString("N0");
		BoostProduct.QuantityLabel.text = "QUANTITY: " + (PlayerData.PermaBoost == 1 ? "UNLIMITED" : PlayerData.Boost.ToString("N0"));
		SuperBoostProduct.QuantityLabel.text = "QUANTITY: " + (PlayerData.PermaSuperBoost == 1 ? "UNLIMITED" : PlayerData.SuperBoost.ToString("N0"));
		
		// An owned perma product gets price 0, which hides the price and icon, plus the fully
		// upgraded sprite. Otherwise it shows its fixed price.
		if(PlayerData.PermaDoubleJump == 1)
		{
			PermaDoubleJumpProduct.SetPrice(0);
			PermaDoubleJumpProduct.SetTextAsFullyUpgraded();
		}
		else
		{
			PermaDoubleJumpProduct.SetPrice(PlayerData.PermaDoubleJumpPrice);
		}
		
		if(PlayerData.PermaBoost == 1)
		{
			PermaBoostProduct.SetPrice(0);
			PermaBoostProduct.SetTextAsFullyUpgraded();
		}
		else
		{
			PermaBoostProduct.SetPrice(PlayerData.PermaBoostPrice);
		}
		
		if(PlayerData.PermaSuperBoost == 1)
		{
			PermaSuperBoostProduct.SetPrice(0);
			PermaSuperBoostProduct.SetTextAsFullyUpgraded();
		}
		else
		{
			PermaSuperBoostProduct.SetPrice(PlayerData.PermaSuperBoostPrice);
		}
		
		// Mystery box prices are set through SetPrice, which already places their coin icons, so
		// the list below leaves them out.
		MysteryBoxProduct.SetPrice(PlayerData.MysteryBoxPrice);
		MysteryBoxProductMore.SetPrice(PlayerData.MysteryBoxMorePrice);
		
		// Places the icons again after all prices are written, including rows whose price was set
		// earlier in Show.
		SlowTimeProduct.AdjustCoinIcon();
		SprintProduct.AdjustCoinIcon();
		InvincibilityProduct.AdjustCoinIcon();
		CoinMultiplierProduct.AdjustCoinIcon();
		MagnetProduct.AdjustCoinIcon();
		MultiCoinProduct.AdjustCoinIcon();
		DoubleJumpProduct.AdjustCoinIcon();
		ResurrectionProduct.AdjustCoinIcon();
		SuperResurrectionProduct.AdjustCoinIcon();
		BoostProduct.AdjustCoinIcon();
		SuperBoostProduct.AdjustCoinIcon();
		PermaDoubleJumpProduct.AdjustCoinIcon();
		PermaBoostProduct.AdjustCoinIcon();
		PermaSuperBoostProduct.AdjustCoinIcon();
	}
	
	/// <summary>
	/// Runs on every Show and after every slide-out, so achievements tied to store purchases get
	/// checked.
	/// </summary>
	private void CheckForStoreBasedAchievements()
	{
		AchievementData.CheckAchievements();
	}

    /// <summary>
    /// Spends real money through the in-app purchase request, not coins. Nothing happens when
    /// AVInAppUnity.Instance is null, apart from the sound.
    /// </summary>
    private void DoubleCoinsButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuForward();
        if(AVInAppUnity.Instance != null)
        {
            AVInAppUnity.Instance.RequestPurchase( AVInAppUnity.DoubleCoinsPurchase );
        }
    }
	
	//////////////////////////////
	// POWERUP BUTTONS
	//////////////////////////////
	private void SlowTimeButtonOnClick(object sender, EventArgs e)
	{
		// Only levels below the max can be bought. With a max of 5, levels 0 to 4 pass and 5 is
		// ignored.
		if(PlayerData.TimeSlow <= GameConstants.UpgradeMaxLevel - 1)
		{
			// The price is indexed by the current level, so it is the cost of reaching the next
			// level.
			int price = PlayerData.TimeSlowPrices[PlayerData.TimeSlow]; 
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				// The level rises before SaveAll, so the new level is what gets stored. The
				// refresh and the analytics that follow also report the new level.
				PlayerData.TimeSlow++;
				PlayerData.SaveAll();
				UpdateSlowTimeProduct();
				SlowTimeProduct.FireParticles();
				Flurry.TrackEvent( "PowerupBoughtLevel" + PlayerData.TimeSlow, "SlowTime", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
				GA.Event("Powerup", "SlowTime", PlayerData.TimeSlow.ToString(), 0);
			}
		}
	}
	
	/// <summary>
	/// Same flow as the slow time button, for the Sprint level and SprintPrices.
	/// </summary>
	private void SprintButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.Sprint <= GameConstants.UpgradeMaxLevel - 1)
		{
			int price = PlayerData.SprintPrices[PlayerData.Sprint]; 
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.Sprint++;
				PlayerData.SaveAll();
				UpdateSprintProduct();
				SprintProduct.FireParticles();
				Flurry.TrackEvent( "PowerupBoughtLevel" + PlayerData.Sprint, "Sprint", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
				GA.Event("Powerup", "Sprint", PlayerData.Sprint.ToString(), 0);
			}	
		}
	}
	
	/// <summary>
	/// Same flow, for the Invincibility level and InvincibilityPrices.
	/// </summary>
	private void InvincibilityButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.Invincibility <= GameConstants.UpgradeMaxLevel - 1)
		{
			int price = PlayerData.InvincibilityPrices[PlayerData.Invincibility]; 
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.Invincibility++;
				PlayerData.SaveAll();
				UpdateInvincibilityProduct();
				InvincibilityProduct.FireParticles();
				Flurry.TrackEvent( "PowerupBoughtLevel" + PlayerData.Invincibility, "Invincibility", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
				GA.Event("Powerup", "Invincibility", PlayerData.Invincibility.ToString(), 0);
			}			
		}
	}
	
	/// <summary>
	/// Same flow, for the CoinMultiplier level and CoinMultiplierPrices.
	/// </summary>
	private void CoinMultiplierButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.CoinMultiplier <= GameConstants.UpgradeMaxLevel - 1)
		{
			int price = PlayerData.CoinMultiplierPrices[PlayerData.CoinMultiplier]; 
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.CoinMultiplier++;
				PlayerData.SaveAll();
				UpdateCoinMultiplierProduct();
				CoinMultiplierProduct.FireParticles();
				Flurry.TrackEvent( "PowerupBoughtLevel" + PlayerData.CoinMultiplier, "Coin Multiplier", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
				GA.Event("Powerup", "CoinMultiplier", PlayerData.CoinMultiplier.ToString(), 0);
			}			
		}
	}
	
	/// <summary>
	/// Same flow, for the Magnet level and MagnetPrices.
	/// </summary>
	private void MagnetButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.Magnet <= GameConstants.UpgradeMaxLevel - 1)
		{
			int price = PlayerData.MagnetPrices[PlayerData.Magnet]; 
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.Magnet++;
				PlayerData.SaveAll();
				UpdateMagnetProduct();
				MagnetProduct.FireParticles();
				Flurry.TrackEvent( "PowerupBoughtLevel" + PlayerData.Magnet, "Magnet", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
				GA.Event("Powerup", "Magnet", PlayerData.Magnet.ToString(), 0);
			}
		}
	}
	
	/// <summary>
	/// Same flow, for the TripleValue level and TripleValuePrices, checked against the same
	/// UpgradeMaxLevel.
	/// </summary>
	private void MultiCoinsButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.TripleValue <= GameConstants.UpgradeMaxLevel - 1)
		{
			int price = PlayerData.TripleValuePrices[PlayerData.TripleValue]; 
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.TripleValue++;
				PlayerData.SaveAll();
				UpdateMultiCoinsProduct();
				MultiCoinProduct.FireParticles();
				Flurry.TrackEvent( "PowerupBoughtLevel" + PlayerData.TripleValue, "Multi Coins", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
				GA.Event("Powerup", "MultiCoins", PlayerData.TripleValue.ToString(), 0);
			}
			
		}
	}
	
	//////////////////////////////
	// SHOP BUTTONS
	//////////////////////////////
	private void DoubleJumpButtonOnClick(object sender, EventArgs e)
	{
		// Single double jumps can't be bought once the permanent version is owned. The quantity
		// then shows UNLIMITED.
		if(PlayerData.PermaDoubleJump == 0)
		{
			int price = PlayerData.DoubleJumpPrice;
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.DoubleJump++;
				PlayerData.SaveAll();
				// UpdateConsumables rewrites all quantity labels, so the new count appears at
				// once.
				UpdateConsumables();
				DoubleJumpProduct.FireParticles();
				Flurry.TrackEvent( "ConsumableBought", "Double Jump", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			}
		}
	}
	
	/// <summary>
	/// Has no cap or ownership check, so every successful tap adds one resurrection.
	/// </summary>
	private void ResurrectionButtonOnClick(object sender, EventArgs e)
	{
		int price = PlayerData.ResurrectionPrice;
		
		// attempt to buy the item
		NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
		if(result == NMenuManager.PurchaseResult.SUCCESS)
		{
			PlayerData.Resurrection++;
			PlayerData.SaveAll();
			UpdateConsumables();
			ResurrectionProduct.FireParticles();
			Flurry.TrackEvent( "ConsumableBought", "Resurrection", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
	}
	
	/// <summary>
	/// Same as the resurrection button, for the super resurrection count and price.
	/// </summary>
	private void SuperResurrectionButtonOnClick(object sender, EventArgs e)
	{
		int price = PlayerData.SuperResurrectionPrice;
		
		// attempt to buy the item
		NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
		if(result == NMenuManager.PurchaseResult.SUCCESS)
		{
			PlayerData.SuperResurrection++;
			PlayerData.SaveAll();
			UpdateConsumables();
			SuperResurrectionProduct.FireParticles();
			Flurry.TrackEvent( "ConsumableBought", "Super Resurrection", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
	}
	
	/// <summary>
	/// Blocked once PermaBoost is owned, like the double jump button.
	/// </summary>
	private void BoostButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.PermaBoost == 0)
		{
			int price = PlayerData.BoostPrice;
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.Boost++;
				PlayerData.SaveAll();
				UpdateConsumables();
				BoostProduct.FireParticles();
				Flurry.TrackEvent( "ConsumableBought", "Boost", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			}
		}
	}
	
	/// <summary>
	/// Blocked once PermaSuperBoost is owned.
	/// </summary>
	private void SuperBoostButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.PermaSuperBoost == 0)
		{
			int price = PlayerData.SuperBoostPrice;
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.SuperBoost++;
				PlayerData.SaveAll();
				UpdateConsumables();
				SuperBoostProduct.FireParticles();
				Flurry.TrackEvent( "ConsumableBought", "Super Boost", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			}			
		}
	}
	
	/// <summary>
	/// Buys only from 0, so the flag goes from 0 to 1. After that the refresh shows the row as
	/// fully upgraded.
	/// </summary>
	private void PermaDoubleJumpButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.PermaDoubleJump == 0)
		{
			int price = PlayerData.PermaDoubleJumpPrice;
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.PermaDoubleJump++;
				PlayerData.SaveAll();
				UpdateConsumables();
				PermaDoubleJumpProduct.FireParticles();
				Flurry.TrackEvent( "PermaDoubleJumpBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			}
		}
	}
	
	/// <summary>
	/// Same one-time purchase as the perma double jump, for PermaBoost.
	/// </summary>
	private void PermaBoostButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.PermaBoost == 0)
		{
			int price = PlayerData.PermaBoostPrice;
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.PermaBoost++;
				PlayerData.SaveAll();
				UpdateConsumables();
				PermaBoostProduct.FireParticles();
				Flurry.TrackEvent( "PermaBoostBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			}
		}
	}
	
	/// <summary>
	/// Same one-time purchase, for PermaSuperBoost.
	/// </summary>
	private void PermaSuperBoostButtonOnClick(object sender, EventArgs e)
	{
		if(PlayerData.PermaSuperBoost == 0)
		{
			int price = PlayerData.PermaSuperBoostPrice;
			
			// attempt to buy the item
			NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
			if(result == NMenuManager.PurchaseResult.SUCCESS)
			{
				PlayerData.PermaSuperBoost++;
				PlayerData.SaveAll();
				UpdateConsumables();
				PermaSuperBoostProduct.FireParticles();
				Flurry.TrackEvent( "PermaSuperBoostBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			}
		}
	}
	
	/// <summary>
	/// Changes no PlayerData here. After the coins are spent, it only opens the mystery box menu.
	/// </summary>
	private void MysteryBoxButtonOnClick(object sender, EventArgs e)
	{
		int price = PlayerData.MysteryBoxPrice;		
		// attempt to buy the item
		NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
		if(result == NMenuManager.PurchaseResult.SUCCESS)
		{
			NMenuManager.Manager.DisplayMysteryBox();
			Flurry.TrackEvent( "MysteryBoxBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
	}
	
	private void MysteryBoxMoreButtonOnClick(object sender, EventArgs e)
	{
		int price = PlayerData.MysteryBoxMorePrice;		
		// attempt to buy the item
		NMenuManager.PurchaseResult result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
		if(result == NMenuManager.PurchaseResult.SUCCESS)
		{
			// Set before DisplayMysteryBox, so the mystery menu sees the larger amount when it
			// opens.
			NMenuManager.Manager.GetMysteryMenu().boughtAmount = 10;
			NMenuManager.Manager.DisplayMysteryBox();
			Flurry.TrackEvent( "MysteryBoxBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
	}
	
	/// <summary>
	/// Also called by the video prompt in Show. The analytics event is sent when the slide-out
	/// starts, and the forward sound plays once now and once more when the offer wall opens.
	/// </summary>
	private void FreeCoinsButtonOnClick(object sender, EventArgs e)
	{
		if (!m_Animating)
		{
			AudioManager.PlayMenuForward();
			StartCoroutine(AnimatedHide( delegate() {
				NMenuManager.Manager.DisplayOfferWall();
				AudioManager.PlayMenuForward();
			}));
			GA.Event("Store", "FreeCoins", "Pressed");
		}
	}
	
	/// <summary>
	/// Ignored during animation. Otherwise it slides out, then opens the more coins menu and logs
	/// the open.
	/// </summary>
	private void MoreCoinsButtonOnClick(object sender, EventArgs e)
	{
		if (!m_Animating)
		{
			AudioManager.PlayMenuForward();
			StartCoroutine( AnimatedHide( delegate() {
				NMenuManager.Manager.DisplayMoreCoinsMenu();
				Flurry.TrackEvent( "OpenMoreCoins", "Store", "Location", "Button", "Reason" );
			}));
		}
	}
	
	/// <summary>
	/// Plays the back sound at once. After the slide-out, it pops this menu off the manager's
	/// stack.
	/// </summary>
	private void BackButtonOnClick(object sender, EventArgs e)
	{
		if (!m_Animating)
		{
			AudioManager.PlayMenuBack();
			StartCoroutine( AnimatedHide( delegate() {
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	/// <summary>
	/// Goes through the on-screen back button handler, so it has the same animation guard.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick(null, null);
	}
	
	/// <summary>
	/// Returns the fixed name "Store" for this menu.
	/// </summary>
	public override string ToString ()
	{
		return "Store";
	}
}
