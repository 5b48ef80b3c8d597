/*
 * Runs the costume selection menu as a horizontal carousel of character models with a buy, equip
 * or unlock button below it. Start wires the button handlers and builds the page dots. Show
 * re-reads the ordered character list and redraws the carousel around CurrentSelectedOrderSkin.
 * Arrow buttons, arrow keys and swipes all call MoveCurrentSkin, which restages four neighbouring
 * models, starts the CycleCharacters slide animation and refreshes the labels, lock widgets and
 * dots for the newly centred entry. The moving counter blocks further moves while a slide is
 * running, and OnBuyButtonPress acts on whichever entry is centred.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Menu screen that holds the carousel state: the index of the centred entry, the ordered character
/// data it indexes into, and the in-flight animation count.
/// </summary>
public class MenuCostume : IMenu
{
    /// <summary>
    /// Button strip that slides up from y = -240 to 0 on show and back down on hide.
    /// </summary>
    public GameObject 		BottomButtonParent;
    
    /// <summary>
    /// Panel that slides in horizontally from NMenuManager.TabXOffscreenOffset to x = 0 on show,
    /// and back out on hide.
    /// </summary>
    public GameObject		PanelParent;
	/// <summary>
	/// Coin price group; it is shown only for normally priced locked costumes.
	/// </summary>
	public GameObject		MoneyParent;
		
	public ButtonEventHandler 	BackButtonHandler;
	public ButtonEventHandler   LeftArrowHandler; 
	public ButtonEventHandler        RightArrowHandler;
    public ButtonEventHandler 	BuyButtonHandler;
	public ButtonEventHandler 	MoreGamesHandler;

    public UILabel          NameLabel;
    public UILabel          DescLabel;
    public UILabel          ButtonLabel;
    public UILabel			CoinLabel;
	public UILabel		ResourcesPackLabel;

    public UISprite         BuyButtonSprite;
    /// <summary>
    /// Page indicator dots, one per ordered character. The first entry must exist in the scene,
    /// because extra dots are cloned from it.
    /// </summary>
    public List<UISprite>   SelectionDots = new List<UISprite>();
    public UIGrid           SelectionDotGrid;

    /// <summary>
    /// Anchor for the collectable model created in InitCollectableModel. MoveCurrentSkin hides it
    /// and GetCollectableString shows it again.
    /// </summary>
    public Transform		CollectableTargetTransform;
	public Transform      	CharacterParent;
	/// <summary>
	/// Token icon placed next to the token-count text. SetCostumeCollectables shifts its x position
	/// to suit the width of the total.
	/// </summary>
	public Transform		tokenObject;
	/// <summary>
	/// Per-costume token graphics, indexed by the same mystery id (0 to 3) that
	/// SetCostumeCollectables receives.
	/// </summary>
	public GameObject[]		tokenObjects;

	public GameObject 		collectableCostume;

	public GranRunCharacters			Characters;
	/// <summary>
	/// Index into m_OrderedCharacterData for the centred carousel entry, not a CharacterNames
	/// value. RoundSkinIndex keeps it within 0 to Length - 1.
	/// </summary>
	public int 								CurrentSelectedOrderSkin;
	private int								moving						=	0;	//Records number of moving costume panels currently on screen, used to ignore player if they are trying to skip through costumes.
	/// <summary>
	/// Character list in carousel order. It is fetched in Start and again on every Show, so the
	/// carousel follows the current ordering.
	/// </summary>
	private AGCharacterData[] 	            m_OrderedCharacterData;
	/// <summary>
	/// The carousel's y position and the x offset of the right-hand slot. The left-hand slot uses
	/// the literal -190, the negative of CharacterSelectDistance.
	/// </summary>
	private const float						CharacterSelectHeight   	=   -150f;
	private const float 					CharacterSelectDistance		=	190f;
    /// <summary>
    /// Scale of the centred model (1.0) and of the two side models (0.35). Models entering or
    /// leaving use 0.01.
    /// </summary>
    private const float                     CharacterSelectLargeSize    =   1.0f;
    private const float                     CharacterSelectSmallSize    =   0.35f;
	
	public UISprite PadlockSprite;

    /// <summary>
    /// True between Show and Hide. Update and OnSwipe ignore input while it is false.
    /// </summary>
    private bool                             showing = false;
	
    /// <summary>
    /// Cutoff timestamp loaded by LoadData for a special costume and compared in
    /// IsCostumeDateActive. It holds DateTime.MinValue when no stored value exists.
    /// </summary>
    private DateTime m_CurrentTimeStamp;

    /// <summary>
    /// Returns the costume menu held by the menu manager rather than a cached static.
    /// </summary>
    public static MenuCostume GetInstance()
    {
        return NMenuManager.Manager.GetCostumeMenu();
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public void Start()
    {
        // Subscribes the five button handlers, then loads the ordered data. The data must be
        // loaded before InitializeSelectionDots, which sizes the dot list from it.
        BackButtonHandler.onTouchUpInside += OnBackButtonPress;
        LeftArrowHandler.onTouchUpInside += OnLeftArrowPress;
        RightArrowHandler.onTouchUpInside += OnRightArrowPress;
        BuyButtonHandler.onTouchUpInside += OnBuyButtonPress;
		MoreGamesHandler.onTouchUpInside += OnMoreGamesPress;
        m_OrderedCharacterData = AGCharacterData.GetOrderedCharacters();
        InitializeSelectionDots();
		InitCollectableModel();
    }

	/// <summary>
	/// Creates the collectable preview model from the pickup prefab set of the scene's csGranRun
	/// object and parents it under CollectableTargetTransform at the local origin with unit scale.
	/// A csGranRun must exist in the scene.
	/// </summary>
	void InitCollectableModel()
	{
		csGranRun granRun = FindObjectOfType<csGranRun>();
		GameObject newObj = GameObject.Instantiate(granRun.PickupPrefabs.CollectablesCharacterPrefab) as GameObject;
		newObj.transform.parent = CollectableTargetTransform;
		newObj.transform.localPosition = Vector3.zero;
		newObj.transform.localScale = Vector3.one;
		
		newObj.layer = CollectableTargetTransform.gameObject.layer;
		
		// Iterating a Transform visits only its direct children, so only the root and its first
		// level get the target's layer and a zeroed local position.
		foreach(Transform tran in  newObj.transform)
		{
			tran.gameObject.layer = CollectableTargetTransform.gameObject.layer;
			tran.localPosition = Vector3.zero;
		}
	}

    /// <summary>
    /// Grows the dot list until it has one dot per ordered character, then names and centres them.
    /// For example, with 3 scene dots and 10 characters, 7 clones are added. If there are more dots
    /// than characters, none are removed.
    /// </summary>
    void InitializeSelectionDots()
    {
        int dotsToAdd = m_OrderedCharacterData.Length-SelectionDots.Count;

        for (int i=0; i < dotsToAdd; i++)
        {
            // Each clone copies the first dot and is given the same parent and local scale, so it
            // joins the same grid.
            GameObject nDot = GameObject.Instantiate(SelectionDots[0].gameObject) as GameObject;
            nDot.transform.parent = SelectionDots[0].transform.parent;
            nDot.transform.localScale = SelectionDots[0].transform.localScale;
            SelectionDots.Add(nDot.GetComponent<UISprite>());
        }
        for (int i = 0; i < SelectionDots.Count; i++)
        {
            // Single-digit indices get a leading zero, so dot 3 becomes "03Dot" and dot 12 becomes
            // "12Dot". Names up to 99 then order alphabetically the same way as numerically.
            SelectionDots[i].gameObject.name = (i < 10 ? "0" : string.Empty) + (i)+"Dot";
        }
        // Shifts the grid left by 8.4 units per dot to centre the row. For example, 10 dots give x
        // = -84.
        SelectionDotGrid.transform.localPosition = new Vector3(-SelectionDots.Count * 8.4f, -190, -500);
        SelectionDotGrid.Reposition();
    }
	
    /// <summary>
    /// Opens the more-games link. Show always hides this button, so it can only fire if something
    /// re-enables it.
    /// </summary>
    void OnMoreGamesPress(object sender, EventArgs e)
    {
		MenuWebBranding.OpenBox10Link();
    }

    public override void Hide()
    {
        base.Hide();
        // Unsubscribes the swipe listener so swipes stop moving the carousel once the menu is
        // gone.
        InputManager.Instance.TouchSwipe -= OnSwipe; 
        showing = false;
    }
    /// <summary>
    /// The order matters: the data is refreshed before DetectCurrentSkinForCharacterSelect, because
    /// that call indexes m_OrderedCharacterData. The swipe subscription here pairs with the one
    /// removed in Hide.
    /// </summary>
    public override void Show()
    {
        base.Show();
        m_OrderedCharacterData = AGCharacterData.GetOrderedCharacters(); 
        // Deactivates all characters first. MoveCurrentSkin then re-enables only the four models
        // it stages.
        Characters.Deactivate();
        StartCoroutine(AnimatedShow());
        DetectCurrentSkinForCharacterSelect();
        InputManager.Instance.TouchSwipe += OnSwipe;
        showing = true;
        NGUITools.SetActive(MoreGamesHandler.gameObject, false);
    }

    /// <summary>
    /// Keyboard arrows share the button mapping: the left arrow moves to the previous entry (left =
    /// false) and the right arrow to the next (left = true).
    /// </summary>
    void Update()
    {
        if (showing)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                MoveCurrentSkin(CurrentSelectedOrderSkin, false, false);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                MoveCurrentSkin(CurrentSelectedOrderSkin, true, false);
            }   
        }
    }

    /// <summary>
    /// Swipe direction is the opposite of the arrow keys: a left swipe drags the carousel left to
    /// show the next entry, and a right swipe shows the previous one.
    /// </summary>
    void OnSwipe(object sender, InputManager.Swipe s)
    {
        if (showing)
        {
            if (s == InputManager.Swipe.Left)
            {
                MoveCurrentSkin(CurrentSelectedOrderSkin, true, false);
            }
            if (s == InputManager.Swipe.Right)
            {
                MoveCurrentSkin(CurrentSelectedOrderSkin, false, false);
            }
        }
    }

    /// <summary>
    /// Puts the panel offscreen and the button strip below the screen so AnimatedShow always tweens
    /// from the same start, even after an interrupted hide.
    /// </summary>
    void ResetUI()
    {
        BottomButtonParent.transform.localPosition = new Vector3(0, -240, 0);
        PanelParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 30, 0f);
    }

	/// <summary>
	/// Routes the menu manager's back request through the same animated close as the on-screen back
	/// button.
	/// </summary>
	public override void OnBackButtonPressed ()
	{
		OnBackButtonPress(this,null);
	}
	
    /// <summary>
    /// Plays the menu sound, then pops this menu only after the hide tween finishes. If an
    /// animation is already running, AnimatedHide does nothing, so the press neither closes nor
    /// pops the menu.
    /// </summary>
    void OnBackButtonPress(object sender, EventArgs e)
    {
        AudioManager.PlayMenuForward();
        StartCoroutine(AnimatedHide(delegate()
        {
            NMenuManager.Manager.PopMenu();
        }));
    }

    /// <summary>
    /// Moves to the previous entry. MoveCurrentSkin returns early while a slide is still running.
    /// </summary>
    void OnLeftArrowPress(object sender, EventArgs e)
    {
        MoveCurrentSkin(CurrentSelectedOrderSkin, false,false);
    }

    void OnRightArrowPress(object sender, EventArgs e)
    {
        MoveCurrentSkin(CurrentSelectedOrderSkin, true,false);
    }

	/// <summary>
	/// Stores m_CurrentTimeStamp as text under a key derived from cutOffName by
	/// AVUtility.ScrambleStringFlip, and flushes PlayerPrefs to disk right away.
	/// </summary>
	public void SaveData(string cutOffName)
	{
		PlayerPrefs.SetString(AVUtility.ScrambleStringFlip(cutOffName), m_CurrentTimeStamp.ToString());
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reads the stored stamp for cutOffName. If no stamp exists, it uses DateTime.MinValue and
	/// writes that value back, so later loads find a key.
	/// </summary>
	public void LoadData(string cutOffName)
	{
		string timeString = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip(cutOffName), string.Empty);
		if (timeString != string.Empty)
		{
			 // The value is parsed with the same current-culture format that DateTime.ToString
			 // wrote in SaveData.
			 m_CurrentTimeStamp = DateTime.Parse(timeString); //Load it
		}
		else
		{
			m_CurrentTimeStamp = DateTime.MinValue;
			SaveData(cutOffName);  //Create it
		}
	}
	
	/// <summary>
	/// True when today is on or before dateExpire and strictly after the stored stamp's date. A
	/// MinValue stamp passes the second test for any date, so only expiry matters then. A stamp
	/// dated today makes the result false until tomorrow.
	/// </summary>
	public bool IsCostumeDateActive(DateTime dateExpire)
	{
		return (DateTime.Now.Date <= dateExpire && DateTime.Now.Date > m_CurrentTimeStamp.Date);
	}

    /// <summary>
    /// Acts on the centred entry. The branches are tested in order, and the first match wins.
    /// </summary>
    void OnBuyButtonPress(object sender, EventArgs e)
    {
        AGCharacterData selected = m_OrderedCharacterData[CurrentSelectedOrderSkin];

        // An equipped costume is already unlocked, so the button does nothing here.
        if (selected.IsUnlocked && selected.IsEquipped) { } //allready equipped, do nothing
        else if (selected.IsUnlocked && !selected.IsEquipped) //owned but not equipped
        {
			// Equips an owned costume, then redraws without animation so the button switches to
			// EQUIPPED and the tick sprites update.
			Flurry.TrackEvent("CharacterEquip", selected.Name, "Costume");
            selected.SetAsSelected();
            DetectCurrentSkinForCharacterSelect();
        }
        else if (!selected.IsUnlocked && NMenuManager.Manager.GetPromoMenu().isSpecialEnabled && CurrentSelectedOrderSkin == NMenuManager.Manager.GetPromoMenu().costumeID) //locked
        {
			// A locked costume whose ordered index matches the active promotion's costumeID opens
			// the promotion menu. This check comes before the special-costume branch, so it
			// overrides it.
			NMenuManager.Manager.DisplayPromotionMenu();
		}
        else if (!selected.IsUnlocked && selected.IsSpecial)
        {
            // Locked special costumes are never bought with coins. Each one gets its own route in
            // btn_Buy_OnClick_SpecialChar.
            btn_Buy_OnClick_SpecialChar(selected);
        }
        else if (selected.IsUnlocked == false && 
				(NMenuManager.Manager.CanSpendAmountAndPurchase(Characters.GetPriceForPrefab(selected.CharacterEnum)) == NMenuManager.PurchaseResult.Success)
				)
        {
            // Reached only when the coin purchase reports Success. The costume is then unlocked
            // and equipped, and the carousel is redrawn in place.
            Flurry.TrackEvent("CharacterBought", selected.Name, "Costume", PlayerData.NumTimesPlayedBracketed, "Total Runs");
            GA.Event("Purchase", "Character", selected.Name, 0);
            Characters.UnlockSkinAndSelect(selected.CharacterEnum);
            DetectCurrentSkinForCharacterSelect();
        }
    }
    /// <summary>
    /// Chooses the unlock route for a locked special costume by its enum, testing branches in
    /// order. Time-limited collectable costumes open the collectable menu up to and including their
    /// cutoff date and fall back to an in-app purchase after it. Token costumes only show a
    /// message. Any costume not listed opens the more-coins screen with the resources pack.
    /// </summary>
    void btn_Buy_OnClick_SpecialChar(AGCharacterData charData)
    {
    	if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Cupid)  //SPECIAL: CUPID
    	{
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Cupid7DaysPurchase);
    	}
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.EasterBunny) //SPECIAL: EASTER
    	{
            // This branch only loads or creates the stored cutoff stamp and starts no purchase.
            LoadData("EasterBunnyCutoffTimeStamp");
    	}
        else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Footballer) //SPECIAL: FOOTBALLER
        {
            // The stamp is loaded before the purchase request so that m_CurrentTimeStamp reflects
            // this costume's stored key.
            LoadData("FootballCutoffTimeStamp");
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Football7DaysPurchase);
        }
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Slumboy) //SPECIAL: INDIA
        {
            LoadData("IndiaCutoffTimeStamp");
    		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.India7DaysPurchase);
    	}
		else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Snowman) //SPECIAL: 12 Days - Snowman
		{
            LoadData("SnowmanCutoffTimeStamp");
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Xmas12DaysPurchase);
        }
		else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Alien || 
				 charData.CharacterEnum == GranRunCharacters.CharacterNames.JudoGirl ||
				 charData.CharacterEnum == GranRunCharacters.CharacterNames.HotDogGuy ||
				 charData.CharacterEnum == GranRunCharacters.CharacterNames.GoKarter)
		{
			// Token costumes are earned from tokens, so tapping one while it is locked only shows
			// this message.
			AVMsgBox.Show("Not Enough Objects", "Get More by Collecting or Buying Tokens");
		}

    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Skeleton)
    	{
    		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.SkeletonPurchase);
    	}
		else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Santa)
		{
			// Today's date on or before the cutoff still counts as the collecting window. For
			// example, with a cutoff of the 31st, the collectable menu opens on the 31st and the
			// purchase opens from the 1st of the next month.
			if(DateTime.Now.Date <= AGCharacterData.Santa.CollectableCutoffDate)
			{
				NMenuManager.Manager.DisplayCollectableMenu();
			}
			else
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.SantaPurchase);
			}

		}
		else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.RussiaGirl)
    	{
    		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.RussianGirlPurchase);
    	}
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Heart)
    	{
    		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.HeartPurchase);
    	}
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Mexican)
    	{
    		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.MexicanPurchase);
    	}
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Guardian)
    	{
    		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GuardPurchase);
    	}
        else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.BrazilianGirl)
        {
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.BrazilianGirlPurchase);
        }
        else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.RollerSkater)
        {
            if(DateTime.Now.Date <= AGCharacterData.Chad_RollerSkater.CollectableCutoffDate)
            {
                NMenuManager.Manager.DisplayCollectableMenu();
            }
            else 
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.RollerBladerPurchase);
            }
                                              
        }
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.CarpetMan)
    		{
                if(DateTime.Now.Date <= AGCharacterData.Ali_CarpetMan.CollectableCutoffDate)
                {
                    NMenuManager.Manager.DisplayCollectableMenu();
                }
                else
                {
                    AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.CarpetManPurchase);
                }
    	}
    	else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Kangoroo)
    	{
            if(DateTime.Now.Date <= AGCharacterData.Roo_Kangoroo.CollectableCutoffDate)
            {
                NMenuManager.Manager.DisplayCollectableMenu();
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.KangarooPurchase);
            }
    	}
        else if (charData.CharacterEnum == GranRunCharacters.CharacterNames.Golem)
        {
            if(DateTime.Now.Date <= AGCharacterData.Golem.CollectableCutoffDate)
            {
                NMenuManager.Manager.DisplayCollectableMenu();
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GolemPurchase);
            }
        }
        else if(charData.CharacterEnum == GranRunCharacters.CharacterNames.Slumboy)
        {
            if(DateTime.Now.Date <= AGCharacterData.Raj_Slumboy.CollectableCutoffDate)
            {
                NMenuManager.Manager.DisplayCollectableMenu();
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.RajSlumboyPurchase);
            }
        }
        else
        {
			// Fallback for special costumes with no branch of their own; it also records where the
			// more-coins screen was opened from.
			NMenuManager.Manager.DisplayMoreCoinsWithResourcesPack();
			Flurry.TrackEvent("OpenMoreCoins", "MenuCostume", "Location", "Special Costume Click", "Reason");
        }
    }
	
    /// <summary>
    /// Snaps the panels to their start positions, tweens both into view, and holds m_Animating for
    /// TWEEN_POSITION_TIME so AnimatedHide cannot begin partway through.
    /// </summary>
    IEnumerator AnimatedShow()
    {
        ResetUI();
        m_Animating = true;

        AVUtility.TweenPositionEaseInOut(PanelParent, TWEEN_POSITION_TIME, new Vector3(0,30,0));
        AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        m_Animating = false;
    }

    /// <summary>
    /// Slides both panels offscreen and runs finishAction only after the tween time has passed, so
    /// the menu is popped after it has left the screen.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction)
    { 
        // Only do this if not currently animating
        if (!m_Animating)
        {
            // Setting the flag before the first yield blocks a second back press in the same frame
            // from starting another hide.
            m_Animating = true; 

            AVUtility.TweenPositionEaseInOut(PanelParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 30, 0));
            AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0, -240, 0));
            yield return new WaitForSeconds(TWEEN_POSITION_TIME);
            finishAction(); 

            m_Animating = false;
        }
        yield break;
    }

	/// <summary>
	/// Shows the padlock, the buy button and the coin price, and hides the description label used
	/// by special costumes.
	/// </summary>
	void SetCostumeAsLockedNormal(int price)
	{
		NGUITools.SetActive(PadlockSprite.gameObject, true);
		NGUITools.SetActive(BuyButtonSprite.gameObject, true);
		NGUITools.SetActive(MoneyParent, true);
		NGUITools.SetActive(ResourcesPackLabel.gameObject, false);

		// "N0" adds group separators and drops decimals; for example, 12500 becomes "12,500" in a
		// culture that uses commas.
		CoinLabel.text = price.ToString("N0");
    	ButtonLabel.text = "BUY";
	}

    /// <summary>
    /// Uses the UNLOCK label; the overload below takes a flag for BUY.
    /// </summary>
    void SetCostumeAsLockedSpecial(string costumeDescription)
    {
        SetCostumeAsLockedSpecial(costumeDescription, false);
    }

    /// <summary>
    /// Special locked state: padlock and button visible, coin price hidden, and costumeDescription
    /// shown in the description label in place of a price.
    /// </summary>
    void SetCostumeAsLockedSpecial(string costumeDescription, bool isBuy)
    {
        NGUITools.SetActive(PadlockSprite.gameObject, true);
        NGUITools.SetActive(BuyButtonSprite.gameObject, true);
		NGUITools.SetActive(ResourcesPackLabel.gameObject, true);

        MoneyParent.SetActive(false);

        if(isBuy)
        {
            ButtonLabel.text = "BUY";
        }
        else
        {
            ButtonLabel.text = "UNLOCK";
        }
         
        ResourcesPackLabel.text = costumeDescription;
    }

    /// <summary>
    /// Each widget is null-checked, so this also runs when a reference is not assigned.
    /// </summary>
    void SetCostumeAsEquipped()
    {
        if (PadlockSprite != null)
            NGUITools.SetActive(PadlockSprite.gameObject, false);

        if (BuyButtonSprite != null)
            NGUITools.SetActive(BuyButtonSprite.gameObject, false);

		if (ResourcesPackLabel != null)
			NGUITools.SetActive(ResourcesPackLabel.gameObject, false);

		if (MoneyParent != null)
        	MoneyParent.SetActive(false);

        if (ButtonLabel != null)
            ButtonLabel.text = "EQUIPPED";



    }

    /// <summary>
    /// Owned but not equipped: no padlock and no price, and the button reads EQUIP.
    /// </summary>
    void SetCostumeAsEquippable()
    {
        NGUITools.SetActive(PadlockSprite.gameObject, false);
        NGUITools.SetActive(BuyButtonSprite.gameObject, true);
		NGUITools.SetActive(ResourcesPackLabel.gameObject, false);
        MoneyParent.SetActive(false);

        ButtonLabel.text = "EQUIP";
    }
    /// <summary>
    /// Redraws the carousel around the current index with no animation and leaves the index
    /// unchanged, because forceStop skips both the index update and CycleCharacters.
    /// </summary>
    public void DetectCurrentSkinForCharacterSelect()
    {
        MoveCurrentSkin(CurrentSelectedOrderSkin, true, true);
    }
    /// <summary>
    /// Jumps straight to an ordered index with no animation. The caller must pass a value within 0
    /// to Length - 1, because only indices at or above Length are clamped to 0.
    /// </summary>
    public void ForceSkinSelect(int skin)
    {
        CurrentSelectedOrderSkin = skin;
        MoveCurrentSkin(skin, true, true);
    }
    /// <summary>
    /// Fills the dot at index and empties all others. An index outside the dot list leaves every
    /// dot empty.
    /// </summary>
    void SetSelectionDotsIndex(int index)
    {
        for (int i = 0; i < SelectionDots.Count; i++)
        {
            if (i == index)
            {
                SelectionDots[i].spriteName = "dot-filled";
            }
            else SelectionDots[i].spriteName = "dot-empty";
        }
    }
    /// <summary>
    /// Applies the skin of the centred entry to the selected character prefab.
    /// </summary>
    public void UpdateCharacterSkin()
    {
        Characters.UpdateSkinForSelectedPrefab(m_OrderedCharacterData[CurrentSelectedOrderSkin].CharacterEnum); 
    }

    public void SetCostumeUnlocked()
    {

    }

    public void SetCostumePadlocked()
    {

    }
    void SetCostumeLockState(int input)
    {
        if (input == 1)
        {
            SetCostumeUnlocked();
        }
        else
        {
            SetCostumePadlocked();
        }
    }
    /// <summary>
    /// Wraps any integer into 0 to Length - 1 by adding or subtracting the length. With 10 entries,
    /// -1 becomes 9, 11 becomes 1 and -12 becomes 8. An empty list would make the first loop run
    /// forever for negative input.
    /// </summary>
    int RoundSkinIndex(int input)
    {
        for (; input < 0; )
        {
            input += m_OrderedCharacterData.Length; //Just to make sure we wrap correctly
        }

        for (; input >= m_OrderedCharacterData.Length; )
        {
            input -= m_OrderedCharacterData.Length;
        }

        return input;
    }
    /// <summary>
    /// Loads the prefab at "Costumes/" + charName from Resources and returns a new instance of it.
    /// </summary>
    public static GameObject CreateCharacterObject(string charName)
    {
        return GameObject.Instantiate(Resources.Load("Costumes/" + charName)) as GameObject;
    }
	
	public static void DestroyCharacterObject(GameObject charObject)
	{
		GameObject.Destroy(charObject);
	}
	
    /// <summary>
    /// Redraws the carousel around skinFrom using four slots: the left neighbour, centre, right
    /// neighbour and an incoming fourth. When forceStop is false, it also advances
    /// CurrentSelectedOrderSkin by one in the direction given by left and slides the models with
    /// CycleCharacters. It then sets the name, description, lock widgets and dots for the entry
    /// that ends up centred.
    /// </summary>
    public void MoveCurrentSkin(int skinFrom, bool left, bool forceStop)
    {
        // A running CycleCharacters holds moving above zero, so presses made during the slide are
        // dropped rather than queued.
        if (moving > 0)
        {
            return;
        }

		// Only indices that are too high are reset to 0. Negative values pass through unchanged.
		if (skinFrom >= m_OrderedCharacterData.Length) {
			skinFrom = 0;
		}
        //Clean out the current selected characters
        for (int i = 0; i < m_OrderedCharacterData.Length; i++)
        {
            // Clears every entry's model first, so only the four slots fetched below remain on
            // screen.
            m_OrderedCharacterData[i].DestroyGameObject();
        }

        Resources.UnloadUnusedAssets();

        // Slot indices for skinFrom = 3 in a list of 10 are 2, 3 and 4. The fourth slot is 5 when
        // left is true and 1 when it is false, which is the model that slides in from the far
        // side.
        int SkinLeft2From = RoundSkinIndex(skinFrom - 1);
        int SkinLeftFrom = skinFrom;
        int SkinRightFrom = RoundSkinIndex(skinFrom + 1);
        int SkinRight2From = RoundSkinIndex(left ? (skinFrom + 2) : (skinFrom - 2));

        GameObject oldSkinLeft2 = m_OrderedCharacterData[SkinLeft2From].GetGameObject();
        GameObject oldSkinLeft = m_OrderedCharacterData[SkinLeftFrom].GetGameObject();
        GameObject oldSkinRight = m_OrderedCharacterData[SkinRightFrom].GetGameObject();
        GameObject oldSkinRight2 = m_OrderedCharacterData[SkinRight2From].GetGameObject();

        GranRunCharacters.CharacterNames skinLeft2Model = m_OrderedCharacterData[SkinLeft2From].CharacterEnum;
        GranRunCharacters.CharacterNames skinLeftModel = m_OrderedCharacterData[SkinLeftFrom].CharacterEnum;
        GranRunCharacters.CharacterNames skinRightModel = m_OrderedCharacterData[SkinRightFrom].CharacterEnum;
        GranRunCharacters.CharacterNames skinRight2Model = m_OrderedCharacterData[SkinRight2From].CharacterEnum;

        // Deactivates every character except the four being staged, so no other model stays
        // visible.
        foreach (GranRunCharacters.CharacterData characterData in Characters.Characters)
        {
            if (characterData.characterName != skinLeft2Model &&
                characterData.characterName != skinLeftModel &&
                characterData.characterName != skinRightModel &&
                characterData.characterName != skinRight2Model)
            {
                characterData.Deactivate();
            }
        }
   
        AGCharacterData newSelection = null;
        // Now move them all around, maintaining correct tags and flags for each object
        if (oldSkinLeft2 != null)
        {
            if (!oldSkinLeft2.activeSelf)
                NGUITools.SetActive(oldSkinLeft2, true);

            SetCharacterTick(SkinLeft2From);
            // Left slot: small scale at x = -190. The model is re-enabled first because an earlier
            // slide may have turned it off.
            oldSkinLeft2.transform.localPosition = new Vector3(-190, CharacterSelectHeight, 1f);
            oldSkinLeft2.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
        }

        if (oldSkinLeft != null)
        {
            if (!oldSkinLeft.activeSelf)
                NGUITools.SetActive(oldSkinLeft, true);

            SetCharacterTick(SkinLeftFrom);
            // Centre slot at full scale. This is the entry shown when forceStop is true.
            oldSkinLeft.transform.localPosition = new Vector3(0, CharacterSelectHeight, 1f);
            oldSkinLeft.transform.localScale = new Vector3(CharacterSelectLargeSize, CharacterSelectLargeSize, CharacterSelectLargeSize);
             
        }
        if (oldSkinRight != null)
        {
            if (!oldSkinRight.activeSelf)
                NGUITools.SetActive(oldSkinRight, true);

            SetCharacterTick(SkinRightFrom);
            // Right slot at small scale.
            oldSkinRight.transform.localPosition = new Vector3(CharacterSelectDistance, CharacterSelectHeight, 1f);
            oldSkinRight.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
        }
        if (oldSkinRight2 != null)
        {
            if (!oldSkinRight2.activeSelf)
                NGUITools.SetActive(oldSkinRight2, true);

            SetCharacterTick(SkinRight2From);
            // The incoming model waits at 0.01 scale on the side it will grow from: the right side
            // when moving left and the left side otherwise.
            oldSkinRight2.transform.localPosition = new Vector3(left ? CharacterSelectDistance : -190, CharacterSelectHeight, 1f);
            oldSkinRight2.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
             
        }

        // Without animation, the centre entry describes the selection, and
        // CurrentSelectedOrderSkin is left unchanged.
        if (forceStop)
        {
            if (Characters.IsCharacterLocked(skinLeftModel))
            {
                SetCostumePadlocked();
            }
            else
            {
                SetCostumeUnlocked();
            }
            newSelection = AGCharacterData.GetDataForType(skinLeftModel);
        }
        else
        {
            // When moving, the labels describe the entry that will end up centred: the right
            // neighbour when left is true, and the left neighbour otherwise.
            if (Characters.IsCharacterLocked(left ? skinRightModel : skinLeft2Model))
            {
                SetCostumePadlocked();
            }
            else
            {
                SetCostumeUnlocked();
            }
            newSelection = AGCharacterData.GetDataForType(left ? skinRightModel : skinLeft2Model);
			// The index steps from CurrentSelectedOrderSkin, not from skinFrom. For example, index
			// 9 with left = true wraps to 0 in a list of 10.
			CurrentSelectedOrderSkin = RoundSkinIndex(left ? CurrentSelectedOrderSkin+1 : CurrentSelectedOrderSkin-1);
            // StartCoroutine runs CycleCharacters up to its first yield right away, so moving is
            // already raised when this method returns.
            StartCoroutine(CycleCharacters(left, oldSkinLeft2, oldSkinLeft, oldSkinRight, oldSkinRight2));
        }

		// All token and collectable graphics are hidden here. The collectable branches below turn
		// back on only the ones they need.
		for (int i = 0; i < tokenObjects.Length; i++) 
		{
			tokenObjects[i].SetActive(false);
		}

		tokenObject.gameObject.SetActive(false);
		CollectableTargetTransform.gameObject.SetActive(false);

		// newSelection is looked up by enum with GetDataForType, so it depends on that lookup
		// finding data for the enum.
		NameLabel.text = newSelection.Name;
		DescLabel.text = newSelection.Description;

        // Locked entries pick their text from special cases, then the promo check, then a coin
        // price. Unlocked entries show EQUIPPED or EQUIP.
        if (!newSelection.IsUnlocked)
        {
			if (newSelection.IsSpecial)
            {
				//SPECIAL: CUPID
				if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Cupid)
				{
					// These seasonal costumes compare the full current time, not just the date,
					// with the cutoff. After the cutoff they show a come-back message instead of
					// the unlock prompt.
					if (DateTime.Now > AGCharacterData.Cupid.CollectableCutoffDate)
					{
						SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "COME BACK NEXT VALENTINES TO UNLOCK");
					}
					else
					{
						SetCostumeAsLockedSpecial("CLICK TO UNLOCK!");
					}
				}
				//SPECIAL: EASTER
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.EasterBunny)
				{
					if (DateTime.Now > AGCharacterData.EasterBunny.CollectableCutoffDate)
					{
						SetCostumeAsLockedSpecial("COME BACK NEXT EASTER!");
					}
					else
					{
						SetCostumeAsLockedSpecial("CLICK TO UNLOCK!");
					}
				} 
                //SPECIAL: FOOTBALLER
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Footballer)
				{
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
				}
                //SPECIAL: INDIA
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Slumboy)
				{
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE");
				} 
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Cricket)
				{
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
				}
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Snowman)
                {
					SetCostumeAsLockedSpecial("COSTUME LOCKED\nCLICK TO PURCHASE", true);
				}
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Alien)
				{
					// Token costumes pass their mystery id (0 to 3) and the uppercased matching
					// name from MenuMysteryBox.characterNames.
					SetCostumeCollectables(0, " " + MenuMysteryBox.characterNames[0].ToUpper());
				}
				else if(newSelection.CharacterEnum == GranRunCharacters.CharacterNames.JudoGirl)
				{
					SetCostumeCollectables(1, " " + MenuMysteryBox.characterNames[1].ToUpper());
				}
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.HotDogGuy)
				{
					SetCostumeCollectables(2, " " + MenuMysteryBox.characterNames[2].ToUpper());
				}
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.GoKarter)
				{
					SetCostumeCollectables(3, " " + MenuMysteryBox.characterNames[3].ToUpper());
				}
              	else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Skeleton)
                {
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                }
				else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Santa)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
				}
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.RussiaGirl)
                {
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                }
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Heart)
                {
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                }
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Mexican)
                {
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                }
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.Guardian)
                {
					// Up to and including the cutoff date, the entry shows collectable progress
					// (which also reveals the collectable model). After that, it offers a
					// purchase.
					if(DateTime.Now.Date <= AGCharacterData.Harry_Guardian.CollectableCutoffDate)
					{
                        SetCostumeAsLockedSpecial(GetCollectableString("CROWNS"));
					}
					else
					{
                    SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                }
                }
                else if (newSelection.CharacterEnum == GranRunCharacters.CharacterNames.BrazilianGirl)
                {
                    if(DateTime.Now.Date <= AGCharacterData.Jess_BrazilianGirl.CollectableCutoffDate)
                    {
                        SetCostumeAsLockedSpecial(GetCollectableString(AGTheme.CurrentTheme.CollectableName.ToUpper()));
                    }
                    else
                    {
                        SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                    }
                }
                else if (newSelection.IsMonthlyCollectable)
                {
                    // Any other monthly collectable costume follows the current theme's cutoff
                    // date and collectable name.
                    if(DateTime.Now.Date <= AGTheme.CurrentTheme.CollectableCutoffDate)
                    {
                        SetCostumeAsLockedSpecial(GetCollectableString(AGTheme.CurrentTheme.CollectableName.ToUpper()));
                    }
                    else
                    {
                        SetCostumeAsLockedSpecial("COSTUME LOCKED" + Environment.NewLine + "CLICK TO PURCHASE", true);
                    }
				}
                else
                {
                    // Special costumes with no listed case point to the resources pack.
                    SetCostumeAsLockedSpecial("UNLOCK THIS COSTUME BY PURCHASING THE" + Environment.NewLine + "RESOURCES PACK");
                }

			}
			else if (Characters.IsPromoCostume())
			{
				// A non-special locked costume counts as a promo costume when
				// Characters.IsPromoCostume() returns true; it then shows the special locked state
				// with an empty description.
				SetCostumeAsLockedSpecial(string.Empty);
			}
            else
            {
				// Ordinary locked costume with its coin price.
				SetCostumeAsLockedNormal(newSelection.Price);
            }
        }
        else
        {
            if (newSelection.IsEquipped)
            {
                SetCostumeAsEquipped();
            }
            else
            {
                SetCostumeAsEquippable();
            }
        }

        // The dots follow CurrentSelectedOrderSkin, which the moving branch has already advanced
        // to the new index.
        SetSelectionDotsIndex(CurrentSelectedOrderSkin);
    }

	/// <summary>
	/// Builds the two-line progress text and reveals the collectable model beside it. For example,
	/// total 30 with 12 found gives "x 30" and "12 / 30". A found count of zero or less shows "0 /
	/// 30". collectType is not used in the text.
	/// </summary>
	string GetCollectableString(string collectType)
	{
		int total = MenuCollectables.characterAmount;
		int found = MenuCollectables.GetCollectablesFound();
		CollectableTargetTransform.gameObject.SetActive(true);
		if(found <= 0)
		{
			return "x "+ total.ToString() + Environment.NewLine +  "0 / "+ total.ToString();
		}
		else
		{
			return "x "+ total.ToString() + Environment.NewLine +  found.ToString() + " / "+ total.ToString();
		}
	}

	/// <summary>
	/// Shows token progress for token costume costumeMysteryID. Id 0 reads the "CharacterToken1"
	/// count, and the total comes from MenuMysteryBox.characterAmounts for that id.
	/// </summary>
	void SetCostumeCollectables(int costumeMysteryID, string amountName)
	{
		int amount = PlayerData.GetCharacterTokenUnlocked("CharacterToken" + (costumeMysteryID+1));
		int total = MenuMysteryBox.characterAmounts[costumeMysteryID];
		// Larger totals have more digits, so the icon moves right: a total of 250 puts it at x =
		// 44, 150 at 41, and 50 at 39.
		if (total >= 200) {
			tokenObject.transform.localPosition = new Vector3(44f, -200f, 0f);
		} else if (total >= 100) {
			tokenObject.transform.localPosition = new Vector3(41f, -200f, 0f);
		} else {
			tokenObject.transform.localPosition = new Vector3(39f, -200f, 0f);
		} 
		tokenObject.gameObject.SetActive(true);
		tokenObjects[costumeMysteryID].SetActive(true);

		// The padding spaces leave room for the token icon, which sits in the gap inside the
		// brackets.
		string unlockText = "      x " + total.ToString() + "  (         )";

		SetCostumeAsLockedSpecial(unlockText + Environment.NewLine +  amount.ToString() + " / "+ total.ToString());
	}
	/// <summary>
	/// Sets the tick on a carousel model: an equipped tick if its enum matches
	/// PlayerData.SkinSelected, a bought tick if it is unlocked but not equipped, and hidden if it
	/// is locked. A missing sprite is logged and skipped.
	/// </summary>
	void SetCharacterTick(int skin)
	{
		AGCharacterData dat = m_OrderedCharacterData[skin];
		UISprite s = dat.UnlockedSprite;
		if (s == null) {
			TorriRo.Debug.Trace ("MenuCostumes", "Character not carrying unlocked sprite: " + dat.Name, LogType.Error);
			return;
		}
		if (!Characters.IsCharacterLocked (dat.CharacterEnum)) {
			if (Characters.GetCharacterEnum (PlayerData.SkinSelected) == dat.CharacterEnum) {
				dat.UnlockedSprite.spriteName = "char-equipped-tick";
			} else {
				dat.UnlockedSprite.spriteName = "char-bought-tick";
			}
			//Reset the sprite to make sure it is animating fully
			NGUITools.SetActive (dat.UnlockedSprite.gameObject, false);
			NGUITools.SetActive (dat.UnlockedSprite.gameObject, true);
		} else {
			NGUITools.SetActive (dat.UnlockedSprite.gameObject, false);
		}
	}
	
    /// <summary>
    /// Slides the four staged models over about 0.2 seconds, then snaps them to exact positions.
    /// For left = true, A shrinks away, B moves from the centre to -190, C moves from 190 to the
    /// centre and grows, and D grows in on the right. For left = false, the movement mirrors this.
    /// </summary>
    IEnumerator CycleCharacters(bool left, GameObject skinA, GameObject skinB, GameObject skinC, GameObject skinD)
    {
        float t = 0;
        // t grows by deltaTime × 5 each frame, so it reaches 1 after 0.2 seconds of frames
        // whatever the frame rate.
        float timeScale = 5.0f;
        // Raised before the first yield and lowered only after the final snap. MoveCurrentSkin
        // depends on this to reject input for the whole slide.
        moving++;
        while (t < 1)
        {
            if (left)
            {
                if (skinA != null)
                {
                    float newScale = Mathf.Lerp(CharacterSelectSmallSize, 0.01f, t);

                    skinA.transform.localScale = new Vector3(newScale, newScale, newScale);
                }
                if (skinB != null)
                {
                    float newScale = Mathf.Lerp(CharacterSelectLargeSize, CharacterSelectSmallSize, t);

                    skinB.transform.localScale = new Vector3(newScale, newScale, newScale);
                    // Starts at 0.01 instead of 0, which is visually the same as the centre
                    // position.
                    float newPosX = Mathf.Lerp(0.01f, -190, t);
                    skinB.transform.localPosition = new Vector3(newPosX, CharacterSelectHeight, 1f);
                }
                if (skinC != null)
                {
                    float newScale = Mathf.Lerp(CharacterSelectSmallSize, CharacterSelectLargeSize, t);

                    skinC.transform.localScale = new Vector3(newScale, newScale, newScale);
                    float newPosX = Mathf.Lerp(CharacterSelectDistance, 0, t);
                    // The model moving to the centre uses z = -100 so it draws in front of the
                    // side models at z = 1 while they overlap.
                    skinC.transform.localPosition = new Vector3(newPosX, CharacterSelectHeight,-100);
                }
                if (skinD != null)
                {
                    float newScale = Mathf.Lerp(0.01f, CharacterSelectSmallSize, t);

                    skinD.transform.localScale = new Vector3(newScale, newScale, newScale);
                     
                }
            }
            else
            {
                if (skinA != null)
                {
                    float newScale = Mathf.Lerp(CharacterSelectSmallSize, CharacterSelectLargeSize, t);

                    skinA.transform.localScale = new Vector3(newScale, newScale, newScale);
                    float newPosX = Mathf.Lerp(-190, 0, t);
                    skinA.transform.localPosition = new Vector3(newPosX, CharacterSelectHeight, -100);
                }
                if (skinB != null)
                {
                    float newScale = Mathf.Lerp(CharacterSelectLargeSize, CharacterSelectSmallSize, t);

                    skinB.transform.localScale = new Vector3(newScale, newScale, newScale);
                    float newPosX = Mathf.Lerp(0, CharacterSelectDistance, t);
                    skinB.transform.localPosition = new Vector3(newPosX, CharacterSelectHeight, 1f);
                }
                if (skinC != null)
                {
                    float newScale = Mathf.Lerp(CharacterSelectSmallSize, 0.01f, t);

                    skinC.transform.localScale = new Vector3(newScale, newScale, newScale);
                }
                if (skinD != null)
                {
                    float newScale = Mathf.Lerp(0.01f, CharacterSelectSmallSize, t);

                    skinD.transform.localScale = new Vector3(newScale, newScale, newScale);
                     
                }
            }
            // The loop can end with t just under 1, for example 0.98, so the values after the loop
            // set the exact end state.
            t += Time.deltaTime * timeScale;
            yield return new WaitForEndOfFrame();
        }
        //Ensure correct positioning, just to make sure and to create constants for z-values to avoid screen flicker
        if (left)
        {
            // The model that shrank away is also deactivated, so only three models stay active
            // after a slide.
            skinA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            NGUITools.SetActive(skinA, false);
            skinB.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
            skinB.transform.localPosition = new Vector3(-190, CharacterSelectHeight, 1f);
            skinC.transform.localScale = new Vector3(CharacterSelectLargeSize, CharacterSelectLargeSize, CharacterSelectLargeSize);
            skinC.transform.localPosition = new Vector3(0, CharacterSelectHeight, -100f);
            skinD.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
        }
        else
        {
            skinA.transform.localScale = new Vector3(CharacterSelectLargeSize, CharacterSelectLargeSize, CharacterSelectLargeSize);
            skinA.transform.localPosition = new Vector3(0, CharacterSelectHeight, -100f);
            skinB.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
            skinB.transform.localPosition = new Vector3(CharacterSelectDistance, CharacterSelectHeight, 1f);
            skinC.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            NGUITools.SetActive(skinC, false);
            skinD.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
        }

        // Lowering the counter here lets the next move through, but only after the final positions
        // are set.
        moving--;
    }

    /// <summary>
    /// Returns the fixed name "Costumes" as the menu's text form.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Costumes");
    }
}
