/*
 * Builds an endless running track as a chain of stCell grid cells ahead of the player, then gives
 * each cell a type (straight run, corner, junction or an obstacle), coins, pickups and a pooled
 * model. While the game is playing, Update ticks the timers, updates the player, chav and coin
 * managers, culls far-off models and calls CreateNewCellsIfNeeded. That method extends the chain
 * through the recursive CreateNextCell, decorates the new cells and recycles the visited cells
 * behind the player. Forced cell types queued in GameData.TileForceSpawnList are used
 * first-in-first-out ahead of random ones, which is how the tutorial, theme transitions,
 * resurrection and scripted sequences get inserted. Init must run once before anything else and is
 * guarded by a flag. The UNITY_ANDROID define above makes the Conditional InitAndroid call compile
 * in whatever the build target.
 */
#define UNITY_ANDROID
#define DEBUG_TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

public class csGranRun : MonoBehaviour {
  /// <summary>
  /// Used both as the theme-switch interval and as the cooldown length after a chav run and after
  /// the scripted turn sequence in GenerateObstacleForCell.
  /// </summary>
  private const float SecondsBetweenTransitions = 20.0f;  
  private float m_TimeSinceBlimp = 10.0f;
  private float m_TimeSinceLorry = 10.0f;
  /// <summary>
  /// Counts up while playing. Because the test in GenerateObstacleForCell is strictly greater than
  /// 20, the starting value makes the scripted sequence eligible after the first frame of play,
  /// once the distance condition holds.
  /// </summary>
  private float m_TimeSinceDickMoveTiles = 20.0f;

  /// <summary>
  /// Instantiated by every CreateCells call as the start cell's model; its children supply the
  /// cutscene camera trail and the animated object.
  /// </summary>
  public GameObject m_StartTile;

  [Serializable]
  public class AGArtSet {
    public string Name;
    public bool UseObstacleTiles;
    public bool UseRotationForDuckJump;
    public GameObject[] StraightTiles;
    public GameObject CornerLeft;
    public GameObject CornerRight;
    public GameObject Junction;
    public GameObject Crossroad;
    public GameObject BrokenTile;
    public GameObject BrokenHalfTile;
    public GameObject BrokenHalfTileLeft;
    public GameObject CustomDuckJumpTile;
    public GameObject TransitionStart;
    public GameObject TransitionMid;
    public GameObject TransitionEnd;
    public Material SkyboxMaterial;
  }
  /// <summary>
  /// ResetTheme always restarts from ArtSets[0], so element 0 is the starting theme of every run.
  /// </summary>
  public AGArtSet[] ArtSets;
  private AGArtSet m_CurrentArtSet = null;
  private int m_TransitionTilesRemaining = -1;

  [Serializable]
  public class GranRunPickups {
    public GameObject InvincibilityPrefab;
    public GameObject MagnetPrefab;
    public GameObject CoinMultiplierPrefab;
    public GameObject SandTimerPrefab;
    public GameObject SprintPrefab;
    public GameObject MysteryBoxTokenPrefab;
    public GameObject CollectablesCharacterPrefab;
  }
  public GranRunPickups PickupPrefabs;

  [Serializable]
  public class GranRunObstacles {
    public GameObject SceneryShitPilePrefab;
    public GameObject SceneryFishyFlapsPrefab;
    public GameObject SceneryDinosaurPrefab;
    public GameObject SceneryGlassCarrierPrefab;
    public GameObject SceneryYellowCabPrefab;
    public GameObject SceneryAlienShipPrefab;
    /// <summary>
    /// Must hold at least one prefab; CreateDuckObstacleModel logs an error and pauses the editor
    /// if it is empty.
    /// </summary>
    public GameObject[] DuckObstacles;
  }
  public GranRunObstacles Obstacles;

  /// <summary>
  /// Turn history for corners: CreateNextCell forces the opposite turn once two or more consecutive
  /// turns went the same way.
  /// </summary>
  private bool m_PreviousTurnLeft = false;
  private int m_PreviousTurnsInDirection = 0;

  /// <summary>
  /// Ordered from oldest (behind the player) to newest. The last element is the tail that
  /// CreateNextCell extends, and indices are compared with the player's cell to decide when to
  /// generate.
  /// </summary>
  public List<stCell> m_cells = new List<stCell>();
  public GamePlayer m_GamePlayer;
  public GameCoinManager m_CoinManager;
  public ChavManager m_ChavManager;

  private CameraAttachment m_CameraTrail;
  private GameObject m_CutsceneTile;
  private GameObject m_CutsceneTileAnimationObject;
  private bool m_HasPlayedCutscene;
  private bool m_HasPlayedFinalCutscene;

  /// <summary>
  /// Time.time of the last collectable spawn. CreatePowerup compares the time since then with the
  /// gap from SpawnCollectableTime.
  /// </summary>
  private double lastCollectableTime;

  /// <summary>
  /// True when the per-version PlayerPrefs key is unset (reads 0). It makes the first collectable
  /// eligible with no wait, and SpawnCollectableTime clears it once used.
  /// </summary>
  private bool isFirstPlayVersion = false;

  /// <summary>
  /// Awake and Start both call Init, so this flag keeps the setup from running twice.
  /// </summary>
  private bool m_HasInitialised;

  private void Awake() {
    Init();
  }

  private void Start() {
    Init();
  }
  
  /// <summary>
  /// Coins are pooled before CreateCells because building cells immediately places coins through
  /// m_CoinManager. CreateCells already selects ArtSets[0]; the trailing ResetTheme just restarts
  /// the transition clock from the end of setup.
  /// </summary>
  private void Init() {
    if (m_HasInitialised) {
      return;
    }
  
    lastCollectableTime = Time.time;
    // The key combines a prefix with GameConstants.VersionNumber, so each version gets its own
    // first-play flag.
    isFirstPlayVersion = PlayerPrefs.GetInt("PlayVersion" + GameConstants.VersionNumber) == 0;

    TorriRo.Debug.SetupUnityLogRouting();

    InitAndroid();

    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    DrawingSettings.DetectDimensions();

    Mission.LoadAll();

    AVHouseAdManager.Manager.GetXMLFromServer(false);

    // Pre-creates 40 coins in the coin manager before any cell asks for one.
    m_CoinManager.CreateCoins(40);

    CreateCells();
    ResetCameraPosition();
    ResetTheme();

    m_HasInitialised = true;
  }

  [Conditional("UNITY_FLASH")]
  private void InitFlash() {
    Application.targetFrameRate = 60;

    QualitySettings.SetQualityLevel(1);
  }

  [Conditional("UNITY_IPHONE")]
  private void InitIPhone() {
  }

  [Conditional("UNITY_ANDROID")]
  private void InitAndroid() {
    // Screens at least 800 pixels tall, on devices whose profile needs no throttle, get 60 fps and
    // quality level 1. Every other device gets 30 fps and keeps its current quality level.
    if (Screen.height >= 800 && !DeviceProfiles.IsCurrentDeviceRequiringFPSThrottle()) {
      Application.targetFrameRate = 60;

      QualitySettings.SetQualityLevel(1);
    }
    else {
      Application.targetFrameRate = 30;
    }
  }

  /// <summary>
  /// Lerp factor per second for smoothing the accelerometer. At 60 fps, deltaTime times 3 is about
  /// 0.05, so each frame moves about 5% toward the new reading.
  /// </summary>
  private const float smoothDamping = 3.0f;
  /// <summary>
  /// These smoothed values persist across frames so the cutscene camera tilt eases rather than
  /// jitters.
  /// </summary>
  private float smoothedYAcc, smoothedXAcc, smoothedZAcc;

  /// <summary>
  /// Wall-clock time of the last theme switch or reset, read by ShouldSwitchTheme.
  /// </summary>
  private DateTime m_TimeOfTransitionChange;

  /// <summary>
  /// The cutscene camera is driven every frame in any game state. Gameplay work runs only in the
  /// Playing state, and the else branch keeps the menu scene animated.
  /// </summary>
  private void Update() {    
    if (GameData.IsCameraInCutscene) {
      UpdateCutsceneCamera();
    }

    if (GameData.GameState == GameState.Playing) {      
      m_TimeSinceBlimp += Time.deltaTime;
      m_TimeSinceLorry += Time.deltaTime;
      m_TimeSinceDickMoveTiles += Time.deltaTime;
      // May go far below zero; it is only ever tested for being at or below zero.
      timeUntilDinosaurAvailable -= Time.deltaTime;

      if (GameData.IsCameraInCutscene) {
        // On the first playing frame of the cutscene, the "start" animation is cross-faded in.
        // PlayerTimer is set to 0.3, which keeps the PlayerTimer > 0.5 test in
        // CreateNewCellsIfNeeded from passing until something raises it.
        if( !m_HasPlayedCutscene)
		{
          if (!m_CutsceneTileAnimationObject.animation.IsPlaying("start"))
		  {
			GameData.PlayerTimer = 0.3f;
            m_CutsceneTileAnimationObject.animation.CrossFade("start", 0.2f);
            m_HasPlayedCutscene = true;
            m_HasPlayedFinalCutscene = false;
          }
        }
        else if (!m_CutsceneTileAnimationObject.animation.isPlaying && !m_HasPlayedFinalCutscene) {
          m_HasPlayedFinalCutscene = true;

          AudioManager.Manager.PlaySound(AudioManager.Manager.DoorsSmashOpen);
          AudioManager.Manager.PlaySound(AudioManager.Manager.GranCackle);
          AudioManager.PlayMainMusic();

          m_CutsceneTileAnimationObject.animation.Play("endStart");

          GameData.IsCutscenePlaying = false;
        }
      }

      // Counts down while playing and is held at 30 otherwise. Once it reaches zero,
      // CreateNextCell may make a junction, and doing so resets it to 30.
      GameData.ThemeChangeTimer -= Time.deltaTime;

      // Pausing only stops the player and chav managers. Daily tasks, coins, culling and cell
      // generation still run.
      if (!GameData.IsPaused) {
        m_GamePlayer.OnUpdate();
        m_ChavManager.OnUpdate();
      }

      DailyTaskManager.Manager.OnUpdate();
      m_CoinManager.OnUpdate();

      // Culling runs before generation, so coins on visited cells are already released when
      // CreateNewCellsIfNeeded recycles those cells.
      ApplyCellDistanceCulling();
      CreateNewCellsIfNeeded(false);

      foreach (stCell cell in m_cells) {
        if (cell.CarManager != null) {
          cell.CarManager.OnUpdate();
        }
      }

      UpdatePunks();
    }
    else {
      GameData.ThemeChangeTimer = 30.0f;

      // CreateCells sets "idle" to WrapMode.Once, so this re-cross-fades it each time it ends,
      // keeping it looping in the menu.
      if (GameData.IsCameraInCutscene && !m_CutsceneTileAnimationObject.animation.isPlaying) {
        m_CutsceneTileAnimationObject.animation.CrossFade("idle", 1.0f);
      }
    }
  }

  /// <summary>
  /// ChavTimeUntilAvailable is a cooldown that counts down. Once it has run out and no chav tiles
  /// are pending, each frame has a 20% chance (random above 0.8) to queue ChavNumTilesToSpawn
  /// tiles. CheckForChavBash spends them and restarts the cooldown.
  /// </summary>
  private void UpdatePunks() {
    if (GameData.ChavTimeUntilAvailable > 0.0f) {
      GameData.ChavTimeUntilAvailable -= Time.deltaTime;
    }
    else if (GameData.ChavTilesRemaining <= 0 &&
      UnityEngine.Random.Range(0.0f, 1.0f) > 0.8f) {
      GameData.ChavTilesRemaining = GameConstants.ChavNumTilesToSpawn;
    }
  }

  /// <summary>
  /// Copies the pose of the start tile's camera trail and adds 8 degrees of pitch. It then rotates
  /// by the smoothed tilt: pitch is y times 10 degrees and yaw is 180 minus x times 7. For example,
  /// x = 0.5 gives a relative yaw of 176.5 degrees.
  /// </summary>
  private void UpdateCutsceneCamera() {
    CameraManager.Instance.MainCamera.fieldOfView = 34.71f;

    Transform t = CameraManager.Instance.MainCamera.transform;
    t.position = m_CameraTrail.transform.position;
    t.rotation = Quaternion.Euler(m_CameraTrail.transform.rotation.eulerAngles + new Vector3(8.0f, 0.0f, 0.0f));

    smoothedYAcc = Mathf.Lerp(smoothedYAcc, Input.acceleration.y, Time.deltaTime * smoothDamping);
    smoothedXAcc = Mathf.Lerp(smoothedXAcc, Input.acceleration.x, Time.deltaTime * smoothDamping);
    smoothedZAcc = Mathf.Lerp(smoothedZAcc, Input.acceleration.z, Time.deltaTime * smoothDamping);

    t.Rotate(smoothedYAcc * 10.0f, 180.0f - (smoothedXAcc * 7.0f), 0);
  }

  private void BlankFunction() {
    int i = UnityEngine.Random.Range(0, 10);
    i = i + 45;
  }

  /// <summary>
  /// When true, the next cell CreateNextCell builds applies its art set's skybox and clears the
  /// flag.
  /// </summary>
  private bool changedThemeSkybox = false;

  private float timeUntilDinosaurAvailable;

  /// <summary>
  /// Runs every frame. A model is hidden when its x or z distance from the player exceeds
  /// CullingDistance; each axis is checked separately, so the visible area is a square. If
  /// CullingDistance were 30, a cell 31 units off along x would hide even when level in z. Visited
  /// cells other than the current one also lose their coins, their letter and their car manager.
  /// </summary>
  private void ApplyCellDistanceCulling() {
    for (int i = 0; i < m_cells.Count; ++i) {
      stCell cell = m_cells[i];

      if (GameData.UsingDistanceCulling && cell.CellModelRenderer != null) {
        Vector3 pos = cell.CellModel.transform.position;
        if (UnityEngine.Mathf.Abs(pos.x - m_GamePlayer.Position.x) > GameConstants.CullingDistance ||
          UnityEngine.Mathf.Abs(pos.z - m_GamePlayer.Position.z) > GameConstants.CullingDistance) {
          if (cell.CellModel.activeSelf) {
            cell.CellModel.SetActive(false);
          }
        }
        else {
          if (!cell.CellModel.activeSelf) {
            cell.CellModel.SetActive(true);
          }
        }
      }

      if (cell.Visited && cell != GameData.PlayerCurrentCell) {
        // End of letter collection game. Killing the letter before picking up triggers game over, so we must catch this.
        if (cell.PowerUp != null && cell.PowerUp.type == PowerUpType.DailyTaskLetter) {
          DailyTaskManager.Manager.KillLetter();
        }

        // Every coin still on a visited cell counts as missed before it is destroyed. The list is
        // then cleared, so later frames find nothing to count again.
        if (cell.m_Coins.Count > 0) {
          for (int j = cell.m_Coins.Count - 1; j >= 0; --j) {
            GameData.CoinsMissed++;
            m_CoinManager.DestroyCoin(cell.m_Coins[j], CoinDestroyReason.RECYCLING_TILE);
          }
          cell.m_Coins.Clear();
        }

        // The manager is nulled after OnDestroy so neither Update nor the recycling pass calls it
        // a second time.
        if (cell.CarManager != null) {
          cell.CarManager.OnDestroy();
          cell.CarManager = null;
        }
      }
    }
  }

  public void RecreateCells() {
    DestroyAllCells();
    CreateCells();
  }

  /// <summary>
  /// Rebuilds the track from the player's current cell position, direction and theme at ground
  /// level. The new cell uses m_CurrentArtSet, which DestroyAllCells has just reset to ArtSets[0].
  /// The player is placed on m_cells[1], the first cell after the restart cell.
  /// </summary>
  public void CreateResurrectionCells() {
    DestroyAllCells();
    m_ChavManager.DestroyAll();
    stCell start = new stCell(GameData.PlayerCurrentCell.CellPosition, GameData.PlayerCurrentCell.CellDirection, enCellType.Run);
    start.ArtSet = m_CurrentArtSet;
    start.CellTheme = GameData.PlayerCurrentCell.CellTheme;
    start.CellPosition.y = 0.0f;
    CreateCellModel(start);
    m_cells.Add(start);

    // Clearing the queue drops any pending tutorial, transition or scripted entries, so the three
    // straight runs come first.
    GameData.TileForceSpawnList.Clear();

    GameData.TileForceSpawnList.Add(enCellType.Run);
    GameData.TileForceSpawnList.Add(enCellType.Run);
    GameData.TileForceSpawnList.Add(enCellType.Run);

    // ForceCreate skips the player-position check and, for new indices up to 2, obstacle
    // placement. Forced cells also skip coins and powerups, so the player resumes on clear road.
    CreateNewCellsIfNeeded(true);

    GameData.PlayerCurrentCell = m_cells[1];
  }

  public void StartNewGame() {
    ResetCameraPosition();
    CreatePlayer();
    GameData.HasLaunched = true;
    GameData.GameState = GameState.Playing;
    GameData.hasGotMysteryBoxTokenThisRun = false;
    GameData.hasGotCollectableThisRun = false;
    // In debug builds both distances are 0, so a token can appear at the first eligible powerup.
    if (UnityEngine.Debug.isDebugBuild) {
      GameData.mysteryTokenDistance = 0;
      GameData.collectableTokenDistance = 0;
    } else {
      // Integer Random.Range excludes its maximum, so each value is between 1500 and 2999.
      GameData.mysteryTokenDistance = UnityEngine.Random.Range(1500, 3000);
      GameData.collectableTokenDistance = UnityEngine.Random.Range(1500, 3000);
    }
  }

  /// <summary>
  /// Same teardown as EndGame, but it goes straight back into play instead of returning to the idle
  /// camera and street ambience.
  /// </summary>
  public void RunAgain() {
    m_CoinManager.DestroyAllCoins();
    DestroyAllCells();
    ResetData();
    CreateCells();
    StartNewGame();
  }

  public void EndGame() {
    m_CoinManager.DestroyAllCoins();
    DestroyAllCells();
    ResetData();
    CreateCells();
    ResetCameraPosition();
    AudioManager.PlayAmbientStreet();
  }

  private void ResetData() {
    GameData.DistanceThisRun = 0;
  }

  /// <summary>
  /// Skipped while the cutscene camera is active, because UpdateCutsceneCamera sets the camera
  /// every frame then.
  /// </summary>
  private void ResetCameraPosition() {
    if (!GameData.IsCameraInCutscene) {
      CameraManager.Instance.MainCamera.transform.position = new Vector3(-0.1f, 0.1f, 3f);
      CameraManager.Instance.MainCamera.transform.rotation = Quaternion.Euler(10, 171, 0);
    }
  }

  private void ResetTheme() {
    m_TimeOfTransitionChange = DateTime.Now;

    m_CurrentArtSet = ArtSets[0];
  }

  /// <summary>
  /// Never switches during the tutorial, while forced cells are pending (so a transition cannot
  /// interleave with a queued sequence), or with fewer than two sets. The wall-clock interval is
  /// divided by timeScale: at 0.5 it becomes 40 real seconds. A timeScale of 0 gives an infinite
  /// threshold, so no switch happens.
  /// </summary>
  private bool ShouldSwitchTheme() {
    if (GameData.IsInTutorial)
      return false;

    if (GameData.TileForceSpawnList.Count > 0)
      return false;

    if (ArtSets.Length <= 1)
      return false;

    if ((System.DateTime.Now - m_TimeOfTransitionChange).TotalSeconds >= (SecondsBetweenTransitions / Time.timeScale)) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Retries the random pick until it differs from the current set, which is why at least two sets
  /// are required. ShouldSwitchTheme guaranteed the queue was empty, so the TransitionStart queued
  /// here is the very cell CreateNextCell is about to build, and it uses the new set's prefab.
  /// </summary>
  private void SwitchTheme() {
    if (ArtSets.Length > 1) {
      AGArtSet currentSet = m_CurrentArtSet;
      while (m_CurrentArtSet == currentSet) {
        m_CurrentArtSet = AVUtility.RandomFromArray(ArtSets);
      }

      m_TimeOfTransitionChange = DateTime.Now;
      GameData.TileForceSpawnList.Add(enCellType.TransitionStart);
    }
  }

  /// <summary>
  /// &amp;&amp; binds tighter than ||, so generation runs when ForceCreate is set, or when the
  /// player is at or past the middle of the list and PlayerTimer exceeds 0.5. For example, with 10
  /// cells and the player at index 5, 5 &gt;= 10/2 passes.
  /// </summary>
  private void CreateNewCellsIfNeeded(bool ForceCreate) {
    if (m_cells.IndexOf(GameData.PlayerCurrentCell) >= (m_cells.Count / 2) &&
      GameData.PlayerTimer > 0.5f || ForceCreate) {
      int currentCellCount = m_cells.Count;

      // Starts from the tail. CreateNextCell appends recursively, so every cell from
      // currentCellCount onward is new.
      CreateNextCell(m_cells[currentCellCount - 1], 0);

      for (int i = currentCellCount; i < m_cells.Count; ++i) {
        stCell cell = m_cells[i];

        // Forced cells keep their queued type and get neither chavs, obstacles, powerups nor coins
        // here.
        if (!cell.ForcedCellType) {
          CheckForChavBash(cell);

          if (cell.CellType != enCellType.ChavBash) {
            // When forced, new indices 1 and 2 skip obstacles; index 0 is never new, since the
            // list always holds at least the start cell.
            if (!ForceCreate || i > 2) {
              GenerateObstacleForCell(cell);
            }

            CreatePowerup(cell);
            CreateCoins(cell);
          }
        }

        // The model is built last because it depends on the final CellType chosen by the chav and
        // obstacle passes.
        CreateCellModel(cell);
      }

      if (!ForceCreate) {
        // Walks backwards from the player's index, so RemoveAt(i) never shifts an element still to
        // be visited. Coins are only cleared, not destroyed, because the culling pass earlier in
        // the frame has already destroyed them.
        for (int i = m_cells.IndexOf(GameData.PlayerCurrentCell); i >= 0; --i) {
          if (m_cells[i].Visited && GameData.PlayerCurrentCell != m_cells[i]) {
            for (int j = m_cells[i].m_deco.Count - 1; j >= 0; j--) {
              PoolingManager.Recycle(m_cells[i].m_deco[j]);
            }
            m_cells[i].m_deco.Clear();

            m_cells[i].m_Coins.Clear();

            for (int j = m_cells[i].m_Powerups.Count - 1; j >= 0; j--) {
              PoolingManager.Recycle(m_cells[i].m_Powerups[j].mesh);
            }

            m_cells[i].m_Powerups.Clear();
            
            PoolingManager.Recycle(m_cells[i].CellModel);

            if (m_cells[i].CarManager != null) {
              m_cells[i].CarManager.OnDestroy();
              m_cells[i].CarManager = null;
            }

            if (m_cells[i].m_Cables.Count > 0) {
              for (int j = m_cells[i].m_Cables.Count - 1; j >= 0; --j) {
                PoolingManager.Recycle(m_cells[i].m_Cables[j].gameObject);
              }
            }

            m_cells.RemoveAt(i);
          }
        }
      }
    }
  }

  /// <summary>
  /// Applies only to art sets with obstacle tiles, once the chav cooldown has run out. The cell
  /// returned by GetNeighbour must be a Run or ChavBash cell that is not a corner, and queued chav
  /// tiles must remain. When the last tile is spent, the cooldown restarts at 20 seconds.
  /// </summary>
  private void CheckForChavBash(stCell cell) {
    if (cell.ArtSet.UseObstacleTiles && GameData.ChavTimeUntilAvailable <= 0.0f) {
      if (cell.GetNeighbour().CellType == enCellType.ChavBash ||
        cell.GetNeighbour().CellType == enCellType.Run) {
        if (!cell.GetNeighbour().IsCorner()) {
          if (GameData.ChavTilesRemaining > 0) {
            cell.CellType = enCellType.ChavBash;
            --GameData.ChavTilesRemaining;

            SpawnChavs(cell);

            if (GameData.ChavTilesRemaining <= 0) {
              GameData.ChavTimeUntilAvailable = SecondsBetweenTransitions;
            }
          }
        }
      }
    }
  }

  private void SpawnChavs(stCell cell) {
    // Integer Range(1, 5) yields 1 to 4 chavs.
    SpawnChavs(cell, UnityEngine.Random.Range(1, 5));
  }

  private void SpawnChavs(stCell cell, int num) {
    // Runners
    for (int i = 0; i < num; ++i) {
      // The loop index is passed so each chav on the cell gets a distinct slot number.
      m_ChavManager.AddChav(cell, i);
    }
  }

  /// <summary>
  /// Converts screen-fraction coordinates to pixels. For example, (0.5, 0.25, 0.1, 0.1) on an
  /// 800x480 screen gives (400, 120, 80, 48).
  /// </summary>
  public static Rect screenRect(float tx, float ty, float tw, float th) {
    float sx = tx * Screen.width;
    float sy = ty * Screen.height;
    float sw = tw * Screen.width;
    float sh = th * Screen.height;

    return new Rect(sx, sy, sw, sh);
  }

  private void CreatePlayer() {
    m_GamePlayer.CreatePlayer();
  }

  /// <summary>
  /// Walks the cells backwards, recycling decorations, powerup meshes, models and car managers.
  /// DestroyAllCoins and KillLetter are called on every iteration. The list is then replaced and
  /// the theme reset to ArtSets[0].
  /// </summary>
  private void DestroyAllCells() {
    for (int i = m_cells.Count - 1; i >= 0; --i) {
      if (m_cells[i].m_deco.Count > 0) {
        for (int j = m_cells[i].m_deco.Count - 1; j >= 0; j--) {
          PoolingManager.Recycle(m_cells[i].m_deco[j]);
        }

        m_cells[i].m_deco.Clear();
      }

      m_CoinManager.DestroyAllCoins();

      if (m_cells[i].m_Powerups.Count > 0) {
        for (int j = m_cells[i].m_Powerups.Count - 1; j >= 0; j--) {
          PoolingManager.Recycle(m_cells[i].m_Powerups[j].mesh);
        }
      }

      PoolingManager.Recycle(m_cells[i].CellModel);
      if (m_cells[i].CarManager != null) {
        m_cells[i].CarManager.OnDestroy();
        m_cells[i].CarManager = null;
      }

      DailyTaskManager.Manager.KillLetter();

      m_cells.RemoveAt(i);
    }

    m_cells.Clear();
    m_cells = new List<stCell>();

    ResetTheme();
  }

  /// <summary>
  /// The start cell sits at the origin facing North, and its model is the instantiated start tile,
  /// not a pooled tile. The cutscene is armed only when that tile has a CameraAttachment. A player
  /// who has not finished the tutorial gets the tutorial cells queued, and ForceCreate then builds
  /// the rest of the track.
  /// </summary>
  private void CreateCells() {
    m_CoinManager.SetActiveSkinPack();

    ResetTheme();

    GameData.CurrentTheme = enCellTheme.CurrentPack;
    GameData.ThemeChangeTimer = 30.0f;
    
    stCell start = new stCell(Vector3.zero, enCellDir.North, enCellType.Run);
    start.CellPosition.y = 0.0f;
    m_cells.Add(start);

    m_CutsceneTile = (GameObject)Instantiate(m_StartTile, start.CellPosition, Quaternion.identity);
    m_CameraTrail = m_CutsceneTile.GetComponentInChildren<CameraAttachment>();
    m_CutsceneTileAnimationObject = m_CutsceneTile.GetComponentInChildren<CutsceneAnimationObject>().gameObject;

    if (m_CameraTrail != null) {
      if(m_CutsceneTileAnimationObject == null)
      {
        TorriRo.Debug.Trace("csGranRun", "Animation Object NULL!!");
      }

      // Once rather than Loop, so that Update's "idle" cross-fade restarts it whenever it ends.
      m_CutsceneTileAnimationObject.animation["idle"].wrapMode = WrapMode.Once;
      m_CutsceneTileAnimationObject.animation.Play("idle");

      m_HasPlayedCutscene = false;
      GameData.IsCameraInCutscene = true;
	    GameData.IsCutscenePlaying = true;
    }

    if( PlayerPrefs.GetInt("FinishedTutorial", 0) == 0 )
    {
      GameData.IsInTutorial = true;

      for( int i = 0; i < GameConstants.TutorialCells.Length; ++i )
      {
        GameData.TileForceSpawnList.Add(GameConstants.TutorialCells[i]);
      }
    }

    RenderSettings.skybox = m_CurrentArtSet.SkyboxMaterial;

    // Parented under this object so the start tile stays with the track hierarchy.
    m_CutsceneTile.transform.parent = transform;
    start.CellModel = m_CutsceneTile;

    CreateNewCellsIfNeeded(true);
  }
  
  /// <summary>
  /// Only non-forced Run cells with neighbours on both ends of their axis qualify. A corner turning
  /// North to East has only NeighbourS, so it fails the East/West test, and the tail cell lacks its
  /// forward link; neither gets an obstacle. One random value picks the first matching band. For
  /// example, 0.75 past the ledge distance on an obstacle-tile set fails the 0.99 and 0.8 bands and
  /// becomes a ledge, while 0.05 adds nothing.
  /// </summary>
  private void GenerateObstacleForCell(stCell cell) {
    if (cell.CellType != enCellType.Run) {
      return;
    }

    if (cell.ForcedCellType) {
      return;
    }

    if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South) {
      if (cell.NeighbourN == null || cell.NeighbourS == null) {
        return;
      }
    }
    else if (cell.CellDirection == enCellDir.East || cell.CellDirection == enCellDir.West) {
      if (cell.NeighbourE == null || cell.NeighbourW == null) {
        return;
      }
    }

    float rand = UnityEngine.Random.Range(0.0f, 1.0f);

    // Queues a fixed 13-cell sequence of runs, alternating corners and a jump. It needs a random
    // value above 0.99, more than 6000 distance and the 20-second cooldown; the current cell
    // itself stays a plain run.
    if (cell.ArtSet.UseObstacleTiles && rand > 0.99f && GameData.DistanceThisRun > (1000 * 6) && m_TimeSinceDickMoveTiles > SecondsBetweenTransitions) {
      GameData.TileForceSpawnList.Add(enCellType.Run);
	    GameData.TileForceSpawnList.Add(enCellType.Run);
      GameData.TileForceSpawnList.Add(enCellType.CornerLeft);
      GameData.TileForceSpawnList.Add(enCellType.Run);
      GameData.TileForceSpawnList.Add(enCellType.CornerRight);
      GameData.TileForceSpawnList.Add(enCellType.Run);
      GameData.TileForceSpawnList.Add(enCellType.CornerLeft);
      GameData.TileForceSpawnList.Add(enCellType.CornerRight);
      GameData.TileForceSpawnList.Add(enCellType.CornerLeft);
      GameData.TileForceSpawnList.Add(enCellType.CornerRight);
      GameData.TileForceSpawnList.Add(enCellType.JumpObstacle);
      GameData.TileForceSpawnList.Add(enCellType.Run);
      GameData.TileForceSpawnList.Add(enCellType.Run);

      m_TimeSinceDickMoveTiles = 0.0f;
    }
    else if (rand > 0.8f && (GameData.DistanceThisRun >= GameConstants.DistanceUntilDinosaurCells) && timeUntilDinosaurAvailable <= 0f) {
      timeUntilDinosaurAvailable = 25f;

      cell.CellType = enCellType.NonJump;
    }
    else if (cell.ArtSet.UseObstacleTiles && rand > 0.7f && GameData.DistanceThisRun >= GameConstants.DistanceUntilLeftRightCells) {
      CreateNarrowObstacle(cell);
    }
    else if (cell.ArtSet.Crossroad != null && rand > 0.65f && GameData.DistanceThisRun >= GameConstants.DistanceUntilSlideJumpCells) {
      CreateDuckJumpObstacle(cell);
    }
    else if (rand > 0.5f && GameData.DistanceThisRun >= GameConstants.DistanceUntilSlideCells) {
      CreateDuckObstacle(cell);
    }
    else if (rand > 0.35f && AGTheme.CurrentTheme.ShouldUseMidHole) {
      CreateBrokenObstacle(cell);
    }
    else if (rand > 0.1f) {
      CreateJumpObstacle(cell);
    }
  }

  // Needs better name - difference between this and CreateJumpObstacle is narrow passage vs. forced jump
  private void CreateBrokenObstacle(stCell cell) {
	TorriRo.Debug.Trace("csGranRun", "CreateBrokenObstacle");
      cell.CellType = enCellType.JumpGap;
  }

  private void CreateNarrowObstacle(stCell cell) {
    // An even chance of a left or right ledge.
    cell.CellType = UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f ? enCellType.LedgeLeft : enCellType.LedgeRight;
  }

  private void CreateJumpObstacle(stCell cell) {
    cell.CellType = enCellType.JumpObstacle;
    cell.CellPosition.y = 0.0f;
  }

  private void CreateDuckObstacle(stCell cell) {
    // During boost, invincibility or sprint the duck obstacle is skipped and the cell stays a
    // plain run.
    if (GameData.IsBoosting || GameData.IsInvincible || GameData.IsSprinting || GameData.IsSuperBoosting) {
      return;
    }

    cell.CellType = enCellType.DuckObstacle;
  }

  private void CreateDuckJumpObstacle(stCell cell) {
    cell.CellType = enCellType.DuckJump;
  }

  /// <summary>
  /// Seconds that must pass since the last collectable, rising with the number found. For example,
  /// 30 found needs 160 seconds, and 100 or more needs 0. The first call after a version's first
  /// play returns 0 and stores the PlayerPrefs flag, so the free spawn happens only once.
  /// </summary>
  private int SpawnCollectableTime() {
    int found = MenuCollectables.GetCollectablesFound();

    if (isFirstPlayVersion) {
      PlayerPrefs.SetInt("PlayVersion" + GameConstants.VersionNumber, 1);
      isFirstPlayVersion = false;

      return 0;
    }
    else if (found < 10) {
      return 60;
    }
    else if (found < 25) {
      return 130;
    }
    else if (found < 50) {
      return 160;
    }
    else if (found < 75) {
      return 190;
    }
    else if (found < 100) {
      return 220;
    }
    else {
      return 0;
    }
  }
  
  /// <summary>
  /// Skipped during boosts and on duck or dinosaur cells. The chance is PowerupChance plus the
  /// player's increase: with 0.1 and 0.05 the test is random &gt; 0.85, about 15%. Cells at list
  /// index 2 or lower and corners never get one.
  /// </summary>
  private void CreatePowerup(stCell cell) {
    if (GameData.IsBoosting || GameData.IsSuperBoosting) {
      return;
    }

    if (cell.CellType == enCellType.DuckObstacle || cell.CellType == enCellType.NonJump) {
      return;
    }

    if (UnityEngine.Random.Range(0.0f, 1.0f) > 1.0f - (GameConstants.PowerupChance + PlayerData.PowerupChanceIncrease) && m_cells.IndexOf(cell) > 2) {
      if (!cell.IsCorner()) {
        float x = 0.0f;
        float z = 0.0f;
        // On ledges the pickup shifts 0.27 sideways. The sign depends on ledge side and travel
        // direction, so North/LedgeLeft gives x = -0.27 and South/LedgeLeft gives x = 0.27.
        if (cell.CellType == enCellType.LedgeLeft || cell.CellType == enCellType.LedgeRight) {
          switch (cell.CellDirection) {
            case enCellDir.North:
            x = cell.CellType == enCellType.LedgeLeft ? -0.27f : 0.27f;
            break;
            case enCellDir.East:
            z = cell.CellType == enCellType.LedgeLeft ? 0.27f : -0.27f;
            break;
            case enCellDir.South:
            x = cell.CellType == enCellType.LedgeLeft ? 0.27f : -0.27f;
            break;
            case enCellDir.West:
            z = cell.CellType == enCellType.LedgeLeft ? -0.27f : 0.27f;
            break;
          }
        }
        Vector3 posOffset = cell.CellPosition + new Vector3(x, GameConstants.PowerupHeight, z);

        // While letters are spawning, the letter replaces any other pickup on this cell.
        if (DailyTaskManager.SpawningLetters) {
          if (DailyTaskManager.Manager != null) {
            DailyTaskManager.Manager.SpawnLetter(cell, posOffset);
          }
          return;
        }
        else if (!GameData.IsInTutorial) {
          // The daily event halves the threshold below, so the collectable test passes above 0.025
          // instead of above 0.05.
          float dailyEventModifier = AGDailyEvents.Instance.IsEventActive() && AGDailyEvents.Instance.CurrentEvent.Type == AGEventType.IncreaseGachaTokenChance ? 2.0f : 1.0f;

          // SpawnCollectableTime runs only when collectables are active, because &&
          // short-circuits. Its first-play flag is therefore written only here.
          if (
            MenuCollectables.isCollectablesActive &&
            Time.time - lastCollectableTime >= SpawnCollectableTime() &&
            !MenuCollectables.HasUnlocked() &&
            UnityEngine.Random.Range(0.0f, 1.0f) > 0.05f / dailyEventModifier)
            {
              // Past the theme's cutoff date nothing spawns here. Control skips the mystery-token
              // branch and falls through to the ordinary pickup roll below.
              if (DateTime.Now <= AGTheme.CurrentTheme.CollectableCutoffDate) {
                  lastCollectableTime = Time.time;
                  GameData.collectableTokenDistance += UnityEngine.Random.Range(1500, 2000);

                  // Turns the character to match the travel direction; North keeps 0.
                  float rotationY = 0.0f;
                  switch (cell.CellDirection) {
                    case enCellDir.South:
                      rotationY = 180.0f;
                      break;
                    case enCellDir.East:
                      rotationY = 90.0f;
                      break;
                    case enCellDir.West:
                      rotationY = 270.0f;
                      break;
                  }

                  GameObject GO = (GameObject)Instantiate(PickupPrefabs.CollectablesCharacterPrefab,
                    posOffset,
                    Quaternion.Euler(0.0f, rotationY, 0.0f));

                  // The list entry is used for recycling, and PowerUp holds the cell's current
                  // pickup. They are two wrappers around the same object.
                  cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.CollectablesCharacter));
                  cell.PowerUp = new PowerUpObject(GO, PowerUpType.CollectablesCharacter);

                  return;
              }
            }
          else if (!GameData.hasGotMysteryBoxTokenThisRun && GameData.DistanceThisRun >= GameData.mysteryTokenDistance) {
            float mysteryBoxMultiplier = AGDailyEvents.Instance.IsEventActive() && AGDailyEvents.Instance.CurrentEvent.Type == AGEventType.IncreaseGachaTokenChance ? 0.8f : 1.0f;
            GameData.mysteryTokenDistance += (int)(UnityEngine.Random.Range(1500.0f, 2000.0f) * mysteryBoxMultiplier);
            GameObject GO = (GameObject)Instantiate(PickupPrefabs.MysteryBoxTokenPrefab,
              posOffset,
              Quaternion.identity);
            cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.MysteryBoxToken));
            cell.PowerUp = new PowerUpObject(GO, PowerUpType.MysteryBoxToken);
            return;
          }
        }

        // Descending bands decide the pickup; Dino skin values are shown in brackets. Above 0.8
        // (0.9) gives slow time, above 0.6 minus the sprint increase (0.8) gives sprint, above 0.4
        // (0.75) invincibility, above 0.2 (0.5) magnet, and anything else a coin multiplier. The
        // slow-time band gives nothing when TimeSlow is 0, but a failed sprint check falls
        // through: 0.7 without Sprint becomes invincibility.
        float rand = UnityEngine.Random.Range(0.0f, 1.0f);

        if (rand > (PlayerData.SkinSelected == AGCharacterData.Dino.ID ? 0.9f : 0.80f)) {
			if( PlayerData.TimeSlow > 0 )
			{
          GameObject GO = (GameObject)Instantiate(PickupPrefabs.SandTimerPrefab,
            posOffset,
            Quaternion.identity);
          cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.SlowTime));
          cell.PowerUp = new PowerUpObject(GO, PowerUpType.SlowTime);
			}
        }
        else if (rand > (PlayerData.SkinSelected == AGCharacterData.Dino.ID ? 0.8f : 0.6f) - PlayerData.SprintChanceIncrease && PlayerData.Sprint > 0 && !GameData.IsSprinting && !GameData.IsInvincible) {
            GameObject GO = (GameObject)Instantiate(PickupPrefabs.SprintPrefab,
                                                     posOffset,
                                                     Quaternion.identity);
            cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.Sprint));
            cell.PowerUp = new PowerUpObject(GO, PowerUpType.Sprint);
        }
        else if (rand > (PlayerData.SkinSelected == AGCharacterData.Dino.ID ? 0.75f : 0.4f) && PlayerData.Invincibility > 0 && !GameData.IsSprinting && !GameData.IsInvincible) {
            GameObject GO = (GameObject)Instantiate(PickupPrefabs.InvincibilityPrefab,
                                                     posOffset,
                                                     Quaternion.identity);
            cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.Invincibility));
            cell.PowerUp = new PowerUpObject(GO, PowerUpType.Invincibility);
        }
        else if (rand > (PlayerData.SkinSelected == AGCharacterData.Dino.ID ? 0.5f : 0.2f) && PlayerData.Magnet > 0) {
            GameObject GO = (GameObject)Instantiate(PickupPrefabs.MagnetPrefab,
                                                     posOffset,
                                                     Quaternion.identity);
            cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.Magnet));
            cell.PowerUp = new PowerUpObject(GO, PowerUpType.Magnet);
        }
		else if( rand > 0.0f && PlayerData.CoinMultiplier > 0 )
		{
			GameObject GO = (GameObject)Instantiate(PickupPrefabs.CoinMultiplierPrefab,
				posOffset,
				Quaternion.identity);
			cell.m_Powerups.Add(new PowerUpObject(GO, PowerUpType.CoinMultiplier));
			cell.PowerUp = new PowerUpObject(GO, PowerUpType.CoinMultiplier);
		}
      }
    }
  }
  
	/// <summary>
	/// Corners never get coins. Past the spawn-chance test, the pattern depends on coins spawned
	/// this run: single lanes first, then diagonals, then dual lanes. Diagonals are kept off jump,
	/// duck-jump and ledge cells, and dual lanes off ledges.
	/// </summary>
	private void CreateCoins(stCell cell) {
		if(cell.IsCorner()) {
			return;
		}

		if(UnityEngine.Random.Range(0.0f, 1.0f) > GameConstants.CoinSpawnChance) {			
			if( GameCoinManager.CoinsSpawnedThisRun >= GameConstants.CoinsSpawnedUntilDiagonal ) {
				    //Code for multiple coins 
				if( GameCoinManager.CoinsSpawnedThisRun >= GameConstants.CoinsSpawnedUntilDualLanes && UnityEngine.Random.Range(0.0f, 1.0f) <= GameConstants.CoinDualLaneChance && cell.CellType != enCellType.LedgeLeft && cell.CellType != enCellType.LedgeRight) {
					CreateCoinsDualLane(cell);
				}
				else if( UnityEngine.Random.Range(0.0f, 1.0f) <= GameConstants.CoinDiagonalChance &&
				  cell.CellType != enCellType.JumpGap  && cell.CellType != enCellType.JumpObstacle &&
				    cell.CellType != enCellType.DuckJump && cell.CellType != enCellType.LedgeLeft && cell.CellType != enCellType.LedgeRight) {
					CreateCoinsDiagonal(cell);
				} else {
					        CreateCoinsNormal( cell );
				}
			} else {
					    //Code for single coin runs 
				CreateCoinsNormal(cell);
			}
		}
	}

	private void CreateCoinsNormal(stCell cell) {
		// Integer Range(-1, 2) gives lane -1, 0 or 1.
		float side = UnityEngine.Random.Range(-1, 2);

		// Ledges force the coins onto the ledge lane. Lane signs follow world axes, so North or
		// West LedgeLeft uses -1 and the other directions use 1; LedgeRight is the mirror.
		if (cell.CellType == enCellType.LedgeLeft) {
			if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.West) {
				side = -1.0f;
			}
			else {
				side = 1.0f;
			}
		}

		if (cell.CellType == enCellType.LedgeRight) {
			if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.West) {
				side = 1.0f;
			}
			else {
				side = -1.0f;
			}
		}

		bool jump = false;
		// Jump cells always arc the coins; duck-jump cells arc them half the time.
		if (cell.CellType == enCellType.JumpGap || cell.CellType == enCellType.JumpObstacle) {
			jump = true;
		}
		else if (cell.CellType == enCellType.DuckJump) {
			jump = UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f;
		}
		else {
			jump = false;
		}

		CreateCoinsInLane(cell, side, side, GameConstants.CoinNumberPerSpawn, jump);
	}

	/// <summary>
	/// Sweeps across the road from lane 1 to -1 or the reverse, without any arc.
	/// </summary>
	private void CreateCoinsDiagonal(stCell cell) {
		if(UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f) {
			CreateCoinsInLane(cell, 1.0f, -1.0f, GameConstants.CoinNumberPerDiagonalSpawn, false);
		} else {
			CreateCoinsInLane(cell, -1.0f, 1.0f, GameConstants.CoinNumberPerDiagonalSpawn, false);
		}
	}

	//This creates the 2 lane row of coins
	private void CreateCoinsDualLane(stCell cell) {
		// Two lanes that must differ. Equal picks are remapped: -1 and 0 move the second lane to
		// 1, and 1 moves it to -1. For example, 0 and 0 become 0 and 1.
		float sideOne = UnityEngine.Random.Range(-1, 2);
		float sideTwo = UnityEngine.Random.Range(-1, 2);

		if (sideOne == sideTwo) {
			if (sideTwo == - 1) {
				sideTwo = 1;
			}
			else if (sideTwo == 0) {
				sideTwo = 1;
			}
			else {
				sideTwo = -1;
			}
		}

		// Each lane arcs independently, unless the cell type forces both to arc (jumps) or both to
		// stay low (duck and dinosaur cells).
		bool jumpOutsideSide = UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f;
		bool jumpInsideSide = UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f;

		if (cell.CellType == enCellType.JumpGap || cell.CellType == enCellType.JumpObstacle) {
			jumpOutsideSide = jumpInsideSide = true;
		}
		else if (cell.CellType == enCellType.DuckObstacle || cell.CellType == enCellType.NonJump) {
			jumpOutsideSide = jumpInsideSide = false;
		}

		CreateCoinsInLane(cell, sideOne, sideOne, jumpOutsideSide ? 10 : 10, jumpOutsideSide);
		CreateCoinsInLane(cell, sideTwo, sideTwo, jumpInsideSide ? 10 : 10, jumpInsideSide);
	}

	/// <summary>
	/// One coin is dropped past 6000 distance and another past 8500. Coins span cell fractions 0.3
	/// to 0.7, mapped by i*6-3 to offsets -1.2 to 1.2 along the travel direction. With 10 coins the
	/// step is 0.04, so offsets run -1.2, -0.96 and so on. Coin k sits at Lerp(startLane, endLane,
	/// k/n) times CoinWidth across the road.
	/// </summary>
	private void CreateCoinsInLane(stCell cell, float startLane, float endLane, float coinsToSpawn, bool jump) {
		if (GameData.DistanceThisRun > (1000 * 6)) {
			coinsToSpawn -= 1;
		}

		if (GameData.DistanceThisRun > 8500) {
			coinsToSpawn -= 1;
		}

		const float start = 0.3f;
		const float end = 0.7f;
		float increment = (end - start) / coinsToSpawn;

		float coinJumpIncrement = 1.0f / coinsToSpawn;

		int coinJumpCounter = 0;
		for (float i = start; i < end; i += increment) {
			Vector3 pos = cell.CellPosition;
			pos.y = GameConstants.CoinHeight;

			float pOffset = (i * 6f) - 3f;

			if (cell.CellDirection == enCellDir.North) {
				pos.z += pOffset;
			}
			else if (cell.CellDirection == enCellDir.South) {
				pos.z -= pOffset;
			}
			else if (cell.CellDirection == enCellDir.East) {
				pos.x += pOffset;
			}
			else if (cell.CellDirection == enCellDir.West) {
				pos.x -= pOffset;
			}

			if (jump) {
				// The arc's upper bound scales with PlayerRunSpeed, so faster runs stretch the arc
				// along the cell.
				pos.y += JumpGapCoinHeightFormula(i, start, end * (GameData.PlayerRunSpeed * 2.0f));
			}

			// Failsafe
			if (pos.y < GameConstants.CoinHeight) {
				pos.y = GameConstants.CoinHeight;
			}

			Vector3 jumpOffset = Vector3.zero;
			if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South) {
				jumpOffset.x = Mathf.Lerp(startLane, endLane, (coinJumpIncrement * coinJumpCounter)) * GameConstants.CoinWidth;
			}
			if (cell.CellDirection == enCellDir.East || cell.CellDirection == enCellDir.West) {
				jumpOffset.z = Mathf.Lerp(startLane, endLane, (coinJumpIncrement * coinJumpCounter)) * GameConstants.CoinWidth;
			}

			Coin c = m_CoinManager.SpawnCoin(pos + jumpOffset);

			// SpawnCoin can return null, so only real coins are tracked on the cell and linked
			// back to it.
			if (c != null) {
				cell.m_Coins.Add(c);
				c.CurrentCell = cell;
			}

			++coinJumpCounter;
		}
	}

	/// <summary>
	/// Normalises k into 0..1 between min and max, takes the sine of that times CoinSinMultiplier
	/// and scales it by CoinHeightMultiplier. At k == min the result is 0.
	/// </summary>
	private float JumpGapCoinHeightFormula(float k, float min, float max) {
		return (Mathf.Sin(((k - min) / (max - min)) * GameConstants.CoinSinMultiplier) * GameConstants.CoinHeightMultiplier);
	}

  /// <summary>
  /// Recursively appends one cell per call; cellCount is the recursion depth. It stops at MaxCells,
  /// or at an unvisited junction (secondary direction set), so nothing is built past a junction
  /// until the player reaches it. It always returns true after recursing.
  /// </summary>
  private bool CreateNextCell(stCell previous, int cellCount) {
    if (cellCount == GameConstants.MaxCells) {
      return false;
    }

    if (!previous.Visited && previous.CellDirectionSecondary != enCellDir.None) {
      return false;
    }

    if (ShouldSwitchTheme()) {
      SwitchTheme();
    }

    enCellType cellType = enCellType.Run;
    bool bForcedCellType = false;
    // Queued types are taken from the front of the list, and the cell is marked forced so the
    // decoration pass leaves it alone.
    if (GameData.TileForceSpawnList.Count > 0) {
      cellType = GameData.TileForceSpawnList[0];
      GameData.TileForceSpawnList.RemoveAt(0);
      bForcedCellType = true;
    }

    int cornerDir = 0; // 0 default, -1 left, 1 right
    
    // Queued CornerLeft and CornerRight become a generic Corner plus a forced turn direction: -1
    // for left, 1 for right.
    if (cellType == enCellType.CornerLeft) {
      cornerDir = -1;
      cellType = enCellType.Corner;
    }
    
    if (cellType == enCellType.CornerRight) {
      cornerDir = 1;
      cellType = enCellType.Corner;
    }

    stCell cell = new stCell(Vector3.zero, enCellDir.North, cellType);
    cell.ForcedCellType = bForcedCellType;
    cell.ArtSet = m_CurrentArtSet;
    stCell prevCell = previous;
    Vector3 pos = prevCell.CellPosition;
    cell.CellTheme = GameData.CurrentTheme;

    if (changedThemeSkybox) {
      RenderSettings.skybox = cell.ArtSet.SkyboxMaterial;
      changedThemeSkybox = false;
    }

    // The new cell sits one CellSpacing beyond the previous cell, along the previous cell's
    // direction.
    if (prevCell.CellDirection == enCellDir.North) {
      pos.z += GameConstants.CellSpacing;
    }

    if (prevCell.CellDirection == enCellDir.South) {
      pos.z -= GameConstants.CellSpacing;
    }

    if (prevCell.CellDirection == enCellDir.East) {
      pos.x += GameConstants.CellSpacing;
    }

    if (prevCell.CellDirection == enCellDir.West) {
      pos.x -= GameConstants.CellSpacing;
    }

    cell.CellPosition = pos;
    cell.CellDirection = prevCell.CellDirection;

    bool corner = false;
    bool junctionLeft = false;
    if (cell.ArtSet.UseObstacleTiles) {
      // A forced corner is stored as a Run with a turn. Random corners need the corner distance
      // and no pending chav tiles. The cellCount test means the first one or two cells of each
      // batch can never turn.
      if (cell.CellType == enCellType.Corner) {
        corner = true;
		cell.CellType = enCellType.Run;
      }
      else if (!bForcedCellType) {
        if (GameData.DistanceThisRun >= GameConstants.DistanceUntilCornerCells && GameData.ChavTilesRemaining <= 0) {
          corner = cellCount > (UnityEngine.Random.Range(0.0f, 1.0f) > 0.25f ? 1 : 2) && UnityEngine.Random.Range(0.0f, 1.0f) > 0.1f;
        }

        // Junctions occur only on corners once ThemeChangeTimer has run out, with a 95% chance,
        // and they restart that timer at 30.
        if (GameData.DistanceThisRun >= GameConstants.DistanceUntilJunctionCells && corner && GameData.ThemeChangeTimer <= 0.0f) {
          junctionLeft = UnityEngine.Random.Range(0.0f, 1.0f) > 0.05f;
          GameData.ThemeChangeTimer = 30.0f;
        }
      }

      if (corner) {
        float dir = UnityEngine.Random.Range(-1.0f, 1.0f);

        // After two or more turns the same way, the opposite turn is forced, and a queued
        // direction overrides both. Two lefts lead to a right, and the counter restarts at 1.
        if (m_PreviousTurnsInDirection >= 2) {
          dir = m_PreviousTurnLeft ? 1 : -1;
        }

        if (cornerDir != 0) {
          dir = cornerDir;
        }

        if (dir < 0) {
          if (!m_PreviousTurnLeft) {
            m_PreviousTurnsInDirection = 0;
          }

          ++m_PreviousTurnsInDirection;
          m_PreviousTurnLeft = true;
        }
        else {
          if (m_PreviousTurnLeft) {
            m_PreviousTurnsInDirection = 0;
          }

          ++m_PreviousTurnsInDirection;
          m_PreviousTurnLeft = false;
        }

        // Turn 90 degrees to the left or right depending on the random value
        switch (cell.CellDirection) {
          case enCellDir.North:
          if (junctionLeft) {
            cell.CellDirection = enCellDir.West;
            cell.CellDirectionSecondary = enCellDir.East;
          }
          else {
            cell.CellDirection = dir < 0 ? enCellDir.West : enCellDir.East;
            cell.CellDirectionSecondary = enCellDir.None;
          }
          break;
          case enCellDir.South:
          if (junctionLeft) {
            cell.CellDirection = enCellDir.East;
            cell.CellDirectionSecondary = enCellDir.West;
          }
          else {
            cell.CellDirection = dir < 0 ? enCellDir.East : enCellDir.West;
            cell.CellDirectionSecondary = enCellDir.None;
          }
          break;
          case enCellDir.East:
          if (junctionLeft) {
            cell.CellDirection = enCellDir.South;
            cell.CellDirectionSecondary = enCellDir.North;
          }
          else {
            cell.CellDirection = dir < 0 ? enCellDir.North : enCellDir.South;
            cell.CellDirectionSecondary = enCellDir.None;
          }
          break;
          case enCellDir.West:
          if (junctionLeft) {
            cell.CellDirection = enCellDir.North;
            cell.CellDirectionSecondary = enCellDir.South;
          }
          else {
            cell.CellDirection = dir < 0 ? enCellDir.South : enCellDir.North;
            cell.CellDirectionSecondary = enCellDir.None;
          }
          break;
        }
      }
      else {
        cell.CellDirectionSecondary = enCellDir.None;
      }
    }

    // Links the pair both ways along the previous cell's direction. A corner's behind-neighbour is
    // therefore on its old axis, which IsStraightCell and the rotation helpers rely on.
    if (prevCell.CellDirection == enCellDir.North) {
      prevCell.NeighbourN = cell;
      cell.NeighbourS = previous;
    }

    if (prevCell.CellDirection == enCellDir.South) {
      prevCell.NeighbourS = cell;
      cell.NeighbourN = previous;
    }

    if (prevCell.CellDirection == enCellDir.East) {
      prevCell.NeighbourE = cell;
      cell.NeighbourW = previous;
    }

    if (prevCell.CellDirection == enCellDir.West) {
      prevCell.NeighbourW = cell;
      cell.NeighbourE = previous;
    }

    if (cell.ArtSet.UseObstacleTiles) {
      if (cell.CellType == enCellType.ChavBash) {
        SpawnChavs(cell, 4);
      }

      // Random ledges are assigned later, in GenerateObstacleForCell, so only queued ledge types
      // reach this point. Forced cells skip the decoration pass, so this is their only coin
      // placement.
      if (cell.CellType == enCellType.LedgeLeft || cell.CellType == enCellType.LedgeRight) {
        CreateCoins(cell);
      }
    }

    m_cells.Add(cell);
    CreateNextCell(cell, cellCount + 1);

    return true;
  }

  /// <summary>
  /// Creates pooled scenery and records it in m_deco so it is recycled with the cell.
  /// </summary>
  private GameObject CreateSceneryForCell(stCell cell, GameObject prefab, Vector3 offset, Quaternion rotation) {
    GameObject scenery = PoolingManager.Create(prefab,
      cell.CellPosition + offset,
      rotation);
    cell.m_deco.Add(scenery);
    return scenery;
  }

  /// <summary>
  /// Five variants, or three when the art set has no Crossroad prefab, which drops the cola-can and
  /// car variants. Prop obstacles face against the direction of travel (rotation + 180).
  /// </summary>
  private void CreateJumpObstacleModel(stCell cell) {
    GameObject scenery = null;

    int max = 5;
    if (cell.ArtSet.Crossroad == null) {
      max = 3;
    }

    int prefabIndex = UnityEngine.Random.Range(0, max);
    switch (prefabIndex) {
      case 0:
        scenery = Obstacles.SceneryShitPilePrefab;
        cell.DeathReason = "Smelly!";
        break;
      case 1:
        scenery = Obstacles.SceneryFishyFlapsPrefab;
        cell.DeathReason = "Fishy Flaps";
        break;
      case 2:
        scenery = Obstacles.SceneryAlienShipPrefab;
        cell.DeathReason = "Aliens";
        break;

      case 3:
        CreateColaCanModel(cell);
        return;

      case 4:
        CreateCarModel(cell);
        return;
    }

    float rotation = 0;
    switch (cell.CellDirection) {
      case enCellDir.South:
        rotation = 180.0f;
        break;
      case enCellDir.East:
        rotation = 90.0f;
        break;
      case enCellDir.West:
        rotation = 270.0f;
        break;
    }

    CreateStraightStreetModel(cell, new Vector3(0.0f, rotation, 0.0f));

    CreateSceneryForCell(cell, scenery, Vector3.zero, Quaternion.Euler(0.0f, rotation + 180.0f, 0.0f));
  }

  /// <summary>
  /// Creates a new host object for a CarSceneryObjectManager. It is torn down through OnDestroy
  /// when the cell is culled or recycled.
  /// </summary>
  private void CreateCarModel(stCell cell) {
    cell.CarManager = new GameObject().AddComponent<CarSceneryObjectManager>();
    cell.CarManager.CarMeshPrefab = Obstacles.SceneryYellowCabPrefab;
    cell.CarManager.OnConstruct(7, cell);

    float rotation = 0;
    switch (cell.CellDirection) {
      case enCellDir.South:
        rotation = 180.0f;
        break;
      case enCellDir.East:
        rotation = 90.0f;
        break;
      case enCellDir.West:
        rotation = 270.0f;
        break;
    }

    CreateCrossroadStreetModel(cell, new Vector3(0.0f, rotation, 0.0f));
    
    cell.DeathReason = "Cars";
  }

  private void CreateColaCanModel(stCell cell) {
    float rotation = 0;
    switch (cell.CellDirection) {
      case enCellDir.South:
        rotation = 180.0f;
        break;
      case enCellDir.East:
        rotation = 90.0f;
        break;
      case enCellDir.West:
        rotation = 270.0f;
        break;
    }

    CreateStraightStreetModel(cell, new Vector3(0.0f, rotation, 0.0f));

    // Three cabs sit across the road, at -increment, 0 and +increment from the lane centre.
    int numCarsInTotal = 3;
    float increment = 0.20250002f;

    for (int i = 0; i < numCarsInTotal; ++i) {
      GameObject scenery = CreateSceneryForCell(cell, Obstacles.SceneryYellowCabPrefab,
        new Vector3(0.0f, 0.0f, 0.0f),
        Quaternion.Euler(0.0f, rotation, 0.0f));

      GameSceneryObject gso = scenery.GetComponent<GameSceneryObject>();
      // The pooled cab's existing GameSceneryObject is removed and a new one added, so each use
      // starts with the component's default fields.
      UnityEngine.Object.Destroy(gso);

      gso = scenery.AddComponent<GameSceneryObject>();

      if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South) {
        gso.PositionOffset = new Vector3(-increment + (increment * i), -0.03f, 0.0f);
      }
      else {
        gso.PositionOffset = new Vector3(0.0f, -0.03f, -increment + (increment * i));
      }

      gso.CurrentCell = cell;
      gso.IsMoving = true;
      gso.IsOnCrossroad = false;
      gso.OffsetMultiplier = 0.25f;
    }

    cell.DeathReason = "Cola Can";
  }

  /// <summary>
  /// Maps a value linearly from one range to another. For example, (0, 10, 0, 100, 2.5) gives 25.
  /// </summary>
  public static float ConvertRange(float originalStart, float originalEnd, float newStart, float newEnd, float value) {
    float scale = ((newEnd) - newStart) / ((originalEnd) - originalStart);
    return (newStart + ((value - originalStart) * scale));
  }

  /// <summary>
  /// The prop's rotation q and the crossroad tile's yaw (rotation + 180) both follow the direction;
  /// West keeps the defaults. For example, North gives q at 90 degrees and the tile at 360.
  /// </summary>
  private void CreateDuckObstacleModel(stCell cell) {
    // Create corridor platform
    Quaternion q = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    float rotation = 90.0f;
    switch (cell.CellDirection) {
      case enCellDir.North:
        q = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        rotation = 180.0f;
        break;
      case enCellDir.South:
        q = Quaternion.Euler(0.0f, 270.0f, 0.0f);
        rotation = 0.0f;
        break;
      case enCellDir.East:
        q = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        rotation = 270.0f;
        break;
    }

    CreateCrossroadStreetModel(cell, new Vector3(0.0f, rotation + 180.0f, 0.0f));

    if (Obstacles.DuckObstacles.Length <= 0) {
      UnityEngine.Debug.LogError("Obstacles.DuckObstacles contains no obstacles");
      UnityEngine.Debug.Break();
    }
    GameSceneryObject obj = CreateSceneryForCell(cell, AVUtility.RandomFromArray(Obstacles.DuckObstacles), new Vector3(0.0f, 0.0f, 0.0f),
      q).AddComponent<GameSceneryObject>();
    obj.CurrentCell = cell;
    obj.IsOnCrossroad = true;
    obj.PositionOffset = Vector3.zero;

    cell.DeathReason = "Duck Obstacle";
  }

  /// <summary>
  /// Like the duck obstacle, but it asks for the art set's custom duck-jump tile and uses a moving
  /// glass carrier that rotates when the art set enables it.
  /// </summary>
  private void CreateDuckJumpModel(stCell cell) {
    // Create corridor platform
    Quaternion q = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    float rotation = 90.0f;
    switch (cell.CellDirection) {
      case enCellDir.North:
        q = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        rotation = 180.0f;
        break;
      case enCellDir.South:
        q = Quaternion.Euler(0.0f, 270.0f, 0.0f);
        rotation = 0.0f;
        break;
      case enCellDir.East:
        q = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        rotation = 270.0f;
        break;
    }
    
    CreateCrossroadStreetModel(cell, new Vector3(0.0f, rotation + 180.0f, 0.0f), true);

    GameSceneryObject obj = CreateSceneryForCell(cell, Obstacles.SceneryGlassCarrierPrefab, new Vector3(0.0f, 0.0f, 0.0f), q).AddComponent<GameSceneryObject>();
	
    obj.CurrentCell = cell;
    obj.IsMoving = true;
    obj.IsRotating = cell.ArtSet.UseRotationForDuckJump;
    obj.IsOnCrossroad = true;
    obj.OffsetMultiplier = 0.25f;
    obj.PositionOffset = Vector3.zero;

    cell.DeathReason = "Glass Carriers";
  }

  private void CreateClothesLine(stCell cell) {

  }

  /// <summary>
  /// A straight tile with a dinosaur prop that plays "idle" at start and "run" when activated.
  /// </summary>
  private void CreateDinosaur(stCell cell) {
    float rotation = 0;
    switch (cell.CellDirection) {
      case enCellDir.South:
        rotation = 180.0f;
        break;
      case enCellDir.East:
        rotation = 90.0f;
        break;
      case enCellDir.West:
        rotation = 270.0f;
        break;
    }

    CreateStraightStreetModel(cell, new Vector3(0.0f, rotation, 0.0f));
    GameSceneryObject obj = CreateSceneryForCell(cell, Obstacles.SceneryDinosaurPrefab, new Vector3(0.0f, 0.0f, 0.0f),
      Quaternion.Euler(0.0f, rotation, 0.0f)).AddComponent<GameSceneryObject>();
    obj.CurrentCell = cell;
    obj.IsMoving = true;
    obj.IsOnCrossroad = false;
    obj.AnimationToPlayOnStart = "idle";
    obj.AnimationToPlayOnActivate = "run";

    cell.DeathReason = "Dinosaur";
  }


  /// <summary>
  /// Chooses the model by cell type. Obstacle types build their own tile and scenery and return at
  /// once. The yaw q is computed only for Run and transition types, and ChavBash works out the same
  /// mapping itself.
  /// </summary>
  private void CreateCellModel(stCell cell) {
    if (cell.ArtSet == null) {
      UnityEngine.Debug.LogError("Art set for tile was null");
      UnityEngine.Debug.Break();
    }

    #region Rotations
    Vector3 rot = Vector3.zero;

    Quaternion q = Quaternion.identity;
    if (cell.CellType == enCellType.Run || cell.CellType == enCellType.TransitionStart
      || cell.CellType == enCellType.TransitionMid || cell.CellType == enCellType.TransitionEnd) {
      switch (cell.CellDirection) {
        case enCellDir.East:
          q = AVUtility.Quaternion90DegreesY;
          break;
        case enCellDir.South:
          q = AVUtility.Quaternion180DegreesY;
          break;
        case enCellDir.West:
          q = AVUtility.Quaternion270DegreesY;
          break;
      }
    }
    #endregion

    switch (cell.CellType) {
      case enCellType.ChavBash:
          switch (cell.CellDirection) {
            case enCellDir.East:
              q = AVUtility.Quaternion90DegreesY;
              break;
            case enCellDir.South:
              q = AVUtility.Quaternion180DegreesY;
              break;
            case enCellDir.West:
              q = AVUtility.Quaternion270DegreesY;
              break;
          }

		CreateStraightStreetModel(cell, q);
        break;

      case enCellType.NonJump:
        CreateDinosaur(cell);
        return;

      case enCellType.JumpObstacle:
        CreateJumpObstacleModel(cell);
        return;

      case enCellType.DuckObstacle:
        CreateDuckObstacleModel(cell);
        return;

      case enCellType.DuckJump:
        CreateDuckJumpModel(cell);
        return;

      case enCellType.LedgeLeft:
        CreateLedge(cell, true);
        return;

      case enCellType.LedgeRight:
        CreateLedge(cell, false);
        return;

	  // Broken tiles face against the travel direction: North 180, East 270, West 90, and South
	  // keeps 0.
	  case enCellType.JumpGap:
        switch (cell.CellDirection) {
          case enCellDir.North:
            rot = new Vector3(0.0f, 180.0f, 0.0f);
            break;
          case enCellDir.East:
            rot = new Vector3(0.0f, 270.0f, 0.0f);
            break;
          case enCellDir.West:
            rot = new Vector3(0.0f, 90.0f, 0.0f);
            break;
        }

        CreateBrokenStreetModel(cell, rot);
		return;

      case enCellType.Run:
        // A Run cell is straight when its behind-neighbour lies opposite its direction; otherwise
        // it is a corner, or a junction if it has a secondary direction. For example, a
        // North-to-East turn has only NeighbourS, so it is not straight.
        if (IsStraightCell(cell)) {
          CreateStraightStreetModel(cell, q);
          cell.DeathReason = "Run";
        }
        else {
          if (cell.CellDirectionSecondary == enCellDir.None) {
            bool left;
            CreateCornerStreetModel(cell, new Vector3(0.0f, GetCornerCellRotation(cell, out left), 0.0f), left);

            cell.DeathReason = "Corner";
          }
          else {
            CreateJunctionStreetModel(cell, new Vector3(0.0f, GetJunctionCellRotation(cell), 0.0f));

            cell.DeathReason = "Junction";
          }
        }
        break;

      #region Transition
      case enCellType.TransitionStart:
        CreateTransitionStartModel(cell, q);
	    break;
      case enCellType.TransitionMid:
        CreateTransitionMidModel(cell, q);
	    break;
      case enCellType.TransitionEnd:
		CreateTransitionEndModel(cell, q);
          break;
      #endregion

      default:
        break;
    }
  }

  /// <summary>
  /// Checks for the neighbour directly behind the cell's direction, which CreateNextCell links only
  /// when the previous cell faced the same way.
  /// </summary>
  private bool IsStraightCell(stCell cell) {
    switch (cell.CellDirection) {
      case enCellDir.North:
        if (cell.NeighbourS != null) {
          return true;
        }
        break;
      case enCellDir.East:
        if (cell.NeighbourW != null) {
          return true;
        }
        break;
      case enCellDir.South:
        if (cell.NeighbourN != null) {
          return true;
        }
        break;
      case enCellDir.West:
        if (cell.NeighbourE != null) {
          return true;
        }
        break;
    }

    return false;
  }

  /// <summary>
  /// Infers the turn side from which side the behind-neighbour is on. East with NeighbourS came
  /// from a North cell turning right, giving 180 degrees and left = false. A direction outside the
  /// four gives 0 and right.
  /// </summary>
  private float GetCornerCellRotation(stCell cell, out bool left) {
    switch (cell.CellDirection) {
      case enCellDir.North:
        if (cell.NeighbourW != null) {
          left = true;
          return 270.0f;
        }

        left = false;
        return 90.0f;
      case enCellDir.East:
        if (cell.NeighbourS != null) {
          left = false;
          return 180.0f;
        }

        left = true;
        return 0.0f;
      case enCellDir.South:
        if (cell.NeighbourW != null) {
          left = false;
          return 270.0f;
        }

        left = true;
        return 90.0f;
      case enCellDir.West:
        if (cell.NeighbourS != null) {
          left = true;
          return 180.0f;
        }

        left = false;
        return 0.0f;
    }

    left = false;
    return 0.0f;
  }

  /// <summary>
  /// Uses the same rotations as the corner mapping, without the side flag.
  /// </summary>
  private float GetJunctionCellRotation(stCell cell) {
    switch (cell.CellDirection) {
      case enCellDir.North:
        if (cell.NeighbourW != null) {
          return 270.0f;
        }

        return 90.0f;
      case enCellDir.East:
        if (cell.NeighbourS != null) {
          return 180.0f;
        }

        return 0.0f;
      case enCellDir.South:
        if (cell.NeighbourW != null) {
          return 270.0f;
        }

        return 90.0f;
      case enCellDir.West:
        if (cell.NeighbourS != null) {
          return 180.0f;
        }

        return 0.0f;
    }

    return 0.0f;
  }
  
  /// <summary>
  /// The yaw is 180 plus the direction's yaw. LedgeLeft uses BrokenHalfTile and LedgeRight uses
  /// BrokenHalfTileLeft. A missing prefab is logged with the art set's index and pauses the editor.
  /// </summary>
  private void CreateLedge(stCell cell, bool left) {
    float rot = 180.0f;
    switch (cell.CellDirection) {
        case enCellDir.East:
        rot += 90.0f;
        break;
        case enCellDir.South:
        rot += 180.0f;
        break;
        case enCellDir.West:
        rot += 270.0f;
        break;
    }

	  GameObject prefab = null;
	  if( left )
	  {
		prefab = GetThemePackForCell(cell).BrokenHalfTile;
	  } else
	  {
      prefab = GetThemePackForCell(cell).BrokenHalfTileLeft;
    }

    if(prefab == null) {
      UnityEngine.Debug.LogError("Ledge Tile Prefab was null: " + GetArtSetIndex(cell.ArtSet) + " / " + cell.ArtSet.UseObstacleTiles);
      UnityEngine.Debug.Break();
    }

    cell.CellModel = PoolingManager.Create(prefab, cell.CellPosition, Quaternion.Euler(0.0f, rot, 0.0f));
    GenerateSceneryForTile(cell);

    cell.DeathReason = "Ledge";
  }
  
  private void CreateTransitionStartModel(stCell cell, Quaternion rotation) {
    cell.CellModel = PoolingManager.Create(GetThemePackForCell(cell).TransitionStart,
      cell.CellPosition, rotation);
  }

  private void CreateTransitionMidModel(stCell cell, Quaternion rotation) {
    cell.CellModel = PoolingManager.Create(GetThemePackForCell(cell).TransitionMid,
      cell.CellPosition, rotation);
  }

  private void CreateTransitionEndModel(stCell cell, Quaternion rotation) {
    cell.CellModel = PoolingManager.Create(GetThemePackForCell(cell).TransitionEnd,
      cell.CellPosition, rotation);
  }

  private void CreateStraightStreetModel(stCell cell, Vector3 rotation) {
	CreateStraightStreetModel(cell, Quaternion.Euler(rotation));
  }

  /// <summary>
  /// Picks a random straight tile from the cell's own art set, so variety holds within one theme.
  /// </summary>
  private void CreateStraightStreetModel(stCell cell, Quaternion rotation) {
    cell.CellModel = PoolingManager.Create(AVUtility.RandomFromArray(GetThemePackForCell(cell).StraightTiles),
      cell.CellPosition, rotation);
    GenerateSceneryForTile(cell);
  }

  private void CreateCornerStreetModel(stCell cell, Vector3 rotation) {
    // This overload always builds a left corner.
    CreateCornerStreetModel(cell, rotation, true);
  }

  private void CreateCornerStreetModel(stCell cell, Vector3 rotation, bool left) {
    cell.CellModel = PoolingManager.Create(left ? cell.ArtSet.CornerLeft : cell.ArtSet.CornerRight,
      cell.CellPosition, Quaternion.Euler(rotation));
    GenerateSceneryForTile(cell);
  }

  private void CreateJunctionStreetModel(stCell cell, Vector3 rotation) {
    cell.CellModel = PoolingManager.Create(GetThemePackForCell(cell).Junction,
      cell.CellPosition, Quaternion.Euler(rotation));
    GenerateSceneryForTile(cell);
  }

  private void CreateCrossroadStreetModel(stCell cell, Vector3 rotation) {
    CreateCrossroadStreetModel(cell, rotation, false);
  }

  /// <summary>
  /// Uses the art set's Crossroad, or its custom duck-jump tile when asked for and present. With no
  /// prefab at all it falls back to a straight tile.
  /// </summary>
  private void CreateCrossroadStreetModel(stCell cell, Vector3 rotation, bool customCrossroadTile) {
    AGArtSet aSet = GetThemePackForCell(cell);
    GameObject prefab = aSet.Crossroad;

    if (customCrossroadTile && aSet.CustomDuckJumpTile != null) {
      prefab = aSet.CustomDuckJumpTile;
    }

    if (prefab == null) {
      CreateStraightStreetModel(cell, rotation);
    }
    else {
      cell.CellModel = PoolingManager.Create(prefab, cell.CellPosition, Quaternion.Euler(rotation.x, rotation.y, rotation.z));
      GenerateSceneryForTile(cell);
    }
  }

  private void CreateBrokenStreetModel(stCell cell, Vector3 rotation) {
    cell.DeathReason = "Street Gap";

    AGArtSet aSet = GetThemePackForCell(cell);

    cell.CellModel = PoolingManager.Create(aSet.BrokenTile, cell.CellPosition, Quaternion.Euler(rotation.x, rotation.y, rotation.z));
    GenerateSceneryForTile(cell);
  }

  /// <summary>
  /// The art set is stored on each cell, so tiles made before a theme switch keep their old
  /// prefabs.
  /// </summary>
  private AGArtSet GetThemePackForCell(stCell cell) {
    return cell.ArtSet;
  }

  /// <summary>
  /// Returns the art set's position in ArtSets, or -1 when it is absent; it appears only in the
  /// ledge error message.
  /// </summary>
  private int GetArtSetIndex(AGArtSet aSet) {
    for (int i = 0; i < ArtSets.Length; i++) {
      if (ArtSets[i] == aSet) {
        return i;
      }
    }

    return -1;
  }

  private void GenerateSceneryForTile(stCell cell) {
  }
}
