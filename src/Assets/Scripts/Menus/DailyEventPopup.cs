/*
 * Presents the current daily event from AGDailyEvents as a popup: title, subtitle, description,
 * either an icon or a 3D character model, a proceed button whose text depends on the event and
 * character, and a live countdown. OnInit fills the view, hooks the two buttons and creates the
 * timer updater. Present refills from whatever event is current, shows the panel and refreshes the
 * timer before registering with the menu manager, and OnUpdate keeps the countdown going.
 * m_CurrentEvent carries the shown event from SetFromEventData to the proceed handler, which
 * routes by event type to a menu or to gameplay.
 */
using UnityEngine;
using System.Collections;
using System;

public class DailyEventPopup : IDialog
{
	public GameObject PanelParent;
	public GameObject ScaleParent;
	public GameObject CharacterMarker;
	public GameObject MultiplierObject;
	
	public UILabel lbl_Title;
	public UILabel lbl_SmallPanelTitle;
	public UILabel lbl_ProceedButton;
	public UILabel lbl_SmallPanelDesc;
	public UILabel lbl_TimeRemaining;
	public UILabel lbl_Multiplier;
	public ButtonEventHandler btn_Proceed;
	public ButtonEventHandler btn_Cancel;
	public UISprite spr_Icon;

	/// <summary>
	/// Created in OnInit; Present and OnUpdate both call into it, so OnInit must run before either.
	/// </summary>
	PeriodicUpdater m_TimerUpdater;

	/// <summary>
	/// Event last applied by SetFromEventData; while it is null the proceed button does nothing.
	/// </summary>
	AGEvent m_CurrentEvent;

	GameObject m_CharacterModel;

	public override void Present()
	{
		// Refills from the event current right now, so a popup initialised earlier still shows the
		// latest event.
		InitShownDay();

		PanelParent.gameObject.SetActive(true);
		// Sets the countdown text at once instead of leaving whatever the label last held.
		m_TimerUpdater.ForceUpdate();

		base.Present();
	}

	public override void Dismiss()
	{
		PanelParent.gameObject.SetActive(false);

		// The model is destroyed on every dismissal; Present rebuilds it through InitShownDay for
		// character events.
		CleanUpCharacter();

		base.Dismiss();
	}

	protected override void OnInit()
	{
		InitShownDay();
		InitUIEvents();

		m_TimerUpdater = new PeriodicUpdater(TimerUpdate, 0.5f);
	}

	private void InitShownDay()
	{
		// With no current event, the labels, icon and m_CurrentEvent keep whatever they held
		// before.
		AGEvent shownEvent = AGDailyEvents.Instance.CurrentEvent;
		if(shownEvent != null)
		{
			SetFromEventData(shownEvent);
		}
		else
		{
			FbDebug.Info("No current event to display");
		}
	}

	private void SetFromEventData(AGEvent eventData)
	{
		m_CurrentEvent = eventData;

		lbl_Title.text = eventData.Name.ToUpper();
		lbl_SmallPanelTitle.text = eventData.Subtitle.ToUpper();
		lbl_SmallPanelDesc.text = eventData.Desc;

		AGCharacterData data = AGCharacterData.GetDataForID(m_CurrentEvent.ID);

		// Event types without a case leave the icon, button text and multiplier in their previous
		// state.
		switch(eventData.Type)
		{
			case AGEventType.IAPSale:
				spr_Icon.spriteName = "sat-sun-prize";
				spr_Icon.gameObject.SetActive(true);

				lbl_ProceedButton.text = "Go To Sale!";
				MultiplierObject.SetActive(false);
				break;
			case AGEventType.IncreaseGachaTokenChance:
				spr_Icon.spriteName = "friday-prize";
				spr_Icon.gameObject.SetActive(true);

				lbl_ProceedButton.text = "Get Running!";
				MultiplierObject.SetActive(false);
				break;
			case AGEventType.DoubleGachaCharacterTokens:
				spr_Icon.spriteName = "tuesday-prize";
				spr_Icon.gameObject.SetActive(true);

				lbl_ProceedButton.text = "Get Tokens!";
				MultiplierObject.SetActive(false);
				lbl_Multiplier.text = "x2";
				break;
			// Shows the character model and the bonus as "+" plus AmountOffset, e.g. an offset of
			// 3 reads "+3". Locked without gender gives "Get Them Now!", locked male "Get Him
			// Now!", locked female "Get Her Now!", unlocked "Equip & Run!".
			case AGEventType.CharacterMultiplierOffset:
				InitCharacter(eventData.ID);
				spr_Icon.gameObject.SetActive(false);//No specific icon

				if(!data.IsUnlocked)
				{
					if(!data.HasGender)
					{
						lbl_ProceedButton.text = "Get Them Now!";
					}
					else
					{
						lbl_ProceedButton.text = "Get " + (data.IsMale ? "Him" : "Her") + " Now!";
					}
				}
				else
				{
					lbl_ProceedButton.text = "Equip & Run!";
				}
				MultiplierObject.SetActive(true);
				lbl_Multiplier.text = "+" + eventData.AmountOffset;
				break;
			case AGEventType.JackpotChanceIncrease:
				spr_Icon.spriteName = "wednesday-prize";
				spr_Icon.gameObject.SetActive(true);

				lbl_ProceedButton.text = "Get It Now!";
				MultiplierObject.SetActive(false);
				break;
			// Same character display and locked wording as above, but no multiplier and "Equip!"
			// once unlocked.
			case AGEventType.PastCharacterPurchase:
				InitCharacter(eventData.ID);
				spr_Icon.gameObject.SetActive(false);//No specific icon

				if(!data.IsUnlocked)
				{
					if(!data.HasGender)
					{
						lbl_ProceedButton.text = "Get Them Now!";
					}
					else
					{
						lbl_ProceedButton.text = "Get " + (data.IsMale ? "Him" : "Her") + " Now!";
					}
				}
				else
				{
					lbl_ProceedButton.text = "Equip!";
				}
				MultiplierObject.SetActive(false);
				break;
		}		  
	}

	private void InitUIEvents()
	{
		btn_Proceed.onTouchUpInside += btn_Proceed_OnPress;
		btn_Cancel.onTouchUpInside += btn_Cancel_OnPress;
	}

	private void InitCharacter(int id)
	{
		// Stops a second model from stacking under the marker when an event is applied again.
		if(m_CharacterModel != null)
		{
			CleanUpCharacter();
		}

		AGCharacterData charData = AGCharacterData.GetDataForID(id);

		// Loads Costumes/ plus the character's PrefabName; if that prefab does not load, no model
		// is shown.
		GameObject characterPrefab = Resources.Load("Costumes/" + charData.PrefabName) as GameObject;
		if(characterPrefab != null)
		{
			m_CharacterModel = (GameObject)Instantiate(characterPrefab);
			// Parenting and resetting local position, rotation and scale seats the model exactly
			// at CharacterMarker at the prefab's own size.
			m_CharacterModel.transform.parent = CharacterMarker.transform;
			m_CharacterModel.transform.localPosition = Vector3.zero;
			m_CharacterModel.transform.localRotation = Quaternion.identity;
			m_CharacterModel.transform.localScale = Vector3.one;

			// The prefab's bought badge is hidden here; a missing child or sprite is skipped.
			Transform boughtChild = m_CharacterModel.transform.FindChild("charBoughtSprite");
			UISprite bought = boughtChild != null ? boughtChild.GetComponent<UISprite>() : null;
			if(bought != null)
			{
				bought.gameObject.SetActive(false);
			}

			//Set the layers correctly
			foreach(Transform child in m_CharacterModel.transform)
			{
				// Iterating a Transform visits only direct children, so the model's root and
				// deeper descendants keep their own layers.
				child.gameObject.layer = CharacterMarker.layer;
			}
		}
	}

	private void CleanUpCharacter()
	{
		Destroy(m_CharacterModel);
	}

	protected override void OnUpdate()
	{
		m_TimerUpdater.Update();
	}

	private void TimerUpdate()
	{
		// Remaining time comes from AGDailyEvents rather than the stored event.
		lbl_TimeRemaining.text = "TIME REMAINING: " + AVUtility.FormattedStringFromTimespan(AGDailyEvents.Instance.GetTimeRemaining());
	}

	private void OnDateChanged()
	{
		InitShownDay();
	}

	void btn_Proceed_OnPress(System.Object sender, EventArgs e)
	{
		// Each event type is tested in its own block, and a null m_CurrentEvent means no action at
		// all.
		if(m_CurrentEvent != null && m_CurrentEvent.Type == AGEventType.CharacterMultiplierOffset)
		{
			Dismiss();

			//Check if the character is free or unlocked
			AGCharacterData charData = AGCharacterData.GetDataForID(m_CurrentEvent.ID);
			// Free or already unlocked characters are selected and the game starts; others open
			// the costume panel for that ID.
			if(charData.IsFree || charData.IsUnlocked)
			{
				//Then we're ok to just select the character and proceed to game
				GranRunCharacters.UpdateSkinForSelectedID(m_CurrentEvent.ID);

				NMenuManager.Manager.PlayGame();
			}
			else
			{
				//If not then we need to show the costume panel to buy it
				NMenuManager.Manager.DisplayCostumePanel(m_CurrentEvent.ID, true, true);
			}
		}


		if(m_CurrentEvent != null && m_CurrentEvent.Type == AGEventType.DoubleGachaCharacterTokens)
		{
			Dismiss();

			NMenuManager.Manager.DisplayMysteryPrizeMenu();
		}

		if(m_CurrentEvent != null && m_CurrentEvent.Type == AGEventType.IAPSale)
		{
			Dismiss();

			NMenuManager.Manager.DisplayMoreCoinsMenu();
		}
		
		if(m_CurrentEvent != null && m_CurrentEvent.Type == AGEventType.IncreaseGachaTokenChance)
		{
			Dismiss();
			
			NMenuManager.Manager.PlayGame();
		}

		if(m_CurrentEvent != null && m_CurrentEvent.Type == AGEventType.JackpotChanceIncrease)
		{
			Dismiss();

			NMenuManager.Manager.DisplayMysteryPrizeMenu();
		}

		if (m_CurrentEvent != null && m_CurrentEvent.Type == AGEventType.PastCharacterPurchase) {

			AGCharacterData charData = AGCharacterData.GetDataForID(m_CurrentEvent.ID);

			// A locked character starts an in-app purchase and logs an analytics event without
			// dismissing, so the popup stays up; an unlocked one is dismissed, selected and
			// played.
			if(!charData.IsUnlocked){
				
				if(charData != null && charData.LinkedIAPData != null) {
					AVInAppUnity.Instance.RequestPurchase (charData.LinkedIAPData);
					
					GA.Event("Purchase", "ThrowbackCharacter", charData.Name, 0);
				}

			}
			else {
				Dismiss ();
				GranRunCharacters.UpdateSkinForSelectedID(m_CurrentEvent.ID);
				
				NMenuManager.Manager.PlayGame();
			}


		}

	}

	IEnumerator AnimatedHide(Action finishAction)
	{
		yield return new WaitForSeconds(1f);
		
		finishAction();
	}

	void btn_Cancel_OnPress(System.Object sender, EventArgs e)
	{
		Dismiss();
	}
	
}
