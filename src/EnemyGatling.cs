/*
 * Drives an enemy gatling turret that fires in bursts drawn from a clip, with a random spread that
 * widens on each shot. Each frame, DoTurretUpdate steers a stored aim toward the sensor and starts
 * firing when the target is in range; when the target is not, it ends both firing and damage.
 * Firing runs as a chain of registered countdown timers. FireCoroutine casts one ray per tick
 * through RaycastCycle, which counts down the burst and clip and hands off to BurstWait or
 * GatlingReload. Their timers lead back through BurstReturn or ResetWeapon. Damage is continuous:
 * paired start and end events open and close it, and damagingTarget records which one was sent
 * last.
 */
using UnityEngine;
using static Warfare;

/// <summary>
/// This weapon is basically identical to the enemy turret code but with changes, so it 
/// appears there is no need for an inherityance or interface/abstract class.
/// </summary>
public class EnemyGatling : EnemyCDWBase 
{
    /// <summary>
    /// Status for other code to read. This class sets IDLE in Initialize, then BURST, INTER_BURST
    /// or RELOADING as firing proceeds; the firing logic itself runs on cDWState.
    /// </summary>
    public enum GatlingStates 
    {
        INACTIVE,
        IDLE,
        BURST,
        RELOADING,
        INTER_BURST,
    }

    public GameObject gatlingFiringAnimation;
    public GameObject gatlingTracer;
    public GameObject gatlingSpark1;
    public GameObject gatlingSpark2;
 
    public float gatlingReloadTime;
	public float gatlingDamage;
    public float gatlingDamageRate;
	/// <summary>
	/// Shots per reload and per burst. With clipSize 30 and burstSize 10, three bursts separated by
	/// timeBetweenBursts are fired before a reload.
	/// </summary>
	public int clipSize;
	public int burstSize;
	public float timeBetweenBursts;
	/// <summary>
	/// Caps on the spread, which grows by accuracyLossWithEachShot on each shot. With 0.5 per shot
	/// and a cap of 2, the spread reaches its cap on the fourth shot.
	/// </summary>
	public float maxVerticalAccuracyLossOnBurst;
	public float maxHorizontalAccuracyLossOnBurst;
	public float accuracyLossWithEachShot;	
	
	[HideInInspector]
	public GatlingStates gatlingState;
		
	/// <summary>
	/// Current spread widths. CalculateFireSpread picks a random offset between minus half and plus
	/// half of each, and both return to zero at each new burst or reload.
	/// </summary>
	private float verticalBurstSpread;
	private float horizontalBurstSpread;
	/// <summary>
	/// Distance and point of the last ray hit, kept so FireTracer can use them every frame between
	/// raycast ticks.
	/// </summary>
	private float tracerDistance;
    private Vector3 impactPoint;
	/// <summary>
	/// Shots left in the current burst and clip. RaycastCycle clamps them at zero; BurstReturn,
	/// ResetWeapon or Initialize refill them.
	/// </summary>
	private int remainingBurst;
	private int remainingClip;
	/// <summary>
	/// True between a start and an end continuous-damage event. Every path that stops firing checks
	/// it, so each start is followed by exactly one end.
	/// </summary>
	private bool damagingTarget;	
	
	private bool holdIdealRotation;
	private int shiftState;	
    /// <summary>
    /// Aim held without spread. AlignTarget updates it, and CalculateFireSpread adds jitter to a
    /// copy before writing the transforms, so random offsets never accumulate into the aim.
    /// </summary>
    private Quaternion barrelRotation;
    private Quaternion baseRotation;
    /// <summary>
    /// Id of the looping fire sound, empty while no loop plays. Every stop path clears it, so
    /// FireAnimation starts a loop only when none is running.
    /// </summary>
    private string gatlingLoopSoundId = string.Empty;
    /// <summary>
    /// raycastCounter is built once and reused for every tick; burstTimer is built in Initialize
    /// and reused for every pause between bursts.
    /// </summary>
    private CountdownTimer raycastCounter = null;
    private CountdownTimer burstTimer = null;
    /// <summary>
    /// Running total: raised by gatlingDamage on each start event, lowered by the same amount on
    /// each end event.
    /// </summary>
    private float damageDealt;
    private float hitSoundTime;
    /// <summary>
    /// Whether FireAnimation last switched firing on. While it is true, DoTurretUpdate draws a
    /// tracer every frame.
    /// </summary>
    private bool fireAnimationState = false;
    /// <summary>
    /// Ids returned by the last registration of each timer. The callbacks compare against them, so
    /// a callback from a superseded registration does nothing.
    /// </summary>
    private string burstTimerId = null;
    private string reloadTimerId = null;
    private string coRoutineTimerId = null;

    #region EnemyWeaponBase overrides

    /// <summary>
    /// Clip and burst are refilled only when weaponOnline is false, which holds before the first
    /// call and after StopEngagement. Re-initializing a weapon that stayed online therefore keeps
    /// its ammunition count. Any loop sound left over is stopped, and a fresh burstTimer with a new
    /// id is built.
    /// </summary>
    override public void Initialize()
	{
		alive = true;
        fireAnimationState = false;
		InitializeTargettingSystem();
		if (!weaponOnline)
		{
			remainingBurst = burstSize;
			remainingClip = clipSize;
		}
		cDWState = ContinousDamageWeaponStates.INACTIVE;
		gatlingState = GatlingStates.IDLE;
		weaponOnline = true;
		damageDealt = 0;
        if (gatlingLoopSoundId != string.Empty)
        {
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.StopLoopingPosition(gatlingLoopSoundId);
            }
            gatlingLoopSoundId = string.Empty;
        }

        burstTimer = new CountdownTimer(LanverenUtility.GenerateId(), timeBetweenBursts, CountdownScope.Level, true, s => BurstReturn(s));
	}
    /// <summary>
    /// Per-frame logic, skipped entirely while paused apart from the animation check. It draws a
    /// tracer if firing and applies spread while FIRING. It then either aims and fires at an
    /// in-range target, or shuts down firing and damage.
    /// </summary>
    override protected void DoTurretUpdate()
    {
        //temporary fix while we work out what's wrong with the animation of the gatling
        if (gatlingFiringAnimation != null && fireAnimationState == false && gatlingFiringAnimation.activeSelf == true)
        {
            // When the animation object is found active while fireAnimationState is false, it is
            // switched off and its loop sound stopped, so visuals and sound follow the flag.
            gatlingFiringAnimation.SetActive(false);
            if (gatlingLoopSoundId != string.Empty)
            {
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.StopLoopingPosition(gatlingLoopSoundId);
                }
                gatlingLoopSoundId = string.Empty;
            }
        }
        if (!isPaused)
        {
            if (fireAnimationState == true)
            {
                FireTracer(tracerDistance, impactPoint);
            }
            if (cDWState == ContinousDamageWeaponStates.FIRING)
            {
                CalculateFireSpread();
            }
            else
            {
                // While not firing, the stored aim is reset from the transforms each frame. The
                // transforms themselves are written only by CalculateFireSpread, so the turret
                // visibly turns only while FIRING.
                baseRotation = turretPivot.transform.localRotation;
                barrelRotation = turretBarrel.transform.localRotation;
            }


            if (CheckIfTargetIsInRange())
            {
                // With isFireAtWill false, the target stays in range but only the animation and
                // sound are stopped; cDWState is left as it is.
                if (isFireAtWill)
                {
                    AlignTarget(sensor.localRotation);
                    FireGatling();
                }
                else
                {
                    if (fireAnimationState == true)
                    {
                        FireAnimation(false);
                    }
                }
            }
            else
            {
                // Leaving range while FIRING returns cDWState to INACTIVE, so FireGatling can
                // start again when the target comes back. In RELOADING the pending timer is left
                // to finish.
                if (cDWState == ContinousDamageWeaponStates.FIRING)
                {
                    FireAnimation(false);
                    cDWState = ContinousDamageWeaponStates.INACTIVE;
                }
                else
                {
                    if (fireAnimationState == true)
                    {
                        FireAnimation(false);
                    }
                }

                if (damagingTarget)
                {
                    DamageTarget(false);
                    damagingTarget = false;
                }
            }
        }
    }
    void OnDisable()
    {
        // this here is to regulate the sound when we destroy all gatlings (without this, the gatling sound will play forever since there is no game object anymore.
       if (SoundSystem.Instance.IsOnline && gatlingLoopSoundId != string.Empty)
       {
           if (SoundSystem.Instance != null &&
               SoundSystem.Instance.SoundManager != null)
           {
               SoundSystem.Instance.SoundManager.StopLoopingPosition( gatlingLoopSoundId );
           }
           gatlingLoopSoundId = string.Empty;
       }    
    }

    /// <summary>
    /// Starts only from INACTIVE, so calls during a burst, a burst pause or a reload are ignored.
    /// The empty string passes FireCoroutine's id check.
    /// </summary>
    private void FireGatling()
    {
        if (cDWState == ContinousDamageWeaponStates.INACTIVE && alive && weaponOnline == true)
        {
            FireAnimation(true);
            cDWState = ContinousDamageWeaponStates.FIRING;
            FireCoroutine( string.Empty );
        }
    }
    /// <summary>
    /// One firing tick. Direct calls pass an empty string; timer callbacks pass their id, and only
    /// the id of the most recent registration is accepted, so a chain left over from before a burst
    /// pause ends instead of running in parallel. The timer is registered again even if
    /// RaycastCycle switched to RELOADING; that next callback finds cDWState not FIRING and the
    /// chain stops.
    /// </summary>
    override protected void FireCoroutine(string k)
    {
        if(coRoutineTimerId == k || k == string.Empty)
        {
            if (cDWState == ContinousDamageWeaponStates.FIRING && alive)
            {
                gatlingState = GatlingStates.BURST;
                RaycastCycle();
                if (raycastCounter == null)
                {
                    raycastCounter = new CountdownTimer(LanverenUtility.GenerateId(), raycastUpdateRate, CountdownScope.Level, false, s => FireCoroutine(s));
                }
                raycastCounter.Remaining = raycastUpdateRate;
                raycastCounter.Obsolete = false;
                coRoutineTimerId = TimerUtility.Instance.RegisterTimer(raycastCounter);                
            }
        }
    }
    override protected void RaycastCycle()
    {
        if (targetTransform != null)
        {
            // Each tick counts as one shot; the clamps keep both counts between zero and their
            // full sizes.
            remainingClip--;
            remainingBurst--;
            remainingClip = Mathf.Clamp(remainingClip,0,clipSize);
            remainingBurst = Mathf.Clamp(remainingBurst, 0, burstSize);
            
            //initial impact raycast			
            Ray impactRay = new Ray(barrelMouth.position, -barrelMouth.forward);											
            RaycastHit impactHit;
            // The ray leaves the barrel mouth along its negative forward axis with no distance
            // limit, filtered by maskPack. Damage events fire only when CheckPlayerHit changes
            // between miss and hit, not on every tick.
            if (Physics.Raycast(impactRay, out impactHit, Mathf.Infinity, maskPack.Value()))
            {
                
                FireSpark(impactHit.point, impactHit.collider.gameObject );
                HitType hitType;
                bool hit = CheckPlayerHit( impactHit, WeaponType.Gatling_Normal, out hitType);
                if (!hit)
                {
                    if (damagingTarget)
                    {
                        DamageTarget( false );
                        damagingTarget = false;
                    }
                }
                else
                {
                    if (!damagingTarget)
                    {
                        DamageTarget( true );
                        damagingTarget = true;
                        // hitT is recorded once damage opens and is read by FireTracer to choose
                        // the hit sound.
                        hitT = hitType;
                    }
                }
                
                tracerDistance = impactHit.distance;
                impactPoint = impactHit.point;
            }
            else
            {                
                // On a miss, the tracer distance is set ten units past the target distance, and
                // impactPoint keeps its previous value.
                tracerDistance = targetDistance+10;
                if (damagingTarget)
                {
                    DamageTarget( false );
                    damagingTarget = false;
                }
            }

            // Example: with accuracyLossWithEachShot 0.5 and a cap of 1.2, the spread goes 0.5,
            // 1.0, then 1.2 after clamping, and stays there.
            if (verticalBurstSpread < maxVerticalAccuracyLossOnBurst)
            {
                verticalBurstSpread += accuracyLossWithEachShot;
                verticalBurstSpread = Mathf.Clamp(verticalBurstSpread, 0f, maxVerticalAccuracyLossOnBurst);
            }
            if (horizontalBurstSpread < maxHorizontalAccuracyLossOnBurst)
            {
                horizontalBurstSpread += accuracyLossWithEachShot;
                horizontalBurstSpread = Mathf.Clamp(horizontalBurstSpread, 0f, maxHorizontalAccuracyLossOnBurst);
            }
            // An empty clip takes priority over an empty burst. With clipSize 30 and burstSize 10,
            // the thirtieth shot empties both and goes to reload. cDWState is set to FIRING
            // because GatlingReload acts only in that state.
            if (remainingClip == 0)
            {
                cDWState = ContinousDamageWeaponStates.FIRING;
                gatlingState = GatlingStates.RELOADING;
                GatlingReload();
            }
            else
            {
                if (remainingBurst == 0)
                {
                    gatlingState = GatlingStates.INTER_BURST;
                    BurstWait();
                }
            }
        }
        else
        {
            cDWState = ContinousDamageWeaponStates.INACTIVE;
        }
    }
    /// <summary>
    /// While firing, writes the stored aim plus a random offset to the transforms each frame. The
    /// horizontal offset goes into the barrel's x angle and the vertical one into the pivot's y
    /// angle. With verticalBurstSpread 2, the pivot's y angle moves by a value between -1 and 1.
    /// </summary>
    private void CalculateFireSpread()
    {
        Quaternion turretPivotlocal = baseRotation;
        Quaternion barrelLocal = barrelRotation;
        Vector3 turretPivotPositionEuler =  QuaternionTransformations.ToEuler(turretPivotlocal);
        Vector3 barrelPositionEuler = QuaternionTransformations.ToEuler(barrelLocal);
        float horizontalSpread = UnityEngine.Random.Range(-horizontalBurstSpread/2, horizontalBurstSpread/2);
        float verticalSpread = UnityEngine.Random.Range(-verticalBurstSpread/2, verticalBurstSpread/2);
        barrelPositionEuler.x += horizontalSpread;
        turretPivotPositionEuler.y += verticalSpread;
        turretPivotlocal = QuaternionTransformations.ToQuaternion(turretPivotPositionEuler);
        barrelLocal = QuaternionTransformations.ToQuaternion(barrelPositionEuler);
        turretPivot.transform.localRotation = turretPivotlocal;
        turretBarrel.transform.localRotation = barrelLocal;
    }

    /// <summary>
    /// Ends a burst: animation, damage and loop sound stop. cDWState becomes RELOADING so
    /// FireGatling and the raycast chain stay idle, and burstTimer is restarted for
    /// timeBetweenBursts.
    /// </summary>
    private void BurstWait()
    {
        if (cDWState == ContinousDamageWeaponStates.FIRING)
        {
            FireAnimation(false);
            if (damagingTarget)
            {
                DamageTarget(false);
                damagingTarget = false;
            }
            if (gatlingLoopSoundId != string.Empty)
            {
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.StopLoopingPosition(gatlingLoopSoundId);
                }
                gatlingLoopSoundId = string.Empty;
            }
            cDWState = ContinousDamageWeaponStates.RELOADING;
            burstTimer.Remaining = timeBetweenBursts;
            burstTimer.Obsolete = false;
            burstTimerId = TimerUtility.Instance.RegisterTimer( burstTimer );            
        }
    }
    /// <summary>
    /// Runs when the burst timer expires; any id other than the one from the last BurstWait is
    /// ignored. It resumes firing directly rather than through FireGatling, which would refuse in
    /// RELOADING state.
    /// </summary>
    private void BurstReturn(string s)
    {
        if (s == burstTimerId )
        {
            if (alive && weaponOnline == true)
            {
                remainingBurst = burstSize;
                verticalBurstSpread = 0.0f;
                horizontalBurstSpread = 0.0f;
                cDWState = ContinousDamageWeaponStates.FIRING;
                gatlingState = GatlingStates.BURST;
                FireAnimation( true );
                FireCoroutine( string.Empty );
            }
        }
    }
    /// <summary>
    /// Clears spread and damage, then registers a gatlingReloadTime timer. Its ResetWeapon callback
    /// sets INACTIVE, so firing resumes through FireGatling on a later update with the target in
    /// range.
    /// </summary>
    private void GatlingReload()
    {
        if (cDWState == ContinousDamageWeaponStates.FIRING)
        {	
            verticalBurstSpread = 0.0f;
            horizontalBurstSpread = 0.0f;
            cDWState = ContinousDamageWeaponStates.RELOADING;

            if (damagingTarget)
            {
                DamageTarget( false );
                damagingTarget = false;
            }
            FireAnimation(false);
            reloadTimerId = TimerUtility.Instance.RegisterTimer( gatlingReloadTime, CountdownScope.Level, s => ResetWeapon(s), null );
        }
    }
    /// <summary>
    /// Only the callback of the latest reload registration refills the clip and burst.
    /// </summary>
    override protected void ResetWeapon(string r)
    {
        if (reloadTimerId == r)
        {
            cDWState = ContinousDamageWeaponStates.INACTIVE;
            remainingClip = clipSize;
            remainingBurst = burstSize;
        }
    }    
    /// <summary>
    /// Sends the start or end continuous-damage event for the gatling. Callers pair it with
    /// damagingTarget so starts and ends alternate, and ending also clears hitT.
    /// </summary>
    protected void DamageTarget(bool startFiring)
	{
        if (startFiring == true)
        {
            WarfareEventManager.TriggerGameEntityStartContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamage, gatlingDamageRate);
            damageDealt += gatlingDamage;
        }
        else
        {
            WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamage, gatlingDamageRate);
            damageDealt -= gatlingDamage;
            hitT = HitType.NONE;
        }		
	}

    /// <summary>
    /// Moves the stored aim, not the transforms, toward targetAlignment. The barrel's x angle and
    /// the pivot's y angle each use SmoothDampAngle with targettingDelay as smoothing time, keeping
    /// angular velocity in targettingAngularVelocity between frames. Returns true once that
    /// velocity's magnitude is below 5; DoTurretUpdate does not use the result.
    /// </summary>
    override protected bool AlignTarget(Quaternion targetAlignment)
    {
        Quaternion turretPivotlocal;
        Quaternion barrelLocal;
        Vector3 turretPivotPositionEuler;
        Vector3 barrelPositionEuler;
        
        Vector3 sensorEuler = QuaternionTransformations.ToEuler(targetAlignment);

        turretPivotlocal = baseRotation;
        barrelLocal = barrelRotation;
        turretPivotPositionEuler = QuaternionTransformations.ToEuler(turretPivotlocal);
        barrelPositionEuler = QuaternionTransformations.ToEuler(barrelLocal);

        barrelPositionEuler.x = Mathf.SmoothDampAngle(barrelPositionEuler.x, sensorEuler.x, ref targettingAngularVelocity.x, targettingDelay);
        turretPivotPositionEuler.y = Mathf.SmoothDampAngle(turretPivotPositionEuler.y, sensorEuler.y, ref targettingAngularVelocity.y, targettingDelay);

        turretPivotlocal = QuaternionTransformations.ToQuaternion(turretPivotPositionEuler);
        barrelLocal = QuaternionTransformations.ToQuaternion(barrelPositionEuler);

        baseRotation = turretPivotlocal;
        barrelRotation = barrelLocal;

        if (targettingAngularVelocity.magnitude < 5)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Takes a pooled spark from WeaponFxManager, places it at the hit point and parents it to the
    /// object that was hit, so it moves with that object.
    /// </summary>
    private void FireSpark(Vector3 point, GameObject go)
    {
        int sparkType = UnityEngine.Random.Range(0, 1);
        GameObject spark = null;
        switch (sparkType)
        {
            case 0:
                spark = WeaponFxManager.Instance.GetNextFreeOf(gatlingSpark1, null);
                break;
            case 1:
                spark = WeaponFxManager.Instance.GetNextFreeOf(gatlingSpark2, null);
                break;
        }
        if (spark != null)
        {
            spark.transform.position = point;
            spark.transform.parent = go.transform;
            spark.SetActive(true);
        }
    }
    /// <summary>
    /// Called every frame while firing is shown. It places a pooled tracer at the barrel mouth,
    /// aligned with and parented to it, and raises the tracer event with the last hit distance.
    /// </summary>
    private void FireTracer(float impactDistance, Vector3 impactPoint)
    {
        if (!isPaused)
        {
            WeaponFxManager fxManager = WeaponFxManager.Instance;
            if (fxManager != null)
            {
                GameObject tempAnimation = fxManager.GetNextFreeOf(gatlingTracer, null);
                if (tempAnimation != null)
                {
                    tempAnimation.transform.rotation = turretBarrel.transform.rotation;
                    tempAnimation.transform.position = barrelMouth.transform.position;
                    tempAnimation.transform.parent = barrelMouth.transform;
                    tempAnimation.SetActive(true);
                    WeaponEventManager.TriggerGatlingTracerImpactPointInitialize(impactDistance, true, barrelMouth.transform);
                }
            }

            
            // While damage is open, the hit sound plays at most once every 0.2 seconds.
            if (damagingTarget && Time.time - hitSoundTime > 0.2f )
            {
                if ( hitT == HitType.HULL )
                {   
                    //temp change sound
                    if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                    {
                        SoundSystem.Instance.SoundManager.PlayPositionalSound("GatlingHit_Shield_SS", impactPoint);
                    }
                }
                if ( hitT == HitType.SHIELD )
                {
                    //temp change sound
                    if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                    {
                        SoundSystem.Instance.SoundManager.PlayPositionalSound("GatlingHit_Shield_SS", impactPoint);
                    }
                }
                hitSoundTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Switches the firing visuals and sounds. Starting plays the start sound and opens a loop only
    /// if none is running; stopping plays the stop sound only when a loop was actually stopped.
    /// Nothing happens when no animation object is assigned, including the flag change.
    /// </summary>
    private void FireAnimation(bool start)
    {
        if (gatlingFiringAnimation != null)
        {
            if (start)
            {
                fireAnimationState = true;
                gatlingFiringAnimation.SetActive(true);
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.PlayPositionalSound("Enemy_Gatling_Start", this.transform.position);
                } 
                if (gatlingLoopSoundId == string.Empty)
                {
                    if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                    {
                        gatlingLoopSoundId = SoundSystem.Instance.SoundManager.StartLoopingPosition("Enemy_Gatling_Loop", this.transform);
                    }
                }
            }
            else
            {
                fireAnimationState = false;
                if (gatlingLoopSoundId != string.Empty)
                {
                    SoundSystem.Instance.SoundManager.StopLoopingPosition(gatlingLoopSoundId);
                    gatlingLoopSoundId = string.Empty;
                    if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                    {
                        SoundSystem.Instance.SoundManager.PlayPositionalSound("Enemy_Gatling_Stop", this.transform.position);
                    }
                }
                gatlingFiringAnimation.SetActive(false);
            }
        }        
    }
    /// <summary>
    /// Closes any open damage and detaches pooled effects parented under the barrel mouth, such as
    /// tracers, so they are not lost with the turret.
    /// </summary>
    public override void Dying()
    {
        if (damagingTarget)
        {
            DamageTarget( false );
            damagingTarget = false;
        }
        if (barrelMouth != null)
        {
            // Iterates backwards because clearing a parent removes the child and shifts later
            // indices.
            for (int i = barrelMouth.childCount - 1; i >= 0; i--)
            {
                Transform t = barrelMouth.GetChild(i);
                if (t.GetComponent<PoolableObject>() != null)
                {
                    t.parent = null;
                }
            }
        }
    }
    /// <summary>
    /// weaponOnline becomes false, so the next Initialize refills clip and burst.
    /// </summary>
    protected override void StopEngagement()
    {
        weaponOnline = false;
        cDWState = ContinousDamageWeaponStates.INACTIVE;
        FireAnimation(false);
        if (damagingTarget)
        {
            DamageTarget(false);
            damagingTarget = false;
        }
    }
    #endregion EnemyWeaponBase overrides

}
