/*
 * Holds the inspector-assigned CharacterData for each playable costume and answers lookups keyed
 * by the CharacterNames enum. The Characters array is filled lazily from the individual fields the
 * first time a lookup or Deactivate needs it. Each CharacterData caches its menu model, creating
 * it on demand and destroying it on request. Prices, lock state, selection and unlocking are not
 * stored here but forwarded to AGCharacterData, and the static ID helpers search
 * AGCharacterData.GetOrderedCharacters by ID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GranRunCharacters {
	
	#region Enums
	/// <summary>
	/// Each entry's integer value is its position in this list, and GetCharacterEnum relies on
	/// that: costume ID 0 is GranOriginal and 11 is GranBarbarian. Inserting or reordering entries
	/// shifts every later mapping and any enum values Unity has already serialized.
	/// </summary>
	public enum CharacterNames {
		GranOriginal,
		GranWonder,
		GranZombie,
		GranHippy,
		GranBanana,
		GranDino,
		GranPenguin,
		GranPanda,
		GranGirl,
		GranNinja,
		GranXmas,
		GranBarbarian,
		CaptainCuddles,
		ArabPrince,
		Snowman,
		Gingerbreadman,
		Cupid,
		EasterBunny,
		Footballer,
		India,
		Alien,
		JudoGirl,
		HotDogGuy,
		GoKarter,
		Skeleton,
		Cricket,
		Slumboy,
		Santa,
		RussiaGirl,
		Heart,
		Mexican,
		Guardian,
		BrazilianGirl,
		RollerSkater,
		CarpetMan,
		Kangoroo,
		/// <summary>
		/// Golem has no CharacterData field below, so GetCharacterDataForPrefab can only find it if
		/// an entry in a serialized Characters array carries that name.
		/// </summary>
		Golem
	}
	#endregion
	
	#region Character Data Fields
	public CharacterData GranOriginal;
	public CharacterData GranWonder;
	public CharacterData GranZombie;
	public CharacterData GranHippy;
	public CharacterData GranBanana;
	public CharacterData GranDino;
	public CharacterData GranPenguin;
	public CharacterData GranPanda;
	public CharacterData GranGirl;
	public CharacterData GranNinja;
	
	public CharacterData GranXmas;
	public CharacterData GranBarbarian;
	
	public CharacterData CaptainCuddles;
	
	public CharacterData ArabPrince;
	public CharacterData Snowman;
	public CharacterData Gingerbreadman;
	
	public CharacterData Cupid;
	
	public CharacterData EasterBunny;
	
	public CharacterData Footballer;
	
	public CharacterData India;
	
	public CharacterData Alien;
	public CharacterData JudoGirl;
	
	public CharacterData HotDogGuy;
	public CharacterData GoKarter;
	
	public CharacterData Skeleton;
	public CharacterData Cricket;
	
	public CharacterData Slumboy;
	
	public CharacterData Santa;
	public CharacterData RussianGirl;
	public CharacterData Heart;

	public CharacterData Mexican;
	public CharacterData Guard;
	public CharacterData BrazilianGirl;
	public CharacterData Rollerskater;
	public CharacterData CarpetMan;
	
	public CharacterData Kangoroo;
	#endregion
	
	#region Character Data Class
	[System.Serializable]
	public class CharacterData {
		// Cached character object
		private GameObject ObjectData = null;
		
		public string characterPrefabName; // The name of the prefab used on disk to load up the character with

        public CharacterNames characterName;

		/// <summary>
		/// GetModel overwrites this with the UISprite on the model's charBoughtSprite child each
		/// time a model is created.
		/// </summary>
		public UISprite UnlockedSprite;
		
		// Display information
		public string Name;
		public string Description;
		public int Price;
		
		// Remove the model from memory by destroying the GameObject, we will create it again when we need
		public void RemoveModel() {
			// Clearing the cache after destroying the model makes the next GetModel build a fresh
			// object instead of returning a destroyed one.
			if (ObjectData != null)	{
				MenuCostume.DestroyCharacterObject(ObjectData);
				ObjectData = null;
			}
		}
		
		// Return the GameObject that represents the character
		public GameObject GetModel() {
			// Didnt have a cache so try and create one
			if (ObjectData == null) {
				// Creates the model, parents it under the costume menu's CharacterParent and
				// activates its whole hierarchy. NMenuManager.Manager and its costume menu must
				// already exist for this to work.
				ObjectData = MenuCostume.CreateCharacterObject(characterPrefabName);
				ObjectData.transform.parent = NMenuManager.Manager.GetCostumeMenu().CharacterParent;
				SetActiveRecursively(ObjectData, true);
				UnlockedSprite = ObjectData.transform.FindChild("charBoughtSprite").GetComponent<UISprite>();
			}
			
			return ObjectData;
		}

		/// <summary>
		/// Works depth-first: it sets the object itself, then repeats for every child, grandchild
		/// and so on.
		/// </summary>
		public static void SetActiveRecursively(GameObject rootObject, bool active) {
			rootObject.SetActive(active);
			 
			foreach (Transform childTransform in rootObject.transform) {
         		SetActiveRecursively(childTransform.gameObject, active);
			}
		}
		
		// Make this character be deactivated if it is still active
		public void Deactivate() {
			// Only a model that has been created and is itself active gets switched off; if no
			// model is cached, nothing is created.
			if (ObjectData != null && ObjectData.activeSelf) {
				NGUITools.SetActive(ObjectData, false);
			}
		}
	}
	#endregion
	
	#region The list of characters we know about
	public CharacterData[] Characters;
	
	/// <summary>
	/// Builds Characters from the fields only when it is null or empty. A non-empty array set in
	/// the inspector is kept as is, and the fields are then ignored for lookups. Any unassigned
	/// field becomes a null entry.
	/// </summary>
	private void UpdateCharacterList()	{
		if (Characters == null || Characters.Length <= 0) {
			Characters = new CharacterData[] {
				GranOriginal,
				GranWonder,
				GranZombie,
				GranHippy,
				GranBanana,
				GranDino,
				GranPenguin,
				GranPanda,
				GranGirl,
				GranNinja,
				GranXmas,
				GranBarbarian,

				CaptainCuddles,
				ArabPrince,
				Snowman,
				Gingerbreadman,
				Cupid,
				EasterBunny,
				Footballer,
				India,

				Alien,
				JudoGirl,
				HotDogGuy,
				GoKarter,

				Skeleton,
				Cricket,
				Slumboy,

				Santa,
				RussianGirl,
				Heart,
				Mexican,
				Guard,
				BrazilianGirl,
				Rollerskater,
				CarpetMan,
				Kangoroo
				};
		}
	}
	
	// Return the character model that has the specified character prefab
	public CharacterData GetCharacterDataForPrefab(CharacterNames prefab) {
		UpdateCharacterList();

		// Matches on each entry's characterName value rather than on which field it came from. It
		// returns the first match or null, and skips null entries.
		foreach (CharacterData data in Characters) {
			if (data != null && data.characterName == prefab) {
				return data;
			}
		}

		return null;
	}
	
	public int GetPriceForPrefab(CharacterNames characterPrefab) {
		return AGCharacterData.GetPriceForType(characterPrefab);
	}
	
	public bool IsSpecialCostume(CharacterNames characterPrefab) {
		return AGCharacterData.GetIsSpecialCostume(characterPrefab);
	}
	
	public bool IsPromoCostume() {
		// Returns true only when the promo menu's special offer is enabled and the costume menu's
		// currently selected skin equals the promo costumeID.
		if(NMenuManager.Manager.GetPromoMenu().isSpecialEnabled == false) {
			return false;
		}
		
		if(NMenuManager.Manager.GetCostumeMenu().CurrentSelectedOrderSkin == NMenuManager.Manager.GetPromoMenu().costumeID) {
			return true;
		}
		
		return false;
	}
	
	// Deactivate all character models so they dont render.
	public void Deactivate() {
		UpdateCharacterList();
		
		foreach (CharacterData data in Characters) {
			data.Deactivate();
		}
	}
	
	public CharacterNames GetCharacterEnum(int costumeID) {
		return (CharacterNames)costumeID;
	}
	
	#endregion

	public CharacterData[] GetOrderedCharacters() {
		// Logs an error on every call but still builds and returns the list.
		Debug.LogError("THIS SHOULDN'T BE BEING CALLED");
		List<CharacterData> currentCharacters = new List<CharacterData>();

		// The order here is fixed, with GranOriginal and Gingerbreadman first. Entries added
		// through AddIfUnlocked appear only when their AGCharacterData reports them unlocked, and
		// GranXmas and India are never added.
		currentCharacters.Add(GranOriginal);
		currentCharacters.Add(Gingerbreadman);

		//Standard Runner
		currentCharacters.Add(GranWonder);
		currentCharacters.Add(GranZombie);
		currentCharacters.Add(GranHippy);
		currentCharacters.Add(GranBanana);
		currentCharacters.Add(GranPanda);
		currentCharacters.Add(GranGirl);
		currentCharacters.Add(GranNinja);
		currentCharacters.Add(GranDino);
		currentCharacters.Add(GranPenguin);
		currentCharacters.Add(GranBarbarian);

		currentCharacters.Add(CaptainCuddles);

		currentCharacters.Add(ArabPrince);
		currentCharacters.Add(Cricket);

		AddIfUnlocked(currentCharacters, Cupid, AGCharacterData.Cupid);
		currentCharacters.Add(EasterBunny);
		AddIfUnlocked(currentCharacters, Footballer, AGCharacterData.Rio_Footballer);

		AddIfUnlocked(currentCharacters, Skeleton, AGCharacterData.Bones_Skeleton);
		AddIfUnlocked(currentCharacters, Slumboy, AGCharacterData.Raj_Slumboy);
		currentCharacters.Add(Alien);
		currentCharacters.Add(JudoGirl);
		currentCharacters.Add(HotDogGuy);
		currentCharacters.Add(GoKarter);
		AddIfUnlocked(currentCharacters, Snowman, AGCharacterData.Snowman);
		AddIfUnlocked(currentCharacters, Santa, AGCharacterData.Santa);
		AddIfUnlocked(currentCharacters, RussianGirl, AGCharacterData.Maria_RussianGirl);
		AddIfUnlocked(currentCharacters, Heart, AGCharacterData.Heart);
		AddIfUnlocked(currentCharacters, Mexican, AGCharacterData.Carlos_Mexican);
		AddIfUnlocked(currentCharacters, Guard, AGCharacterData.Harry_Guardian);
		AddIfUnlocked(currentCharacters, BrazilianGirl, AGCharacterData.Jess_BrazilianGirl);
		AddIfUnlocked(currentCharacters, Rollerskater, AGCharacterData.Chad_RollerSkater);
		AddIfUnlocked(currentCharacters, CarpetMan, AGCharacterData.Ali_CarpetMan);
		AddIfUnlocked(currentCharacters, Kangoroo, AGCharacterData.Roo_Kangoroo);

		return currentCharacters.ToArray();
	}

	private void AddIfUnlocked(List<CharacterData> currentCharacters, CharacterData data, AGCharacterData chrData) {
		if(chrData.IsUnlocked == true) {
			currentCharacters.Add(data);
		}
	}

	public bool IsCharacterLocked(CharacterNames characterPrefab) {
		AGCharacterData selData = AGCharacterData.GetDataForType(characterPrefab);

		// Locked is simply the inverse of AGCharacterData's IsUnlocked for that type.
		if(selData.IsUnlocked == true) {
			return false;
		}
		else {
			return true;
		}
	}

	public void UpdateSkinForSelectedPrefab(CharacterNames characterPrefab) {
		AGCharacterData selData = AGCharacterData.GetDataForType(characterPrefab);

		selData.SetAsSelected();
	}

	public static void UpdateSkinForSelectedID(int characterID) {
		AGCharacterData[] characters = AGCharacterData.GetOrderedCharacters();

		// Selects the first character whose ID matches and stops there; an ID with no match
		// changes nothing.
		foreach(AGCharacterData chr in characters) {
			if(chr.ID == characterID) {
				chr.SetAsSelected();
				return;
			}
		}
	}

	public void UnlockSkinAndSelect(CharacterNames characterPrefab) {
		AGCharacterData selData = AGCharacterData.GetDataForType(characterPrefab);

		selData.UnlockAndSelect();
	}

	public static int GetCalculatedCharacterFromID(int ID) {
		int chrIndex = 0;
		bool found = false;

		AGCharacterData[] characters = AGCharacterData.GetOrderedCharacters();

		// chrIndex counts the entries before the match, which gives the match's position in the
		// ordered list. For example, with IDs [0, 15, 1], an ID of 15 returns 1, while an ID of 99
		// is not found and comes back unchanged as 99.
		foreach(AGCharacterData chr in characters) {
			if(chr.ID == ID) {
				found = true;
				break;
			}

			chrIndex++;
		}

		if(found == true) {
			ID = chrIndex;
		}

		return ID;
	}
}
