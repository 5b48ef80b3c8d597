/*
 * Tracks player missions as a fixed progression of three-mission sets, of which only the first
 * incomplete set is active. Gameplay code reports events through AddProgressToMissions, which adds
 * to matching missions of the current set via the Progress setter. When a mission reaches its
 * goal, the setter clamps it, sends notifications and analytics, and calls UpdateCurrentMissionSet
 * to move on once the whole set is done. Every constructed Mission registers itself in
 * m_MissionList, which SaveAll and LoadAll walk to persist progress through PlayerData. LoadAll
 * should run before progress is reported, because it is what sets the Active flags that the setter
 * requires.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Groups three missions that are activated, deactivated and judged complete together, so a set
/// only counts as done when all three are.
/// </summary>
public class MissionSet
{
	/// <summary>
	/// The three missions are dereferenced without null checks by Activate, Deactivate and
	/// IsComplete, so every set needs all three.
	/// </summary>
	public Mission MissionA;
	public Mission MissionB;
	public Mission MissionC;
	
	public MissionSet(Mission a, Mission b, Mission c)
	{
		MissionA = a;
		MissionB = b;
		MissionC = c;
	}
	
	/// <summary>
	/// Active is the gate the Mission.Progress setter checks, so missions in a set that was never
	/// activated ignore every progress write.
	/// </summary>
	public void Activate()
	{
		MissionA.Active = MissionB.Active = MissionC.Active = true;
	}
	
	public void Deactivate()
	{
		MissionA.Active = MissionB.Active = MissionC.Active = false;
	}
	
	/// <summary>
	/// Because the Progress setter clamps values to the goal, a finished mission normally sits
	/// exactly at Goal, and the &gt;= comparison catches that.
	/// </summary>
	public bool IsComplete() {
		if (MissionA.Progress >= MissionA.Goal &&
			MissionB.Progress >= MissionB.Goal &&
			MissionC.Progress >= MissionC.Goal)
			return true;
		else
			return false;
	}
}

public class Mission
{
	
	/// <summary>
	/// Clamped to m_Goal by the Progress setter and stored as a truncated int by Save.
	/// </summary>
	private float m_Progress;
	private float m_Goal;
	private int m_Cost;
	private MissionType m_MissionType = MissionType.CollectCoins;
	private string m_Name = "INVALID NAME";
	private string m_Description = "INVALID DESC";
	/// <summary>
	/// Marks a goal that must be reached within a single run: ResetOneRunMissions zeroes it if
	/// unfinished, and the description gains " in one run.".
	/// </summary>
	private bool m_OneRun = false;
	/// <summary>
	/// Set by each accepted Progress write and cleared by Save, so SaveAll only rewrites missions
	/// that changed since the last save.
	/// </summary>
	private bool m_IsDirty = false;
	/// <summary>
	/// When true, the next completion skips the GA event; the flag is reset to false after any
	/// completion, whether or not it was set.
	/// </summary>
	public bool skipping = false;
	
	/// <summary>
	/// Index into MissionSets of the active set. It equals MissionSets.Length once every set is
	/// complete, which is why HasCompletedGoal and AddProgressToMissions bound-check it before use.
	/// </summary>
	public static int CurrentMissionIndex = 0;
	/// <summary>
	/// Must be declared above MissionSets: static initializers run in textual order, and every
	/// Mission built for MissionSets adds itself here, so a list created later would still be null
	/// at that point.
	/// </summary>
	public static List<Mission> m_MissionList = new List<Mission>();
	public static List<int> MissionSetsCompletedThisRun = new List<int>();
	
	/// <summary>
	/// Checks every set rather than trusting CurrentMissionIndex; it returns true for an empty
	/// MissionSets array.
	/// </summary>
	public static bool HasFinishedAllMissions {
		get {
			for (int i = 0; i < MissionSets.Length; ++i)
			{
				if (MissionSets[i].IsComplete() == false)
					return false;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// The array order is the progression order (44 sets of three). Constructor arguments are name,
	/// goal, cost, type and an optional one-run flag. Each name is also the save key built by Save
	/// and Load, so renaming a mission drops its stored progress, and two missions with the same
	/// name would share one key.
	/// </summary>
	public static MissionSet[] MissionSets = new MissionSet[] {
		// 1
		new MissionSet(
			new Mission("Mission 1", 500, 500, MissionType.CollectCoins),
			new Mission("Mission 2", 2000, 500, MissionType.RunDistance),
			new Mission("Mission 3", 50000, 500, MissionType.GainPoints)),
		// 2
		new MissionSet(
			new Mission("Mission 4", 75, 1200, MissionType.HitChavs),
			new Mission("Mission 5", 200, 1200, MissionType.CollectCoins, true),
			new Mission("Mission 6", 20, 1200, MissionType.Jumps)),
		// 3
		new MissionSet(
			new Mission("Mission 7", 3, 1500, MissionType.Powerups),
			new Mission("Mission 8", 30, 1500, MissionType.Slides),
			new Mission("Mission 9", 2000, 1500, MissionType.SpendCoins)),
		// 4
		new MissionSet(
			new Mission("Mission 10", 1, 1600, MissionType.CompleteDailyTask),
			new Mission("Mission 11", 20, 1600, MissionType.DuckObstacle),
			new Mission("Mission 12", 250000, 1600, MissionType.GainPoints, true)),
		// 5
		new MissionSet(
			new Mission("Mission 13", 2500, 1700, MissionType.CollectCoins),
			new Mission("Mission 14", 30, 1700, MissionType.Jumps, true),
			new Mission("Mission 15", 2, 1700, MissionType.DoubleJumps)),
		// 6
		new MissionSet(
			new Mission("Mission 16", 1, 1900, MissionType.Resurrections),
			new Mission("Mission 17", 5, 1900, MissionType.PowerupMagnet),
			new Mission("Mission 18", 2, 1900, MissionType.Die)),
		// 7
		new MissionSet(
			new Mission("Mission 19", 2, 2100, MissionType.PowerupSprint),
			new Mission("Mission 20", 1, 2100, MissionType.BeatFriend),
			new Mission("Mission 21", 1, 2100, MissionType.Boost)),
		// 8
		new MissionSet(
			new Mission("Mission 22", 20, 2300, MissionType.DoubleJumps),
			new Mission("Mission 23", 200, 2300, MissionType.PickupWithMagnet),
			new Mission("Mission 24", 2000, 2300, MissionType.RunDistance, true)),
		// 9
		new MissionSet(
			new Mission("Mission 25", 1, 2500, MissionType.ResurrectionsWithoutUse),
			new Mission("Mission 26", 300, 2500, MissionType.HitChavs),
			new Mission("Mission 27", 100, 2500, MissionType.Slides)),
		// 10
		new MissionSet(
			new Mission("Mission 28", 1000000, 2700, MissionType.GainPoints),
			new Mission("Mission 29", 12, 2700, MissionType.Powerups),
			new Mission("Mission 30", 40, 2700, MissionType.MissChavs)),
		// 11
		new MissionSet(
			new Mission("Mission 31", 20000, 2900, MissionType.RunDistance),
			new Mission("Mission 32", 50, 2900, MissionType.Jumps),
			new Mission("Mission 33", 4000, 2900, MissionType.CollectCoins)),
		// 12
		new MissionSet(
			new Mission("Mission 34", 2, 3100, MissionType.CompleteDailyTask),
			new Mission("Mission 35", 40, 3100, MissionType.DuckObstacle),
			new Mission("Mission 36", 5, 3100, MissionType.PowerupSlowTime)),
		// 13
		new MissionSet(
			new Mission("Mission 37", 5, 3300, MissionType.PlayGame),
			new Mission("Mission 38", 400, 3300, MissionType.PickupWithMagnet),
			new Mission("Mission 39", 10, 3300, MissionType.PowerupMagnet)),
		// 14
		new MissionSet(
			new Mission("Mission 40", 50, 3500, MissionType.DoubleJumps),
			new Mission("Mission 41", 5, 3500, MissionType.PowerupSprint),
			new Mission("Mission 42", 5000, 3500, MissionType.CollectCoins)),
		// 15
		new MissionSet(
			new Mission("Mission 42b", 5000000, 3700, MissionType.GainPoints),
			new Mission("Mission 43", 500, 3700, MissionType.CollectCoins, true),
			new Mission("Mission 44", 2, 3700, MissionType.BeatFriend)),
		// 16
		new MissionSet(
			new Mission("Mission 45", 3, 3900, MissionType.CompleteDailyTask),
			new Mission("Mission 46", 3, 3900, MissionType.PowerupCoinMultiplier),
			new Mission("Mission 47", 3, 3900, MissionType.Boost)),
		// 17
		new MissionSet(
			new Mission("Mission 48", 10000000, 4100, MissionType.GainPoints),
			new Mission("Mission 49", 200, 4100, MissionType.Slides),
			new Mission("Mission 50", 15, 4100, MissionType.PowerupMagnet)),
		// 18
		new MissionSet(
			new Mission("Mission 51", 10, 4300, MissionType.PowerupSprint),
			new Mission("Mission 52", 4000, 4300, MissionType.SpendCoins),
			new Mission("Mission 53", 5000, 4300, MissionType.RunDistanceAsOtherCharacter)),
		// 19
		new MissionSet(
			new Mission("Mission 54", 5, 4500, MissionType.Resurrections),
			new Mission("Mission 55", 50, 4500, MissionType.JumpObstacle),
			new Mission("Mission 56", 5, 4500, MissionType.Boost)),
		// 20
		new MissionSet(
			new Mission("Mission 57", 15000000, 4700, MissionType.GainPoints),
			new Mission("Mission 58", 40, 4700, MissionType.Jumps, true),
			new Mission("Mission 59", 25, 4700, MissionType.Powerups)),
		// 21
		new MissionSet(
			new Mission("Mission 60", 15, 4900, MissionType.PowerupSlowTime),
			new Mission("Mission 61", 500, 4900, MissionType.PickupWithMagnet),
			new Mission("Mission 62", 25000, 4900, MissionType.RunDistance)),
		// 22
		new MissionSet(
			new Mission("Mission 63", 80, 5100, MissionType.DuckObstacle),
			new Mission("Mission 64", 8000, 5100, MissionType.SpendCoins),
			new Mission("Mission 65", 15, 5100, MissionType.PowerupInvincibility)),
		// 23
		new MissionSet(
			new Mission("Mission 66", 8, 5300, MissionType.Boost),
			new Mission("Mission 67", 500, 5300, MissionType.HitChavs),
			new Mission("Mission 68", 15, 5300, MissionType.PowerupSprint)),
		// 24
		new MissionSet(
			new Mission("Mission 69", 100, 5500, MissionType.DoubleJumps),
			new Mission("Mission 70", 150, 5500, MissionType.Slides),
			new Mission("Mission 71", 4, 5500, MissionType.CompleteDailyTask)),
		// 25
		new MissionSet(
			new Mission("Mission 72", 15000, 5700, MissionType.CollectCoins),
			new Mission("Mission 73", 20000000, 5700, MissionType.GainPoints),
			new Mission("Mission 74", 250, 5700, MissionType.MissChavs)),
		// 26
		new MissionSet(
			new Mission("Mission 75", 100, 5900, MissionType.JumpObstacle),
			new Mission("Mission 76", 10000, 5900, MissionType.SpendCoins),
			new Mission("Mission 77", 80, 5900, MissionType.Powerups)),
		// 27
		new MissionSet(
			new Mission("Mission 78", 30000, 6000, MissionType.RunDistanceAsOtherCharacter),
			new Mission("Mission 79", 50, 6000, MissionType.DoubleJumps, true),
			new Mission("Mission 80", 20, 6000, MissionType.PlayGame)),
		// 28
		new MissionSet(
			new Mission("Mission 81", 150, 6500, MissionType.Jumps),
			new Mission("Mission 82", 10, 6500, MissionType.Resurrections),
			new Mission("Mission 83", 4, 6500, MissionType.ResurrectionsWithoutUse)),
		// 29
		new MissionSet(
			new Mission("Mission 84", 100000, 7000, MissionType.CollectCoins),
			new Mission("Mission 85", 1000, 7000, MissionType.HitChavs),
			new Mission("Mission 86", 50000000, 7000, MissionType.GainPoints)),
		// 30
		new MissionSet(
			new Mission("Mission 87", 1000000, 8000, MissionType.GainPointsInSingleRun),
			new Mission("Mission 88", 100, 8000, MissionType.Jumps),
			new Mission("Mission 89", 20, 8000, MissionType.PowerupMagnet)),
		// 31
		new MissionSet(
			new Mission("Mission 90", 600, 9000, MissionType.HitChavs),
			new Mission("Mission 91", 120, 9000, MissionType.Slides),
			new Mission("Mission 92", 50000, 9000, MissionType.RunDistance)),
		// 32
		new MissionSet(
			new Mission("Mission 93", 1000, 10000, MissionType.PickupWithMagnet),
			new Mission("Mission 94", 15000, 10000, MissionType.SpendCoins),
			new Mission("Mission 95", 20, 10000, MissionType.PowerupInvincibility)),
		// 33
		new MissionSet(
			new Mission("Mission 96", 8, 10200, MissionType.Boost),
			new Mission("Mission 97", 500, 10200, MissionType.MissChavs),
			new Mission("Mission 98", 120, 10200, MissionType.JumpObstacle)),
		// 34
		new MissionSet(
			new Mission("Mission 99", 100, 10400, MissionType.DoubleJumps),
			new Mission("Mission 100", 20000000, 10400, MissionType.GainPoints),
			new Mission("Mission 101", 7, 10400, MissionType.CompleteDailyTask)),
		// 35
		new MissionSet(
			new Mission("Mission 102", 20000, 11000, MissionType.CollectCoins),
			new Mission("Mission 103", 20, 11000, MissionType.PowerupSprint),
			new Mission("Mission 104", 40, 11000, MissionType.Powerups)),
		// 36
		new MissionSet(
			new Mission("Mission 105", 20, 12000, MissionType.PowerupSlowTime),
			new Mission("Mission 106", 30000, 12000, MissionType.SpendCoins),
			new Mission("Mission 107", 80, 12000, MissionType.Powerups)),
		// 37
		new MissionSet(
			new Mission("Mission 108", 5000000, 13000, MissionType.GainPointsInSingleRun),
			new Mission("Mission 109", 20, 13000, MissionType.Die),
			new Mission("Mission 110", 1000000, 13000, MissionType.CollectCoins)),
		// 38
		new MissionSet(
			new Mission("Mission 111", 150, 16000, MissionType.JumpObstacle),
			new Mission("Mission 112", 150, 16000, MissionType.Slides),
			new Mission("Mission 113", 50, 16000, MissionType.PlayGame)),
		// 39
		new MissionSet(
			new Mission("Mission 114", 2000000, 25000, MissionType.CollectCoins),
			new Mission("Mission 115", 200, 25000, MissionType.HitChavs),
			new Mission("Mission 116", 100000000, 25000, MissionType.GainPoints)),
		// 40
		new MissionSet(
			new Mission("Mission 117", 25, 26000, MissionType.Slides),
			new Mission("Mission 118", 40000, 26000, MissionType.RunDistance),
			new Mission("Mission 119", 6, 26000, MissionType.Resurrections)),
		// 41
		new MissionSet(
			new Mission("Mission 120", 10, 27000, MissionType.PowerupSprint),
			new Mission("Mission 121", 5, 27000, MissionType.CompleteDailyTask),
			new Mission("Mission 122", 3, 27000, MissionType.BeatFriend)),
		// 42
		new MissionSet(
			new Mission("Mission 123", 50, 28000, MissionType.JumpObstacle),
			new Mission("Mission 124", 8000, 28000, MissionType.SpendCoins),
			new Mission("Mission 125", 3000000, 28000, MissionType.GainPointsInSingleRun)),
		// 43
		new MissionSet(
			new Mission("Mission 126", 200, 29000, MissionType.Jumps),
			new Mission("Mission 127", 50000, 29000, MissionType.RunDistanceAsOtherCharacter),
			new Mission("Mission 128", 15, 29000, MissionType.Die)),
		// 44
		new MissionSet(
			new Mission("Mission 129", 5000, 30000, MissionType.RunDistance),
			new Mission("Mission 130", 250, 30000, MissionType.Slides),
			new Mission("Mission 131", 50, 30000, MissionType.HitChavs))
	};
	
	/// <summary>
	/// Leaves m_Goal at 0, so the Progress setter ignores writes (0 &lt; 0 is false) and IsComplete
	/// treats it as done until SetGoal is called.
	/// </summary>
	public Mission()
	{
		m_MissionList.Add(this);
	}
	
	/// <summary>
	/// Registers the new mission in m_MissionList so SaveAll, LoadAll and ResetOneRunMissions
	/// include it.
	/// </summary>
	public Mission(string name, float goal, int cost, MissionType type)
	{
		m_Name = name;
		m_Goal = goal;
		m_Cost = cost;
		m_MissionType = type;
		m_MissionList.Add(this);
	}
	
	/// <summary>
	/// Same as the four-argument constructor, but also records whether the goal must be met in one
	/// run.
	/// </summary>
	public Mission(string name, float goal, int cost, MissionType type, bool oneRun)
	{
		m_Name = name;
		m_Goal = goal;
		m_Cost = cost;
		m_MissionType = type;
		m_OneRun = oneRun;
		m_MissionList.Add(this);
	}
	
	/// <summary>
	/// Only missions whose m_IsDirty flag is set are written, so calling this repeatedly costs
	/// nothing for unchanged missions.
	/// </summary>
	public static void SaveAll()
	{
		foreach (Mission m in m_MissionList)
		{
			m.Save();	
		}
	}
	
	/// <summary>
	/// Loading progress first matters: UpdateCurrentMissionSet then judges completion from the
	/// stored values and sets the Active flags that gate progress.
	/// </summary>
	public static void LoadAll()
	{
		foreach (Mission m in m_MissionList)
		{
			m.Load();	
		}
		UpdateCurrentMissionSet();
	}
	
	/// <summary>
	/// Finished one-run missions keep their progress at the goal, so completed sets stay complete.
	/// The reset does not set m_IsDirty, so the stored value is only overwritten when a later
	/// Progress write marks the mission dirty.
	/// </summary>
	public static void ResetOneRunMissions()
	{
		foreach (Mission m in m_MissionList)
		{
			if (m.m_OneRun && m.m_Progress < m.m_Goal)
				m.m_Progress = 0f;
		}
	}
	
	
	/// <summary>
	/// Reads the stored index, then walks the sets from 0: complete sets are deactivated and the
	/// first incomplete one is activated and saved. Example: stored index 2, sets 0 to 3 complete,
	/// set 4 incomplete; sets 0 to 3 are deactivated, the index differs so the set-complete
	/// notification and new-mission tag fire, then 4 is stored and set 4 activated.
	/// </summary>
	public static void UpdateCurrentMissionSet()
	{
		CurrentMissionIndex = PlayerData.GetIntSecure("CurrentMissionIndex");
		for (int i = 0; i < MissionSets.Length; ++i)
		{
			if (MissionSets[i].IsComplete() == false)
			{
				// A stored index that differs from the first incomplete set means the previously
				// current set has just been finished.
				if (CurrentMissionIndex != i)
				{
					// The menu manager may be absent, so only the notification is skipped; the
					// new-mission tag is still raised.
					if (NMenuManager.Manager != null)
						NMenuManager.Manager.SendNotification("Mission Complete", "Set Complete", "mission-icon");
					PlayerData.ShowingNewMissionTag = true;
				}
				
				CurrentMissionIndex = i;
				PlayerData.SetIntSecure("CurrentMissionIndex", CurrentMissionIndex);
				MissionSets[i].Activate();
				TorriRo.Debug.Trace("Mission", "Activating mission set: " + i);
				return;
			}
			else
			{
				MissionSets[i].Deactivate();
			}
		}
		
		// When every set is complete, no set is activated and this sentinel index is not written
		// back, so the stored index keeps the last value saved.
		CurrentMissionIndex = MissionSets.Length;
	}
	
	public string Name
	{
		get {
			return m_Name;
		}
	}
	
	public string Description
	{
		get {
			return m_Description;
		}
	}
	
	/// <summary>
	/// Only the current set's missions are normally active, because UpdateCurrentMissionSet
	/// deactivates complete sets and activates just the first incomplete one.
	/// </summary>
	public bool Active = false;
	
	/// <summary>
	/// Sets progress to zero and activation without setting m_IsDirty, so SaveAll does not store
	/// the reset until another Progress write happens.
	/// </summary>
	public void ResetMission()
	{
		m_Progress = 0;
		Active = true;
	}
	
	public string GetMissionType()
	{
		return m_MissionType.ToString();
	}
	
	public float Progress
	{
		get {
			return m_Progress;
		}
        
		// Writes are accepted only while active and below the goal, so a finished mission is
		// frozen. Example: goal 500, progress 480, adding 50 gives 530, which is clamped to 500
		// and fires the completion path once; any later write is ignored because 500 < 500 is
		// false. The setter also accepts lower values.
		set {
			if (Active && m_Progress < m_Goal)
			{
				m_IsDirty = true;
				m_Progress = value;
				if (m_Progress >= m_Goal)
				{
					m_Progress = m_Goal;
					NMenuManager.Manager.SendNotification("Mission Complete", GenerateDescriptionFromMission(this), "mission-icon");
					Flurry.TrackEvent("MissionComplete", Name, "Name");
					if (!skipping)
						GA.Event("Mission", "Complete", CurrentMissionIndex.ToString() + "-" + m_MissionType.ToString(), 0);
					skipping = false;
					
					// CurrentMissionIndex is read before UpdateCurrentMissionSet runs, so it still
					// names the set that holds this mission.
					if (MissionSets[CurrentMissionIndex].IsComplete() == true && AVFacebookManager.Instance().SupportedPlatforms() == true)
					{
						AVFacebookManager.Instance().CompletedMissionSet(CurrentMissionIndex);	
					}
					// Advances to the next set only when all three missions are done; otherwise it
					// re-activates the same set.
					UpdateCurrentMissionSet();
					TorriRo.Debug.Trace("Mission", "Mission was completed! " + ToJson());
				}
			}
		}		
	}
	
	/// <summary>
	/// Builds the JSON by string concatenation, with every value written as a quoted string, e.g.
	/// {"Name":"Mission 1","Active":"True","Progress":"500","Goal":"500"}; it is used for the trace
	/// log.
	/// </summary>
	public string ToJson() {
		return "{" + JsonKeyValue("Name", Name) + "," + JsonKeyValue("Active", Active.ToString()) + 
			"," + JsonKeyValue("Progress", m_Progress.ToString()) + "," + JsonKeyValue("Goal", m_Goal.ToString())+ "}";
	}
	
	private string JsonKeyValue(string key, string val) {
		return "\"" + key + "\":\"" + val + "\"";
	}
	
	public float Goal
	{
		get {
			return m_Goal;
		}	
	}
	
	/// <summary>
	/// Does not touch existing progress: if the new goal is at or below current progress, the
	/// mission counts as complete and the setter ignores further writes.
	/// </summary>
	public void SetGoal(int goalValue) {
		m_Goal = goalValue;	
	}
		
	public int Cost
	{
		get {
			return m_Cost;
		}
	}
	
	/// <summary>
	/// The key is "M" followed by the name, and progress is truncated to int, so 1234.7 metres is
	/// stored as 1234.
	/// </summary>
	private void Save()
	{
		if (m_IsDirty)
		{
			m_IsDirty = false;
			PlayerData.SetIntSecure("M"+m_Name, (int)m_Progress);
		}
	}
	
	/// <summary>
	/// Overwrites in-memory progress regardless of m_IsDirty and leaves the flag as it was.
	/// </summary>
	private void Load()
	{
		m_Progress = PlayerData.GetIntSecure("M"+m_Name);
	}
	
	/// <summary>
	/// Goals are formatted with "N0", which adds group separators and drops decimals (50000 prints
	/// as 50,000 under an English culture). Countable actions use "once" and "twice" for goals of 1
	/// and 2, and unknown types fall back to the enum name and raw goal.
	/// </summary>
	public static string GenerateDescriptionFromMission(Mission mission)
	{
		string ret = string.Empty;
		switch (mission.m_MissionType)
		{
		case MissionType.CollectCoins:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  coins";
			break;
		case MissionType.RunDistance:
			ret = "Run " + mission.m_Goal.ToString("N0") + "  meters";
			break;
		case MissionType.GainPoints:
			ret = "Score " + mission.m_Goal.ToString("N0") + "  points";
			break;
		case MissionType.GainPointsInSingleRun:
			ret = "Score " + mission.m_Goal.ToString("N0") + "  points in one run";
			break;
		case MissionType.Jumps:
			if (mission.m_Goal == 1)
				ret = "Jump once";
			else if (mission.m_Goal == 2)
				ret = "Jump twice";
			else
				ret = "Jump " + mission.m_Goal.ToString("N0") + "  times";
			break;
		case MissionType.DoubleJumps:
			if (mission.m_Goal == 1)
				ret = "Double Jump once";
			else if (mission.m_Goal == 2)
				ret = "Double Jump twice";
			else
				ret = "Double Jump " + mission.m_Goal.ToString("N0") + "  times";
			break;
		case MissionType.HitChavs:
			ret = "Hit " + mission.m_Goal.ToString("N0") + "  punks";
			break;
		case MissionType.Resurrections:
			if (mission.m_Goal == 1)
				ret = "Use Resurrection once";
			else if (mission.m_Goal == 2)
				ret = "Use Resurrection twice";
			else
				ret = "Use " + mission.m_Goal.ToString("N0") + "  Resurrections";
			break;
		case MissionType.ResurrectionsWithoutUse:
			if (mission.m_Goal == 1)
				ret = "Use Resurrection once without dying";
			else if (mission.m_Goal == 2)
				ret = "Use Resurrection twice without dying";
			else
				ret = "Use " + mission.m_Goal.ToString("N0") + "  Resurrections without dying";
			break;
		case MissionType.Slides:
			if (mission.m_Goal == 1)
				ret = "Slide once";
			else if (mission.m_Goal == 2)
				ret = "Slide twice";
			else
				ret = "Slide " + mission.m_Goal.ToString("N0") + "  times";
			break;
		case MissionType.SpendCoins:
			ret = "Spend " + mission.m_Goal.ToString("N0") + "  coins";
			break;
		case MissionType.Powerups:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  Powerups";
			break;
		case MissionType.PowerupSlowTime:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  Slow Time Powerups";
			break;
		case MissionType.PowerupSprint:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  Sprints";
			break;
		case MissionType.PowerupCoinMultiplier:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  Coin Multiplier Powerups";
			break;
		case MissionType.PowerupInvincibility:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  Invincibility Powerups";
			break;
		case MissionType.PowerupMagnet:
			ret = "Collect " + mission.m_Goal.ToString("N0") + "  Magnet Powerups";
			break;
		case MissionType.CompleteDailyTask:
			ret = "Complete " + mission.m_Goal.ToString("N0") + "  Daily Tasks";
			break;
		case MissionType.RunDistanceAsOtherCharacter:
			ret = "Run " + mission.m_Goal.ToString("N0") + "m in costume";
			break;
		case MissionType.MissChavs:
			ret = "Miss " + mission.m_Goal.ToString("N0") + " punks";
			break;
		case MissionType.PlayGame:
			if (mission.m_Goal == 1)
				ret = "Break out the asylum once";
			else if (mission.m_Goal == 2)
				ret = "Break out the asylum twice";
			else
				ret = "Break out the asylum " + mission.m_Goal.ToString("N0") + " times";
			break;
		case MissionType.JumpObstacle:
			ret = "Jump over " + mission.m_Goal.ToString("N0") + " obstacles";
			break;
		case MissionType.DuckObstacle:
			ret = "Slide under " + mission.m_Goal.ToString("N0") + " obstacles";
			break;
		case MissionType.Die:
			if (mission.m_Goal == 1)
				ret = "Die once";
			else if (mission.m_Goal == 2)
				ret = "Die twice";
			else
				ret = "Die " + mission.m_Goal.ToString("N0") + " times";
			break;
		case MissionType.BeatFriend:
			ret = "Beat " + mission.m_Goal.ToString("N0") + " friends' score(s)";
			break;
		case MissionType.Boost:
			if (mission.m_Goal == 1)
				ret = "Use Boost once";
			else if (mission.m_Goal == 2)
				ret = "Use Boost twice";
			else
				ret = "Use Boost " + mission.m_Goal.ToString("N0") + " times";
			break;
		case MissionType.PickupWithMagnet:
			ret = "Collect " + mission.m_Goal.ToString("N0") + " coins with Magnet Powerup";
			break;
		default:
			ret = mission.m_MissionType + ": " + mission.m_Goal + " units";
			break;
		}
		
		// Every description ends with " in one run." for one-run missions, otherwise with a plain
		// period.
		return ret + (mission.m_OneRun ? " in one run." : ".");
	}
	
	/// <summary>
	/// Compares a value supplied by the caller with the goals of the current set's missions of that
	/// type; it ignores stored progress and Active, and returns false once every set is finished.
	/// </summary>
	public static bool HasCompletedGoal(MissionType type, float progress)
	{
		if (CurrentMissionIndex < MissionSets.Length)
		{
			var set = MissionSets[CurrentMissionIndex];
			if (set.MissionA.m_MissionType == type && progress >= set.MissionA.m_Goal)
				return true;
			
			if (set.MissionB.m_MissionType == type && progress >= set.MissionB.m_Goal)
				return true;
			
			if (set.MissionC.m_MissionType == type && progress >= set.MissionC.m_Goal)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each matching mission in the current set gets the same amount, so two missions of one type
	/// both advance. Writes go through the Progress setter, so inactive or finished missions ignore
	/// them. The setter may advance CurrentMissionIndex partway through, but the local set still
	/// refers to the set read at the start.
	/// </summary>
	public static void AddProgressToMissions(MissionType type, float progress)
	{
		if (CurrentMissionIndex < MissionSets.Length)
		{
			var set = MissionSets[CurrentMissionIndex];
			if (set.MissionA.m_MissionType == type)
				set.MissionA.Progress += progress;
			
			if (set.MissionB.m_MissionType == type)
				set.MissionB.Progress += progress;
			
			if (set.MissionC.m_MissionType == type)
				set.MissionC.Progress += progress;
		}
	}
}
