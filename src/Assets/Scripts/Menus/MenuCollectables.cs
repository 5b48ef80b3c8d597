/*
 * Drives the monthly collectables screen: it shows how many themed items the player has gathered
 * toward a costume, marks the reward tiers reached, counts down to the theme's cutoff date and
 * grants rewards as items arrive. The count lives in PlayerPrefs under the theme's save key, and
 * most reads go there rather than to the cached field. Awake or Start runs one-time setup that
 * wires the buttons, decides whether the in-game collect HUD is visible and builds preview models.
 * Show refreshes the bar and starts the per-frame countdown, which stops when a hide runs.
 * AddCollectable is the write path: it bumps the stored count, grants tier rewards and unlocks the
 * costume at the target.
 */
#define DEBUG_TRACE
  
using UnityEngine;
using System.Collections;
using System;
using TorriRo;

public class MenuCollectables : IMenu
{
	public ButtonEventHandler closeScreen;
	public ButtonEventHandler buyCharacter;
	public UILabel collectLabel;
	public UILabel dayRemaining;
	/// <summary>
	/// Static initializer, so the costume id is read from the current theme once, when the class is
	/// first used, and does not follow later theme changes.
	/// </summary>
	private static GranRunCharacters.CharacterNames m_MonthlyCostumeID = AGTheme.CurrentTheme.CollectableCharacter.CharacterEnum;
	public UISlider progressBar;
	public UILabel progressLabel; //Ie. 2/5
	public UISprite[] prizeBackdrops;
	public GameObject[] prizeButtons;
	public UILabel wonTierText;
	public GameObject[] CollectableItemParentContainers;
	public GameObject CharacterParentContainer;
	private bool m_HasInitialized = false;

	/// <summary>
	/// Tier thresholds; index 0 is the highest tier and pairs with prizeBackdrops[0],
	/// prizeButtons[0] and the "Prize0Unlocked" flag, shown to the player as "Tier 4".
	/// </summary>
	private int prizeAmount0 = 75;
	private int prizeAmount1 = 50;
	private int prizeAmount2 = 25;
	private int prizeAmount3 = 10;

	/// <summary>
	/// Global switch checked first by ShouldShowCollectablesUI; when false the collect HUD is
	/// hidden whatever the count.
	/// </summary>
	public static bool isCollectablesActive = true;
	/// <summary>
	/// Count needed for the monthly costume; also the denominator of the progress bar.
	/// </summary>
	[HideInInspector]
	public static int characterAmount = 100;

	public GameObject ScaleParent;

	public TweenPosition wonTierTween;

	public GameObject alertIcon;
	/// <summary>
	/// Cached copy of the stored count, refreshed by UpdateUI and kept in step by AddCollectable;
	/// GetAmountString reads only this cache.
	/// </summary>
	private int currentCollectables;

	/// <summary>
	/// Set by AnimatedShow and cleared by AnimatedHide; gates the countdown so Update does no label
	/// work while the menu is closed.
	/// </summary>
	private bool menuShown = false;

	public GameObject gameCollectableHUD; //The in-game item collect UI

	// Use this for initialization
	void Awake()
	{
		// Awake and Start both call CheckInit so setup happens as early as possible, and the flag
		// inside keeps Initialize to a single run.
		CheckInit();
	}
	
	void Start()
	{
		CheckInit();
	}

	private void Update()
	{
		UpdateTimeDisplay();
	}

	private void CheckInit()
	{
		if (m_HasInitialized == false)
		{
			m_HasInitialized = true;
			Initialize();
		}
	}
	
	private void Initialize()
	{
		// The alert icon stays visible only until Show has stored 1 under this versioned key.
		if (PlayerPrefs.GetInt("AlertCollectable0" + GameConstants.VersionBase()) != 0)
		{
			alertIcon.SetActive(false);
		}
		
		collectLabel.text = "Collect " + AGTheme.CurrentTheme.CollectableName.ToUpper() + " this month " + Environment.NewLine + "to unlock cool prizes!";
		
		//Set Days Left
		double daysLeft = AGTheme.CurrentTheme.CollectableCutoffDate.Subtract(DateTime.Now).TotalDays;
		TorriRo.Debug.Trace(this,"Days left: " + daysLeft);
		
		// The cast truncates, so 3.9 days left shows "3 Days Remaining..."; at or past the cutoff
		// the label keeps its scene text until the countdown overwrites it.
		if( daysLeft > 0d)
			dayRemaining.text = ((int)daysLeft).ToString() + " Days Remaining...";
		
		//Add Listeners
		closeScreen.onTouchUpInside += btn_Close_OnClick;

		buyCharacter.onTouchUpInside += btn_Buy_OnClick;
		
		//Show or hide the collectables HUD
		if( ShouldShowCollectablesUI(daysLeft))
		{
			// ShouldShowCollectablesUI calls HasUnlocked, which needs NMenuManager.Manager to
			// exist when this setup runs.
			gameCollectableHUD.gameObject.SetActive(true);
		}
		else
		{
			gameCollectableHUD.gameObject.SetActive(false);
		}
		
		//Update UI
		UpdateUI();
		
		//Update collectables display
		UpdatePrizeUI(PlayerPrefs.GetInt(AGTheme.CurrentTheme.CollectableSaveDataKey));
		
		//Instantiate Collectable Sprite for UI
		InitCollectableItems();
		
		//Initiate Monthly Collectable Character
		InitCharacter();
	}
	
	private void InitCollectableItems()
	{
		//Instantiate Collectable Sprite for UI
		csGranRun granRun = UnityEngine.Object.FindObjectOfType<csGranRun>();
		// One copy of the pickup prefab per container; local position, rotation and scale are
		// reset so it sits at the container's origin, and the layer is copied onto the root and
		// its direct children only, so the container's UI camera renders it.
		foreach( GameObject parentContainer in this.CollectableItemParentContainers)
		{
			GameObject collectableItemContainer = (GameObject)UnityEngine.Object.Instantiate( granRun.PickupPrefabs.CollectablesCharacterPrefab);
			
			//Set item parenting
			collectableItemContainer.transform.parent = parentContainer.transform;
			collectableItemContainer.transform.localPosition = Vector3.zero;
			collectableItemContainer.transform.localRotation = Quaternion.identity;
			collectableItemContainer.transform.localScale = Vector3.one;
			collectableItemContainer.layer = parentContainer.layer;
			
			//Set child layers
			foreach (Transform t in collectableItemContainer.transform)
				t.gameObject.layer = parentContainer.layer;
		}
	}
	
	private void InitCharacter()
	{
		//Initiate Monthly Collectable Character
		if (CharacterParentContainer != null)
		{
			// Nothing is built if the container is unassigned or no prefab exists under
			// Resources/Costumes with the theme's prefab name.
			GameObject monthlyCostumeResource = UnityEngine.Resources.Load("Costumes/" + AGTheme.CurrentTheme.CollectableCharacter.PrefabName) as GameObject;
			
			if (monthlyCostumeResource != null)
			{
				GameObject characterObj = (GameObject)UnityEngine.Object.Instantiate (monthlyCostumeResource);
				characterObj.transform.parent = CharacterParentContainer.transform;
				characterObj.transform.localPosition = Vector3.zero;
				characterObj.transform.localRotation = Quaternion.identity;
				characterObj.transform.localScale = Vector3.one;
				
				//Deactivate the bought sprite
				UISprite boughtSprite = characterObj.transform.FindChild("charBoughtSprite").GetComponent<UISprite>();
				
				if( boughtSprite != null )
				{
					boughtSprite.gameObject.SetActive(false);
				}
				
				// Only direct children get the container's layer; the root keeps the prefab's own
				// layer.
				foreach(Transform t in characterObj.transform)
					t.gameObject.layer = CharacterParentContainer.layer;
			}
		}
	}

	/// <summary>
	/// Checks run in order and the first failure decides: global switch off, costume already owned
	/// or target reached, then cutoff passed.
	/// </summary>
	private bool ShouldShowCollectablesUI(double daysLeft)
	{
		//Temp disable
		if (isCollectablesActive == false)
		{
			TorriRo.Debug.Trace(this,"ShouldShowCollectablesUI: isCollectablesActive is false");
			return false;
		}

		//Also check if they have already the costume
		if (HasUnlocked())
		{
			TorriRo.Debug.Trace(this,"ShouldShowCollectablesUI: Has unlocked this skin already");
			return false;
		}
		
		if( daysLeft <= 0d )
		{
			TorriRo.Debug.Trace(this,"ShouldShowCollectablesUI: Days left <= 0");
			return false;
		}

		TorriRo.Debug.Trace(this,"ShouldShowCollectablesUI: Should show!");
		return true;
	}

	/// <summary>
	/// The Conditional attribute drops calls to this method from builds without UNITY_EDITOR; in
	/// the editor, pressing U adds one collectable.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void _UpdateEditorDebug()
	{
		if( Input.GetKeyDown(KeyCode.U) )//unlock
		{
			//Debug
			AddCollectable();
		}
	}

	/// <summary>
	/// Components at zero are skipped, so 2 days, 0 hours, 5 minutes, 3 seconds reads "2 Days, 5
	/// Mins, 3 Seconds Remaining...". Past the cutoff every component is negative, so the text is
	/// replaced by the event-over message.
	/// </summary>
	void UpdateTimeDisplay()
	{
		if (!menuShown)
			return;
		
		//Update the Time Display
		TimeSpan daysLeft = AGTheme.CurrentTheme.CollectableCutoffDate.Subtract(DateTime.Now);
		
		dayRemaining.text = "";
		
		if( daysLeft.Days > 0)
			dayRemaining.text += (daysLeft.Days.ToString() + " Days, ");
		
		if( daysLeft.Hours > 0)
			dayRemaining.text += (daysLeft.Hours.ToString() + " Hours, ");
		
		if( daysLeft.Minutes > 0)
			dayRemaining.text += (daysLeft.Minutes.ToString() + " Mins, ");
		
		dayRemaining.text += (daysLeft.Seconds.ToString() + " Seconds Remaining...");
		
		if( daysLeft.Ticks < 0 )
			dayRemaining.text = "Event Over, Come Back Next Month for More!";
	}
	
	public override void Show ()
	{
		base.Show ();
		
		//Refresh UI
		UpdateUI();
		
		//Clear alert icon
		if (PlayerPrefs.GetInt("AlertCollectable0" + GameConstants.VersionBase()) == 0)
		{
			PlayerPrefs.SetInt("AlertCollectable0" + GameConstants.VersionBase(), 1);
			PlayerPrefs.Save();
			alertIcon.SetActive(false);
		}
		
		//Debug.
		double dayLeft = AGTheme.CurrentTheme.CollectableCutoffDate.Subtract(DateTime.Now).TotalDays;
		
		//Start animation
		StartCoroutine(AnimatedShow());
		
		// Hide the advert on production
		AVAdwhirlManager.Instance.HideAdvert();
	}
	
	public override void OnBackButtonPressed()
	{
		btn_Back_OnClick(null, null);
	}
	
	public override string ToString ()
	{
		return string.Format ("Menu Collectables");
	}
	
	#region animation	
	private IEnumerator AnimatedShow()
	{
		// Turning this on lets Update start rewriting the countdown label every frame.
		menuShown = true;
		
		// Starts the panel at a quarter size and tweens it to full size over 0.75 seconds.
		ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		var scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		
		yield break;
	}
	private IEnumerator AnimatedHide(Action finishAction)
	{
		//Hide!
		menuShown = false;
		
		// No animation: the callback runs immediately, in the same frame StartCoroutine is called.
		finishAction();
		yield break;
	}
	
	#endregion

	#region event callback methods
	
	private void btn_Close_OnClick(object sender, System.EventArgs e)
	{
		// AnimatedHide runs its callback synchronously, so the menu is popped before the daily
		// event is displayed.
		StartCoroutine(AnimatedHide(delegate {
			NMenuManager.Manager.PopMenu();
		}));

		//Show the Daily Events if awarded BoostNos etc
		AGDailyEvents.Instance.DisplayDailyEvent();
	}
	
	private void btn_Back_OnClick(object sender, System.EventArgs e)
	{
		AudioManager.PlayMenuBack();
		StartCoroutine(AnimatedHide(delegate {
			NMenuManager.Manager.PopMenu();
		}));
	}

	private void btn_Buy_OnClick(object sender, System.EventArgs e)
	{
		if( AVInAppUnity.Instance != null )
		{
			AVInAppUnity.Instance.RequestPurchase(AGTheme.CurrentTheme.CollectableCharacterIAP);
		}
	}

	/// <summary>
	/// Grants each tier reward whose unlock flag is still 0, then gives the costume, hides the
	/// collect HUD and pops the menu.
	/// </summary>
	private void OnPurchaseComplete()
	{
		//Give them the character
		StartCoroutine(AnimatedHide(delegate {
			//Give Reward
			if( PlayerPrefs.GetInt("Prize0Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0 )
			{
				PlayerData.SuperBoost += 10;
				GameData.SuperBoostQuantity += 10;
			}
			if( PlayerPrefs.GetInt("Prize1Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0 )
			{
				PlayerData.SuperResurrection += 2;
				GameData.SuperResurrectionQuantity += 2;
			}
			if( PlayerPrefs.GetInt("Prize2Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0 )
			{
				PlayerData.Boost += 5;
				GameData.BoostQuantity += 5;
			}
			if( PlayerPrefs.GetInt("Prize3Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey) == 0 )
			{
				PlayerData.Resurrection += 2;
				GameData.ResurrectionQuantity += 2;
			}

			//Give Char
			this.GiveCostume();


			//Hide HUD
			gameCollectableHUD.gameObject.SetActive(false);

			//Exit
			NMenuManager.Manager.PopMenu();
		}));
	}

	#endregion
	

	public string GetAmountString()
	{
		// Formats the cached count, e.g. "25 / 100".
		return currentCollectables.ToString() + " / " + characterAmount.ToString();
	}

	# region Logic
	
	/// <summary>
	/// Gets the collectables found.
	/// So we can use it in other scripts
	/// </summary>
	/// <returns>The collectables found.</returns>
	public static int GetCollectablesFound()
	{
		if( NMenuManager.Manager != null )
			return PlayerPrefs.GetInt(AGTheme.CurrentTheme.CollectableSaveDataKey);
		else
			return PlayerPrefs.GetInt(AGTheme.CurrentTheme.CollectableSaveDataKey);
	}
	
	/// <summary>
	/// Determines whether this instance has unlocked the monthly costume.
	/// </summary>
	/// <returns><c>true</c> if this instance has unlocked; otherwise, <c>false</c>.</returns>
	public static bool HasUnlocked()
	{
		int collectibles = GetCollectablesFound();
		// Dereferences the menu manager, so this must not be called before NMenuManager.Manager
		// exists.
		MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();

		//Check
		if( collectibles >= characterAmount || costumeMenu.Characters.IsCharacterLocked(m_MonthlyCostumeID) == false)
			return true;
		else
			return false;
		
	}

	/// <summary>
	/// Unlocks the costume if not already
	/// </summary>
	private void GiveCostume()
	{
		MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();

		// The locked check makes this idempotent: an owned costume is neither re-unlocked nor
		// re-selected.
		if (costumeMenu.Characters.IsCharacterLocked(m_MonthlyCostumeID))
		{
			//Give Collectable Character
			costumeMenu.Characters.UnlockSkinAndSelect(m_MonthlyCostumeID);
			
			//Change Character
			costumeMenu.DetectCurrentSkinForCharacterSelect();
		}
	}


	private void UpdateUI()
	{
		//Update progress bar
		currentCollectables = PlayerPrefs.GetInt(AGTheme.CurrentTheme.CollectableSaveDataKey);
		
		// Zero or negative stored counts show an empty bar.
		if( currentCollectables <= 0 )
		{
			progressBar.sliderValue = 0f;
			progressLabel.text = "0 /" + characterAmount.ToString();
		}
		else
		{
			// Float division gives the bar fraction, e.g. 25 collected of 100 gives 0.25.
			progressBar.sliderValue = (float)currentCollectables / characterAmount;
			progressLabel.text = GetAmountString();
		}
	}

	public void UpdatePrizeUI(int collects)
	{
		// Uses >= so every tier at or below the count is ticked, e.g. 30 ticks indices 2 and 3
		// (thresholds 25 and 10). Tiers are never un-ticked here.
		if(collects >= prizeAmount0)
		{
			prizeBackdrops[0].spriteName = "greentickbar";
			prizeButtons[0].SetActive(false);
		}
		if(collects >= prizeAmount1)
		{
			prizeBackdrops[1].spriteName = "greentickbar";
			prizeButtons[1].SetActive(false);
		}
		if(collects >= prizeAmount2)
		{
			prizeBackdrops[2].spriteName = "greentickbar";
			prizeButtons[2].SetActive(false);
		}
		if(collects >= prizeAmount3)
		{
			prizeBackdrops[3].spriteName = "greentickbar";
			prizeButtons[3].SetActive(false);
		}
	}
	
	private IEnumerator playSlideWon()
	{
		// Slides the banner in, holds it for two seconds, then plays the tween in reverse to slide
		// it out.
		wonTierTween.Play(true);
		yield return new WaitForSeconds(2f);
		wonTierTween.Play(false);
	}
	
	/// <summary>
	/// Adds the collectable - also checks what rewards we need to give. Pretty manual stuff.
	/// </summary>
	public void AddCollectable()
	{
		// Reads the stored count rather than the cache, then saves the incremented value straight
		// away so the new count is persisted before any rewards are granted.
		currentCollectables = PlayerPrefs.GetInt(AGTheme.CurrentTheme.CollectableSaveDataKey);
		PlayerPrefs.SetInt(AGTheme.CurrentTheme.CollectableSaveDataKey, currentCollectables + 1);
		PlayerPrefs.Save();

		//Check Unlock on character
		if(currentCollectables + 1 >= characterAmount)
		{
			GiveCostume();

			MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();

			wonTierTween.enabled = true;
			StartCoroutine(playSlideWon());
			wonTierText.text = "You Unlocked" + Environment.NewLine + AGTheme.CurrentTheme.CollectableCharacterName + "!";
		}
		//Check Unlock on boost/res
		if(currentCollectables + 1 == prizeAmount0)
		{
			PlayerPrefs.SetInt("Prize0Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey, 1);
			PlayerData.SuperBoost += 10;
			GameData.SuperBoostQuantity += 10;
			wonTierTween.enabled = true;
			StartCoroutine(playSlideWon());
			wonTierText.text = "Tier 4" + Environment.NewLine + "Rewarded!";
		}
		if(currentCollectables + 1 == prizeAmount1)
		{
			PlayerPrefs.SetInt("Prize1Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey, 1);
			PlayerData.SuperResurrection += 2;
			GameData.SuperResurrectionQuantity += 2;
			wonTierTween.enabled = true;
			StartCoroutine(playSlideWon());
			wonTierText.text = "Tier 3" + Environment.NewLine + "Rewarded!";
		}
		if(currentCollectables + 1 == prizeAmount2)
		{
			PlayerPrefs.SetInt("Prize2Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey, 1);
			PlayerData.Boost += 5;
			GameData.BoostQuantity += 5;
			wonTierTween.enabled = true;
			StartCoroutine(playSlideWon());
			wonTierText.text = "Tier 2" + Environment.NewLine + "Rewarded!";
		}
		if(currentCollectables + 1 == prizeAmount3)
		{
			PlayerPrefs.SetInt("Prize3Unlocked" + AGTheme.CurrentTheme.CollectableSaveDataKey, 1);
			PlayerData.Resurrection += 2;
			GameData.ResurrectionQuantity += 2;
			wonTierTween.enabled = true;
			StartCoroutine(playSlideWon());
			wonTierText.text = "Tier 1" + Environment.NewLine + "Rewarded!";
		}	
		
		// Persists the granted items and the prize flags set above.
		PlayerData.SaveAll();
		PlayerPrefs.Save();

		// Ticks the tiers for the new count, then brings the cache up to the stored value.
		UpdatePrizeUI(currentCollectables + 1);
		currentCollectables++;
	}

	#endregion
}
