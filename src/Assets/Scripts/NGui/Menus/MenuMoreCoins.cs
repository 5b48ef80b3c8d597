/*
 * Runs the shop menu for buying coins, gems and resource packs. Show requests store prices and
 * restores purchases, slides the panels in, and puts every IAPButton into a sale or a normal
 * layout according to SaleManager.IsSaleDay. Each IAPButton holds a PriceLabel that pairs a
 * regular AVInAppID with an optional promo one. Price text starts as "BUY" and is replaced once
 * the store price string is filled in, either by a polling coroutine or by OnPurchaseDataUpdated.
 * Click handlers do nothing while AnimatingMenu is set. The On...Bought methods grant rewards,
 * copy totals into GameData, save, and refresh the coin display, and the PlayerPrefs key
 * "somegreatkey" equal to 1 switches the resource button to the pro product.
 */
#define DEBUG_TRACE

using UnityEngine;
using System;
using System.Collections;

public class MenuMoreCoins : IMenu
{
    private const float HeightFreeCoins = -180.0f;
    private const float HeightBronzeCoins = -285.0f;
    private const float HeightSilverCoins = -390.0f;
    private const float HeightGoldCoins = -495.0f;
    private const float HeightGoldTwoCoins = -600.0f;
    private const float HeightResourcesCoins = -775.0f;
    
    /// <summary>
    /// Both cutoffs are compared with the world y of ScrollPanel in the onChange handler set up in
    /// Start. Below 0.84 only the bottom arrow shows, above 1.8 only the top arrow shows, and in
    /// between both show.
    /// </summary>
    private const float BottomArrowTransformCutoff = 1.8f;
    private const float TopArrowTransformCutoff = 0.84f;

    public UILabel TitleLabel;
    public ButtonEventHandler BackButton;
    public ButtonEventHandler RestoreButton;
    public ButtonEventHandler OfferWallButton;

    // Buttons
    public ButtonEventHandler Free5000Button;
    public ButtonEventHandler BronzeButton;
    public ButtonEventHandler SilverButton;
    public ButtonEventHandler GoldButton;
    public ButtonEventHandler GoldTwoButton;
    public ButtonEventHandler ResourcesButton;

    /// <summary>
    /// ButtonParentObject slides vertically between local y -240 and 0, and ScrollAnimatorParent
    /// slides horizontally between NMenuManager.TabXOffscreenOffset and 0.
    /// </summary>
    public GameObject ButtonParentObject;
    public GameObject ScrollAnimatorParent;

    /// <summary>
    /// Set for the whole run of AnimatedShow and AnimatedHide. Most click handlers return early
    /// while it is true, and InitBuyResourcesPack waits for it to clear.
    /// </summary>
    private bool AnimatingMenu;

    public UIPanel ScrollPanel;
    public UITable ScrollTable;

    /// <summary>
    /// SetUpResourcePack activates one of these two art objects and deactivates the other,
    /// depending on the "somegreatkey" flag.
    /// </summary>
    public GameObject resourcePro;
    public GameObject resourceNormal;

    public GameObject TopArrow;
    public GameObject BottomArrow;
    
    [System.Serializable]
    public class IAPButton
    {
        public ButtonEventHandler ButtonHandler;

        public UILabel ProductRewardAmountLabel;

        public UILabel ProductOriginalAwardLabel;
		public UITexture ProductOriginalStrikethrough;

        public GameObject OfferBadgeParent;
        public UILabel OfferBadgeAmount;
        public UISprite OfferBadgeBackground;

        public PriceLabel priceLabel;

        public UILabel CountdownLabel;
        public UILabel LimitedOfferLabel;

        /// <summary>
        /// Read only in the sale-day branch of WaitForIncomingPrice. When it is true and
        /// "somegreatkey_pro" is nonzero, the label reads "OWN" until the store price arrives and
        /// replaces it.
        /// </summary>
        public bool BuyOnlyOnce;
        /// <summary>
        /// When false, SetAsSale and SetAsNormal leave the price label where it is. Show clears it
        /// for ResourceButton before either is called.
        /// </summary>
        public bool AdjustPriceLabelPosition = true;

        /// <summary>
        /// Raises the reward label to y 10 and the price label to y 14.5 (the normal layout uses -5
        /// and -5.5) to make room for the sale decorations, then shows those decorations. The text
        /// comes from the promo product when one is set, otherwise from the regular one. Price text
        /// is filled in asynchronously by WaitForIncomingPrice.
        /// </summary>
        public void SetAsSale()
        {
            if (ProductRewardAmountLabel != null)
            {
                ProductRewardAmountLabel.transform.localPosition = new Vector3(-170, 10f, -1f);

                if (priceLabel.PromoIAPID != null)
                    ProductRewardAmountLabel.text = priceLabel.PromoIAPID.Display;
                else
                    ProductRewardAmountLabel.text = priceLabel.IAPID.Display;
            }
            else
                TorriRo.Debug.Trace("IAPButton", "ProductRewardAmountLabel is null for: " + ButtonHandler.gameObject.name, LogType.Warning);
            

            if (AdjustPriceLabelPosition)
                priceLabel.label.transform.localPosition = new Vector3(180f, 14.5f, -1);


            if (LimitedOfferLabel != null)
                NGUITools.SetActive(LimitedOfferLabel.gameObject, true);

            if (CountdownLabel != null)
                NGUITools.SetActive(CountdownLabel.gameObject, true);

            if (OfferBadgeParent != null)
                NGUITools.SetActive(OfferBadgeParent, true);

            if (ProductOriginalAwardLabel != null)
                NGUITools.SetActive(ProductOriginalAwardLabel.gameObject, true);

            if (ProductOriginalStrikethrough != null)
                NGUITools.SetActive(ProductOriginalStrikethrough.gameObject, true);

            // The coroutine runs on NMenuManager.Manager because this class has no coroutine
            // support of its own.
            if (priceLabel.label != null)
                NMenuManager.Manager.StartCoroutine(WaitForIncomingPrice());
        }

        /// <summary>
        /// Reverses SetAsSale. It lowers the labels, shows the regular product's display text and
        /// hides the sale decorations. With no IAPID it only writes "BUY" and returns, so any
        /// decorations left visible from an earlier sale layout stay as they were.
        /// </summary>
        public void SetAsNormal()
        {
            if (priceLabel.IAPID == null)
            {
                priceLabel.label.text = "BUY";
                TorriRo.Debug.Trace("IAPButton", "IAPID was null??????", LogType.Warning);
                return;
            }

            if (ProductRewardAmountLabel != null)
            {
                ProductRewardAmountLabel.transform.localPosition = new Vector3(-170f, -5f, -1f);
                ProductRewardAmountLabel.text = priceLabel.IAPID.Display;
            }
            
            if (priceLabel.label != null && AdjustPriceLabelPosition)
                priceLabel.label.transform.localPosition = new Vector3(180f, -5.5f, -1);


            // Any exception raised while hiding LimitedOfferLabel is swallowed, so the remaining
            // elements are still hidden.
            try
            {
                if (LimitedOfferLabel != null)
                    NGUITools.SetActive(LimitedOfferLabel.gameObject, false);
            }
            catch
            {
                
            }
            

            if (CountdownLabel != null)
                NGUITools.SetActive(CountdownLabel.gameObject, false);

            if (OfferBadgeParent != null)
                NGUITools.SetActive(OfferBadgeParent, false);
            
            if (ProductOriginalAwardLabel != null)
                NGUITools.SetActive(ProductOriginalAwardLabel.gameObject, false);

			if (ProductOriginalStrikethrough != null)
				NGUITools.SetActive(ProductOriginalStrikethrough.gameObject, false);

            if (priceLabel.label != null)
                NMenuManager.Manager.StartCoroutine(WaitForIncomingPrice());
        }

        /// <summary>
        /// Chooses promo or regular pricing once, when it starts, then checks once per frame at end
        /// of frame until that product's Price is no longer string.Empty, and writes it into the
        /// label. "BUY" or "OWN" stays as a placeholder until then.
        /// </summary>
        IEnumerator WaitForIncomingPrice()
        {
            // On SALEDAY
            if (SaleManager.IsSaleDay() && priceLabel.PromoIAPID != null)
            {
                // Example: on a sale day, ResourceButton has BuyOnlyOnce set by Show, but it has
                // no PromoIAPID, so it takes the else branch and never shows "OWN". Only a button
                // that has a promo ID and BuyOnlyOnce set reaches this check.
                if (BuyOnlyOnce && PlayerPrefs.GetInt("somegreatkey_pro", 0) != 0)
                    priceLabel.label.text = "OWN";
                else
                    priceLabel.label.text = "BUY";

                while (priceLabel.PromoIAPID.Price == string.Empty)
                    yield return new WaitForEndOfFrame();
                
                priceLabel.label.text = priceLabel.PromoIAPID.Price.ToString();
            }
            else
            {
                priceLabel.label.text = "BUY";

                while (priceLabel.IAPID.Price == string.Empty)
                    yield return new WaitForEndOfFrame();
                
                priceLabel.label.text = priceLabel.IAPID.Price.ToString();
            }
        }
    }

    [System.Serializable]
    public class PriceLabel
    {
        public UILabel label;

        public AVInAppID IAPID;
        public AVInAppID PromoIAPID;

        /// <summary>
        /// On a sale day, uses the promo price if a promo product exists, otherwise the regular
        /// price, and falls back to "BUY" when the chosen price is empty. Example: GoldPack3Button
        /// has no PromoIAPID, so it shows the GoldPurchase price even on a sale day.
        /// </summary>
        public void SetPrice()
        {
            // Without this, the game was crashing from time to time
            if (label != null)
            {
                if (SaleManager.IsSaleDay() && PromoIAPID != null)
                    label.text = PromoIAPID.Price;
                else
                    label.text = IAPID.Price;

                if (label.text == string.Empty)
                    label.text = "BUY";
            }
        }
    }

    /// <summary>
    /// The promo IDs are set only on GoldPack1, GoldPack2, GoldPack5 and GemPack1. Awake calls
    /// SetIAPIDs, which assigns these same IDs again, so the values in use come from there even if
    /// serialized data replaces these initializers.
    /// </summary>
    public IAPButton GoldPack1Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.BronzePurchase,
            PromoIAPID = AVInAppUnity.BronzePurchasePromo,
        }
    };

    public IAPButton GoldPack2Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.SilverPurchase,
            PromoIAPID = AVInAppUnity.SilverPurchasePromo,
        }
    };

    public IAPButton GoldPack3Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GoldPurchase,
        }
    };

    public IAPButton GoldPack4Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GoldLargePurchase,
        }
    };

    public IAPButton GoldPack5Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GoldSuperLargePurchase,
            PromoIAPID = AVInAppUnity.GoldSuperLargePurchasePromo,
        }
    };

    /// <summary>
    /// The IAPID set here is replaced by SetUpResourcePrice with either DiamondPurchase or
    /// ResourceProPurchase, depending on "somegreatkey".
    /// </summary>
    public IAPButton ResourceButton = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.DiamondPurchase,
        }
    };

    public IAPButton GemPack1Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GemPurchase1,
            PromoIAPID = AVInAppUnity.GemPurchase1Promo,
        }
    };

    public IAPButton GemPack2Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GemPurchase2,
        }
    };

    public IAPButton GemPack3Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GemPurchase3,
        }
    };

    public IAPButton GemPack4Button = new IAPButton()
    {
        priceLabel = new PriceLabel()
        {
            IAPID = AVInAppUnity.GemPurchase4,
        }
    };

    /// <summary>
    /// Only the value 1 counts as owning the resource pack. A missing key reads as 0 and any other
    /// value also selects DiamondPurchase. The label is updated at once through SetPrice.
    /// </summary>
    public void SetUpResourcePrice()
    {
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
        {
            ResourceButton.priceLabel.IAPID = AVInAppUnity.ResourceProPurchase;
            ResourceButton.priceLabel.SetPrice();
        }
        else
        {
            ResourceButton.priceLabel.IAPID = AVInAppUnity.DiamondPurchase;
            ResourceButton.priceLabel.SetPrice();
        }
    }

    /// <summary>
    /// Restores every button's product IDs to their defaults and then lets SetUpResourcePrice
    /// choose the resource product. Awake and ChangeResourcePack both call it.
    /// </summary>
    public void SetIAPIDs()
    {
        GoldPack1Button.priceLabel.IAPID = AVInAppUnity.BronzePurchase; 
        GoldPack1Button.priceLabel.PromoIAPID = AVInAppUnity.BronzePurchasePromo;

        GoldPack2Button.priceLabel.IAPID = AVInAppUnity.SilverPurchase; 
        GoldPack2Button.priceLabel.PromoIAPID = AVInAppUnity.SilverPurchasePromo;        
        
        GoldPack3Button.priceLabel.IAPID = AVInAppUnity.GoldPurchase;       

        GoldPack4Button.priceLabel.IAPID = AVInAppUnity.GoldLargePurchase;  
        
        GoldPack5Button.priceLabel.IAPID = AVInAppUnity.GoldSuperLargePurchase; 
        GoldPack5Button.priceLabel.PromoIAPID = AVInAppUnity.GoldSuperLargePurchasePromo;
        
        SetUpResourcePrice();

        GemPack1Button.priceLabel.IAPID = AVInAppUnity.GemPurchase1;
        GemPack1Button.priceLabel.PromoIAPID = AVInAppUnity.GemPurchase1Promo;
        GemPack2Button.priceLabel.IAPID = AVInAppUnity.GemPurchase2;
        GemPack3Button.priceLabel.IAPID = AVInAppUnity.GemPurchase3;
        GemPack4Button.priceLabel.IAPID = AVInAppUnity.GemPurchase4;
    }

    /// <summary>
    /// Run after the resource pack is granted. It refreshes IDs and art, then swaps the click
    /// handler: the normal handler is removed first, and the handler that matches the key is
    /// attached.
    /// </summary>
    public void ChangeResourcePack()
    {
        SetIAPIDs();

        SetUpResourcePack();
        ResourceButton.ButtonHandler.onTouchUpInside -= ResourcesButtonOnClick;
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
        {
            ResourceButton.ButtonHandler.onTouchUpInside += ResourcesProButtonOnClick;
        }
        else
        {
            ResourceButton.ButtonHandler.onTouchUpInside += ResourcesButtonOnClick;
        }
    }

    /// <summary>
    /// In the pro case, the UIImageButton on ResourcesButton is retargeted to the pro sprite and
    /// its hover, normal and pressed sprite names are set. The normal case only retargets it,
    /// leaving the sprite names that are already on the component.
    /// </summary>
    private void SetUpResourcePack()
    {
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)     
        {
            resourceNormal.SetActive(false);
            resourcePro.SetActive(true);

            ResourcesButton.GetComponent<UIImageButton>().target = resourcePro.GetComponent<UISprite>();
            ResourcesButton.GetComponent<UIImageButton>().hoverSprite = "proResource2";
            ResourcesButton.GetComponent<UIImageButton>().normalSprite = "proResource2";
            ResourcesButton.GetComponent<UIImageButton>().pressedSprite = "proResource";
        }       
        else
        {
            resourceNormal.SetActive(true);
            resourcePro.SetActive(false);

            ResourcesButton.GetComponent<UIImageButton>().target = resourceNormal.GetComponent<UISprite>();
        }       
    }   

    /// <summary>
    /// The art is set up before the IDs because SetIAPIDs ends in SetPrice, which already writes
    /// label text. Subscribing to OnPurchaseDataUpdated here lets later store price updates refresh
    /// every label through RefreshPriceLabels.
    /// </summary>
    private void Awake()
    {
        SetUpResourcePack();
        SetIAPIDs();
        
        AVInAppUnity.Instance.OnPurchaseDataUpdated += OnPurchaseDataUpdated;
    }

    private void Start()
    {
        BackButton.onTouchUpInside += BackButtonOnClick;
        RestoreButton.onTouchUpInside += RestoreButtonOnClick;
        OfferWallButton.onTouchUpInside += OfferWallButtonOnClick;

        Free5000Button.onTouchUpInside += Free5000ButtonOnClick;

        GoldPack1Button.ButtonHandler.onTouchUpInside += BronzeButtonOnClick;
        GoldPack2Button.ButtonHandler.onTouchUpInside += SilverButtonOnClick;
        GoldPack3Button.ButtonHandler.onTouchUpInside += GoldButtonOnClick;
        GoldPack4Button.ButtonHandler.onTouchUpInside += GoldTwoButtonOnClick;
        GoldPack5Button.ButtonHandler.onTouchUpInside += GoldPack5OnClick;

        // Which resource product a tap requests is fixed by the key at this point.
        // ChangeResourcePack swaps the handler later if the key changes.
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
        {
            ResourceButton.ButtonHandler.onTouchUpInside += ResourcesProButtonOnClick;
        }
        else
        {
            ResourceButton.ButtonHandler.onTouchUpInside += ResourcesButtonOnClick;
        }

        GemPack1Button.ButtonHandler.onTouchUpInside += GemPack1ButtonOnClick;
        GemPack2Button.ButtonHandler.onTouchUpInside += GemPack2ButtonOnClick;
        GemPack3Button.ButtonHandler.onTouchUpInside += GemPack3ButtonOnClick;
        GemPack4Button.ButtonHandler.onTouchUpInside += GemPack4ButtonOnClick;

        // Example: a panel y of 1.2 shows both arrows, 2.0 hides the bottom arrow, and 0.5 hides
        // the top arrow.
        ScrollPanel.onChange += delegate
        {
            if (ScrollPanel.transform.position.y < TopArrowTransformCutoff)
            {
                TopArrow.SetActive(false);
                BottomArrow.SetActive(true);
            }
            else
            {
                TopArrow.SetActive(true);
                if (ScrollPanel.transform.position.y > BottomArrowTransformCutoff)
                    BottomArrow.SetActive(false);
                else
                    BottomArrow.SetActive(true);
            }
        };
    }

    /// <summary>
    /// Prices and restore are requested before the layouts are applied, and the layout coroutines
    /// then wait for the prices. The sale check is made once per Show, so a sale that starts or
    /// ends while the menu is open changes nothing until the next Show.
    /// </summary>
    public override void Show()
    {
        base.Show();
        
        AVInAppUnity.Instance.RequestPurchasePrices();
        AVInAppUnity.Instance.RestorePurchases();

        StartCoroutine(AnimatedShow());

        // Free5000Button is hidden every time the menu is shown.
        NGUITools.SetActive(Free5000Button.gameObject, false);

        ScrollTable.Reposition();
        NGUITools.SetActive(ScrollAnimatorParent, true);
        NGUITools.SetActive(ScrollPanel.gameObject, true);

        // This must come before ResourceButton.SetAsSale or SetAsNormal, because those read it to
        // decide whether to move the price label.
        ResourceButton.AdjustPriceLabelPosition = false;

        if (SaleManager.IsSaleDay())
        {
            GoldPack1Button.SetAsSale();
            GoldPack2Button.SetAsSale();
            GoldPack3Button.SetAsSale();
            GoldPack4Button.SetAsSale();
            GoldPack5Button.SetAsSale();

            // This vs. ChangeResourcePack()
            ResourceButton.BuyOnlyOnce = true;
            ResourceButton.SetAsSale();

            GemPack1Button.SetAsSale();
            GemPack2Button.SetAsSale();
            GemPack3Button.SetAsSale();
            GemPack4Button.SetAsSale();

            // Countdowns run only in sale mode, and UpdateTimers ends by itself once the sale or
            // the panel goes away.
            StartCoroutine(UpdateTimers());
        }
        else
        {
            GoldPack1Button.SetAsNormal();
            GoldPack2Button.SetAsNormal();
            GoldPack3Button.SetAsNormal();
            GoldPack4Button.SetAsNormal();
            GoldPack5Button.SetAsNormal();

            // This vs. ChangeResourcePack()
            ResourceButton.BuyOnlyOnce = true;
            ResourceButton.SetAsNormal();

            GemPack1Button.SetAsNormal();
            GemPack2Button.SetAsNormal();
            GemPack3Button.SetAsNormal();
            GemPack4Button.SetAsNormal();
        }

        StartCoroutine(SetGold5OriginalReward());
    }

    /// <summary>
    /// Writes the regular, non-promo GoldPack5 price into ProductOriginalAwardLabel, the label the
    /// sale layout shows together with ProductOriginalStrikethrough. It shows "..." and checks each
    /// frame until that price is non-empty.
    /// </summary>
    IEnumerator SetGold5OriginalReward()
    {
        GoldPack5Button.ProductOriginalAwardLabel.text = "...";

        while (GoldPack5Button.priceLabel.IAPID.Price == string.Empty)
            yield return new WaitForEndOfFrame();

        GoldPack5Button.ProductOriginalAwardLabel.text = GoldPack5Button.priceLabel.IAPID.Price;
    }

    /// <summary>
    /// Refreshes the countdown text once per second on GoldPack1, GoldPack2, GoldPack5 and
    /// GemPack1, the buttons whose CountdownLabel it sets. The loop stops when either the sale day
    /// ends or the panel is no longer showing.
    /// </summary>
    IEnumerator UpdateTimers()
    {
        while (SaleManager.IsSaleDay() && IsPanelShowing())
        {
            string timeStamp = SaleManager.TimeUntilSaleEnd();

            GoldPack1Button.CountdownLabel.text = timeStamp;
            GoldPack2Button.CountdownLabel.text = timeStamp;
            GoldPack5Button.CountdownLabel.text = timeStamp;
            GemPack1Button.CountdownLabel.text = timeStamp;

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Snaps both groups offscreen, tweens the scroll area in, and after a short stagger tweens the
    /// buttons up from y -240. AnimatingMenu clears once the button tween's duration has passed, so
    /// clicks are ignored until the menu has settled.
    /// </summary>
    IEnumerator AnimatedShow()
    {
        AnimatingMenu = true;

        ResetTransformsForAnimation();

        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, Vector3.zero);

        yield return new WaitForSeconds(0.026666667f);

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        AnimatingMenu = false;
    }

    /// <summary>
    /// Runs the show animation in reverse: the buttons drop first, then the scroll area moves
    /// offscreen. finishAction runs before AnimatingMenu is cleared, so while the callback runs,
    /// this menu still counts as animating.
    /// </summary>
    public IEnumerator AnimatedHide(Action finishAction)
    {
        AnimatingMenu = true;

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));

        yield return new WaitForSeconds(0.06666667f);

        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        finishAction(); // Hide is finished

        AnimatingMenu = false;
    }

    /// <summary>
    /// These are the same positions AnimatedHide ends at, so a show that follows a hide starts from
    /// where the hide left the groups.
    /// </summary>
    private void ResetTransformsForAnimation()
    {
        ButtonParentObject.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
        ScrollAnimatorParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0.0f, 0.0f);
    }

    /// <summary>
    /// Polls every 0.5 s until no animation is running, springs the panel to a fixed offset with
    /// strength 6, and waits one second. It then calls ResourcesButtonOnClick directly, which
    /// requests DiamondPurchase whatever the "somegreatkey" flag holds.
    /// </summary>
    public IEnumerator InitBuyResourcesPack()
    {
        while (AnimatingMenu)
            yield return new WaitForSeconds(0.5f);

        // Quick scroll to Top
        var panel = ScrollPanel.GetComponent<UIDraggablePanel>();

        SpringPanel.Begin(ScrollPanel.gameObject, new Vector3(-143.5f, 800f, 0), 6f);  
        yield return new WaitForSeconds(1.0f);

        ResourcesButtonOnClick(this, null);

        yield break;
    }

    private void Free5000ButtonOnClick(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Hides this menu first and opens the GetJar menu only in the hide callback, once the tween
    /// has finished.
    /// </summary>
    private void FreeCoinsOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        Flurry.TrackEvent("GetJarOpen", "More Coins", "Location");
        AudioManager.PlayMenuForward();
        StartCoroutine(AnimatedHide(delegate { NMenuManager.Manager.DisplayGetJarMenu(); }));
    }

    /// <summary>
    /// Handler subscribed in Awake to AVInAppUnity's purchase-data event.
    /// </summary>
    private void OnPurchaseDataUpdated()
    {
        RefreshPriceLabels();
    }

    /// <summary>
    /// Writes prices synchronously. This can replace a "BUY" or "OWN" placeholder set by
    /// WaitForIncomingPrice before that coroutine finishes. ResourceButton is priced twice: first
    /// with its current ID, then again after SetUpResourcePrice picks the ID from the key.
    /// </summary>
    private void RefreshPriceLabels()
    {
        GoldPack1Button.priceLabel.SetPrice();
        GoldPack2Button.priceLabel.SetPrice();
        GoldPack3Button.priceLabel.SetPrice();
        GoldPack4Button.priceLabel.SetPrice();
        GoldPack5Button.priceLabel.SetPrice();
        ResourceButton.priceLabel.SetPrice();
        SetUpResourcePrice();
        GemPack1Button.priceLabel.SetPrice();
        GemPack2Button.priceLabel.SetPrice();
        GemPack3Button.priceLabel.SetPrice();
        GemPack4Button.priceLabel.SetPrice();
    }

    /// <summary>
    /// The pattern shared by the sale-aware buttons: ignore taps while animating, play the sound,
    /// then request the promo or regular product according to whether it is a sale day at the
    /// moment of the tap. The Flurry event is logged only when a store instance exists.
    /// </summary>
    private void BronzeButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
        {
            if (SaleManager.IsSaleDay())
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.BronzePurchasePromo);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.BronzePurchasePromo.Name, "Purchase");
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.BronzePurchase);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.BronzePurchase.Name, "Purchase");
            }
        }
    }

    /// <summary>
    /// Same pattern as the bronze handler, using the silver regular and promo products.
    /// </summary>
    private void SilverButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
        {
            if (SaleManager.IsSaleDay())
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.SilverPurchasePromo);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.SilverPurchasePromo.Name, "Purchase");
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.SilverPurchase);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.SilverPurchase.Name, "Purchase");
            }

        }
    }

    /// <summary>
    /// Has no promo product. Unlike the sale-aware handlers, it logs the Flurry event even when
    /// AVInAppUnity.Instance is null.
    /// </summary>
    private void GoldButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldPurchase);
        
        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldPurchase.Name, "Purchase");
    }

    /// <summary>
    /// Same as the gold handler, for GoldLargePurchase.
    /// </summary>
    private void GoldTwoButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();
        
        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldLargePurchase);
        
        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldLargePurchase.Name, "Purchase");
    }

    /// <summary>
    /// Same as the bronze handler, using the GoldSuperLarge regular and promo products.
    /// </summary>
    private void GoldPack5OnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
        {
            if (SaleManager.IsSaleDay())
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldSuperLargePurchasePromo);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldSuperLargePurchasePromo.Name, "Purchase");
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldSuperLargePurchase);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldSuperLargePurchase.Name, "Purchase");
            }
                
        }
    }

    /// <summary>
    /// Public so InitBuyResourcesPack and other code can trigger the regular resource pack purchase
    /// directly. Start or ChangeResourcePack attach it when the key is not 1.
    /// </summary>
    public void ResourcesButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();
        
        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.DiamondPurchase);
        
        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.DiamondPurchase.Name, "Purchase");
    }

    /// <summary>
    /// Attached instead of ResourcesButtonOnClick once "somegreatkey" is 1.
    /// </summary>
    private void ResourcesProButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.ResourceProPurchase);
        
        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.ResourceProPurchase.Name, "Purchase");
    }

    /// <summary>
    /// Sale-aware like the bronze handler, choosing between GemPurchase1Promo and GemPurchase1.
    /// </summary>
    private void GemPack1ButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
        {
            if (SaleManager.IsSaleDay())
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase1Promo);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase1Promo.Name, "Purchase");
            }
            else
            {
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase1);
                Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase1.Name, "Purchase");
            }
        }
    }

    /// <summary>
    /// The remaining gem handlers have no promo product and log the event even when
    /// AVInAppUnity.Instance is null.
    /// </summary>
    private void GemPack2ButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase2);

        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase2.Name, "Purchase");
    }

    private void GemPack3ButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase3);
        
        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase3.Name, "Purchase");
    }

    private void GemPack4ButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase4);

        Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase4.Name, "Purchase");
    }

    /// <summary>
    /// There is no AnimatingMenu check here, so the offer wall can open while this menu is still
    /// sliding.
    /// </summary>
    private void OfferWallButtonOnClick(object sender, EventArgs e)
    {
        NMenuManager.Manager.DisplayOfferWall();
        AudioManager.PlayMenuForward();
    }

    /// <summary>
    /// Re-requests restore, which Show also does each time the menu opens.
    /// </summary>
    private void RestoreButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AVInAppUnity.Instance.RestorePurchases();

        AudioManager.PlayMenuForward();
        Flurry.TrackEvent("RestorePurchasesMoreCoinsPressed");
    }

    /// <summary>
    /// The pop waits for the hide tween to finish, and the guard stops a second back press from
    /// starting another hide mid-animation.
    /// </summary>
    private void BackButtonOnClick(object sender, EventArgs e)
    {
        if (AnimatingMenu)
            return;

        AudioManager.PlayMenuBack();
        StartCoroutine(AnimatedHide(delegate { NMenuManager.Manager.PopMenu(); }));
    }

    /// <summary>
    /// Sends the platform back key through the same guarded path as the on-screen button.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    /// <summary>
    /// Sale status is checked when the reward is granted, not when the tap happens: 9999 coins on a
    /// sale day, otherwise 4999. PlayerData.Coins is copied into GameData.CoinsToSpend so both hold
    /// the new total before saving.
    /// </summary>
    private void OnCoinAPurchaseBought()
    {
        if (SaleManager.IsSaleDay())//active sale?
        {
            TrackPurchaseForUniqueUser(AVInAppUnity.BronzePurchasePromo);
            PlayerData.Coins += 9999;//double value
        }
        else
        {
            TrackPurchaseForUniqueUser(AVInAppUnity.BronzePurchase);
            PlayerData.Coins += 4999;
        }

        GameData.CoinsToSpend = PlayerData.Coins;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (4,999 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Grants 75000 coins on a sale day (50000 × 1.5), otherwise 50000, and logs a Flurry event
    /// label that matches each branch.
    /// </summary>
    private void OnCoinBPurchaseBought()
    {
        if (SaleManager.IsSaleDay())//active sale?
        {
            TrackPurchaseForUniqueUser(AVInAppUnity.SilverPurchasePromo); 
            PlayerData.Coins += 75000;//+50% sale
            Flurry.TrackEvent("PurchaseMade (50,000 Coins Promo)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        }
        else //normal
        { 
            TrackPurchaseForUniqueUser(AVInAppUnity.SilverPurchase);
            PlayerData.Coins += 50000;
            Flurry.TrackEvent("PurchaseMade (50,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        }

        GameData.CoinsToSpend = PlayerData.Coins;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();
    }

    /// <summary>
    /// Fixed grant of 300000 coins with no sale variant.
    /// </summary>
    private void OnCoinCPurchaseBought()
    {
        TrackPurchaseForUniqueUser(AVInAppUnity.GoldPurchase);

        PlayerData.Coins += 300000;

        GameData.CoinsToSpend = PlayerData.Coins;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (300,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Does nothing once "somegreatkey" is 1. Otherwise it hides the main menu's promo button and
    /// grants the larger bundle while the promo menu has time left: 300000 coins and 4 of each
    /// item, against 150000 and 2.
    /// </summary>
    private void OnCoinDPurchaseBought()
    {
        if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
        {
            // They shouldn't get to here
            return;
        }
        
        NMenuManager.Manager.GetMainMenu().btn_ResourcePromo.gameObject.SetActive(false);

        TrackPurchaseForUniqueUser(AVInAppUnity.DiamondPurchase);

        // Give the stuff
        if (NMenuManager.Manager.GetResourcePackPromoMenu().HasTimeLeft())
        {
            PlayerData.Coins += 300000;
            PlayerData.DoubleJump += 4;
            PlayerData.Resurrection += 4;
            PlayerData.Boost += 4;
            PlayerData.SuperBoost += 4;
        }
        else
        {
            PlayerData.Coins += 150000;
            PlayerData.DoubleJump += 2;
            PlayerData.Resurrection += 2;
            PlayerData.Boost += 2;
            PlayerData.SuperBoost += 2;
        }

        GameData.CoinsToSpend = PlayerData.Coins;

        NMenuManager.Manager.UpdateMenuCoinDisplay();

        // Give the Penguin
        PlayerData.SkinFUnlocked = 1;
        PlayerData.SkinGUnlocked = 1; // hack for the offline menu user, we need to set skins 

        PlayerData.SkinSelected = 6;

        AudioManager.PlayShopUpgrade();

        // The key is set before ChangeResourcePack and SetUpResourcePrice because both read it. In
        // the other order they would keep the regular pack's handler, art and price.
        PlayerPrefs.SetInt("somegreatkey", 1);

        PlayerData.SaveAll();

        // Change ResourceButton with resource pack pro
        ChangeResourcePack();
        
        // Change Price with resource pack pro
        SetUpResourcePrice();

        Flurry.TrackEvent("PurchaseMade (Resources Pack)", PlayerData.NumTimesPlayedBracketed, "Total Runs");

        AVMsgBox.Show("Resources Pack", "Now you've bought the Resources Pack, you've been equipped with the Penguin Costume!");
    }

    /// <summary>
    /// Grants 100 gems, 250000 coins and extra items, and sets "somegreatkey_pro" to 1, which
    /// WaitForIncomingPrice reads for "OWN". If the main menu is not showing and no preload is
    /// running, this menu slides out and the mystery box opens with boughtAmount 10.
    /// </summary>
    private void OnProPurchaseBought()
    {
        TrackPurchaseForUniqueUser(AVInAppUnity.ResourceProPurchase);
        PlayerData.Gems += 100;
        PlayerData.Coins += 250000;
        GameData.CoinsToSpend = PlayerData.Coins;
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.DoubleJump += 5;
        PlayerData.Resurrection += 4;
        PlayerData.SuperResurrection += 5;
        PlayerData.SuperBoost += 4;

        AudioManager.PlayShopUpgrade();

        PlayerPrefs.SetInt("somegreatkey_pro", 1);

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (Resources Pro Pack)", PlayerData.NumTimesPlayedBracketed, "Total Runs");

        if (!NMenuManager.Manager.GetMainMenu().IsPanelShowing() && !DemoPreloader.isPreloading)
        {
            // Hide menu more coins and open mystery box.
            StartCoroutine(AnimatedHide(delegate
            {
                NMenuManager.Manager.GetMysteryMenu().boughtAmount = 10;
                NMenuManager.Manager.DisplayMysteryBox();
            }));
        }
    }

    /// <summary>
    /// Fixed grant of 1000000 coins.
    /// </summary>
    private void OnCoinEPurchaseBought()
    {
        TrackPurchaseForUniqueUser(AVInAppUnity.GoldLargePurchase);

        PlayerData.Coins += 1000000;
        GameData.CoinsToSpend = PlayerData.Coins;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (1,000,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Fixed grant of 2200000 coins.
    /// </summary>
    private void OnCoinFPurchaseBought()
    {
        TrackPurchaseForUniqueUser(AVInAppUnity.GoldSuperLargePurchase);

        PlayerData.Coins += 2200000;
        GameData.CoinsToSpend = PlayerData.Coins;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (2,200,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Gem totals go to GameData.GemsToSpend, not CoinsToSpend. A sale day gives 50 gems, otherwise
    /// 30.
    /// </summary>
    private void OnGemPack1Bought()
    {
        if (SaleManager.IsSaleDay())//Active Sale?
        {
            TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase1Promo);

            PlayerData.Gems += 50;//sale is 50 gems
            Flurry.TrackEvent("PurchaseMade (50 Gems Promo)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        }
        else //normal
        {
            TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase1);

            PlayerData.Gems += 30;
            Flurry.TrackEvent("PurchaseMade (50 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        }

        GameData.GemsToSpend = PlayerData.Gems;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();
    }

    /// <summary>
    /// Fixed grant of 150 gems.
    /// </summary>
    private void OnGemPack2Bought()
    {
        PlayerData.Gems += 150;
        GameData.GemsToSpend = PlayerData.Gems;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (150 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Fixed grant of 450 gems.
    /// </summary>
    private void OnGemPack3Bought()
    {
        TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase3);

        PlayerData.Gems += 450;
        GameData.GemsToSpend = PlayerData.Gems;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (450 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Fixed grant of 1500 gems.
    /// </summary>
    private void OnGemPack4Bought()
    {
        TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase4);

        PlayerData.Gems += 1500;
        GameData.GemsToSpend = PlayerData.Gems;

        AudioManager.PlayShopUpgrade();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        PlayerData.SaveAll();

        Flurry.TrackEvent("PurchaseMade (1500 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }

    /// <summary>
    /// Logs "Initial Purchase" just once per install. The first call creates the "UniqueSale" key,
    /// and later calls see that the key exists and skip the event whatever its value. The event
    /// records the run count and the "NumTimesOpenedApp" count at that moment.
    /// </summary>
    private void TrackPurchaseForUniqueUser(AVInAppID purchaseID)
    {
        if (!PlayerPrefs.HasKey("UniqueSale"))
        {
            PlayerPrefs.SetInt("UniqueSale", 1);
            // unique user
            Flurry.TrackEvent("Initial Purchase", PlayerData.NumTimesPlayed.ToString(), "Runs up to that point",
                PlayerPrefs.GetInt("NumTimesOpenedApp", 0).ToString(), "App opens");
        }
    }

    /// <summary>
    /// String.Format with no arguments returns the text as given, so this yields "More Coins".
    /// </summary>
    public override string ToString()
    {
        return String.Format("More Coins");
    }
}
