/*
 * Drives the player's response to collisions, immortality and death by handling static game
 * events. Awake records the original materials of the renderers under the visible model and the 3D
 * HUD, so immortality can swap them for one material and later restore them, and it builds two
 * level-scoped timers that end immortality and drive blinking. A collision damages the obstacle,
 * reports a deadly collision for the player entity and rearms two timers: one hides the impact
 * visual, the other sets detection back on. Death runs in order: OnPlayerDying stores the kill
 * details and raises the explosion event, which this class also handles by hiding the player and
 * disabling its colliders. Update then starts a time-scale slowdown, and its pause callback
 * reports the kill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerDamageHandler : MonoBehaviour {
	
	public bool undead;

	public GameObject hud3D;
	public GameObject visibleObject;
	public GameObject magnetModel;
	public Collider collisionCollider;
	public PlayerCollisionDetector playerCollisionDetector;
	public Collider meshCollider;
	public Collider shieldCollider;
	public Material immortalMaterial;

    public float immortalityDuration = 8f;
    /// <summary>
    /// Both this and immortalityDuration are read in Awake to build the timers and again in each
    /// OnStartImmortality to reset them. With the defaults, blinking starts 5 s into an 8 s
    /// immortality and toggles every 0.08 s, giving about 3 / 0.08 ≈ 37 toggles before
    /// EndImmortality shows the player again.
    /// </summary>
    public float delayBeforeBlinks = 5f;
    public float blinkDuration = 0.08f;
	/// <summary>
	/// Sent with every entity collision event in OnPlayerImpact; playerCollisionGivesDamage is the
	/// separate amount the obstacle itself takes.
	/// </summary>
	public float deadlyCollisionDamage;
    /// <summary>
    /// Time after an impact before OnImpactTimerEnds runs and may set detection back on.
    /// </summary>
    public float playerImpactDetectorDelay = 0.5f;
    public float playerCollisionGivesDamage = 150f;
    public float playerExplosionSlowDownStartDelay;
    public float playerExplosionSlowDownRate;
    public float playerExplosionSpeedUpRate;
    public float delayBeforeResultsScreen;
    /// <summary>
    /// How long playerCollisionVisual stays active; every impact resets the timer to the full
    /// value, so quick repeated impacts extend it.
    /// </summary>
    public float collisionVisualTimeout =1f;

    public GameObject playerCollisionVisual;
    public string playerCollisionSoundId = "Player_Collision";


	/// <summary>
	/// Fetched in Start and nulled in OnDisable; used as the source entity of each collision
	/// report.
	/// </summary>
	WarfareEntity playerEntity;
    TargettingManager tManager;

	private CountdownTimer blinkCountdown;
	private CountdownTimer immortalityCountdown;
	/// <summary>
	/// Original material arrays keyed by renderer instance ID, filled once in Awake and never
	/// updated, so material changes made to a renderer after Awake are replaced by the Awake set
	/// when immortality ends.
	/// </summary>
	private Dictionary<int, Material[]> materialLookup;
	/// <summary>
	/// Holds the visibleObject renderers first, then the hud3D renderers, in the order
	/// GetComponentsInChildren returned them.
	/// </summary>
	private List<Renderer> rendererList;

    /// <summary>
    /// Holds the incoming impact type only while OnPlayerImpact reports the collision and plays the
    /// sound, then goes back to NONE.
    /// </summary>
    private PlayerCollisionDetector.PlayerImpactType impactType;


    //Death variables
    private WarfareEntity entity;
    private Vector3 entityPosition;
    private Quaternion entityRotation;
    private int stage;
    private Warfare.CauseOfDeath cod;
    /// <summary>
    /// OnPlayerDying fills these, TriggerKilled reports them and clears the references, and
    /// OnDisable resets them to defaults.
    /// </summary>
    private WarfareEntity attacker;
    private Warfare.WeaponType weapon;
    private Dictionary<WarfareEntity, float> attackers;

    private float playerExplosionStartTime;
    /// <summary>
    /// One-shot latch: set at explosion start and cleared by Update once SlowDown has been called,
    /// so each explosion starts only one slowdown.
    /// </summary>
    private bool explosionChecker = false;

	/// <summary>
	/// Set by a successful revive and cleared when an impact rearms the after-impact timer; if it
	/// is set when that timer fires, detection is left alone and the flag is cleared instead.
	/// </summary>
	private bool playerRevived = false;
    private bool resultScreenShown = false;
    /// <summary>
    /// Current phase while blinking; it starts true, so the first BlinkUpdate toggle hides the
    /// player.
    /// </summary>
    private bool blink;
    private bool isImmortal;
    /// <summary>
    /// IDs returned by RegisterTimer; BlinkUpdate acts only on a callback carrying the latest
    /// blinkID.
    /// </summary>
    private string immortalityID, blinkID;
    private CountdownTimer playerAfterImpactTimer;
    private CountdownTimer playerImpactVisualTimer;
    private bool started;
	
	/// <summary>
	/// The events are static, so each subscription here has a matching removal in OnDisable to stop
	/// a disabled handler from still receiving them.
	/// </summary>
	private void OnEnable(){
		WarfareEventManager.OnPlayerDying += OnPlayerDying;
		GameManager.OnPlayerRevived += OnPlayerRevived;
		GamePlayEventManager.OnStartImmortality += OnStartImmortality;
        GamePlayEventManager.OnPlayerImpact += OnPlayerImpact;
        GamePlayEventManager.OnPlayerExplosionStart += OnPlayerExplosionStart;
        GamePlayEventManager.OnPlayerReviveSpeedUp += OnPlayerReviveSpeedUp;
        GamePlayEventManager.OnEndImmortality += OnEndImmortality;
        // On the first enable Unity calls Start itself afterwards, so this branch only runs on a
        // re-enable; it rebuilds the player entity and impact timers that OnDisable nulled.
        if (started)
        {
            Start();
        }
	}

    private void Start()
    {
        started = true;
        Transform player;
        playerEntity = tManager.GetPlayer(out player);
        // Both timers are built once and rearmed in OnPlayerImpact by resetting Remaining and
        // Obsolete and registering them again.
        playerAfterImpactTimer = new CountdownTimer(LanverenUtility.GenerateId(), playerImpactDetectorDelay, CountdownScope.Level, true, s => OnImpactTimerEnds(s));
        playerImpactVisualTimer = new CountdownTimer(LanverenUtility.GenerateId(), collisionVisualTimeout, CountdownScope.Game, true, s => OnImpactVisualTimeout(s));
    }

    void OnImpactVisualTimeout(string s)
    {
        if (playerCollisionVisual != null)
        {
            playerCollisionVisual.SetActive(false);
        }
    }

    void OnImpactTimerEnds(string s)
    {
        // this is to work around a weird race condition
        // wherein if the user resurrects right hen they fall off the road

        // eg they land on the grass need to resurrect,
        // set disable the collisiondetector, resurrect, then re-enable the collision detector a split second later.
        if (!playerRevived) {
            // Reached when no successful revive came in after the impact that rearmed this timer,
            // because OnPlayerImpact clears playerRevived.
            playerCollisionDetector.detect = true;
        }
        else
        {
            // Consumes the revive flag so the next impact starts without it.
            playerRevived = false;
        }
    }

    private void OnDisable(){
		// Dropping the timers makes OnPlayerImpact's null checks skip rearming until OnEnable
		// calls Start again.
		entity = null;
		cod = Warfare.CauseOfDeath.Continuous_Damage;
		attacker = null;
		weapon = Warfare.WeaponType.Gatling_Normal;
		attackers = null;
        playerAfterImpactTimer = null;
        playerImpactVisualTimer = null;
        playerEntity = null;

		WarfareEventManager.OnPlayerDying -= OnPlayerDying;
        GameManager.OnPlayerRevived -= OnPlayerRevived;
		GamePlayEventManager.OnStartImmortality -= OnStartImmortality;
        GamePlayEventManager.OnPlayerImpact -= OnPlayerImpact;
        GamePlayEventManager.OnPlayerExplosionStart -= OnPlayerExplosionStart;
        GamePlayEventManager.OnPlayerReviveSpeedUp -= OnPlayerReviveSpeedUp;
        GamePlayEventManager.OnEndImmortality -= OnEndImmortality;
	}

    void OnEndImmortality()
    {
        // EndImmortality ignores its argument, so this ends immortality at once, including forced
        // immortality, which registers no timers.
        EndImmortality(string.Empty);
    }

    void Awake(){
        // Cached here because Start uses it, and Awake runs before Start.
        tManager = TargettingManager.Instance;
		materialLookup = new Dictionary<int, Material[]>();
		// GetComponentsInChildren without arguments skips inactive objects, so renderers activated
		// later are never hidden, recolored or restored.
		Renderer[] bigRenderers = visibleObject.GetComponentsInChildren<Renderer>();
        Renderer[] smallRenderers = hud3D.GetComponentsInChildren<Renderer>();
        rendererList = new List<Renderer>();
        rendererList.AddRange(bigRenderers);
        rendererList.AddRange(smallRenderers);

        for (int i = 0; i < rendererList.Count; i++)
        {
            Renderer r = rendererList[i];
            materialLookup.Add(r.GetInstanceID(), r.materials);
        }

		// The blink timer first fires after delayBeforeBlinks; BlinkUpdate then reuses the same
		// object with blinkDuration for every later toggle.
		immortalityCountdown = new CountdownTimer(LanverenUtility.GenerateId(), immortalityDuration, CountdownScope.Level, true, s => EndImmortality(s));
		blinkCountdown = new CountdownTimer(LanverenUtility.GenerateId(), delayBeforeBlinks, CountdownScope.Level, true, s => BlinkUpdate(s));
        playerCollisionDetector.detect = true;
        impactType = PlayerCollisionDetector.PlayerImpactType.NONE;
    }

    private void OnPlayerRevived(bool revived)
    {
		// A failed revive only clears the target UI. A successful one shows the player but leaves
		// the colliders and detection as OnPlayerExplosionStart set them, and EndImmortality is
		// the method in this class that turns them back on.
		if (!revived)
		{
			UIManager.TriggerTargetCleared();
		}
		else
        {
			playerRevived = true;
            impactType = PlayerCollisionDetector.PlayerImpactType.NONE;
            SetVisiblity(true);
		}
    }

    private void OnPlayerReviveSpeedUp()
    {
        TimeScaleManager.TriggerShrinkTimeScale(playerExplosionSpeedUpRate);
    }

    private void OnPlayerExplosionStart()
    {
        SetVisiblity(false);
        // All three colliders and detection go off so the wreck takes no further hits while the
        // explosion plays.
        collisionCollider.enabled = false;
        meshCollider.enabled = false;
        shieldCollider.enabled = false;
        playerCollisionDetector.detect = false;
        // Time.time is scaled time, so the slowdown delay measured in Update stretches if the time
        // scale is already lowered.
        playerExplosionStartTime = Time.time;
        explosionChecker = true;
    }

    void OnPlayerImpact(DestroyableObstacle obstacle, PlayerCollisionDetector.PlayerImpactType impactType)
    {
        if (obstacle != null)
        {
            obstacle.GetHit(playerCollisionGivesDamage);
        }

        // The parameter shadows the field, hence the explicit this.
        this.impactType = impactType;
        // The collision is reported at the player's position with the backward direction
        // -transform.forward.
        WarfareEventManager.TriggerGameEntityCollision(playerEntity, deadlyCollisionDamage, transform.position, -transform.forward);
        if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
        {
            SoundSystem.Instance.SoundManager.PlaySound(playerCollisionSoundId);
        }
        this.impactType = PlayerCollisionDetector.PlayerImpactType.NONE;
        if (playerCollisionVisual != null)
        {
            playerCollisionVisual.SetActive(true);
            if (playerImpactVisualTimer != null)
            {
                playerImpactVisualTimer.Obsolete = false;
                playerImpactVisualTimer.Remaining = collisionVisualTimeout;
                TimerUtility.Instance.RegisterTimer(playerImpactVisualTimer);
            }
        }
        if (playerAfterImpactTimer != null)
        {
            // Clearing the flag here means only a revive that arrives after this impact can stop
            // OnImpactTimerEnds from setting detection back on.
            playerRevived = false;
            playerAfterImpactTimer.Obsolete = false;
            playerAfterImpactTimer.Remaining = playerImpactDetectorDelay;
            TimerUtility.Instance.RegisterTimer(playerAfterImpactTimer);
        }
    }

    private void OnStartImmortality(bool forced){
        collisionCollider.enabled = false;
        meshCollider.enabled = false;
        shieldCollider.enabled = false;
        playerCollisionDetector.detect = false;

		for (int i = 0; i < rendererList.Count; i++){
			Renderer r = rendererList[i];
			// Renderers with a particle system or particle emitter on their object keep their own
			// materials.
			if (r.gameObject.particleSystem == null && r.gameObject.particleEmitter == null){
                // The new array matches the current material count, so each material slot gets
                // immortalMaterial.
                Material[] materialSet = new Material[r.materials.Length];
                for (int j = 0; j < materialSet.Length; j++) 
                {
                    materialSet[j] = immortalMaterial;
				}

				r.materials = materialSet;
			}
		}

        immortalityCountdown.Remaining = immortalityDuration;
		immortalityCountdown.Obsolete = false;

		blinkCountdown.Remaining = delayBeforeBlinks;
		blinkCountdown.Obsolete = false;

		// Forced immortality resets both timers but registers neither, so it neither blinks nor
		// ends until the OnEndImmortality event arrives; blink is also left at its old value.
		if (!forced){
			immortalityID = TimerUtility.Instance.RegisterTimer(immortalityCountdown);
			blinkID = TimerUtility.Instance.RegisterTimer(blinkCountdown);
			blink = true;
		}

		isImmortal = true;
	}

	private void BlinkUpdate(string s){
		// The ID check drops callbacks from older registrations. Once EndImmortality clears
		// isImmortal, the next callback does nothing and is not re-registered, which stops the
		// blink cycle.
		if(isImmortal && s == blinkID){
			blink = !blink;
			SetVisiblity(blink);
			blinkCountdown.Remaining = blinkDuration;
			blinkCountdown.Obsolete = false;
			blinkID = TimerUtility.Instance.RegisterTimer(blinkCountdown);
		}
	}

    void Update()
    {
        // Example: with a 1 s start delay, the first Update more than 1 s after the explosion
        // calls SlowDown, and the latch prevents a second call.
        if (explosionChecker && Time.time - playerExplosionStartTime > playerExplosionSlowDownStartDelay)
        {
            SlowDown();
            explosionChecker = false;
        }
    }

    private void OnTotalSlowDown()
    {
        TriggerKilled();
    }

    private void SlowDown()
    {
        // OnTotalSlowDown is registered as the pause callback before the 0.75 time-scale change
        // starts, so the kill is reported only when TimeScaleManager invokes it.
        TimeScaleManager.TriggerUpdateTimeScalePauseOnZeroTimeScale(true);
        TimeScaleManager.TriggerRegisterToPause(() => OnTotalSlowDown());
        TimeScaleManager.TriggerExpandTimeScale(0.75f);
    }

    private void TriggerKilled()
    {
        // The references are cleared after reporting, so any later call reports nulls for the
        // entity and attackers.
        WarfareEventManager.TriggerPlayerKilled(entity, cod, attacker, weapon, attackers);
        entity = null;
        attacker = null;
        attackers = null;
    }

    void EndImmortality(string s){
        for (int i = 0; i < rendererList.Count; i++)
        {
            Renderer r = rendererList[i];
            int key = r.GetInstanceID();
			Material[] materialSet;
			// Every renderer in the list got an entry in Awake; a renderer without one keeps its
			// current materials.
			if (materialLookup.TryGetValue(key, out materialSet)){
				r.materials = materialSet;
			}
        }

		collisionCollider.enabled = true;
		meshCollider.enabled = true;
		shieldCollider.enabled = true;
        playerCollisionDetector.detect = true;
        isImmortal = false;

		SetVisiblity(true);
	}
	
	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers){
        // The explosion event is raised before the details are stored; TriggerKilled reads them
        // only later, after Update has started the slowdown and the pause callback has fired.
        GamePlayEventManager.TriggerPlayerExplosionStart();
        this.entity = entity;
        this.cod = cod;
        this.attacker = attacker;
        this.weapon = weapon;
        this.attackers = attackers;
	}

	void SetVisiblity(bool visible){
		for (int i = 0; i < rendererList.Count; i++) 
		{
			Renderer r = rendererList[i];
			r.enabled = visible;
		}
		// Hiding also deactivates the magnet model, but showing does not reactivate it.
		if (!visible && magnetModel.activeSelf) 
		{
			magnetModel.SetActive(false);
		}
	}
}
