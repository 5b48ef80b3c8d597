/*
 * Promotes one character costume, chosen by costumeID. The player can buy it with coins, equip it
 * if already owned, or get it free by installing a promoted app. Show displays either the coin
 * button or the equip button depending on whether the character is locked. The promotion button
 * grants the costume if the app's package is already installed, or else opens its store page.
 * OnApplicationPause repeats the install check whenever the game pauses or resumes, so coming back
 * from the store can unlock the costume. Every button action goes through AnimatedHide, which runs
 * it at once.
 */
using System;
using UnityEngine;
using com.ootii.DynamicAds;
using AVInAppPurchase;
using static AVAndroidInterface;

public class MenuPromotion : IMenu
{
    public GameObject ScaleParent;
    public DynamicAds houseAdMenu;
    public GameObject coinButton;
    public GameObject equipButton;
    public UILabel characterPrice;
    public int costumeID;
    public bool isSpecialEnabled;
    public MenuCostume menuCostume;
	
	public ButtonEventHandler ButtonBuyCharacter;
	public ButtonEventHandler ButtonLater;
	public ButtonEventHandler ButtonPromotionButton;
	
	private void Start()
	{
		ButtonBuyCharacter.onTouchUpInside += new BtnEventHandle(ButtonBuyOnClick);
		ButtonLater.onTouchUpInside        += new BtnEventHandle(ButtonLaterOnClick);
		ButtonPromotionButton.onTouchUpInside += new BtnEventHandle(ButtonPromotionOnClick);

        // The price label is filled once at startup from costumeID; changing costumeID later does
        // not refresh it.
        characterPrice.text = menuCostume.Characters.GetPriceForPrefab(menuCostume.Characters.GetCharacterEnum(costumeID)).ToString("N0");
	}

    private void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this on both pause and resume. GiveCostume unlocks only a locked character,
        // so repeated calls unlock it at most once.
        if (AppUtility.CheckIfAppInstalled(houseAdMenu.appPromoPackage))
        {
            GiveCostume();
        }
    }

    private void OnEnable()
    {
        // Restarts the house-ad component every time this menu is enabled.
        houseAdMenu.Start();
    }
	
	private void ButtonBuyOnClick(object sender, EventArgs e)
	{
		StartCoroutine(AnimatedHide(delegate
        {
            GranRunCharacters.CharacterData character = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(costumeID));

            // If the character is locked, the player tries to buy it with coins; if not, it is
            // equipped and the menu closes.
            if (menuCostume.Characters.IsCharacterLocked(character.characterName))
            {

                // If CanSpendAmountAndPurchase does not report enough currency, nothing else
                // happens here and the menu stays open.
                if (NMenuManager.Manager.CanSpendAmountAndPurchase(menuCostume.Characters.GetPriceForPrefab(character.characterName)) == NMenuManager.PurchaseResult.HAS_ENOUGH_CURRENCY)
                {
                    Flurry.TrackEvent("PromotionBuyCoinPressed");
                    menuCostume.Characters.UnlockSkinAndSelect(character.characterName);
                    menuCostume.DetectCurrentSkinForCharacterSelect();
                    // After a purchase the menu stays open and the buttons are re-checked, so the
                    // equip button replaces the coin button once the character is unlocked.
                    coinButton.SetActive(false);
                    equipButton.SetActive(false);
                    if (menuCostume.Characters.IsCharacterLocked(character.characterName))
                    {
                        coinButton.SetActive(true);
                    }
                    else
                    {
                        equipButton.SetActive(true);
                    }

                }
            }
            else
            {
                Flurry.TrackEvent("CharacterEquip", character.Name, "Costume");
                menuCostume.Characters.UpdateSkinForSelectedPrefab(character.characterName);
                menuCostume.DetectCurrentSkinForCharacterSelect();
                NMenuManager.Manager.PopMenu();
            }
		}));
	}
	
	private void ButtonLaterOnClick(object sender, EventArgs e)
	{

        StartCoroutine(AnimatedHide(delegate
        {
            NMenuManager.Manager.PopMenu();
        }));

        
    }

    private void GiveCostume()
    {
        MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
        // The character is taken from the promo menu held by the manager, not from this instance's
        // costumeID.
        GranRunCharacters.CharacterData newCharacter = costumeMenu.Characters.GetCharacterDataForPrefab(costumeMenu.Characters.GetCharacterEnum(NMenuManager.Manager.GetPromoMenu().costumeID));


        if (costumeMenu.Characters.IsCharacterLocked(newCharacter.characterName))
        {
            costumeMenu.Characters.UnlockSkinAndSelect(newCharacter.characterName);
            costumeMenu.DetectCurrentSkinForCharacterSelect();
        }
    }

    public void ButtonPromotionOnClick(object sender, EventArgs e)
    {
        
        StartCoroutine(AnimatedHide(delegate
        {
            if (AppUtility.CheckIfAppInstalled(houseAdMenu.appPromoPackage))
            {
                GiveCostume();
            }
            else
            {
                // Opens the Android store page for the id held in houseAdMenu.url. The costume is
                // granted later through OnApplicationPause, if the package is installed when the
                // game resumes.
                Application.OpenURL("market://details?id=" + houseAdMenu.url);
            }
            NMenuManager.Manager.PopMenu();
        }));
        
    }
    
    public override void Show()
    {
        base.Show();

        GranRunCharacters.CharacterData newCharacter = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(costumeID));
        coinButton.SetActive(false);
        equipButton.SetActive(false);
        if (menuCostume.Characters.IsCharacterLocked(newCharacter.characterName))
        {
            coinButton.SetActive(true);
        }
        else
        {
            equipButton.SetActive(true);
        }
        StartCoroutine(AnimatedShow());
        AVAdwhirlManager.Instance.HideAdvert();
    }
	
	System.Collections.IEnumerator AnimatedShow()
	{
		ScaleParent.transform.localScale = new UnityEngine.Vector3(0.25f, 0.25f, 0.25f);

		TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, UnityEngine.Vector3.one);
		scaleTween.method = UITweener.Method.EaseInOut;

		yield return new UnityEngine.WaitForSeconds(0.75f);
		
		yield break;
	}
	
	System.Collections.IEnumerator AnimatedHide(Action finishAction)
	{
		// The action runs on the coroutine's first step, inside StartCoroutine, so hiding plays no
		// animation.
		finishAction.Invoke();
		
		yield break;
	}
	
	void BackButtonOnClick(object sender, EventArgs e)
	{
		// Back behaves exactly like the Later button.
		ButtonLaterOnClick(sender, e);
	}
	
    public override string ToString()
    {
        return string.Format("Character Advertisement");
    }
}
