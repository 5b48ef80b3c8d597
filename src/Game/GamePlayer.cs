#define DEBUG_TRACE
#define DEBUG_ANIMATIONS


using UnityEngine;
using System.Collections;
using IFacebook;
using System;

public class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// The three attack clips are picked at random by AnimateAttack, and IsPlayingAttackAnimation
	/// checks all of them so that OnAnimationFinished does not cut an attack short with the run
	/// clip.
	/// </summary>
	public const string ANIM_ATTACK_1 = "kick";
	public const string ANIM_ATTACK_2 = "backflip";
	public const string ANIM_ATTACK_3 = "punch";

	/// <summary>
	/// The death clips are used only for characters whose data reports UsingV2AnimationNames; other
	/// characters die with run_look, trip or trip followed by dive.
	/// </summary>
	public const string ANIM_DEATH_SPLAT = "death_splat";
	public const string ANIM_DEATH_TRIP = "death_trip";

	/// <summary>
	/// Not every model has the double jump clip, so AnimateJump falls back to the plain jump clip
	/// when it is missing.
	/// </summary>
	public const string ANIM_DOUBLE_JUMP = "jump_flip";
	public const string ANIM_JUMP = "jump";

	public const string ANIM_RUN = "run";
	public const string ANIM_SLIDE = "slide";

	/// <summary>
	/// These clips serve older characters' death animations; ChangeSkin sets the trip speed to 3.
	/// </summary>
	public const string ANIM_RUN_LOOK = "run_look";
	public const string ANIM_TRIP = "trip";
	public const string ANIM_DIVE = "dive";
	
	private const float AI_TIMESCALE = 5.0f;

	/// <summary>
	/// Fallback resource folder, joined with the PlayerMeshPrefabNames entry when the selected
	/// character's data has no ResourcePath.
	/// </summary>
	public const string PlayerPrefabPath = "Characters/Angry Gran/";
	
	private const float PET_FOLLOW_DAMPING = 10;
	private const float PET_FOLLOW_DISTANCE = 0.2F;

	/// <summary>
	/// Scales most per-step updates. Slow time lowers it toward PowerupMinSpeed, while sprint and
	/// boost raise it toward PowerupMaxSpeed, and UpdatePowerupEffects eases it back to 1 when no
	/// power is active. While it is above 1, turns are refused and the next direction is forced to
	/// the cell's direction.
	/// </summary>
	private float PlayerUpdateTimeMultiplier = 1.0f;
	/// <summary>
	/// While this is true, UpdateObstacles skips every collision and obstacle check, as it does
	/// during the other power states.
	/// </summary>
	private static bool m_TimeScaleIncreaseActive = false;
	private static bool m_AIActive = false;
	
	private enCellDir m_PlayerDirection; //The direction the player is currently travelling in
	private enCellDir m_PlayerNextDirection; //the next direction the player will travel in
	/// <summary>
	/// Direction of the cell the player last left, recorded in UpdateObstacles; a mismatch with the
	/// current cell's direction is what marks the current cell as a corner.
	/// </summary>
	private enCellDir m_PlayerPreviousCellDirection;
	/// <summary>
	/// Positive means the player is ducking. SLIDEMOFO sets it to 1 or 2 seconds and UpdateSlide
	/// counts it down, scaled by the time multiplier capped at 1.
	/// </summary>
	private float m_PlayerSlide; //How long the player is sliding for
	/// <summary>
	/// Integrated by UpdateJump; any value above zero counts as airborne for the jump and duck
	/// checks in UpdateObstacles.
	/// </summary>
	private float m_PlayerJumpHeight; //The length of the players current jump
	private float m_PlayerJumpVelocity; //Rate of change of jump heights
	
	/// <summary>
	/// Cleared by a double jump and set again by the next ground jump in ApplyJumpForce, so only
	/// one double jump fits in each jump.
	/// </summary>
	private bool m_AllowDoubleJump = true;

	/// <summary>
	/// Starts true so UpdatePlayer does nothing until CreatePlayer has built the character and sets
	/// it to false.
	/// </summary>
	public bool IsDead = true; //whether player is dead
	
	public FullRotate CollectRotate;
	public FadeInOut CollectSparkle;
	
	//Changes player tilting speed
	private float m_TiltMultiplier = 1.0F;
		
	/// <summary>
	/// Each step the target is the accelerometer x reading times TiltSpeed times m_TiltMultiplier,
	/// and m_tilt accumulates it, decays toward zero and is clamped to plus or minus TiltRange.
	/// </summary>
	private float m_TargetTilt; //The target tilt, before interpolation
	private float m_tilt; //The actual tilt
	/// <summary>
	/// While positive, the cell timer advances at a quarter of the run speed, accelerometer input
	/// is ignored, the camera shakes, and every timed obstacle check treats the player as not
	/// dodging.
	/// </summary>
	private float m_Stumble; //The value of the gran stumble
	/// <summary>
	/// Example: boosting at 25 units per second with a 1/60 step adds about 0.417 per step; after
	/// three steps it holds 1.25, so 1 is added to the distance and 0.25 is kept.
	/// </summary>
	private float m_BoostDistance; //The boosts' distance not yet added to the run, under a metre
	
	private bool m_LeaningLeft = false; //Whether the player is currently leaning left
	private bool m_LeaningRight = false; //Whether the player is currently leaning right

	/// <summary>
	/// Set by a turn and cleared when the player enters the next cell, which allows one turn per
	/// cell.
	/// </summary>
	private bool m_HasTurned = false; //hasTurned on this tile
	
	
	private InputManager m_InputManager;
	private csSmoothFollow m_CameraSmoothFollow;
	
	/// <summary>
	/// Stays at zero before distance 25 and then ramps up in SmoothTiltingStart until it reaches
	/// MobileTiltSpeed, so tilt control fades in after the start.
	/// </summary>
	private float TiltSpeed = 0.0F;

    private ChavManager m_ChavManager;
    private csGranRun TempleRunClass; // reference the TempleRunClass
    private GameCoinManager CoinManager; //Reference to coin manager
	
	/* Prefabs */
	public string[] PlayerMeshPrefabNames;
	/// <summary>
	/// The shadow is spawned far off screen and UpdateLean moves it each step to the player's x and
	/// z at height 0.01.
	/// </summary>
	public GameObject ShadowPrefab; //The players "fake" shadow
	
	
	//Wings
	public GameObject WingPrefab;
	public GameObject WingOrangePrefab;
	
	/// <summary>
	/// Both wing instances are created hidden in CreatePlayer and parented to the shield attach
	/// point; the first is shown by ActivateResurrection and the orange one by
	/// ActivateSuperResurrection.
	/// </summary>
	private GameObject m_WingsInstance;
	private GameObject m_WingsOrangeInstance;
	
	//Particle Systems
	public ParticleSystem SmokeParticles;
	private Transform m_SmokeParticlesTransform;
	
	public ParticleSystem SlideDustParticles; //EFFECTS	
	public ParticleSystem CoinParticles; //Gold Sparkle Effect when picking up a coin
	public ParticleSystem PowerupStarsParticles; //EFFECTS
	
	
	 //Game Objects
	private GameObject m_PowerupBillboard; //The billboard used to display powerup particles, if any
	/// <summary>
	/// UpdatePosition puts this target on the player, facing the same way, then moves it 0.1
	/// forward and 0.25 up; UpdateLean shifts it sideways with the player.
	/// </summary>
	private GameObject cameraTarget; //The target for the camera to lock onto
	
	//Player character
	private GameObject m_PlayerObject;
	
	//Player shadow
	private GameObject m_PlayerShadow;
	
	/* Powerups */
	public GameObject ShieldPrefab; //Invincible, Boost, Sprint effect
	/// <summary>
	/// Made visible by SetPlayerAsPowered, spun 10 degrees every step, flashed near the end of a
	/// power and hidden when the power ends.
	/// </summary>
	private GameObject m_ShieldInstance;
	

	
	
	//Transforms - saved and passed to other functions here to save time
	
	//Effects
	private Transform m_DustParticlesTransform;
	private Transform m_CoinParticlesTransform; //Gold Sparkle Effect when picking up a coin
	
	//Camera
	private Transform m_CameraTargetTransform;
	
	//Player Related
	private Transform PlayerTransform;
	private Transform PlayerLeanRotationTransform;
	private Transform PlayerShadowTransform;
	
	// save the materials
    public Material GranPoweredMaterial;
    public Material RezMaterial;
    public Material BoostMaterial;
    public Material SuperBoostMaterial;
	
	private GameObject m_PetFollowObject;
	private Transform m_PetFollowTransform;
	
	private GameObject m_PetObject;
	private Transform m_PetObjectTransform;

	/// <summary>
	/// Rebuilt every step from the current cell's position plus the progress along the cell; during
	/// a cutscene it only positions the smoke.
	/// </summary>
	public Vector3 Position;

    private bool DebuggingCamera = false;

    /// <summary>
    /// Finds the scene singletons before any Start runs, so Start can subscribe to m_InputManager
    /// events. A GameObject named DeathMenu must exist, because GameObject.Find returns null
    /// otherwise and GetComponent then throws.
    /// </summary>
    private void Awake()
    {
        this.TempleRunClass = FindObjectOfType(typeof(csGranRun)) as csGranRun;

        this.CoinManager = FindObjectOfType(typeof(GameCoinManager)) as GameCoinManager;
		
		this.m_InputManager = FindObjectOfType(typeof(InputManager)) as InputManager;
		
		this.deathMenu = GameObject.Find("DeathMenu").GetComponent<MenuDeath>();
    }

	void Start()
	{
		// Caches the follow script on the main camera; OnUpdate changes its target, damping and
		// distance every frame.
		m_CameraSmoothFollow = CameraManager.Instance.MainCamera.GetComponent<csSmoothFollow>();
		m_SmokeParticlesTransform = SmokeParticles.transform;

	    if (this.m_ChavManager == null)
        {
            this.m_ChavManager = FindObjectOfType(typeof(ChavManager)) as ChavManager;
        }
		
		m_DustParticlesTransform = SlideDustParticles.transform;
		m_CoinParticlesTransform = CoinParticles.transform;
		
		// These handlers run on every swipe or touch, but each one checks the game state before
		// acting.
		m_InputManager.TouchSwipe += OnSwipeReceived;
		m_InputManager.TouchBegin += HandleM_InputManagerTouchBegin;
		m_InputManager.TouchEnded += HandleM_InputManagerTouchEnded;
	}
	
	/// <summary>
	/// Logs the resource path, then loads and clones it; the cast throws if the resource is not a
	/// GameObject.
	/// </summary>
	public static GameObject InstantiateObject(string stringName)
    {
        print(stringName);
        return (GameObject)Instantiate(Resources.Load(stringName));
    }

    public static void DestroyObject(GameObject objectToDestroy)
    {
        Destroy(objectToDestroy);
    }


    /// <summary>
    /// Does the per-frame work. Outside cutscenes it sets up the camera and tilting, runs the
    /// fixed-size player steps and keeps the particle emitters on the player; during a cutscene it
    /// only moves the smoke.
    /// </summary>
    public void OnUpdate()
	{
		if(!GameData.IsCutscenePlaying)
		{
			m_Playing = true;
			
			// The camera follows the lookat target once the player is 25 distance in or 0.7
			// through a cell. During a dive death (rollingForward) the target is cleared so the
			// camera stays still while the body rolls away.
			if((GameData.DistanceThisRun >= 25 || GameData.PlayerTimer > 0.7f))
			{
				GameData.IsCameraInCutscene = false;
			
				if(!rollingForward)
					m_CameraSmoothFollow.target = m_CameraTargetTransform;
				else
					m_CameraSmoothFollow.target = null;
				
				CameraManager.Instance.MainCamera.fieldOfView = 60;
			}

			GameData.AllowTilting = true;
			
			//Hide the starting consumables after passing the tutorial
			if(GameData.DistanceThisRun >= 30)
			{
				// Runs on every frame once distance reaches 30, switching the camera from start
				// damping to end damping.
				NMenuManager.Manager.OnHideStartingConsumables();
				
				m_CameraSmoothFollow.rotationDamping = GameConstants.CameraEndDamping;
				m_CameraSmoothFollow.distanceDamping = GameConstants.CameraDistanceEndDamping;
			}
			else
			{
				m_CameraSmoothFollow.distanceDamping = GameConstants.CameraDistanceStartDamping;
			}
	
			// Example: a frame of 0.04 seconds becomes steps of 1/60, 1/60 and about 0.0067.
			// Smaller steps mean PlayerTimer moves less between checks, so narrow obstacle windows
			// such as 0.45 to 0.55 are still sampled when the frame rate drops.
			float leftOverTime = Time.deltaTime;
			while (leftOverTime > 0.0f)
			{
				var updateTime = (1.0f / 60.0f); // always update player 60 times a second
				if (leftOverTime < updateTime)
				{
					updateTime = leftOverTime;
				}

				SmoothTiltingStart(updateTime);
				UpdatePlayer(updateTime);
				leftOverTime -= updateTime;
			}

			//Update the trail and sparkle, point based on player rotation
			m_DustParticlesTransform.position = m_PlayerObject.transform.position + new Vector3(0.0f, 0.05f, 0.0f);

			// The sparkle's rotation is the player's Euler angles plus a fixed offset, so the
			// emitter turns with the player at corners.
			m_CoinParticlesTransform.rotation = Quaternion.Euler(m_PlayerObject.transform.rotation.eulerAngles + new Vector3(320, 290, 180));			
			m_CoinParticlesTransform.position = m_PlayerObject.transform.position + new Vector3(0.0f, 0.05f, 0.0f);
			
			PowerupStarsParticles.transform.position = m_PlayerObject.transform.position + new Vector3(0.0f, 0.05f, 0.0f);

			// Reset to the normal distance each frame and changed to the chase distance only while
			// dead, so the camera returns to normal after a resurrection.
			m_CameraSmoothFollow.TargetDistance = GameConstants.CameraNormalDistance;
			
			if(IsDead)
			{
				m_CameraSmoothFollow.TargetDistance = GameConstants.CameraChaseDistance;
			}
		}
		else
		{
			m_SmokeParticlesTransform.position = Position + new Vector3(0.0f, 0.05f, 0.0f);
		}
	}
	
	/// <summary>
	/// Started by CreatePlayer. It waits until the cutscene ends or OnUpdate has set m_Playing,
	/// fires the start smoke once, and counts one PlayGame mission.
	/// </summary>
	IEnumerator FireStartingSmokeParticles()
	{
		while(GameData.IsCutscenePlaying && !m_Playing)
			yield return new WaitForEndOfFrame();
		
		SmokeParticles.transform.position = new Vector3(0.0f, 0.05f, -0.5f);
		// Turning the object off and on restarts the particle system before the burst is emitted.
		SmokeParticles.gameObject.SetActive(false);
		SmokeParticles.gameObject.SetActive(true);
		
		SmokeParticles.Emit(GameConstants.ParticleSmokeAmount);
		
		Mission.AddProgressToMissions(MissionType.PlayGame, 1);
		Mission.SaveAll();
	}

	/// <summary>
	/// Keeps TiltSpeed at zero before distance 25, then adds TiltSpeedIncrease per scaled second
	/// until it reaches MobileTiltSpeed.
	/// </summary>
	private void SmoothTiltingStart(float dt)
	{
		if(GameData.DistanceThisRun >= 25)
		{
			GameData.AllowTilting = true;
			
			if(TiltSpeed < GameConstants.MobileTiltSpeed)
			{
				TiltSpeed += GameConstants.TiltSpeedIncrease * (dt * PlayerUpdateTimeMultiplier);
				if(TiltSpeed > GameConstants.MobileTiltSpeed) TiltSpeed = GameConstants.MobileTiltSpeed;
			}
		}
		else
		{
			TiltSpeed = 0.0f;
		}
	}

    /// <summary>
    /// Uses the resource path from the selected character's data when it has one; otherwise it
    /// builds one from PlayerPrefabPath and the PlayerMeshPrefabNames entry at the same skin index.
    /// </summary>
    private string GetSelectedCharacterResourcePath()
    {
        AGCharacterData charData = AGCharacterData.GetDataForID(PlayerData.SkinSelected);
        if (string.IsNullOrEmpty(charData.ResourcePath))
        {
            string prefabName = PlayerMeshPrefabNames[PlayerData.SkinSelected];

            Debug.LogWarning("Should move prefab path to character data: " + prefabName);

            return PlayerPrefabPath + prefabName;
        }

        return charData.ResourcePath;
    }

	
	/// <summary>
	///  Creates the player object.
	/// </summary>
	public void CreatePlayer()
	{
	    // Frees assets left from the previous run before the new character is loaded.
	    Resources.UnloadUnusedAssets();

		m_Playing  = false;
		rollingForward  = false;
		GameData.HitHighscore = false;
		
		GameData.OptionSensitivity = PlayerData.Sensitivity;
		// Sensitivity below SensitivityLowest is raised to it, so tilt never becomes too weak to
		// steer.
		m_TiltMultiplier = GameData.OptionSensitivity < GameConstants.SensitivityLowest ? GameConstants.SensitivityLowest : GameData.OptionSensitivity;
		
		// Refuses to build a second character. m_PlayerObject is cleared only by
		// CleanupPlayerObjects, so the previous run must have been cleaned up first.
		if(m_PlayerObject != null)
		{
			TorriRo.Debug.Trace("GamePlayer", "CreatePlayer was called while m_PlayerObject was not null", LogType.Error);
			return;
		}

		// Saved data is loaded first, and the per-run counters below are then reset for the new
		// run.
		GameData.LoadSavedData();
		
		/* Setup Vars */
		GameData.ScoreThisRun = 0;
		GameData.MultiplierHeight =  0.0F;
		GameData.ScoreCoinMultiplier =  0;
		
		// ChavsHit is the combo factor in chav points and starts at 1: the first chav in a bash
		// run scores 1 times the base and the second 2 times.
		GameData.ChavsHit = 1;
		GameData.CoinsCollectedOnRun = 0;
		GameData.CoinHUDString = "0";
		GameData.DoubleJumpHUDString = GameData.DoubleJumpQuantity.ToString();
		GameData.ResurrectionHUDString = GameData.ResurrectionQuantity.ToString();
		
		GameData.ChavsSpawned = 0;
		GameData.ChavsAboutToSpawn = 0;
		GameData.ChavsBashedOnRun = 0;
		GameData.CoinsSpawned = 0;
		GameData.CoinsMissed = 0;
		GameData.ResurrectionsThisRun = 0;
		GameData.PowerupsCollected = 0;
		GameData.HasPostedToFacebook = false;
		GameData.HasPostedToTwitter = false;
		GameData.HasSeenDeathScreenThisRun = false;
		
		GameData.HasJustBeenInRun = true;

		//Cleanup Chavs
		if(m_ChavManager == null)
        {
            m_ChavManager = FindObjectOfType(typeof(ChavManager)) as ChavManager;
        }

		m_ChavManager.DestroyAll();
		
		//Load data
		GameData.DoubleJumpQuantity = PlayerData.DoubleJump;
		GameData.ResurrectionQuantity = PlayerData.Resurrection;
		GameData.BoostQuantity = PlayerData.Boost;
		GameData.SuperBoostQuantity = PlayerData.SuperBoost;
		
		GameData.HasDoubleCoinsUpgrade = false;
		// The double coins upgrade is on only when the secure int stored under dblCoins equals 1.
		GameData.HasDoubleCoinsUpgrade = PlayerData.GetIntSecure("dblCoins") == 1;
		
		GameData.AllowTilting = false;
		
		//Create player
		AGCharacterData charData = AGCharacterData.GetDataForID(PlayerData.SkinSelected);
		// The character is spawned far below the track; the first UpdatePosition call moves it
		// onto the first cell.
		m_PlayerObject = (GameObject)Instantiate(Resources.Load(GetSelectedCharacterResourcePath()),new Vector3(0.13f,-100.7f,-2.1f),Quaternion.Euler(0,0,0));

		
		PlayerTransform = m_PlayerObject.transform;
		
		m_PreviousPositionForCoinCalc = Vector3.zero;
		
		// The Hotdog slide clip plays at half speed (0.35 against 0.7), which matches its slide of
		// 2 seconds instead of 1 in SLIDEMOFO.
		if(PlayerData.SkinSelected == AGCharacterData.Hotdog.ID)
		{
			GameConstants.AnimationSpeedSlide = 0.35f;
		}
		else
		{
			GameConstants.AnimationSpeedSlide = 0.7f;
		}

		// Starting run speed is SpeedStart multiplied by both speed upgrade factors from
		// PlayerData.
		GameData.PlayerRunSpeed = GameConstants.SpeedStart * PlayerData.FasterSpeed * PlayerData.FasterSpeed2;

		/* Start the Player animations */
		InitializePlayerAnimations();
		
		
		/* Create the camera target */
		cameraTarget = new GameObject();
		cameraTarget.name = "Camera Lookat";
		// The lookat target starts 0.25 above the player and 0.1 ahead along z; UpdatePosition
		// repositions it every step after that.
		cameraTarget.transform.position = PlayerTransform.position;
		cameraTarget.transform.position += new Vector3(0.0f, 0.25f , 0.1f);
		
		m_CameraTargetTransform = cameraTarget.transform;
		
		/* Setup values for the algorthim */
		GameData.PlayerCurrentCell = TempleRunClass.m_cells[0];
		
		// Each run starts on the first generated cell facing north, with no turn queued.
		m_PlayerDirection = enCellDir.North;
		m_PlayerNextDirection = enCellDir.North;
		m_PlayerPreviousCellDirection = enCellDir.North;
		
		m_PlayerSlide = 0.0f;
		GameData.DistanceThisRun = 0;
		
		// The shield and wings attach to a ShieldPoint child if the prefab has one, otherwise to
		// the transform of the first SkinnedMeshRenderer found; with neither, reading .transform
		// throws.
		ShieldPoint shieldPoint = m_PlayerObject.GetComponentInChildren<ShieldPoint>();
		bool shieldPointNull = shieldPoint==null;
		
		
		//Find an attach point for the shield effect
		Transform shieldAttachPoint = shieldPointNull ? m_PlayerObject.GetComponentInChildren<SkinnedMeshRenderer>().transform : shieldPoint.transform;
		
		/* Wings */
		Vector3 wingsLocation = PlayerTransform.position + new Vector3(0.0f, 0.02f, -0.001f );	
		// Wings face the opposite way on the y axis, loop their idle clip at 1.4 speed, and stay
		// hidden until a resurrection is used.
		m_WingsInstance = Instantiate(WingPrefab, wingsLocation, Quaternion.Euler(0,180,0)) as GameObject;
		SetAnimationSpeed(m_WingsInstance, "idle", 1.4f);
		m_WingsInstance.transform.parent = shieldAttachPoint;
		m_WingsInstance.SetActive(false);
		
		m_WingsOrangeInstance = Instantiate(WingOrangePrefab, wingsLocation, Quaternion.Euler(0,180,0)) as GameObject;
		SetAnimationSpeed(m_WingsOrangeInstance, "idle", 1.4f);
		m_WingsOrangeInstance.transform.parent = shieldAttachPoint;
		m_WingsOrangeInstance.SetActive(false);
		
		/* Shadow */
		m_PlayerShadow = (GameObject)Instantiate(ShadowPrefab,new Vector3(-10000,-10000,-10000),Quaternion.identity);
		PlayerShadowTransform = m_PlayerShadow.transform;
		
		//Billboard vars
		m_PowerupBillboard = AVUtility.CreateBillboardWithMaterial(null,0.02f);
		// The billboard is parented to the player and stays hidden until a magnet is collected.
		m_PowerupBillboard.transform.position = m_PlayerObject.transform.position;
		m_PowerupBillboard.transform.parent = m_PlayerObject.transform;
		m_PowerupBillboard.renderer.enabled = false;
		
		//Shield effect
		m_ShieldInstance = AVUtility.Instantiate(ShieldPrefab);
		m_ShieldInstance.transform.parent = shieldAttachPoint;
		m_ShieldInstance.transform.localPosition = new Vector3(0.0f,0,0);

		// Offsets from the character data apply only when the prefab has a ShieldPoint; the two
		// wing instances share one position offset and an optional rotation.
		if(!shieldPointNull)
		{			
			//Override the local settings on the Gran so they match the prefab
			m_ShieldInstance.transform.localPosition = charData.ShieldPositionOffset;
			
			//Now override the wing position, since they are also in the game object
			m_WingsInstance.transform.localPosition = m_WingsOrangeInstance.transform.localPosition = charData.WingsPositionOffset;
			
			//Override the wing rotation
			if(charData.UseWingRotationOverride)
				m_WingsInstance.transform.localRotation = m_WingsOrangeInstance.transform.localRotation = Quaternion.Euler(charData.WingsRotation);
		}

		m_ShieldInstance.transform.localScale = new Vector3(1,1,1);
		m_ShieldInstance.renderer.enabled = false;
		
		// The cooldown starts full, so ActivateResurrection is refused at the start of a run until
		// UpdateResurrectionTimers has run it down.
		GameData.ResurrectionCooldownLeft = GameConstants.ResurrectionTimeout;
		
		// The smoke coroutine waits for the cutscene, while the player becomes live at once.
		StartCoroutine(FireStartingSmokeParticles());
				
		
		IsDead = false;
	}

    /// <summary>
    /// Plays the double jump clip only when asked for one and the model has it; in every other case
    /// it plays the normal jump clip.
    /// </summary>
    public void AnimateJump(bool doubleJump)
    {
        if (HasAnimation(ANIM_DOUBLE_JUMP))
        {
            CrossFadeAnimation(doubleJump ? ANIM_DOUBLE_JUMP : ANIM_JUMP, 0.3f);
        }
        else
        {
            CrossFadeAnimation(ANIM_JUMP, 0.3f);
        }
    }
    /// <summary>
    /// If any clip is playing, all clips are stopped and the slide starts from its first frame; if
    /// nothing plays, the slide is blended in instead.
    /// </summary>
    public void AnimateSlide()
    {
        if (m_PlayerObject.animation.IsPlaying(ANIM_SLIDE) || m_PlayerObject.animation.isPlaying)
        {
            m_PlayerObject.animation.Stop();
            m_PlayerObject.animation.Play(ANIM_SLIDE, PlayMode.StopAll);
        }
        else
        {
            m_PlayerObject.animation.Blend(ANIM_SLIDE);
        }
    }
	
	
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so it returns 0, 1 or 2: 1 gives
    /// kick, 2 gives backflip and 0 falls to punch, each with chance one third.
    /// </summary>
    public void AnimateAttack()
    {
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 1:
                CrossFadeAnimation(ANIM_ATTACK_1, 0.1f);
                break;
            case 2:
                CrossFadeAnimation(ANIM_ATTACK_2, 0.1f);
                break;
            default:
                CrossFadeAnimation(ANIM_ATTACK_3, 0.1f);
                break;
        }
    }

    public void AnimateSplatDeath()
    {
        // Characters with V2 clip names play death_splat; others play trip for Cupid and run_look
        // for the rest.
        if (AGCharacterData.GetDataForID(PlayerData.SkinSelected).UsingV2AnimationNames)
        {
            PlayAnimation(ANIM_DEATH_SPLAT);
        }
        else
        {
            if (PlayerData.SkinSelected == AGCharacterData.Cupid.ID)
            {
                m_PlayerObject.animation.Play(ANIM_TRIP);
            }
            else
            {
                m_PlayerObject.animation.Play(ANIM_RUN_LOOK);
            }
        }
    }

    /// <summary>
    /// Older characters queue dive after trip, so the dive starts when the trip clip ends.
    /// </summary>
    public void AnimateTripDeath()
    {
        if (AGCharacterData.GetDataForID(PlayerData.SkinSelected).UsingV2AnimationNames)
        {
            PlayAnimation(ANIM_DEATH_TRIP);
        }
        else
        {
            m_PlayerObject.animation.Play(ANIM_TRIP);
            m_PlayerObject.animation.PlayQueued(ANIM_DIVE);
        }
    }

    /// <summary>
    /// UpdateJump and UpdateSlide call this every step while grounded or not sliding. It restarts
    /// the run clip only when the player is not sliding, not airborne, not attacking and not dead.
    /// </summary>
    public void OnAnimationFinished()
	{
		if(m_PlayerSlide <= 0 && m_PlayerJumpHeight <= 0 && !IsPlayingAttackAnimation() && !IsDead)
		{
            m_PlayerObject.animation.Play(ANIM_RUN);
		}
	}

    private bool IsPlayingAttackAnimation()
    {
        return IsPlaying(ANIM_ATTACK_1) || IsPlaying(ANIM_ATTACK_2) || IsPlaying(ANIM_ATTACK_3);
    }

    /// <summary>
    /// Sets the starting clip speeds for a new character. The run clip speed follows the run speed;
    /// Cupid's jump clips are 2.5 times and slide 1.5 times faster than the others.
    /// </summary>
    private void InitializePlayerAnimations()
    {
        SetAnimationSpeed(ANIM_RUN, GameData.PlayerRunSpeed * GameConstants.AnimationSpeedRun * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_RUN_LOOK, 0.5f);

        if (PlayerData.SkinSelected == AGCharacterData.Cupid.ID)
        {
            TorriRo.Debug.Trace("GamePlayer", "Hack: Speedup Cupid Animations");
            SetAnimationSpeed(ANIM_DOUBLE_JUMP, GameConstants.AnimationSpeedJump * PlayerUpdateTimeMultiplier * 2.5f);
            SetAnimationSpeed(ANIM_JUMP, GameConstants.AnimationSpeedJump * PlayerUpdateTimeMultiplier * 2.5f);
            SetAnimationSpeed(ANIM_SLIDE, GameConstants.AnimationSpeedSlide * PlayerUpdateTimeMultiplier * 1.5f);
        }
        else
        {
            SetAnimationSpeed(ANIM_DOUBLE_JUMP, GameConstants.AnimationSpeedJump * PlayerUpdateTimeMultiplier);
            SetAnimationSpeed(ANIM_JUMP, GameConstants.AnimationSpeedJump * PlayerUpdateTimeMultiplier);
            SetAnimationSpeed(ANIM_SLIDE, GameConstants.AnimationSpeedSlide * PlayerUpdateTimeMultiplier);
        }
        
        SetAnimationSpeed(ANIM_ATTACK_1, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_ATTACK_2, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_ATTACK_3, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
    }

    /// <summary>
    /// Called every step. The run clip tracks the current run speed times the multiplier; jump and
    /// slide speeds use the multiplier capped at 1, matching how UpdateJump and UpdateSlide scale
    /// their timers, so a sprint does not shorten them. Nothing but the run clip changes while the
    /// multiplier is exactly 1.
    /// </summary>
    private void UpdateAnimationSpeeds()
    {
        SetAnimationSpeed(ANIM_RUN, GameConstants.AnimationSpeedRun * (PlayerUpdateTimeMultiplier) * (GameData.PlayerRunSpeed));
        if (PlayerUpdateTimeMultiplier != 1)
        {
            SetAnimationSpeed(ANIM_JUMP, GameConstants.AnimationSpeedJump * (PlayerUpdateTimeMultiplier < 1 ? PlayerUpdateTimeMultiplier : 1));
            SetAnimationSpeed(ANIM_SLIDE, GameConstants.AnimationSpeedSlide * (PlayerUpdateTimeMultiplier < 1 ? PlayerUpdateTimeMultiplier : 1));

            SetAnimationSpeed(ANIM_ATTACK_1, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
            SetAnimationSpeed(ANIM_ATTACK_2, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
            SetAnimationSpeed(ANIM_ATTACK_3, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
        }
    }
	
	/// <summary>
	/// The overloads without a GameObject act on the current character; the others accept any
	/// object with an Animation component, such as the wings.
	/// </summary>
	bool IsPlaying(string animationName)
	{
		return IsPlaying(m_PlayerObject, animationName);
	}

    bool IsPlaying(GameObject go, string animationName)
    {
        if (!HasAnimation(go, animationName))
        {
            return false;
        }

        return GetAnimation(go).IsPlaying(animationName);
    }

    bool HasAnimation(string animationName)
    {
        return HasAnimation(m_PlayerObject, animationName);
    }

    bool HasAnimation(GameObject go, string animationName)
    {
        // The Animation indexer returns null for a clip name the model lacks, so this is the
        // existence check used by every helper here.
        return GetAnimation(go)[animationName] != null;
    }

	void SetAnimationSpeed(string animationName, float speed)
	{
		SetAnimationSpeed(m_PlayerObject, animationName, speed);
	}
	
	void SetAnimationSpeed(GameObject go, string animationName, float speed)
	{
		// Missing clips are logged and skipped, so characters with different clip sets can share
		// these calls.
		if(!HasAnimation(go, animationName))
		{
			AnimationLog("Could not set speed for animation [" + animationName + "] (Does not exist)");
			return;
		}
		
		GetAnimation(go)[animationName].speed = speed;
	}

    void PlayAnimation(string animationName)
    {
        PlayAnimation(m_PlayerObject, animationName);
    }

    void PlayAnimation(GameObject go, string animationName)
	{
		if(!HasAnimation(go, animationName))
		{
			AnimationLog("Could not play animation [" + animationName + "] (Does not exist)");
			return;
		}
		
		GetAnimation(go).Play(animationName);	
	}


    void CrossFadeAnimation(string animationName, float fadeLength = 0.3f)
	{
		CrossFadeAnimation(m_PlayerObject, animationName, fadeLength);
	}

    void CrossFadeAnimation(GameObject go, string animationName, float fadeLength = 0.3f)
	{
		if(!HasAnimation(go, animationName))
		{
			AnimationLog("Could not cross fade animation [" + animationName + "] (Does not exist)");
			return;
		}
		
		GetAnimation(go).CrossFade(animationName, fadeLength);
	}
	
	/// <summary>
	/// Uses the legacy animation property, which is null when the object has no Animation
	/// component.
	/// </summary>
	Animation GetAnimation(GameObject go)
	{
		return go.animation;
	}

    /// <summary>
    /// Calls are compiled only where DEBUG_ANIMATIONS is defined, as it is at the top of this file.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_ANIMATIONS")]
    void AnimationLog(string msg)
    {
        Debug.LogWarning("Player Animation: " + msg);
    }	
	
    private void OnSwipeUp()
    {
        this.Jump();
    }

    private void OnSwipeDown()
    {
       	SLIDEMOFO ();
    }

    /// <summary>
    /// Only queues the new direction relative to the current one (north to west, east to north,
    /// south to east, west to south); UpdateObstacles applies it when the player is halfway through
    /// a corner cell. Refused while invincible, sprinting faster than normal, or after a turn on
    /// this cell.
    /// </summary>
    private void OnSwipeLeft()
    {
	    if ((GameData.GameState == GameState.Playing) && !this.IsDead && !GameData.IsPaused && !GameData.IsInvincible && PlayerUpdateTimeMultiplier <= 1 && !m_HasTurned)
        {
            if (this.m_PlayerDirection == enCellDir.North)
            {
                this.m_PlayerNextDirection = enCellDir.West;
            }
            if (this.m_PlayerDirection == enCellDir.East)
            {
                this.m_PlayerNextDirection = enCellDir.North;
            }
            if (this.m_PlayerDirection == enCellDir.South)
            {
                this.m_PlayerNextDirection = enCellDir.East;
            }
            if (this.m_PlayerDirection == enCellDir.West)
            {
                this.m_PlayerNextDirection = enCellDir.South;
            }
			
			// Sets the one-turn-per-cell lock even when the queued direction later matches no
			// exit.
			m_HasTurned = true;
        }
    }

    /// <summary>
    /// Mirror of OnSwipeLeft: north to east, east to south, south to west, west to north, with the
    /// same conditions and lock.
    /// </summary>
    private void OnSwipeRight()
    {
		if ((GameData.GameState == GameState.Playing) && !this.IsDead && !GameData.IsPaused && !GameData.IsInvincible && PlayerUpdateTimeMultiplier <= 1 && !m_HasTurned)
        {
            if (this.m_PlayerDirection == enCellDir.North)
            {
                this.m_PlayerNextDirection = enCellDir.East;
            }
            if (this.m_PlayerDirection == enCellDir.East)
            {
                this.m_PlayerNextDirection = enCellDir.South;
            }
            if (this.m_PlayerDirection == enCellDir.South)
            {
                this.m_PlayerNextDirection = enCellDir.West;
            }
            if (this.m_PlayerDirection == enCellDir.West)
            {
                this.m_PlayerNextDirection = enCellDir.North;

            }
			m_HasTurned = true;
        }
    }

	private void HandleM_InputManagerTouchBegin (object sender, Touch t)
	{
		if(GameData.GameState == GameState.Playing)
		{
			// Touch positions count from the bottom left. Example: with a screen height of 1000
			// and a height multiplier of 1, the area covers x from width minus 120 to width and y
			// from 750 to 900.
			Rect resurrectArea = new Rect(Screen.width - 120, Screen.height - (250 * DrawingSettings.HeightMultiplier), 120, (150 * DrawingSettings.HeightMultiplier));
			bool startedInResurrectionArea = resurrectArea.Contains(t.position);
			
			if(startedInResurrectionArea)
				rezTouchStart = true;
		}
	}

	private void HandleM_InputManagerTouchEnded (object sender, Touch t)
	{
		if(GameData.GameState == GameState.Playing)
		{
			Rect resurrectArea = new Rect(Screen.width - 120, Screen.height - (250 * DrawingSettings.HeightMultiplier), 120, (150 * DrawingSettings.HeightMultiplier));
			bool endedInResurrectionArea = resurrectArea.Contains(t.position);

			// A resurrection fires only when the touch both started and ended inside the area, so
			// a swipe that passes through it does not count.
			if(endedInResurrectionArea && rezTouchStart)
			{
				ActivateResurrection();
			}
		}
		
		// Cleared after every touch end, including outside play, so a stale start cannot pair with
		// a later touch.
		rezTouchStart = false;
	}

	private void Jump()
	{
		if(!GameData.IsCutscenePlaying)
		{
			// On the ground this is a normal jump; in the air it tries a double jump. During a
			// cutscene only the sound plays.
			if(m_PlayerJumpHeight <= 0)
			{
				AudioManager.PlayJump();
				ApplyJumpForce(false);			
			}
			else
			{
				DoubleJump();
			}
		}
		else
		{
			AudioManager.PlayJump();
		}
	}
	
	private void DoubleJump()
	{
		if(m_AllowDoubleJump)
		{
			// A permanent unlock allows double jumps without spending any; otherwise one is
			// consumed from the stock, and at zero stock nothing happens.
			if (PlayerData.PermaDoubleJump == 1)
			{
				AudioManager.PlayJump();

				ApplyJumpForce(true);
			}
			else if(GameData.DoubleJumpQuantity > 0)
			{
				GameData.DoubleJumpQuantity--;
				GameData.DoubleJumpHUDString = GameData.DoubleJumpQuantity.ToString();

				AudioManager.PlayJump();
				ApplyJumpForce(true);
			}
		}
	}
	
	private void ApplyJumpForce(bool doubleJump)
	{
		// A ground jump re-enables the double jump and a double jump disables it. Both reset the
		// upward velocity to PlayerJumpForce and cancel any slide.
		m_AllowDoubleJump = !doubleJump;
		
		m_PlayerJumpVelocity = GameConstants.PlayerJumpForce;
		m_PlayerSlide = 0.0F; // to stop sliding
		
		AnimateJump(doubleJump);
		
		Mission.AddProgressToMissions(doubleJump ? MissionType.DoubleJump : MissionType.Jump, 1f);
	}


	/// <summary>
	/// Calls to this method compile only in editor builds, where UNITY_EDITOR is defined.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void UpdateAIController()
	{
	}

	/// <summary>
	/// Saves a screenshot only while screenshotMode is set.
	/// </summary>
	private void AI_TakeScreenshot()
	{
		if(GameConstants.screenshotMode)
		{
			NGUIResolutionManager.SaveScreenshot();
		}
	}

	/// <summary>
	/// Loads the currently selected character, re-applies clip speeds (trip and roll at 3), and
	/// builds a lookat target parented to the new player transform.
	/// </summary>
	public void ChangeSkin()
	{
	    string path = this.GetSelectedCharacterResourcePath();

        // load the new character
		GameObject characterPrefab = (GameObject)Resources.Load(path);
        
		// load the character
		m_PlayerObject = (GameObject)Instantiate(characterPrefab,new Vector3(0.13f,-100.7f,-2.1f),Quaternion.Euler(0,0,0));
		PlayerTransform = m_PlayerObject.transform;
		
		GameData.PlayerRunSpeed = GameConstants.SpeedStart * PlayerData.FasterSpeed * PlayerData.FasterSpeed2;
		
		// Reset animation speeds 
		SetAnimationSpeed(ANIM_RUN, GameData.PlayerRunSpeed * GameConstants.AnimationSpeedRun * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_RUN_LOOK, 0.5f);
        
        SetAnimationSpeed(ANIM_JUMP, GameConstants.AnimationSpeedJump * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_SLIDE, GameConstants.AnimationSpeedSlide * PlayerUpdateTimeMultiplier);
        
        SetAnimationSpeed(ANIM_ATTACK_1, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_ATTACK_2, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);
        SetAnimationSpeed(ANIM_ATTACK_3, GameConstants.AnimationSpeedAttack * PlayerUpdateTimeMultiplier);

        SetAnimationSpeed(ANIM_TRIP , 3.0f);
        SetAnimationSpeed("roll", 3.0f);
        
        cameraTarget = new GameObject();
		cameraTarget.name = "Camera Lookat";
		cameraTarget.transform.position = PlayerTransform.position;
		cameraTarget.transform.parent = PlayerTransform;
		
		cameraTarget.transform.position += new Vector3(0.0f, 0.25f , 0.1f);
		
		m_CameraTargetTransform = cameraTarget.transform;
	}

	/// <summary>
	/// Runs one player step. The order matters: UpdatePosition rebuilds the position from the cell,
	/// UpdateLean then offsets it sideways, and collisions use that final position before
	/// UpdateObstacles can move the player to the next cell.
	/// </summary>
	public void UpdatePlayer(float dt)
	{
		// The whole step is frozen while the resurrection prompt is open.
		if(this.m_IsInResurrectionMenu)
		{
            return;
		}
		
	    if(!IsDead)
	    {
			m_LeaningLeft = false;
			m_LeaningRight = false;
	        
			//Update powerup billboard's position
			m_PowerupBillboard.transform.position = m_PlayerObject.transform.position + new Vector3(0, 0.25f, 0.0f);
			
	        UpdateInput();
	        UpdateTimer(dt);
	        UpdatePosition(dt);
	        UpdateLean(dt);
	        UpdateCollisions(dt);	//whether there's hit chavs/charity collectors/etc from the cell they're on
	        UpdatePowerupEffects(dt);
			
			UpdateAnimationSpeeds();
	        
	        UpdateTutorial();
			
			UpdateStumble(dt);
	        
	        UpdateResurrectionTimers(dt);
	    }
	    else if(rollingForward)
		{
			// Dive death arc: 1.2 units per second forward, starting vertical speed 1.5 and
			// gravity 5. Example: the body peaks after about 0.3 seconds at about 0.225 height
			// before landing and sliding along y 0.
			m_PlayerObject.transform.Translate(Vector3.forward * 1.2f * dt);
			
	        m_PlayerObject.transform.position += new Vector3(0.0f, deathYVel * dt, 0.0f);
	        deathYVel -= 5.0f * dt;
			
			if(m_PlayerObject.transform.position.y < 0)
			{
				m_PlayerObject.transform.position = new Vector3(m_PlayerObject.transform.position.x, 0,m_PlayerObject.transform.position.z);
			}
		}
		else if(m_PlayerObject.transform.position.y > 0) //Put player back down onto the ground
		{
			// Other deaths sink the body at 1 unit per second until it is no longer above ground.
			m_PlayerObject.transform.Translate(Vector3.up * -1.0f * dt);
		}


	    // Achievement thresholds are checked on every step, including steps spent dead.
	    AwardAchievementsBeforeEnd();
	}

    /// <summary>
    /// Coins, powerups and chavs are tested against the current cell before UpdateObstacles can
    /// advance the cell, so pickups at the end of a cell are not missed.
    /// </summary>
    private void UpdateCollisions(float dt)
    {
        Vector3 playerPosition = PlayerTransform.position;

        UpdateCoins(playerPosition);
        UpdatePowerUpCollisions(playerPosition);
        
        UpdateChavs(playerPosition);
		UpdateObstacles();
    }

    private void UpdateTutorial()
    {
        if (GameData.PlayerCurrentCell.ForcedCellType == false)
        {
            // On a cell not forced by the tutorial, passing 100 distance ends the tutorial, stores
            // FinishedTutorial in PlayerPrefs and sets the distance back to 25, which keeps the
            // camera and tilt logic keyed to 25 active.
            if (GameData.DistanceThisRun > 100 && GameData.IsInTutorial)
            {
	            GameData.IsInTutorial = false;
				
                GameData.DistanceThisRun = 25;
                PlayerPrefs.SetInt("FinishedTutorial", 1);
                PlayerData.SaveAll();
                Flurry.TrackEvent("FinishedTutorial");
				
				GA.Event("FirstOpen", "TutorialCompleted", PlayerPrefs.GetInt("TotalNumberOfRuns", 0).ToString());
            }
        }
    }

    private void OnSwipeReceived(object sender, InputManager.Swipe s)
    {
        if ((GameData.GameState == GameState.Playing) && !this.IsDead && !GameData.IsPaused)
        {
            // Left and right turns are refused while invincible, sprinting or after a turn on this
            // cell; slide and jump swipes are always passed on while playing.
            if (!(GameData.IsInvincible || PlayerUpdateTimeMultiplier > 1 || m_HasTurned))
            {
                if (s == InputManager.Swipe.Left)
                {
					OnSwipeLeft();
                }

                if (s == InputManager.Swipe.Right)
                {
                    OnSwipeRight();
                }
            }

            if (s == InputManager.Swipe.Down)
            {
               OnSwipeDown();
            }

            if (s == InputManager.Swipe.Up)
            {
                OnSwipeUp();
            }
        }
    }

	/// <summary>
	/// A new slide starts only when less than 0.2 seconds of the previous one remain; Hotdog slides
	/// for 2 seconds and everyone else for 1. A swipe during the middle of a slide only sets
	/// hasDoubleSlid once.
	/// </summary>
	private void SLIDEMOFO()
	{
        if (this.m_PlayerSlide <= 0.2f)
        {
			if(PlayerData.SkinSelected == AGCharacterData.Hotdog.ID)//If we're the Hotdog Hero, we have a longer than average slide
			{
				m_PlayerSlide = 2;
			}
			else
			{
				m_PlayerSlide = 1;
			}

            
            // A strong downward velocity drags an airborne player to the ground quickly, so a
            // slide can interrupt a jump.
            m_PlayerJumpVelocity = -5;

            AnimateSlide();
            AudioManager.Manager.PlaySound(AudioManager.Manager.GranSlide);
            Mission.AddProgressToMissions(MissionType.Slides, 1f);
        }
        else if (m_PlayerSlide < 1.0f && !hasDoubleSlid)
        {
            // Send the player into a double slide
            hasDoubleSlid = true;

        }
	}

    private void UpdateInput()
    {
		// All keyboard and double-tap input is ignored before distance 25.
		if(GameData.DistanceThisRun < 25)
			return;
		
        // During sprint or invincibility the queued direction follows the current cell, so corners
        // are taken automatically.
        if (PlayerUpdateTimeMultiplier > 1 || GameData.IsInvincible)
        {
            this.m_PlayerNextDirection = GameData.PlayerCurrentCell.CellDirection;
        }

        // A double tap tries a resurrection, with the same checks as the touch area and the space
        // key.
        if (this.m_InputManager.HasDoubleTapped())
        {
            this.ActivateResurrection();
        }

        if (AVApplication.HasKeyboard())
        {
            // Keyboard turns are ignored while sliding. A and D both turn and lean, while Z and X
            // only lean.
            if (Input.GetKeyDown(KeyCode.LeftArrow)|| Input.GetKeyDown(KeyCode.A))
            {
                if (this.m_PlayerSlide <= 0)
                {
                    this.OnSwipeLeft();
                }
            }

            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                if (this.m_PlayerSlide <= 0)
                {
                    this.OnSwipeRight();
                }
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                this.OnSwipeDown();
            }

            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                this.Jump();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                this.ActivateResurrection();
            }
			
			if(Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.A))
			{
				m_LeaningLeft = true;
			}
			
			if(Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.D))
			{
				m_LeaningRight = true;
			}
        }
    }

    /// <summary>
    /// Needs the playing state, no resurrection already active, at least one in stock and an
    /// expired cooldown. It starts the timed wings and writes the new stock to PlayerData at once.
    /// </summary>
    public void ActivateResurrection()
    {
        if (CanUseResurrect() == false || GameData.ResurrectionQuantity <= 0 
			|| GameData.ResurrectionCooldownLeft > 0)
        {
            return;
        }

        GameData.ResurrectionTimeLeft = GameConstants.ResurrectionTime;
        GameData.ResurrectionQuantity--;
        PlayerData.Resurrection = GameData.ResurrectionQuantity;//A cheeky save
        GameData.IsResurrectionActive = true;
        GameData.ResurrectionHUDString = GameData.ResurrectionQuantity.ToString();
        m_WingsInstance.SetActive(true);
        m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
		
		Mission.AddProgressToMissions(MissionType.Resurrections, 1);
		
		NMenuManager.Manager.OnResurrectionUsed();
    }
	
	/// <summary>
	/// Used after the resurrection prompt: no stock or cooldown check, and the player's direction
	/// snaps to the current cell so a wrong turn cannot kill again.
	/// </summary>
	public void ActivatePaidResurrection()
	{
        GameData.IsResurrectionActive = true;
		m_PlayerDirection = GameData.PlayerCurrentCell.CellDirection;
		m_PlayerNextDirection = m_PlayerDirection;
		NMenuManager.Manager.OnResurrectionUsed();
	}
	
    /// <summary>
    /// Uses the super resurrection stock and shows the orange wings; it has no cooldown check, and
    /// nothing happens if the stock is empty.
    /// </summary>
    public void ActivateSuperResurrection()
    {
        if (CanUseResurrect() == false )
        {
            return;
        }

        if (GameData.SuperResurrectionQuantity > 0)
        {
            GameData.SuperResurrectionQuantity--;
            PlayerData.SuperResurrection = GameData.SuperResurrectionQuantity;//A cheeky save
            GameData.IsSuperResurrectionActive = true;
            m_WingsOrangeInstance.SetActive(true);
            m_WingsOrangeInstance.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        }
    }
	
	/// <summary>
	/// A resurrection cannot start outside the playing state or while either kind is already
	/// active.
	/// </summary>
	private bool CanUseResurrect()
	{
		if ((GameData.GameState != GameState.Playing))
        {
            return false;
        }

        if (GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive )
        {
            return false;
        }

        return true;
	}
	
	/// <summary>
	/// Counts down the active resurrection, starts the wing flashing at 3 seconds left, and ends
	/// the cooldown only while no resurrection is active.
	/// </summary>
	public void UpdateResurrectionTimers(float dt)
	{
		if(GameData.IsResurrectionActive)
		{
			GameData.ResurrectionTimeLeft -= dt;
		
			if(GameData.ResurrectionTimeLeft <= 3 && !m_WingsFlashing) //Make the wings flash to indicate the power is soon to revert back to normal
			{
				m_WingsFlashing = true;
				StartCoroutine(FlashWings(m_WingsInstance, 0.1F));
			}
			
			// On expiry the wings are hidden. If the player has just entered a cell (timer under
			// 0.3), the resurrection ends at once; otherwise the cell is marked, and the
			// resurrection stays active until UpdateObstacles leaves that cell and calls
			// OnUsedResurrection.
			if(GameData.ResurrectionTimeLeft <= 0)
			{
				m_WingsFlashing = false;
				Renderer wingRender = m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>();
				
				if (wingRender != null)
				{
					wingRender.enabled = false;
				}

				wingRender = m_WingsOrangeInstance.GetComponentInChildren<SkinnedMeshRenderer>();
                
				if (wingRender != null)
				{
					wingRender.enabled = false;
				}
				
                if (GameData.PlayerTimer < 0.3f) //player miraculously saved from s split second collision with an obstacle
                {
                    GameData.IsResurrectionActive = false;

                    Mission.AddProgressToMissions(MissionType.ResurrectionsWithoutUse, 1);
                }
				else if(!GameData.PlayerCurrentCell.RezUsedOnCell) //if the cell doesn't already know about the resurrection, mark it as used now
				{
					GameData.PlayerCurrentCell.RezUsedOnCell = true;
					Mission.AddProgressToMissions(MissionType.ResurrectionsWithoutUse, 1);
				}
				
				
			}
		}
		
		// The cooldown can fall below zero; ActivateResurrection only checks that it is no longer
		// positive.
		if(!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
		{
			GameData.ResurrectionCooldownLeft -= dt;
		}
	}

    /// <summary>
    /// Ends both resurrection kinds together, restarts the full cooldown and hides both wing sets.
    /// </summary>
    private void OnUsedResurrection()
    {
        GameData.ResurrectionTimeLeft = 0;
        GameData.IsResurrectionActive = false;
		GameData.IsSuperResurrectionActive = false;

		GameData.ResurrectionCooldownLeft = GameConstants.ResurrectionTimeout;

		//Wing handling
		m_WingsFlashing = false;
        Renderer wingRender = m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>();
                
		if (wingRender != null)
		{
			wingRender.enabled = false;
		}

		wingRender = m_WingsOrangeInstance.GetComponentInChildren<SkinnedMeshRenderer>();
        
		if (wingRender != null)
		{
			wingRender.enabled = false;
		}

    }

	/// <summary>
	/// Outside the tutorial the run speed grows by SpeedIncrease per scaled second, clamped to the
	/// range from MinSpeed to MaxSpeed.
	/// </summary>
	private void UpdateTimer(float dt)
	{
		if (GameData.GameState != GameState.Pause)//Run the speed timer up
		{
			if(!GameData.IsInTutorial)
			{
				GameData.PlayerRunSpeed += dt * (PlayerUpdateTimeMultiplier) * GameConstants.SpeedIncrease;
				GameData.PlayerRunSpeed = Mathf.Clamp(GameData.PlayerRunSpeed, GameConstants.MinSpeed, GameConstants.MaxSpeed);
			}
		}
		
		//If we're stumbling, run slower
		if(!DebuggingCamera && !IsDead)
		{
			// Cell progress advances by run speed per scaled second, or a quarter of that while
			// stumbling; at speed 1 one cell takes one second.
			GameData.PlayerTimer += dt * (PlayerUpdateTimeMultiplier) * (m_Stumble > 0 ? GameData.PlayerRunSpeed / 4 : GameData.PlayerRunSpeed);
			// Example: speed 1, in-game multiplier 2 and a 1/60 step give about 3.33 points per
			// step, or 200 per second.
			float scorePerSecond = 100 * dt * GameData.PlayerRunSpeed * GameData.GetCurrentInGameMultiplier();
			GameData.AddScoreToRun(scorePerSecond);
		}
	}
	
	private void UpdateStumble(float dt)
	{
		//Stumbling, to slow the player down
		if(m_Stumble > 0) 
		{
			// The stumble drops by one per scaled second and is floored at zero; the camera gets a
			// random yaw kick of up to plus or minus 5 times the remaining stumble.
			m_Stumble -= dt * (PlayerUpdateTimeMultiplier) * 1.0f;
			if(m_Stumble <= 0) m_Stumble = 0;
			
			//Camera shake randomly
			CameraManager.Instance.MainCamera.transform.Rotate(Vector3.up,UnityEngine.Random.Range(m_Stumble * -5, m_Stumble * 5));
		}
	}

    /// <summary>
    /// Handles leaving a cell, the timed obstacle checks on the current cell and corner turns. It
    /// runs last in UpdateCollisions because it can change GameData.PlayerCurrentCell.
    /// </summary>
    private void UpdateObstacles()
    {
        // Leaving a cell: the turn lock clears, one tile of distance is added and the timer
        // restarts at zero, so any overshoot past 1 is dropped.
        if (GameData.PlayerTimer >= 1)
        {
            m_HasTurned = false;

            GameData.AddDistanceToRun(GameConstants.DistancePerTile);
            GameData.PlayerTimer = 0;
            m_PlayerPreviousCellDirection = GameData.PlayerCurrentCell.CellDirection;

            // A cell where a resurrection was used ends the resurrection here and sets achievement
            // 13's progress; a second such cell in one run also sets achievement 22's.
            if (GameData.PlayerCurrentCell.RezUsedOnCell)
            {
                GameData.ResurrectionsThisRun += 1;
				
				AchievementData.Achievements[13].Progress = 1;
				
				if(GameData.ResurrectionsThisRun == 2)
				{
					AchievementData.Achievements[22].Progress = 1;
				}
				
                this.OnUsedResurrection();
            }

            stCell lastCell = GameData.PlayerCurrentCell;

            // The next cell is the neighbour in the direction stored on the cell being left, which
            // the corner logic may have changed to the branch the player chose.
            switch (GameData.PlayerCurrentCell.CellDirection)
            {
                case enCellDir.North:
                    {
                        GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourN;
                        break;
                    }

                case enCellDir.South:
                    {
                        GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourS;
                        break;
                    }

                case enCellDir.East:
                    {
                        GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourE;
                        break;
                    }

                case enCellDir.West:
                    {
                        GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourW;
                        break;
					}
            }

            // Leaving a chav bash section resets the combo to 1, counts each chav still active and
            // not smashed as missed, and removes all chavs.
            if (lastCell.CellType == enCellType.ChavBash && (GameData.PlayerCurrentCell.CellType != enCellType.ChavBash))
            {
                GameData.ChavsHit = 1;
				
				foreach(Chav chav in m_ChavManager.Chavs)
				{
					if(!chav.Smashed && chav.ChavActive)
					{
						 //You live to fight another day chav!
						Mission.AddProgressToMissions(MissionType.MissChavs, 1);
					}
				}
				
                m_ChavManager.DestroyAll();
            }

            // Obstacle missions are counted when the player leaves the cell alive; DuckJump counts
            // toward both the jump and the duck mission.
            if (lastCell.CellType == enCellType.JumpObstacle || lastCell.CellType == enCellType.JumpGap || lastCell.CellType == enCellType.DuckJump)
            {
                Mission.AddProgressToMissions(MissionType.JumpObstacle, 1);
            }
			
			if(lastCell.CellType == enCellType.DuckObstacle || lastCell.CellType == enCellType.DuckJump)
			{
				Mission.AddProgressToMissions(MissionType.DuckObstacle, 1);
			}
        }

        // A missing neighbour sends the player back to the first cell facing north.
        if (GameData.PlayerCurrentCell == null)
        {
            GameData.PlayerCurrentCell = TempleRunClass.m_cells[0];
            this.m_PlayerDirection = enCellDir.North;
            this.m_PlayerNextDirection = enCellDir.North;
            this.m_PlayerPreviousCellDirection = enCellDir.North;
        }
        else
        {
            GameData.PlayerCurrentCell.Visited = true;
        }

        // Every obstacle check below is skipped during invincibility, sprint, boost, super boost
        // or a raised time scale.
        if (!GameData.IsInvincible && !m_TimeScaleIncreaseActive && !GameData.IsSprinting && PlayerUpdateTimeMultiplier <= 1 && !GameData.IsBoosting && !GameData.IsSuperBoosting)
        {
			if(GameData.PlayerCurrentCell.ContainedCollisionAreas != null)
			{
				foreach(CellCollisionArea collisionArea in GameData.PlayerCurrentCell.ContainedCollisionAreas)
				{
					// A collision area hits when the timer is inside its length window and the
					// tilt is inside its lean window; jumpable areas are skipped while airborne
					// and duckable ones while sliding.
					if(GameData.PlayerTimer >= collisionArea.LengthStart && 
						GameData.PlayerTimer <= collisionArea.LengthEnd && 
						m_tilt <= collisionArea.LeanEnd && 
						m_tilt >= collisionArea.LeanStart)
					{
						if(collisionArea.Jumpable && m_PlayerJumpHeight > 0)
						{
							continue;	
						}
						
						if(collisionArea.Duckable && m_PlayerSlide > 0)
						{
							continue;
						}

               			HitObstacle();
					}
				}
			}

            // DuckJump can be dodged by either jumping or sliding, but never while stumbling. With
            // wings active the cell is marked instead of killing the player.
            if (GameData.PlayerCurrentCell.CellType == enCellType.DuckJump)
            {
                if (GameData.PlayerTimer >= 0.475f && GameData.PlayerTimer <= 0.525f) //Bit of leeway
                {
                    if ((m_PlayerJumpHeight <= 0 && m_PlayerSlide <= 0) || m_Stumble > 0) //Gran is not doing the correction movement
                    {
                        // Chav got him
                        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                        {
                            KillPlayer(false);
                        }
                        else
                        {
                            // had magic wings, check this cell for collisions
                            GameData.PlayerCurrentCell.RezUsedOnCell = true;
                        }
                    }
                }
            }

            // DuckObstacle needs a slide during the 0.45 to 0.55 window.
            if (GameData.PlayerCurrentCell.CellType == enCellType.DuckObstacle)
            {
                if (GameData.PlayerTimer >= 0.45f && GameData.PlayerTimer <= 0.55f) //Bit of leeway
                {
                    if (m_PlayerSlide <= 0 || m_Stumble > 0) //Gran is not doing the correction movement
                    {
                        // Chav got him
                        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                        {
                            KillPlayer(false);
                        }
                        else
                        {
                            // had magic wings, check this cell for collisions
                            GameData.PlayerCurrentCell.RezUsedOnCell = true;
                        }
                    }
                }
            }

            // NonJump kills a player who is airborne or stumbling in the 0.45 to 0.55 window.
            if (GameData.PlayerCurrentCell.CellType == enCellType.NonJump)
            {
                if (GameData.PlayerTimer >= 0.45f && GameData.PlayerTimer <= 0.55f) //Bit of leeway
                {
                    if (m_PlayerJumpHeight > 0 || m_Stumble > 0) //Gran is not doing the correction movement
                    {
                        // Chav got him
                        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                        {
                            KillPlayer(false);
                        }
                        else
                        {
                            // had magic wings, check this cell for collisions
                            GameData.PlayerCurrentCell.RezUsedOnCell = true;
                        }
                    }
                }
            }

            // JumpObstacle needs the player airborne inside the window given by the two
            // GameConstants timers.
            if (GameData.PlayerCurrentCell.CellType == enCellType.JumpObstacle)
            {
                if (GameData.PlayerTimer >= GameConstants.ObstacleJumpMinTimer && GameData.PlayerTimer <= GameConstants.ObstacleJumpMaxTimer) //Bit of leeway
                {
                    if (m_PlayerJumpHeight <= 0 || m_Stumble > 0) //Gran is not doing the correction movement
                    {
                        // Chav got him
                        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                        {
                            KillPlayer(false);
                        }
                        else
                        {
                            // had magic wings, check this cell for collisions
                            GameData.PlayerCurrentCell.RezUsedOnCell = true;
                        }
                    }
                }
            }

            // Between 0.3 and 0.6, a tilt of at least 0.05 on the ground is lethal here; being
            // airborne avoids it.
            if (GameData.PlayerCurrentCell.CellType == enCellType.LedgeLeft) //Ledge Left
            {
                if (GameData.PlayerTimer >= 0.3f && GameData.PlayerTimer <= 0.6f
                    && m_tilt >= 0.05F && m_PlayerJumpHeight <= 0)
                {
                    if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                    {
                        KillPlayer(false);
                    }
                    else
                    {
                        // had magic wings, check this cell for collisions
                        GameData.PlayerCurrentCell.RezUsedOnCell = true;
                    }
                }
            }

            // Mirror of the left ledge: a tilt of at most -0.05 on the ground between 0.3 and 0.6
            // is lethal.
            if (GameData.PlayerCurrentCell.CellType == enCellType.LedgeRight) //Ledge Right
            {
                if (GameData.PlayerTimer >= 0.3f && GameData.PlayerTimer <= 0.6f
                    && m_tilt <= -0.05F && m_PlayerJumpHeight <= 0)
                {
                    if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                    {
                        KillPlayer(false);
                    }
                    else
                    {
                        // had magic wings, check this cell for collisions
                        GameData.PlayerCurrentCell.RezUsedOnCell = true;
                    }

                }
            }

            // JumpGap uses exclusive bounds, unlike the other windows, and needs the player
            // airborne.
            if (GameData.PlayerCurrentCell.CellType == enCellType.JumpGap)
            {
                if (GameData.PlayerTimer > GameConstants.ObstacleBrokenTileMinTimer && GameData.PlayerTimer < GameConstants.ObstacleBrokenTileMaxTimer)
                {
                    if (m_PlayerJumpHeight <= 0 || m_Stumble > 0)
                    {
                        //Player has fallen for the chavs trap
                        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                        {
                            KillPlayer(false);
                        }
                        else
                        {
                            GameData.PlayerCurrentCell.RezUsedOnCell = true;
                        }
                    }
                }
            }

			
        }

        // Corner handling starts halfway through a cell whose direction differs from the previous
        // cell's, and the check repeats on every later step in that cell.
        if (GameData.PlayerTimer >= 0.5 && m_PlayerPreviousCellDirection != GameData.PlayerCurrentCell.CellDirection)
        {
            // Changes direction on corner

            //first, check if we've used a delayed turn.
            //if we have, do this now.
            if (m_PlayerDirection != m_PlayerNextDirection)
            {
                m_PlayerDirection = m_PlayerNextDirection;
            }

            // A direction matching neither the main nor the secondary exit is fatal: the player is
            // pushed 0.35 forward and killed. With wings active the player is instead turned onto
            // the main exit and the cell is marked.
            if (m_PlayerDirection != GameData.PlayerCurrentCell.CellDirection && m_PlayerDirection != GameData.PlayerCurrentCell.CellDirectionSecondary)
            {
                if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
                {
                    this.PlayerTransform.Translate(Vector3.forward * 0.35f);
                    if (m_PlayerJumpHeight > 0)
                    {
                        // flying hide from 90 degree angled chav
                        KillPlayer(false);
                    }
                    else
                    {
                        //wrongturn
                        KillPlayer(false);
                    }
                }
                else
                {
                    m_PlayerDirection = GameData.PlayerCurrentCell.CellDirection;
                    m_PlayerNextDirection = m_PlayerDirection;
                    GameData.PlayerCurrentCell.RezUsedOnCell = true;
                }
            }
            else
            {
                // Lateral movement corner

                if (GameData.PlayerCurrentCell.CellDirectionSecondary != enCellDir.None)
                {
                    // On a cell with two exits, the cell's main direction is rewritten to the one
                    // the player chose, so the neighbour lookup on leaving follows that branch.
                    GameData.PlayerCurrentCell.CellDirection = m_PlayerDirection;
                }
            }
        }
    }
	
	/// <summary>
	/// Shared outcome for collision areas: death without wings, a marked cell with them.
	/// </summary>
	private void HitObstacle()
	{
        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
        {
            this.KillPlayer(false);
        }
        else
        {
            GameData.PlayerCurrentCell.RezUsedOnCell = true;
        }
	}
	
	/// <summary>
	/// Integrates the jump with the time multiplier capped at 1, so slow time stretches the arc but
	/// sprint does not shorten it. Landing zeroes height and velocity and may restart the run clip.
	/// </summary>
	private void UpdateJump(float dt)
	{
		m_PlayerJumpHeight += (m_PlayerJumpVelocity) * (dt * (PlayerUpdateTimeMultiplier < 1 ? PlayerUpdateTimeMultiplier : 1));
		if(m_PlayerJumpHeight <= 0)
		{
			m_PlayerJumpHeight = 0;
			m_PlayerJumpVelocity = 0;
			OnAnimationFinished();
		}
		else
		{
			m_PlayerJumpVelocity += GameConstants.PlayerJumpGravity * (dt * (PlayerUpdateTimeMultiplier < 1 ? PlayerUpdateTimeMultiplier : 1));
		}

        // Adds to the y that UpdatePosition has just set to zero, so the jump height is applied
        // exactly once per step.
        Position.y += m_PlayerJumpHeight * GameConstants.PlayerJumpVisualMultiplier;
	}
	
	private void UpdateSlide(float dt)
	{
		if(m_PlayerSlide > 0)
		{
			m_PlayerSlide -= (dt) * (PlayerUpdateTimeMultiplier < 1 ? PlayerUpdateTimeMultiplier : 1);
			// Dust is emitted while between 0.3 and 0.7 seconds of slide remain; for a 1-second
			// slide that is from 0.3 to 0.7 seconds in.
			if((m_PlayerSlide > 0.3f && m_PlayerSlide < 0.7f)) //Spawn in some slide dust between the correct times
			{
				SlideDustParticles.Emit(1);
			}
		}
		else
		{
			OnAnimationFinished();
		}
		
	}

    /// <summary>
    /// Caches the direction whose yaw is stored in yRotation, so the yaw is recomputed only when
    /// the direction changes: north 0, east 90, south 180, west 270.
    /// </summary>
    private enCellDir newDirection = enCellDir.None;
    private float yRotation;
    private Vector3 m_PreviousPositionForCoinCalc;
	
	private void UpdatePosition(float dt)
	{
        if (m_PlayerDirection != newDirection)
        {
            if (m_PlayerDirection == enCellDir.North)
            {
                yRotation = 0;
            }

            if (m_PlayerDirection == enCellDir.South)
            {
                yRotation = 180;
            }

            if (m_PlayerDirection == enCellDir.East)
            {
                yRotation = 90;
            }

            if (m_PlayerDirection == enCellDir.West)
            {
                yRotation = 270;
            }

            newDirection = m_PlayerDirection;
        }


        Position = GameData.PlayerCurrentCell.CellPosition;

        // Offset along the travel direction runs from -3 at timer 0 to CellSpacing minus 3 at
        // timer 1. It uses the player's direction, not the cell's, so after a turn at 0.5 the
        // player continues along the new axis from the cell's position.
        float length = GameData.PlayerTimer * GameConstants.CellSpacing - 3;
        switch (m_PlayerDirection)
        {
            case enCellDir.North:
                {
                    Position.z += length;
                    break;
                }

            case enCellDir.South:
                {
                    Position.z -= length;
                    break;
                }

            case enCellDir.East:
                {
                    Position.x += length;
                    break;
                }

            case enCellDir.West:
                {
                    Position.x -= length;
                    break;
                }
        }


        float xRotation = 0.0f;

        // The height is reset every step, so only UpdateJump lifts the player.
        Position.y = 0;

        UpdateJump(dt);
        UpdateSlide(dt);


        // Pitch is kept at zero and yaw follows the travel direction.
        PlayerTransform.position = Position;
        PlayerTransform.rotation = Quaternion.Euler(xRotation, yRotation, 0);

        // The target is translated in its own rotated frame, so the 0.1 forward offset follows the
        // player's facing.
        cameraTarget.transform.position = Position;
        cameraTarget.transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);

        cameraTarget.transform.Translate(Vector3.forward * 0.1f);
        cameraTarget.transform.Translate(Vector3.up * 0.25f);
    }
	
	private void UpdateLean(float dt)
	{
		if(GameData.AllowTilting)
		{
			if(m_Stumble <= 0)
			{
				// Adding the target times 60 times dt adds exactly one target per 1/60 step,
				// independent of step size.
				m_TargetTilt = ((Input.acceleration.x * TiltSpeed) * m_TiltMultiplier);
				m_tilt += m_TargetTilt * 60 * dt;
			}

			// The camera roll is -10 times the tilt, taken before the decay below; a tilt of 0.05
			// rolls the camera by -0.5.
			GameData.CameraZRotation = (-(m_tilt * 10));
        	
			//Lerp the tilt back to the centre
			m_tilt = Mathf.Lerp(m_tilt, 0,(dt * (PlayerUpdateTimeMultiplier) * GameConstants.TiltLerpSpeed));        
			// The clamp after the lerp toward zero keeps the sideways offset within plus or minus
			// TiltRange.
			m_tilt = Mathf.Clamp(m_tilt, -GameConstants.TiltRange, GameConstants.TiltRange);
	        
			// The player's position is rebuilt on the cell's centre line each step, so this local
			// translation makes the lean an offset of m_tilt from the path, and obstacle checks
			// compare the same m_tilt.
			PlayerTransform.Translate(Vector3.right * m_tilt);
			cameraTarget.transform.Translate(Vector3.right * m_tilt * (1.0f));
		}
		
        // The shadow follows the player even when tilting is off.
        PlayerShadowTransform.position = new Vector3(PlayerTransform.position.x, 0.01f, PlayerTransform.position.z);
	}
    
    private int m_ChavCount; //Number of active chavs in the player cell
    private int m_CoinCount; //Number of active coins in the player cell
	
    private void UpdateCoins(Vector3 playerPosition)
    {
        m_CoinCount = GameData.PlayerCurrentCell.m_Coins.Count;
        if (m_CoinCount > 0)
        {
            // The list is walked backwards so RemoveAt on a collected coin leaves the indexes
            // still to visit unchanged.
            for (int i = m_CoinCount - 1; i >= 0; i--)
            {
                var coin = GameData.PlayerCurrentCell.m_Coins[i];
				
				if(!coin.IsActive)
					continue;

                // The pickup box is PickupDistance on x and z, doubled while a magnet is active,
                // and PickupDistanceY vertically.
                if (Mathf.Abs(playerPosition.x - coin.Position.x) <= (GameConstants.PickupDistance * (GameData.MagnetTimeRemaining > 0 ? 2 : 1)))
				{
	                if (Mathf.Abs(playerPosition.z - coin.Position.z) <= (GameConstants.PickupDistance * (GameData.MagnetTimeRemaining > 0 ? 2 : 1)))
					{
						if (Mathf.Abs(playerPosition.y - coin.Position.y) <= GameConstants.PickupDistanceY)
                    	{
							GameData.AddCoinsToRun(coin.MonetaryValue);

							NMenuManager.Manager.UpdateCoinDisplay();

	                        GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
	                        GameData.AddScoreToRun(10 * GameData.GetCurrentInGameMultiplier());	
							
							// The coin leaves the cell's list before CoinManager destroys it, so
							// later steps do not test it again.
							GameData.PlayerCurrentCell.m_Coins.RemoveAt(i);
							
							CoinManager.DestroyCoin(coin, CoinDestroyReason.PLAYER_PICKUP);
							AudioManager.Manager.PlaySound(AudioManager.Manager.MoneyChing);
							
							// Each coin adds 0.01 to the multiplier bar, so 100 coins raise
							// ScoreCoinMultiplier by one and light its glow for 3 seconds.
							GameData.MultiplierHeight += 0.01f;
							if(GameData.MultiplierHeight >= 1.0F)
							{
								GameData.MultiplierHeight = 0.0F;
								GameData.ScoreCoinMultiplier++;
								GameData.MultiplierGlowTime = 3;				
								NMenuManager.Manager.UpdateMultiplierDisplay();
							}
							
							if(!GameConstants.screenshotMode)
							{
								CoinParticles.Emit(1);
							}
						}
					}
				}
            }
        }
    }

    private void UpdateChavs(Vector3 playerPosition)
    {
        // Chavs waiting to spawn are added to the spawned count when the player reaches a chav
        // bash cell, which the no-missed-chav achievement compares against.
        if (GameData.PlayerCurrentCell.CellType == enCellType.ChavBash && GameData.ChavsAboutToSpawn > 0)
        {
            GameData.ChavsSpawned += GameData.ChavsAboutToSpawn;
            GameData.ChavsAboutToSpawn = 0;
        }

        m_ChavCount = m_ChavManager.Chavs.Count;

        if (m_ChavCount > 0)
        {
            for (int i = m_ChavCount - 1; i >= 0; i--)
            {
                Chav chav = m_ChavManager.Chavs[i];
                if (chav.gameObject.activeSelf)
                {
					
					//Punch close chavs
                    bool usePunchMultiplier = false;
                    // On north-south cells the z axis uses the long ChavAttackDistance and x uses
                    // 0.1, and on east-west cells the reverse, so the attack clip starts early
                    // along the direction of travel. Each chav triggers it only once.
                    if (GameData.PlayerCurrentCell.CellDirection == enCellDir.North ||
                        GameData.PlayerCurrentCell.CellDirection == enCellDir.South)
                    {
                        usePunchMultiplier = true;
                    }

                    if (Mathf.Abs(playerPosition.x - chav.Position.x) < (usePunchMultiplier ? 0.1f : GameConstants.ChavAttackDistance) && Mathf.Abs(playerPosition.z - chav.Position.z) < ((usePunchMultiplier == false) ? 0.1f : GameConstants.ChavAttackDistance)
                        && Mathf.Abs(playerPosition.y - chav.Position.y) < 0.15f && !chav.AttackAnimationApplied)
                    {
						chav.AttackAnimationApplied = true;

                        AnimateAttack();          
						
                    }
                    
                    // A chav is smashed when the player is within 0.1 on all three axes and it is
                    // not yet smashed.
                    if (Mathf.Abs(playerPosition.x - chav.Position.x) < 0.1f && Mathf.Abs(playerPosition.z - chav.Position.z) < 0.1f
                        && Mathf.Abs(playerPosition.y - chav.Position.y) < 0.1f && !chav.Smashed)
                    {
                        chav.Smashed = true;
                        chav.animation.Play("death");

                        // Example: combo 3, in-game multiplier 2 and PunkPointMultiplier 1 give 3
                        // times 100, or 300 points; the combo then rises to 4.
                        var pointsGained = GameData.ChavsHit * (50 * GameData.GetCurrentInGameMultiplier()) * PlayerData.PunkPointMultiplier;

                        // add pointst to player
                        GameData.AddScoreToRun(pointsGained);
                        GameData.ChavsHit++;
                        GameData.ChavsBashedOnRun++;
                        Mission.AddProgressToMissions(MissionType.HitChavs, 1);
						
                        // Each smash emits and awards 2 coins times both coin multipliers,
                        // truncated to an integer; the bar gains 0.02, so 50 smashes raise the
                        // multiplier.
                        CoinParticles.Emit((int)(2 * PlayerData.PunkCoinMultiplier * PlayerData.CupidCoinMultiplier));

                        GameData.MultiplierHeight += 0.02f;
                        if (GameData.MultiplierHeight >= 1.0F)
                        {
                            GameData.MultiplierHeight = 0.0F;
                            GameData.ScoreCoinMultiplier++;
                            GameData.MultiplierGlowTime = 3;
                            NMenuManager.Manager.UpdateMultiplierDisplay();
                        }

                        GameData.AddCoinsToRun((int)(2 * PlayerData.PunkCoinMultiplier * PlayerData.CupidCoinMultiplier));

                        NMenuManager.Manager.UpdateCoinDisplay();

                        GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();

                        // Chav index 1 plays the female death sound and every other index the male
                        // one.
                        if(chav.index == 1)
						{
                            AudioManager.PlayFemaleDeath();
						}
						else
						{
							AudioManager.PlayMaleDeath();
						}
                    }

                }
            }
        }
    }

    /// <summary>
    /// The powerup on the current cell is collected inside a PickupDistance box on all three axes;
    /// the magnet does not widen this box.
    /// </summary>
    private void UpdatePowerUpCollisions(Vector3 playerPosition)
    {
        if (GameData.PlayerCurrentCell.PowerUp == null)
        {
            return;
        }

        Vector3 powerUpPosition = GameData.PlayerCurrentCell.PowerUp.mesh.transform.position;
        if (Mathf.Abs(playerPosition.x - powerUpPosition.x) < GameConstants.PickupDistance && Mathf.Abs(playerPosition.z - powerUpPosition.z) < GameConstants.PickupDistance
            && Mathf.Abs(playerPosition.y - powerUpPosition.y) < GameConstants.PickupDistance)
        {
            switch (GameData.PlayerCurrentCell.PowerUp.type)
            {
                case PowerUpType.SlowTime:
                    {
						Mission.AddProgressToMissions(MissionType.PowerupSlowTime, 1);
						Mission.AddProgressToMissions(MissionType.Powerups, 1);

                        GameData.TimeSlowRemaining = PlayerData.SlowTime;
                        break;
                    }
                case PowerUpType.Sprint:
                    {
						Mission.AddProgressToMissions(MissionType.PowerupSprint, 1);
						Mission.AddProgressToMissions(MissionType.Powerups, 1);

	                    // Both the run distance and the sprint's start mark are set to the current
	                    // distance minus the pet's PowerupDistance stat, and the sprint lasts
	                    // until the distance is SprintDistances at the current level past that
	                    // mark.
	                    GameData.SprintDistancePickup = GameData.DistanceThisRun = 
						   GameData.DistanceThisRun - Pet.GetStat("PowerupDistance");
						
                        SetPlayerAsPowered();
                        break;
                    }
                case PowerUpType.CoinMultiplier:
                    {
						Mission.AddProgressToMissions(MissionType.PowerupCoinMultiplier, 1);
						Mission.AddProgressToMissions(MissionType.Powerups, 1);
						
                        // Adds enough coins to make the total the current total times the level's
                        // amount, truncated. Example: 40 coins at 1.5 add 20.
                        GameData.AddCoinsToRun(((int)(GameData.CoinsCollectedOnRun * (PlayerData.CoinMultiplierAmounts[GameData.CoinMultiplierLevel]))) - GameData.CoinsCollectedOnRun);

                        GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
                        break;
                    }
                case PowerUpType.Invincibility:
                    {
						Mission.AddProgressToMissions(MissionType.PowerupInvincibility, 1);
						Mission.AddProgressToMissions(MissionType.Powerups, 1);

	                    GameData.InvincibilityDistancePickup = GameData.DistanceThisRun =
						   GameData.DistanceThisRun - Pet.GetStat("PowerupDistance");
                        SetPlayerAsPowered();
                        break;
                    }
                case PowerUpType.TripleValue:
                    {
                        // Only records where the triple value power began; no missions are counted
                        // for it.
                        GameData.TripleValueDistancePickup = GameData.DistanceThisRun;
                        break;
                    }

                case PowerUpType.Magnet:
					{
						Mission.AddProgressToMissions(MissionType.PowerupMagnet, 1);
						Mission.AddProgressToMissions(MissionType.Powerups, 1);
						
						// The magnet lasts PlayerData.MagnetTime seconds, and the billboard is
						// shown and its flashing reset for the new magnet.
						GameData.MagnetTimeRemaining = PlayerData.MagnetTime;
						
						m_PowerupBillboard.renderer.enabled = true;
						m_MagnetFlashing = false;
						break;
					}
				
				case PowerUpType.DailyTaskLetter:
					{
						DailyTaskManager.Manager.AwardLetter();
						
						break;
					}
				
				case PowerUpType.MysteryBoxToken:
				{
					GameData.hasGotMysteryBoxTokenThisRun = true;
					break;
				}
				
				// Starts the collect rotation and sparkle and adds a collectable through the
				// collectables menu.
				case PowerUpType.CollectablesCharacter:
					CollectRotate.StartRotation();
					CollectSparkle.gameObject.SetActive(true);
					NMenuManager.Manager.GetCollectablesMenu().AddCollectable();
					GameData.hasGotCollectableThisRun = true;
					break;
				}

            // The shared effects run for every collected type, including tokens and collectables.
            GameData.PowerupsCollected++;
            PowerupStarsParticles.Emit(20);
            AudioManager.Manager.PlaySound(AudioManager.Manager.Powerup);
            NMenuManager.Manager.UpdateCoinDisplay();

			// The billboard copies the magnet's material so the icon above the player matches the
			// collected powerup.
			if(m_PowerupBillboard != null && GameData.PlayerCurrentCell.PowerUp.type == PowerUpType.Magnet)
			{
				m_PowerupBillboard.renderer.material = GameData.PlayerCurrentCell.PowerUp.mesh.renderer.material;
			}

            // Collecting any powerup recycles every powerup on every generated cell, not only the
            // one collected.
            foreach (stCell cell in TempleRunClass.m_cells)
            {
                if (cell.PowerUp != null)
                {
					PoolingManager.Recycle(cell.PowerUp.mesh);
					
					cell.PowerUp = null;
                }
            }
        }
    }

	/// <summary>
	/// Toggles the renderer of m_WingsInstance every given number of seconds until m_WingsFlashing
	/// is cleared; UpdateResurrectionTimers and OnUsedResurrection clear it and hide the renderer.
	/// </summary>
	IEnumerator FlashWings(GameObject obj, float time)
	{
		Renderer wingRender = m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>();
		
		if(wingRender != null)
		{
			while(m_WingsFlashing)
			{
				wingRender.enabled = !wingRender.enabled;
				yield return new WaitForSeconds(time);
			}
		}
	}
	
	/// <summary>
	/// Toggles the shield until m_ShieldFlashing is cleared; the code that clears the flag also
	/// hides the renderer, so the shield does not stop in a visible state.
	/// </summary>
	IEnumerator FlashShield(float time)
	{
		Renderer shieldRenderer = m_ShieldInstance.GetComponent<Renderer>();
		while(m_ShieldFlashing)
		{
			shieldRenderer.enabled = !shieldRenderer.enabled;
			yield return new WaitForSeconds(time);	
		}
	}
	
	/// <summary>
	/// Stops when the flag clears or the billboard's renderer is gone.
	/// </summary>
	IEnumerator FlashMagnet(float time)
	{
		Renderer billboardRenderer = m_PowerupBillboard.GetComponent<Renderer>();
		while(m_MagnetFlashing && billboardRenderer != null)
		{
			billboardRenderer.enabled = !billboardRenderer.enabled;
			yield return new WaitForSeconds(time);	
		}
	}
    
	/// <summary>
	/// Runs each active power, moves the time multiplier toward its target and, if no power is
	/// running, eases it back to 1.
	/// </summary>
	private void UpdatePowerupEffects(float dt)
	{
		m_ShieldInstance.transform.Rotate(0,10,0);
		
		bool inPower = false;
		
        // Slow time lowers the multiplier by 0.32 per second down to PowerupMinSpeed; at 0.32 a
        // drop of 0.5 takes about 1.6 seconds.
        if (GameData.TimeSlowRemaining > 0)
        {
            inPower = true;
            GameData.TimeSlowRemaining -= dt;

            if (PlayerUpdateTimeMultiplier > GameConstants.PowerupMinSpeed)
            {
                PlayerUpdateTimeMultiplier -= (0.32f) * dt;
                if (PlayerUpdateTimeMultiplier < GameConstants.PowerupMinSpeed)
                    PlayerUpdateTimeMultiplier = GameConstants.PowerupMinSpeed;
            }
        }

        // Sprint is active while the distance past its start mark is below the level's sprint
        // distance; the shield flashes in the last 100 and the multiplier rises by 0.6 per second
        // up to PowerupMaxSpeed.
        if (GameData.DistanceThisRun - GameData.SprintDistancePickup < PlayerData.SprintDistances[GameData.SprintLevel])
        {
            inPower = true;
            GameData.IsSprinting = true;

            if ((GameData.DistanceThisRun - GameData.SprintDistancePickup) > PlayerData.SprintDistances[GameData.SprintLevel] - 100 && !m_ShieldFlashing)
			{
				m_ShieldFlashing = true;
				StartCoroutine(FlashShield(0.1f));
			}

            if (PlayerUpdateTimeMultiplier < GameConstants.PowerupMaxSpeed)
            {
                PlayerUpdateTimeMultiplier += 0.6f * dt;
                if (PlayerUpdateTimeMultiplier > GameConstants.PowerupMaxSpeed)
                    PlayerUpdateTimeMultiplier = GameConstants.PowerupMaxSpeed;
            }

		}
        else if (GameData.PlayerTimer > 0.7f)
        {
		
            // Sprint ends only once the player is past 0.7 of a cell, and the shield is hidden
            // only when no other shield power remains.
            GameData.IsSprinting = false;
			
            if (!GameData.IsInvincible && !GameData.IsBoosting && !GameData.IsSuperBoosting)
			{
				if(m_ShieldFlashing)
				{
					m_ShieldFlashing = false;
					m_ShieldInstance.renderer.enabled = false;
				}
			}

        }

        // Boost and super boost both raise the multiplier and add extra distance, and each ends at
        // its own distance from PlayerData.
        if (GameData.IsBoosting || GameData.IsSuperBoosting)
        {
            inPower = true;

            if (PlayerUpdateTimeMultiplier < GameConstants.PowerupMaxSpeed)
            {
                PlayerUpdateTimeMultiplier += 0.6f * dt;
                if (PlayerUpdateTimeMultiplier > GameConstants.PowerupMaxSpeed)
                    PlayerUpdateTimeMultiplier = GameConstants.PowerupMaxSpeed;
            }

            if (GameData.IsBoosting && GameData.DistanceThisRun >= (PlayerData.BoostDistance - 100) && !m_ShieldFlashing)
			{
				m_ShieldFlashing = true;
				StartCoroutine(FlashShield(0.1f));
			}

            if (GameData.IsSuperBoosting && GameData.DistanceThisRun >= (PlayerData.SuperBoostDistance - 100) && !m_ShieldFlashing)
			{
				m_ShieldFlashing = true;
				StartCoroutine(FlashShield(0.1f));
			}

            if (GameData.IsBoosting && GameData.DistanceThisRun >= PlayerData.BoostDistance)
            {
                GameData.IsBoosting = false;
                GameData.DistanceThisRun = PlayerData.BoostDistance;
			
				m_ShieldFlashing = false;
				m_ShieldInstance.renderer.enabled = false;
                // When a boost ends, the distance is clamped to the boost distance and the run
                // speed drops to 0.65 (0.8 after a super boost).
                GameData.PlayerRunSpeed = 0.65f;
            }
            else if (GameData.IsBoosting)
            {
                // Adds 25 distance per second (100 for super boost) through the fractional
                // accumulator; only whole units reach the run distance.
                m_BoostDistance += 25f * dt;
                GameData.AddDistanceToRun((int)m_BoostDistance);
                m_BoostDistance -= (int)m_BoostDistance;
				GameData.PlayerRunSpeed = GameData.PlayerRunSpeed;
            }

            if (GameData.IsSuperBoosting && GameData.DistanceThisRun >= PlayerData.SuperBoostDistance)
            {
                GameData.IsSuperBoosting = false;
                GameData.DistanceThisRun = PlayerData.SuperBoostDistance;
			
				m_ShieldFlashing = false;
				m_ShieldInstance.renderer.enabled = false;
                GameData.PlayerRunSpeed = 0.8f;
            }
            else if (GameData.IsSuperBoosting)
            {
                m_BoostDistance += 100f * dt;
                GameData.AddDistanceToRun((int)m_BoostDistance);
                m_BoostDistance -= (int)m_BoostDistance;
				GameData.PlayerRunSpeed = GameData.PlayerRunSpeed;
            }

        }
        else
        {
            // Without a boost, the distance is rounded to a multiple of DistancePerTile, which
            // drops any remainder left by boost steps.
            GameData.DistanceThisRun = AVUtility.RoundToNumber(GameData.DistanceThisRun, GameConstants.DistancePerTile);
        }

        // Invincibility follows the same distance rule as sprint, with a flashing shield in its
        // last 100 and an end delayed until the player is past 0.7 of a cell.
        if ((GameData.DistanceThisRun - GameData.InvincibilityDistancePickup) < PlayerData.InvincibilityDistance)
        {
            if (((GameData.DistanceThisRun - GameData.InvincibilityDistancePickup) > (PlayerData.InvincibilityDistance - 100)) && !m_ShieldFlashing)
			{
				m_ShieldFlashing = true;
				StartCoroutine(FlashShield(0.1f));
			}
			
            GameData.IsInvincible = true;

            inPower = true;
        }
        else if (GameData.PlayerTimer > 0.7f)
        {
            GameData.IsInvincible = false;
			
            if (!GameData.IsSprinting && !GameData.IsBoosting && !GameData.IsSuperBoosting)
			{
				if(m_ShieldFlashing)
				{
					m_ShieldFlashing = false;
					m_ShieldInstance.renderer.enabled = false;
				}
			}
        }

        // Under 3 seconds left the magnet billboard starts flashing; each step pulls the coins on
        // the current cell.
        if (GameData.MagnetTimeRemaining > 0)
        {
			if(GameData.MagnetTimeRemaining < 3 && !m_MagnetFlashing)
			{
				m_MagnetFlashing = true;
				StartCoroutine(FlashMagnet(0.1f));
			}
			
            GameData.MagnetTimeRemaining -= dt;
            UpdateMagnetPowerup();
        }
        else //Make sure the billboard is hiden away
        {
			m_PowerupBillboard.renderer.enabled = false;
			m_MagnetFlashing = false;
        }
		
        // Without any power, the multiplier returns to 1 at 0.32 per second from below and 0.6 per
        // second from above, matching the rates used to move it away.
        if (!inPower)
        {
            if (PlayerUpdateTimeMultiplier < 1)
            {
                PlayerUpdateTimeMultiplier += (0.32f) * dt;
                if (PlayerUpdateTimeMultiplier > 1)
                    PlayerUpdateTimeMultiplier = 1;
            }
            if (PlayerUpdateTimeMultiplier > 1)
            {
                PlayerUpdateTimeMultiplier -= 0.6f * dt;
                if (PlayerUpdateTimeMultiplier < 1)
                    PlayerUpdateTimeMultiplier = 1;
            }
        }
    }
	
    /// <summary>
    /// Shows the shield; it is hidden again when the power that showed it ends or flashes out.
    /// </summary>
    public void SetPlayerAsPowered()
    {
		m_ShieldInstance.renderer.enabled = true;
    }
	
	/// <summary>
	/// Moves each active coin on the current cell 0.15 units straight toward the player per step,
	/// regardless of step length; at 60 steps per second that is 9 units per second.
	/// </summary>
	private void UpdateMagnetPowerup()
	{
		Vector3 playerPos = PlayerTransform.position;
		
		//Get all the coins that are on the current tile, or move them toward the player
		for(int i = 0; i < GameData.PlayerCurrentCell.m_Coins.Count; i++)
		{
			Coin coin = GameData.PlayerCurrentCell.m_Coins[i];
			
			if(!coin.IsActive)
				continue;
			
			// The direction is measured from the coin's transform, then both the stored Position
			// and the transform are moved so pickup tests see the new place.
			Vector3 dir = (playerPos - coin.m_ObjectTransform.position).normalized;
			coin.Position += dir * 0.15f;
			coin.transform.position = coin.Position;
		}
	}

    /// <summary>
    /// Credits the part of the current cell already run, PlayerTimer times DistancePerTile
    /// truncated. A forced death resets, saves and cleans up at once with no animation or menu;
    /// otherwise the death coroutine decides what follows.
    /// </summary>
    public void KillPlayer(bool forceDeath)
    {
		GameData.AddDistanceToRun((int)(GameData.PlayerTimer * GameConstants.DistancePerTile));
		
		if(forceDeath)
		{
			Mission.ResetOneRunMissions();
	        
			ResetPlayerData();
	        SaveToPrefs();
	        DailyTaskManager.Manager.Save();
			
	        CleanupPlayerObjects();//Get rid of additional player objects
		}
		else
		{
        	StartCoroutine(PlayDeathAnimation());
		}
    }

    /// <summary>
    /// Writes the run's remaining consumable stock back to PlayerData.
    /// </summary>
    public void SaveToPrefs()
    {
        PlayerData.DoubleJump = GameData.DoubleJumpQuantity;
        PlayerData.Resurrection = GameData.ResurrectionQuantity;
        PlayerData.Boost = GameData.BoostQuantity;
        PlayerData.SuperBoost = GameData.SuperBoostQuantity;
    }

    /// <summary>
    /// Marks the player dead, plays a dive for gap and jump obstacle cells or a splat elsewhere,
    /// then after 1.6 seconds resurrects if wings were active, opens the prompt when gems are in
    /// use outside the tutorial, and otherwise goes to the death menu.
    /// </summary>
    IEnumerator PlayDeathAnimation()
    {
        IsDead = true;

        switch (GameData.PlayerCurrentCell.CellType)
        {
            case enCellType.JumpGap:
            case enCellType.JumpObstacle:

                DiveAnimation();
                break;
            default:
                AnimateSplatDeath();
				
				if(GameData.PlayerCurrentCell.DeathSoundEffect != null)
					AudioManager.Manager.PlaySound(GameData.PlayerCurrentCell.DeathSoundEffect);
				else
                	AudioManager.Manager.PlaySound(AudioManager.Manager.Splat);
                break;
        }

		yield return new WaitForSeconds(1.6F);
			
		// Wings still active at this point mean the death is undone: the cell is marked and the
		// menu resurrection path runs.
		if(GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive)
		{
			GameData.PlayerCurrentCell.RezUsedOnCell = true;
			OnMenuResurrect();
		}
		else if(!GameData.IsInTutorial && GameConstants.UsingGems())
		{
			OpenResurrectionPrompt();
		}
		else
		{
        	SendToDeathMenu();
		}
    }
	
	/// <summary>
	/// Clears per-run power, chav, timer and movement state shared with GameData; called from the
	/// death menu path and from a forced death.
	/// </summary>
	public void ResetPlayerData()
	{
        GameData.IsResurrectionActive = false;
        GameData.IsSuperResurrectionActive = false;
		
		m_ChavManager.DestroyAll();
		
		//Disable power ups that were on
		if(m_PowerupBillboard !=  null && m_PowerupBillboard.renderer !=  null)
		{
			m_PowerupBillboard.renderer.enabled = false;
		}
		GameData.MagnetTimeRemaining = 0;
		
		//Reset distance related powerup locks
		GameData.SlowTimePickup = -10000;
        // Setting the start marks to -10000 makes the distance past each mark far larger than any
        // power's length, so sprint, invincibility and triple value read as off.
        GameData.SprintDistancePickup = -10000;
        GameData.InvincibilityDistancePickup = -10000;
        GameData.TripleValueDistancePickup = -10000;
        GameData.IsBoosting = false;
        GameData.IsSuperBoosting = false;
		
		//Chav tile type
		GameData.ChavTilesRemaining = 0;
        GameData.ChavTimeUntilAvailable = 10F;
		
		//Reset Game Timer
        GameData.TimeSlowRemaining = 0;

        // Tilt, jump, stumble and slide are zeroed so a later run starts grounded and centred.
        this.m_tilt = 0;
       
        this.m_PlayerJumpHeight = 0;
        this.m_PlayerJumpVelocity = 0;
        this.m_Stumble = 0;
        this.m_PlayerSlide = 0;
        
        GameData.BoughtResurrectionsThisRun = 0;

        this.IsDead = true;
        
        m_IsInResurrectionMenu = false;
        
        IsDead = false;
		
		rollingForward = false;

        // Clears queued forced tiles so they do not carry into the next run.
        GameData.TileForceSpawnList.Clear();
	}

    public void SendToDeathMenu()
    {
		// A run ending at 750 distance or less increments achievement 10's progress.
		if(GameData.DistanceThisRun <= 750)
			AchievementData.Achievements[10].Progress++;
		
        Mission.ResetOneRunMissions();
		ResetPlayerData();
		
		// The menu is shown and the state set to Death before cleanup, which recycles the
		// character and all attached objects.
		NMenuManager.Manager.OnDeathMenuShow();
		GameData.GameState = GameState.Death;
		
        IsDead = true;
        
		
        // Cleanup nulls m_PlayerObject, which CreatePlayer requires before it builds the next
        // character.
        CleanupPlayerObjects();//Get rid of additional player objects
		
		SavePlayerData();
		PlayerData.SaveAll();
    }
	
	public void OnMenuResurrect()
	{
		StartCoroutine(WaitForResurrection());
	}
	
	IEnumerator WaitForResurrection()
	{
		// Shows a white backdrop for half a second, then revives the player on the current cell,
		// reapplies the direction through ActivatePaidResurrection and has csGranRun build
		// resurrection cells.
		NMenuManager.Manager.OpenResurrectionWhiteBack();
		yield return new WaitForSeconds(0.5f);
		NMenuManager.Manager.CloseResurrectionWhiteBack();
		
		m_IsInResurrectionMenu = false;
        
        IsDead = false;
		
		rollingForward = false;

		ActivatePaidResurrection();
		
		TempleRunClass.CreateResurrectionCells();
	}
	
	public void OpenResurrectionPrompt()
	{
		// While this flag is set UpdatePlayer returns at once, so the world waits for the prompt;
		// WaitForResurrection or ResetPlayerData clears it.
		m_IsInResurrectionMenu = true;
		NMenuManager.Manager.OpenResurrectionMenu();
	}
	
	public void SavePlayerData()
	{
        // Adds the run to lifetime totals and updates the records for most coins and furthest
        // distance, reporting a new furthest distance to the theme's Google Play leaderboard.
        PlayerData.TotalDistance += GameData.DistanceThisRun;
        PlayerData.TotalCoins += GameData.CoinsCollectedOnRun;

        if (PlayerData.MostCoins < GameData.CoinsCollectedOnRun)
        {
            PlayerData.MostCoins = GameData.CoinsCollectedOnRun;
        }

        if (PlayerData.FurthestDistance < GameData.DistanceThisRun)
        {
            PlayerData.FurthestDistance = GameData.DistanceThisRun;
			
			AVAndroidInterface.GooglePlay.UpdateLeaderboard(AGTheme.CurrentTheme.LeaderboardAndroidID, PlayerData.FurthestDistance);
        }
		
		
		//Add onto current coins
		PlayerData.Coins += GameData.CoinsCollectedOnRun;
		// The run's coins are added to the spendable balance and mirrored into GameData for the
		// menus.
		GameData.CoinsToSpend = PlayerData.Coins;

        
        DailyTaskManager.Manager.Save();
		
        //Save items if we didn't use all of them
        PlayerData.DoubleJump = GameData.DoubleJumpQuantity;
        // Unused consumables are written back to PlayerData, the same values SaveToPrefs writes.
        PlayerData.Resurrection = GameData.ResurrectionQuantity;
        PlayerData.Boost = GameData.BoostQuantity;
        PlayerData.SuperBoost = GameData.SuperBoostQuantity;

        // Run achievements and missions are evaluated and saved before the best score check.
        this.AwardAchievements();
		AchievementData.SaveAchievements();

        Mission.AddProgressToMissions(MissionType.Die, 1);
        Mission.SaveAll();
		
        // A new best score is stored, flagged for the menu and sent to the leaderboard.
        if (PlayerData.BestScore < GameData.ScoreThisRun)
        {
            PlayerData.BestScore = GameData.ScoreThisRun;
            GameData.BestScore = (int)GameData.ScoreThisRun;

            GameData.HitHighscore = true;
			
            AVAndroidInterface.GooglePlay.UpdateLeaderboard("LEADERBOARD_ID_PLACEHOLDER", GameData.BestScore);
        }

        // On supported platforms the best score, not this run's score, is published.
        if (AVFacebookManager.Instance().SupportedPlatforms())
        {
            AVFacebookManager.Instance().PublishScore(GameData.BestScore);
        }


		
	}
	
    private void CleanupPlayerObjects()
	{
		// Each object is recycled through PoolingManager and its field nulled, so calling this
		// twice does no harm and the null checks elsewhere see that it is gone.
		if(m_WingsInstance != null)
		{
			PoolingManager.Recycle(m_WingsInstance);
			m_WingsInstance = null;
		}
		
		if(m_WingsOrangeInstance != null)
		{
			PoolingManager.Recycle(m_WingsOrangeInstance);
			m_WingsOrangeInstance = null;
		}
		
		if(m_PlayerShadow != null)
		{
			PoolingManager.Recycle(m_PlayerShadow);
			m_PlayerShadow = null;
			PlayerShadowTransform = null;
		}
		
		if(m_PowerupBillboard != null)
		{
			PoolingManager.Recycle(m_PowerupBillboard);
			m_PowerupBillboard = null;
		}
		
		if(m_ShieldInstance != null)
		{
			PoolingManager.Recycle(m_ShieldInstance);
			m_ShieldInstance = null;
		}
		
		if(cameraTarget != null)
		{
            PoolingManager.Recycle(cameraTarget);
            cameraTarget = null;
			m_CameraTargetTransform = null;
		}

        if (m_PlayerObject != null)
        {
            PoolingManager.Recycle(m_PlayerObject);
            m_PlayerObject = null;
        }
	}

    /// <summary>
    /// Plays the cell's own death sound if it has one as well as the trip splat, then starts the
    /// rolling arc in UpdatePlayer with an upward speed of 1.5.
    /// </summary>
    private void DiveAnimation()
    {
		if(GameData.PlayerCurrentCell.DeathSoundEffect != null)
		{
			AudioManager.Manager.PlaySound(GameData.PlayerCurrentCell.DeathSoundEffect);
		}
		
        AudioManager.Manager.PlaySound(AudioManager.Manager.GranTripSplat);

        AnimateTripDeath();

        rollingForward = true;
        deathYVel = 1.5f;
    }

    /// <summary>
    /// Waits the given number of seconds and then goes to the death menu.
    /// </summary>
    private IEnumerator KillPlayer(float timeTillMenu)
    {
		yield return new WaitForSeconds(timeTillMenu);
        this.SendToDeathMenu();
    }

    /// <summary>
    /// Set by DiveAnimation; while set, UpdatePlayer rolls the dead body forward and OnUpdate
    /// clears the camera target.
    /// </summary>
    private bool rollingForward = false;
    private float deathYVel = 0.0f;

    private MenuDeath deathMenu;
    /// <summary>
    /// Set by OnUpdate once the cutscene is over; the start smoke coroutine waits for it.
    /// </summary>
    private bool m_Playing = false;
    private bool hasDoubleSlid = false;
	
	/// <summary>
	/// True while the resurrection prompt is open; it freezes UpdatePlayer.
	/// </summary>
	private bool m_IsInResurrectionMenu = false;
	/// <summary>
	/// True when the current touch began inside the resurrection area; the touch end handler reads
	/// it and then clears it.
	/// </summary>
	private bool rezTouchStart = false;
	
	/// <summary>
	/// Each flag keeps one flashing coroutine per effect and stops it when cleared.
	/// </summary>
	private bool m_WingsFlashing = false;
	private bool m_ShieldFlashing = false;
	private bool m_MagnetFlashing = false;

#region Achievements
	/// <summary>
	/// Sets progress to 1 for each distance, coin, score or multiplier threshold the run has
	/// reached; higher thresholds use later indexes, and progress is only ever set, never cleared,
	/// here.
	/// </summary>
	private void AwardAchievements()
    {
        if (GameData.DistanceThisRun >= 500)
        {
            AchievementData.Achievements[0].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 100)
        {
            AchievementData.Achievements[1].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 25000.0f)
        {
            AchievementData.Achievements[2].Progress = 1;
        }

        if (GameData.DistanceThisRun >= 1000)
        {
            AchievementData.Achievements[3].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 250)
        {
            AchievementData.Achievements[5].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 50000.0f)
        {
            AchievementData.Achievements[6].Progress = 1;
        }

        if (GameData.ScoreCoinMultiplier >= 4)
        {
            AchievementData.Achievements[7].Progress = 1;
        }

        if (GameData.DistanceThisRun >= 2500)
        {
            AchievementData.Achievements[8].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 500)
        {
            AchievementData.Achievements[9].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 100000.0f)
        {
            AchievementData.Achievements[15].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 750)
        {
            AchievementData.Achievements[16].Progress = 1;
        }

        if (GameData.DistanceThisRun >= 5000)
        {
            AchievementData.Achievements[20].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 250000.0f)
        {
            AchievementData.Achievements[21].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 1000)
        {
            AchievementData.Achievements[23].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 500000.0f)
        {
            AchievementData.Achievements[24].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 1000000.0f)
        {
            AchievementData.Achievements[27].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 2500)
        {
            AchievementData.Achievements[28].Progress = 1;
        }

        if (GameData.DistanceThisRun >= 10000)
        {
            AchievementData.Achievements[31].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 5000)
        {
            AchievementData.Achievements[32].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 2500000.0f)
        {
            AchievementData.Achievements[33].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 5000000.0f)
        {
            AchievementData.Achievements[34].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 10000000.000f)
        {
            AchievementData.Achievements[36].Progress = 1;
        }
    }
	
	/// <summary>
	/// Runs on every player step: repeats the threshold checks, then adds achievements that depend
	/// on the run so far, such as no coins by 500 distance or no chavs smashed by 2000.
	/// </summary>
	private void AwardAchievementsBeforeEnd()
	{
		this.AwardAchievements();
		
        // No coins (no coins run)
        if (GameData.DistanceThisRun >= 500 && GameData.CoinsCollectedOnRun <= 0)
        {
           // Only coins collected matter here; coins missed are checked separately, for 500 or
           // more collected with none missed.
           AchievementData.Achievements[4].Progress = 1;
        }

        // No chavs bashed
        if (GameData.DistanceThisRun >= 2000 && GameData.ChavsBashedOnRun <= 0)
        {
            AchievementData.Achievements[11].Progress = 1;
        }

        // Never missed a chav
        if (GameData.DistanceThisRun >= 2000 && GameData.ChavsBashedOnRun >= GameData.ChavsSpawned)
        {
            // With 2000 distance run, this holds whenever smashed chavs reach the spawned count,
            // including when no chav spawned.
            AchievementData.Achievements[12].Progress = 1;
        }

        // Set whenever a step runs while either boost is active.
        if (GameData.IsBoosting || GameData.IsSuperBoosting)
        {
            AchievementData.Achievements[17].Progress = 1;
        }

        if (GameData.DistanceThisRun >= 1000 && GameData.CoinsCollectedOnRun <= 0)
        {
            AchievementData.Achievements[18].Progress = 1;
        }

        if (GameData.CoinsCollectedOnRun >= 500 && GameData.CoinsMissed <= 0)
        {
            AchievementData.Achievements[19].Progress = 1;
        }

        if (GameData.ScoreThisRun >= 1000000.0f && GameData.PowerupsCollected <= 0)
        {
            AchievementData.Achievements[35].Progress = 1;
        }
	}

	#endregion

}
