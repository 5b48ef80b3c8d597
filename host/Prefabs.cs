/*
 * Registers with a Scene the prefabs and Resources the game instantiates, each with a callback
 * that gives the copy the components and named children the game looks up on it. Level keys its
 * prefabs by a type name and one of its fields, as the scene's Length calls do. Characters walks
 * AGCharacterData to register every character's running, costume and death resources, and returns
 * the prefab-name table GamePlayer indexes by ID. Blank, Mesh, Skinned and Clips are the shared
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs and Resources the code instantiates: blank art, with the components and named children that the code
/// looks up on the copies.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// Skinned gives each runner resource one empty clip under each of these names: GamePlayer's
	/// animation names plus roll.
	/// </summary>
	public static readonly string[] PlayerAnimations = { GamePlayer.ANIM_RUN, GamePlayer.ANIM_RUN_LOOK, GamePlayer.ANIM_JUMP,
		GamePlayer.ANIM_DOUBLE_JUMP, GamePlayer.ANIM_SLIDE, GamePlayer.ANIM_ATTACK_1, GamePlayer.ANIM_ATTACK_2, GamePlayer.ANIM_ATTACK_3,
		GamePlayer.ANIM_DEATH_SPLAT, GamePlayer.ANIM_DEATH_TRIP, GamePlayer.ANIM_TRIP, GamePlayer.ANIM_DIVE, "roll" };

	public static void Level(Scene scene)
	{
		// the start tile: the camera's path and the doors Gran bursts out of
		scene.Prefab("csGranRun.m_StartTile", delegate(GameObject go)
		{
			Scene.Child(go, "CameraTrail", typeof(CameraAttachment));
			// The doors get an Animation holding three empty clips: idle, start and endStart.
			Clips(Scene.Child(go, "Doors", typeof(CutsceneAnimationObject)), "idle", "start", "endStart");
		});
		foreach (string tile in new string[] { "StraightTiles", "CornerLeft", "CornerRight", "Junction", "Crossroad", "BrokenTile",
			"BrokenHalfTile", "BrokenHalfTileLeft", "CustomDuckJumpTile", "TransitionStart", "TransitionMid", "TransitionEnd" })
		{
			// The art set's tiles need nothing on them, so Blank leaves the copies empty.
			scene.Prefab("AGArtSet." + tile, Blank);
		}
		foreach (string pickup in new string[] { "InvincibilityPrefab", "MagnetPrefab", "CoinMultiplierPrefab", "SandTimerPrefab",
			"SprintPrefab", "MysteryBoxTokenPrefab", "CollectablesCharacterPrefab" })
		{
			scene.Prefab("GranRunPickups." + pickup, Mesh);
		}
		foreach (string obstacle in new string[] { "SceneryShitPilePrefab", "SceneryFishyFlapsPrefab", "SceneryAlienShipPrefab", "DuckObstacles" })
		{
			scene.Prefab("GranRunObstacles." + obstacle, Blank);
		}
		scene.Prefab("GranRunObstacles.SceneryYellowCabPrefab", delegate(GameObject go) { go.AddComponent<GameSceneryObject>(); });
		scene.Prefab("GranRunObstacles.SceneryGlassCarrierPrefab", delegate(GameObject go) { Scene.Child(go, "Carrier", typeof(DuckJumpObstacle)); });
		// The dinosaur's clips sit on the prefab's own object, not on a Mesh child as Skinned
		// would put them.
		scene.Prefab("GranRunObstacles.SceneryDinosaurPrefab", delegate(GameObject go) { Clips(go, "idle", "run"); });

		scene.Prefab("GameCoinManager.CoinPrefab", delegate(GameObject go) { go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); });
		scene.Prefab("ChavManager.ChavPrefabs", delegate(GameObject go) { Skinned(go, "run", "death"); });
		scene.Prefab("ChavManager.ShadowPrefab", Blank);
		scene.Prefab("GamePlayer.ShadowPrefab", Blank);
		scene.Prefab("GamePlayer.WingPrefab", delegate(GameObject go) { Skinned(go, "idle"); });
		scene.Prefab("GamePlayer.WingOrangePrefab", delegate(GameObject go) { Skinned(go, "idle"); });
		scene.Prefab("GamePlayer.ShieldPrefab", Mesh);
		scene.Prefab("DailyTaskManager.SweetPrefab", delegate(GameObject go) { Mesh(Scene.Child(go, "Sweet")); });
		scene.Prefab("DailyTaskManager.StarburstPrefab", Blank);
		foreach (string tile in new string[] { "RandomOfferTilePrefab", "GemOfferTilePrefab", "CoinOfferTilePrefab" })
		{
			scene.Prefab("MenuOfferWall." + tile, delegate(GameObject go)
			{
				// OfferWallSlot's IconHolder is the MeshRenderer child made here; TileIcon and
				// TileLoadIcon are plain named children.
				go.AddComponent<OfferWallSlot>().IconHolder = Scene.Child(go, "IconHolder", typeof(MeshRenderer));
				go.AddComponent<ButtonEventHandler>();
				Scene.Child(go, "TileIcon");
				Scene.Child(go, "TileLoadIcon");
			});
		}
	}

	/// <summary>The characters under Resources: the running player, the costume shown in the menus, the death screen's.
	/// Returns the player's prefab names, indexed by character ID, as GamePlayer holds them.</summary>
	public static string[] Characters(Scene scene)
	{
		List<string> runners = new List<string>();
		List<string> costumes = new List<string>();
		string[] names = new string[0];
		runners.Add(GamePlayer.PlayerPrefabPath);
		foreach (AGCharacterData data in AGCharacterData.StaticList)
		{
			// Grows names to the largest ID seen plus one, so the array can be indexed by ID: with
			// IDs 0 and 3 it ends four long, and slots 1 and 2 stay null unless a character fills
			// them.
			if (names.Length <= data.ID)
			{
				Array.Resize(ref names, data.ID + 1);
			}
			if (!string.IsNullOrEmpty(data.PrefabName))
			{
				// A PrefabName of Abc gives prefab_player_abc, registered as PlayerPrefabPath plus
				// that name, so GamePlayer's path joined with names[ID] finds it.
				names[data.ID] = "prefab_player_" + data.PrefabName.ToLower();
				runners.Add(GamePlayer.PlayerPrefabPath + names[data.ID]);
			}
			if (!string.IsNullOrEmpty(data.ResourcePath))
			{
				runners.Add(data.ResourcePath);
			}
			if (!string.IsNullOrEmpty(data.ResourcePathIdle))
			{
				costumes.Add(data.ResourcePathIdle);
			}
			// This is added for every character: with an empty PrefabName the path is just
			// Costumes/.
			costumes.Add("Costumes/" + data.PrefabName);
		}
		foreach (string path in runners)
		{
			// Each runner gets an Animation with the PlayerAnimations clips and a Mesh child with
			// a SkinnedMeshRenderer.
			scene.Resource(path, delegate(GameObject go) { Skinned(go, PlayerAnimations); });
		}
		foreach (string path in costumes)
		{
			scene.Resource(path, delegate(GameObject go) { Scene.Child(go, "charBoughtSprite", typeof(UISprite)); });
		}
		scene.Resource("CostumeDeath/", Blank);
		return names;
	}

	private static void Blank(GameObject go)
	{
	}

	private static void Mesh(GameObject go)
	{
		go.AddComponent<MeshRenderer>();
	}

	private static void Skinned(GameObject go, params string[] clips)
	{
		Clips(go, clips);
		Scene.Child(go, "Mesh", typeof(SkinnedMeshRenderer));
	}

	public static void Clips(GameObject go, params string[] clips)
	{
		// Reuses an existing Animation, so later calls add their clips to the same component;
		// Scenes also calls this on the mystery box's ball.
		Animation animation = go.GetComponent<Animation>();
		if (animation == null)
		{
			animation = go.AddComponent<Animation>();
		}
		for (int i = 0; i < clips.Length; i++)
		{
			animation.AddClip(new AnimationClip(), clips[i]);
		}
	}
}
