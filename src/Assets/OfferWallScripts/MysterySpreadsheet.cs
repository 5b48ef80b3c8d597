/*
 * Loads mystery-box tables from five CSV text assets under Resources into parallel integer lists,
 * one set per tier. Start parses the initial table with one column layout and the common,
 * uncommon, rare and jackpot tables with another. Each parsed row adds one entry to each list of
 * its set, so index i across a set's lists describes the same row. LoadNewCommon later replaces
 * the common set with the unlocked table. The loaders only append.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MysterySpreadsheet : MonoBehaviour
{
	/// <summary>
	/// In the initial set, the type, value and character lists stay index-aligned. boxChances gains
	/// an entry only for rows with a non-empty fourth column, so it can be shorter than them and
	/// offset from them.
	/// </summary>
	public List<int> initalObjectType = new List<int> ();
	public List<int> initalObjectValue = new List<int> ();
	public List<int> initalCharacterIDs = new List<int> ();
	public List<int> boxChances = new List<int>();
	
	public List<int> commonObjectType = new List<int> ();
	public List<int> commonObjectValue = new List<int> ();
	public List<int> commonObjectChance = new List<int> ();
	public List<int> commonCharacterIDs = new List<int>();
	
	public List<int> uncommonObjectType = new List<int> ();
	public List<int> uncommonObjectValue = new List<int> ();
	public List<int> uncommonObjectChance = new List<int> ();
	public List<int> uncommonCharacterIDs = new List<int>();
	
	public List<int> rareObjectType = new List<int> ();
	public List<int> rareObjectValue = new List<int> ();
	public List<int> rareObjectChance = new List<int> ();
	public List<int> rareCharacterIDs = new List<int>();
	
	public List<int> jackPotObjectType = new List<int> ();
	public List<int> jackPotObjectValue = new List<int> ();
	public List<int> jackPotObjectChance = new List<int> ();
	public List<int> jackPotCharacterIDs = new List<int>();

	// Use this for initialization
	void Start ()
	{	
		//Load Inital Boxes
		TextAsset initialText = (TextAsset)Resources.Load ("MysteryBoxes/InitalBoxes", typeof (TextAsset));
		// If an asset is missing, Resources.Load returns null and the .text access throws here,
		// outside the parser's try.
		LoadSpreadsheetInitial (initialText.text);
		
		//Load Common Boxes
		TextAsset commonText = (TextAsset)Resources.Load ("MysteryBoxes/Common", typeof (TextAsset));
		LoadSpreadsheetRandom (commonText.text, commonObjectType, commonObjectValue, commonObjectChance, commonCharacterIDs);
		
		//Load UnCommon Boxes
		TextAsset uncommonText = (TextAsset)Resources.Load ("MysteryBoxes/UnCommon", typeof (TextAsset));
		LoadSpreadsheetRandom (uncommonText.text, uncommonObjectType, uncommonObjectValue, uncommonObjectChance, uncommonCharacterIDs);
		
		//Load Rare Boxes
		TextAsset rareText = (TextAsset)Resources.Load ("MysteryBoxes/Rare", typeof (TextAsset));
		LoadSpreadsheetRandom (rareText.text, rareObjectType, rareObjectValue, rareObjectChance, rareCharacterIDs);

		//Load Jackpot Boxes
		TextAsset jackpotText = (TextAsset)Resources.Load ("MysteryBoxes/Jackpot", typeof (TextAsset));
		LoadSpreadsheetRandom (jackpotText.text, jackPotObjectType, jackPotObjectValue, jackPotObjectChance, jackPotCharacterIDs);
	}

	public void LoadNewCommon ()
	{
		// Clearing first stops the unlocked rows from being appended after the old common rows.
		// The other tiers keep what Start loaded.
		commonObjectType.Clear ();
		commonObjectValue.Clear ();
		commonObjectChance.Clear ();
		commonCharacterIDs.Clear ();

		TextAsset commonUnlockedText = (TextAsset)Resources.Load ("MysteryBoxes/CommonUnlocked", typeof (TextAsset));
		LoadSpreadsheetRandom (commonUnlockedText.text, commonObjectType, commonObjectValue, commonObjectChance, commonCharacterIDs);
	}

	private void LoadSpreadsheetInitial (string spreadsheetData)
	{		
		char[] stringDelimeters = new char[]{'\n'};
		string[] lines = spreadsheetData.Split (stringDelimeters);
		
		char[] charDelim = new char[]{','};
		string[] items;
		
		try {
			// Starts at 1 to skip the header row. The try wraps the whole loop, so the first row
			// that fails to parse ends loading and keeps only the rows before it. An empty line
			// after the final newline is one such row.
			for (int i = 1; i < lines.Length; i++) {
				
				items = lines [i].Split (charDelim);
				
				initalObjectType.Add (int.Parse (items [0]));
				
				initalObjectValue.Add (int.Parse (items [1]));
				
				initalCharacterIDs.Add (int.Parse (items [2]));
				
				if(items.Length > 3){ // if has chance
					if(!items[3].Equals(string.Empty) && items [3] != null){
						boxChances.Add(int.Parse (items [3]));
					}
				}
			}
		} catch {
			TorriRo.Debug.Trace (this, "Can't Parse Inital Spreadsheet");
		}
	}
	
	private void LoadSpreadsheetRandom (string spreadsheetData, List<int> objectTypes, List<int> objectValues, List<int> objectChance, List<int> characterIDs)
	{		
		char[] stringDelimeters = new char[]{'\n'};
		string[] lines = spreadsheetData.Split (stringDelimeters);
		
		char[] charDelim = new char[]{','};
		string[] items;
		
		try {
			for (int i = 1; i < lines.Length; i++) {
				
				items = lines [i].Split (charDelim);
				
				// The file columns are type, chance, value, character ID, which differs from the
				// parameter order. For example, the row 3,40,100,7 gives type 3, chance 40, value
				// 100 and character 7.
				objectTypes.Add (int.Parse (items [0]));
				
				objectChance.Add (int.Parse (items [1]));
				
				objectValues.Add (int.Parse (items [2]));
				
				characterIDs.Add (int.Parse (items [3]));
			}			
		} catch {
			TorriRo.Debug.Trace (this, "Can't Parse Random Spreadsheet");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
