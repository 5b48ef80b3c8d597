/*
 * Keeps five shared pet instances in PetList, each with a stat dictionary, and the one selected as
 * CurrentPet. Each SetPetAs method checks a PlayerData unlock flag. If the pet is unlocked, it
 * selects that pet, loads its saved distance (which recomputes its level) and takes its mesh from
 * MeshManager, which must already be set. If the pet is locked, it shows a message box.
 * ApplyDistanceToCurrentPet adds run distance and writes the total back to PlayerData, matching
 * the pet by name. GetStat scales the current pet's base stat by its level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pet
{
	public static PetMeshManager MeshManager = null;
	public static Pet CurrentPet = null;

	// siamese cat, chihuahua dog, claude the crab, "toy soldier" and the "angry grandad" ghost
	public static Pet[] PetList = new Pet[]
	{
		new Pet(){ m_Name = "Siamese Cat", m_PetStats = new Dictionary<string, int>(){{ "PickupChance", 5 }} },
		new Pet(){ m_Name = "Chihuahua Dog", m_PetStats = new Dictionary<string, int>(){{ "BonusPoints", 1 }} },
		new Pet(){ m_Name = "Claude The Crab", m_PetStats = new Dictionary<string, int>(){{ "BonusGold", 2 }} },
		new Pet(){ m_Name = "Toy Soldier", m_PetStats = new Dictionary<string, int>(){{ "PowerupTime", 1 }, {"PowerupDistance", 100 }} },
		new Pet(){ m_Name = "Angry Grandad Ghost", m_PetStats = new Dictionary<string, int>(){{ "ResurrectChance", 5 }} }
	};

	/// <summary>
	/// These are level thresholds indexed by level. Distance 0 already clears index 1, so a pet
	/// with no distance is level 1, and 250000 or more gives level 5.
	/// </summary>
	private static int[] PetDistanceBarriers = new int[]{0, 0, 10000, 50000, 100000, 250000};

	private int m_Level = 0;
	private int m_DistanceRanWithPet = 0; 
	private string m_Name;
	private Dictionary<string, int> m_PetStats = null;

	public int DistanceRanWithPet
	{
		get{ return m_DistanceRanWithPet; }
		set
		{
			m_DistanceRanWithPet = value;
			// Assigning through this setter, including the += in ApplyDistanceToCurrentPet, always
			// recomputes the level.
			UpdateLevel();
		}
	}
	public string Name
	{
		get{ return m_Name; }
	}

	public GameObject MeshPrefab;

	/// <summary>
	/// Keeps the highest index whose barrier the distance reaches and stops at the first barrier
	/// above it. For example, 60000 passes 0, 0, 10000 and 50000 and stops at 100000, giving level
	/// 3. A negative distance fails at index 0 and leaves the previous level in place.
	/// </summary>
	private void UpdateLevel()
	{
		for(int i=0; i<PetDistanceBarriers.Length; i++)
		{
			if(m_DistanceRanWithPet >= PetDistanceBarriers[i])
				m_Level = i;
			else
				break; 
		}
	}

	/// <summary>
	/// Returns 0 when no pet is selected or the pet lacks the stat. For example, a Siamese Cat at
	/// level 3 gives PickupChance 5 × 3 = 15.
	/// </summary>
	public static int GetStat(string stat)
	{
		if(CurrentPet != null && CurrentPet.m_PetStats.ContainsKey(stat))
			return CurrentPet.m_PetStats[stat] * CurrentPet.m_Level;
		else
			return 0;
	}

	public static void SetPetAsSiameseCat()
	{
		if(PlayerData.PetSiameseCatUnlocked)
		{
			CurrentPet = PetList[0];
			CurrentPet.DistanceRanWithPet = PlayerData.PetSiameseCatDistance;
			// This line dereferences MeshManager, so it needs PetMeshManager.Awake to have run
			// first.
			CurrentPet.MeshPrefab = MeshManager.SiameseCatMesh;
		}
		else
			AVMsgBox.Show("Angry Gran Run", "You haven't yet unlocked the Siamese Cat Pet");
	}

	public static void SetPetAsChihuahuaDog()
	{
		if(PlayerData.PetChihuahuaDogUnlocked)
		{
			CurrentPet = PetList[1];
			CurrentPet.DistanceRanWithPet = PlayerData.PetChihuahuaDogDistance;
			CurrentPet.MeshPrefab = MeshManager.ChihuahuaDogMesh;
		}
		else
			AVMsgBox.Show("Angry Gran Run", "You haven't yet unlocked the Chihuahua Dog Pet");
	}

	public static void SetPetAsClaudeTheCrab()
	{
		if(PlayerData.PetClaudeTheCrabUnlocked)
		{
			CurrentPet = PetList[2];
			CurrentPet.DistanceRanWithPet = PlayerData.PetClaudeTheCrabDistance;
			CurrentPet.MeshPrefab = MeshManager.ClaudeTheCrabMesh;
		}
		else
			AVMsgBox.Show("Angry Gran Run", "You haven't yet unlocked the Claude The Crab Pet");
	}

	public static void SetPetAsToySoldier()
	{
		if(PlayerData.PetToySoldierUnlocked)
		{
			CurrentPet = PetList[3];
			CurrentPet.DistanceRanWithPet = PlayerData.PetToySoldierDistance;
			CurrentPet.MeshPrefab = MeshManager.ToySoldierMesh;
		}
		else
			AVMsgBox.Show("Angry Gran Run", "You haven't yet unlocked the Toy Soldier Pet");
	}
	public static void SetPetAsAngryGrandad()
	{
		if(PlayerData.PetAngryGrandadUnlocked)
		{
			CurrentPet = PetList[4];
			CurrentPet.DistanceRanWithPet = PlayerData.PetAngryGrandadDistance;
			CurrentPet.MeshPrefab = MeshManager.AngryGrandadMesh;
		}
		else
			AVMsgBox.Show("Angry Gran Run", "You haven't yet unlocked the Angry Grandad Ghost Pet");
	}

	public static void ApplyDistanceToCurrentPet(int distance)
	{
		if(CurrentPet != null)
		{
			CurrentPet.DistanceRanWithPet += distance;

			// The write-back matches on m_Name, so these literals must equal the names given in
			// PetList exactly.
			if(CurrentPet.m_Name == "Siamese Cat")
				PlayerData.PetSiameseCatDistance = CurrentPet.DistanceRanWithPet;
			
			if(CurrentPet.m_Name == "Chihuahua Dog")
				PlayerData.PetChihuahuaDogDistance = CurrentPet.DistanceRanWithPet;
			
			if(CurrentPet.m_Name == "Claude The Crab")
				PlayerData.PetClaudeTheCrabDistance = CurrentPet.DistanceRanWithPet;
			
			if(CurrentPet.m_Name == "Toy Soldier")
				PlayerData.PetToySoldierDistance = CurrentPet.DistanceRanWithPet;
			
			if(CurrentPet.m_Name == "Angry Grandad Ghost")
				PlayerData.PetAngryGrandadDistance = CurrentPet.DistanceRanWithPet;			
		}
	}
}
