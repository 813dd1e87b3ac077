/*
 * Drives an enemy laser turret whose beam is a stretched mesh under the barrel mouth. Each frame,
 * DoTurretUpdate resizes the beam, aims the turret, and starts firing when the target is within
 * range and inside the turret's angular limits. While firing, FireCoroutine re-registers a
 * countdown timer that runs RaycastCycle each tick; the cycle measures beam length, opens or
 * closes continuous damage and checks battery time. When the battery runs out, LaserRecharge
 * closes damage and schedules ResetWeapon, after which the laser may fire again.
 */
using UnityEngine;
using static Warfare;


public class EnemyLaser : EnemyCDWBase
{
    /// <summary>
    /// Status for other code to read. Initialize sets IDLE, FireCoroutine and FireAnimation set
    /// FIRING, and FireAnimation sets RELOADING when the beam goes off.
    /// </summary>
    public enum LaserStates
    {
        INACTIVE,
        IDLE,
        FIRING,
        RELOADING,
    }

    public GameObject laserRayMesh;
    public GameObject laserSpark;
    public float laserDamage;
    public float laserDamageRate;
    /// <summary>
    /// Seconds a firing spell lasts, measured from laserStartTime, and seconds the recharge timer
    /// runs before firing can resume.
    /// </summary>
    public float laserBatteriesLastFor;
    public float laserBatteriesRechargesIn;

    [HideInInspector]
    public LaserStates laserState;
   
    
    /// <summary>
    /// Instance of laserRayMesh, made once and parented to barrelMouth. Dying destroys it and sets
    /// it to null, so a later Initialize makes a new one.
    /// </summary>
    private GameObject laserRay;
    /// <summary>
    /// Beam length: set by RaycastCycle and applied every frame by UpdateSize.
    /// </summary>
    private float laserSize;
    private bool damagingTarget;
    /// <summary>
    /// laserAnimState is what the beam should show; oldLaserAnimState is what it showed at the last
    /// update, so FireAnimation runs only when they differ.
    /// </summary>
    private bool oldLaserAnimState;
    private bool laserAnimState;  
    /// <summary>
    /// Time.time at which the current firing spell began.
    /// </summary>
    private float laserStartTime;
    private CountdownTimer raycastCounter = null;
    private HitType isHittingOn;
    /// <summary>
    /// Ids of looping sounds, empty while none plays.
    /// </summary>
    private string laserLoopSoundId = string.Empty;
    private string hitLoop = string.Empty;

    #region EnemyWeaponBase overrides

    //Initialize the the laser, mask layers and create the laser visual object
    override public void Initialize()
    {
            // Setup happens only when barrelMouth exists, since the beam attaches to it; the
            // loop-sound stop below runs either way.
            if (barrelMouth != null)
            {
                alive = true;
                InitializeTargettingSystem();
                if (laserRayMesh != null)
                {
                    // The beam is created only once, so repeated calls reuse and hide the same
                    // object.
                    if (laserRay == null)
                    {
                        laserRay = Instantiate(laserRayMesh, barrelMouth.transform.position, barrelMouth.transform.rotation) as GameObject;
                        laserRay.transform.parent = barrelMouth.transform;
                    }
                    laserRay.SetActive(false);
                }
                oldLaserAnimState = false;
                laserAnimState = false;
                laserStartTime = 0.0f;
                weaponOnline = true;
                cDWState = ContinousDamageWeaponStates.INACTIVE;
                laserState = LaserStates.IDLE;
                laserSize = 0.0f;
            }

            //if we are in a loading page, there will probably be laser enemies in the background making their laser sound
            //not sure the bug still exists after fixing the laser stopping
            StopLaserLoopSound();
    }
    // The collider is actually located two transform levels down so check for a hit
    // by locking at the angle between the llaser mouth and the target
    override protected bool CheckIfTargetIsInRange()
    {
        if (targetTransform == null)
        {
            return false;
        }
        // Returns true only when the target is nearer to the pivot than range and inside the
        // firing arc. The sensor is pointed at the target, then its local x angle is tested
        // against half of verticalSpreadAngle and its y angle against half of
        // horizontalSpreadAngle. An angle outside its limit is clamped to the nearer one, written
        // back to the sensor, and false is returned. With verticalSpreadAngle 60, x of 45 becomes
        // 30 and x of 300 becomes 330, while 10 or 350 pass.
        targetDistance = Vector3.Distance(targetTransform.position, turretPivot.transform.position);
        if (targetTransform != null  && targetDistance < range)
        {
            //whatever is causing the laser to get distorted or so is happening to the 
            //pivot and the barrel mouth too

            
            sensor.transform.LookAt(targetTransform, this.transform.up);
            Vector3 retractionAngle = QuaternionTransformations.ToEuler(sensor.transform.localRotation);
            float horizontal = retractionAngle.x;
            float vertical = retractionAngle.y;
            float horizontalResize = 0;
            float verticalResize = 0;
            bool verticalChanged = false;
            bool horizontalChanged = false;
            if (horizontal > verticalSpreadAngle / 2  && horizontal < 360 - verticalSpreadAngle / 2)
            {                
                if (horizontal < 180)
                {
                    horizontalResize = verticalSpreadAngle / 2f;
                }
                else
                {
                    if (horizontal >= 180)
                    {
                        horizontalResize = 360 - verticalSpreadAngle / 2f;
                    }
                }
                verticalChanged = true;
            }
            if (vertical > horizontalSpreadAngle / 2 && vertical < 360 - horizontalSpreadAngle / 2) 
            {                
                if (vertical < 180)
                {
                    verticalResize = horizontalSpreadAngle / 2f;
                }
                else
                {
                    if (vertical >= 180)
                    {
                        verticalResize = 360 - horizontalSpreadAngle / 2f;
                    }
                }
                horizontalChanged = true;
            }
            if (verticalChanged)
            {
                retractionAngle.x = horizontalResize;
                sensor.transform.localRotation = QuaternionTransformations.ToQuaternion( retractionAngle );
            }
            if (horizontalChanged)
            {
                retractionAngle.y = verticalResize;
                // retractionAngle was changed in place above, so this second write carries both
                // clamps.
                sensor.transform.localRotation = QuaternionTransformations.ToQuaternion( retractionAngle );
            }
            
            if (verticalChanged || horizontalChanged)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    } 
    /// <summary>
    /// Runs every frame without a pause check. The beam is resized and switched on or off when its
    /// desired state changed, and AlignTarget runs even with no target in sight, following the
    /// sensor, which may have been clamped to the arc edge.
    /// </summary>
    override protected void DoTurretUpdate()
    {
        UpdateSize(laserSize);
        if (laserAnimState != oldLaserAnimState)
        {
            FireAnimation(laserAnimState);
            oldLaserAnimState = laserAnimState;
        }
       
        bool coreInSight = CheckIfTargetIsInRange();

       
        //target system
		this.AlignTarget(sensor.localRotation);


        //follow the player around while firing
        if (coreInSight || laserAnimState == true)
        {
            // Because a beam already on counts as in sight, it is not shut down here when the
            // target leaves range or arc; it stays on until LaserRecharge ends the spell.
            if (isFireAtWill)
            {   
                FireLaser();
            }
        }
        else
        {
            // Dropping FIRING ends the raycast chain at its next callback and lets FireLaser start
            // a new spell later.
            if (cDWState == ContinousDamageWeaponStates.FIRING)
            {
                cDWState = ContinousDamageWeaponStates.INACTIVE;
            }
            if (damagingTarget)
            {
                DamageTarget(false);
                damagingTarget = false;
            }
            if (laserAnimState == true)
            {
                laserAnimState = false;
                FireAnimation(laserAnimState);
            }
        }
    }
    /// <summary>
    /// The end event is sent directly rather than through DamageTarget, so no hull stop sound
    /// plays. weaponOnline is left unchanged.
    /// </summary>
    protected override void StopEngagement()
    {
        cDWState = ContinousDamageWeaponStates.INACTIVE;
        if (damagingTarget)
        {
            WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, Warfare.WeaponType.Laser, laserDamage, laserDamageRate);
            damagingTarget = false;
        }
        if (laserAnimState == true)
        {
            laserAnimState = false;
            FireAnimation(laserAnimState);
        }
    }
    /// <summary>
    /// Takes a pooled spark, places it at the hit point and parents it to the hit object, so it
    /// follows that object.
    /// </summary>
    private void FireSpark(Vector3 point, GameObject go)
    {
        GameObject spark = null;
        spark = WeaponFxManager.Instance.GetNextFreeOf(laserSpark, null);

        if (spark != null)
        {
            spark.transform.position = point;
            spark.transform.parent = go.transform;
            spark.SetActive(true);
        }

    }    
    /// <summary>
    /// The hull start sound is chosen from hitT, so hitT must already hold the new hit type;
    /// RaycastCycle sets it before calling. The end branch leaves hitT as it was, so the hull stop
    /// sound follows the last recorded hit.
    /// </summary>
    protected void DamageTarget(bool startFiring)
    {
        if (startFiring == true)
        {
            WarfareEventManager.TriggerGameEntityStartContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Laser, laserDamage, laserDamageRate);
            if (hitT == HitType.HULL)
            {
                if (hitLoop == string.Empty)
                {
                }
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.PlaySound("LaserHit_Hull_Start");
                }
            }
            else if (hitT == HitType.SHIELD )
            {
                if (hitLoop == string.Empty)
                {
                }
            }
        }
        else
        {
            WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Laser, laserDamage, laserDamageRate);
            if (hitLoop != string.Empty)
            {
                hitLoop = string.Empty;
            }
            
            if (hitT == HitType.HULL)
            {
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.PlaySound("LaserHit_Hull_Stop");
                }
            }
        }
    }
    override protected void RaycastCycle()
    {
        if (targetTransform != null)
        {
            Ray ray = new Ray(barrelMouth.position, -barrelMouth.forward);
            RaycastHit impactHit;
            // The ray leaves the barrel mouth along its negative forward axis with no distance
            // limit, filtered by maskPack. A hit sizes the beam to the hit distance and places a
            // spark. Damage events fire only when CheckPlayerHit changes between miss and hit.
            if (Physics.Raycast(ray, out impactHit, Mathf.Infinity, maskPack.Value()))
            {
              
                
                FireSpark(impactHit.point, impactHit.collider.gameObject);
                HitType hitType;
                bool hit = CheckPlayerHit( impactHit, WeaponType.Laser, out hitType);
                if (!hit)
                {
                    if (damagingTarget)
                    {
                        DamageTarget(false);
                        damagingTarget = false;
                    }
                }
                else
                {
                    if (!damagingTarget)
                    {
                        hitT = hitType;
                        DamageTarget(true);
                        damagingTarget = true;
                    }
                }                
                laserSize = impactHit.distance;


            }
            else
            {
                if (targetDistance == 0)
                {
                    // On a miss the beam reaches 20 past the target distance. A zero distance is
                    // replaced first, giving 9020.
                    targetDistance = 9000;
                }
                laserSize = targetDistance + 20;
                if (damagingTarget)
                {
                    DamageTarget( false );
                    damagingTarget = false;
                }
            }
        }
        
        // Runs even without a target, so every spell ends once laserBatteriesLastFor seconds have
        // passed since FireLaser.
        if (Time.time - laserStartTime >= laserBatteriesLastFor)
        {
            LaserRecharge();
        }
    }
    #endregion EnemyWeaponBase overrides

    #region Private Methods
    /// <summary>
    /// Starts a spell only from INACTIVE and while alive. Setting laserAnimState lets the next
    /// DoTurretUpdate switch the beam on.
    /// </summary>
    private void FireLaser()
    {
        if (cDWState == ContinousDamageWeaponStates.INACTIVE && alive == true)
        {
            laserAnimState = true;
            cDWState = ContinousDamageWeaponStates.FIRING;
            laserStartTime = Time.time;
            FireCoroutine( string.Empty );
        }
    }
    /// <summary>
    /// The timer id in k is not compared. Each callback that finds FIRING runs a cycle and
    /// registers the same raycastCounter again, and the first callback after leaving FIRING stops
    /// the chain.
    /// </summary>
    override protected void FireCoroutine( string k )
    {
        if (cDWState == ContinousDamageWeaponStates.FIRING && alive)
        {
            laserState = LaserStates.FIRING;
            RaycastCycle();
            if (raycastCounter == null)
            {
                raycastCounter = new CountdownTimer(LanverenUtility.GenerateId(), raycastUpdateRate, CountdownScope.Level, false, s => FireCoroutine(s));
            }
            raycastCounter.Remaining = raycastUpdateRate;
            raycastCounter.Obsolete = false;
            TimerUtility.Instance.RegisterTimer( raycastCounter );
        }
    }
    /// <summary>
    /// Closes damage without the hull stop sound, and sets RELOADING so the raycast chain ends and
    /// FireLaser refuses. The beam is turned off through laserAnimState on the next update, and the
    /// recharge timer's ResetWeapon returns to INACTIVE.
    /// </summary>
    private void LaserRecharge()
    {
        if (alive && cDWState == ContinousDamageWeaponStates.FIRING)
        {
            if (damagingTarget)
            {
                WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Laser, laserDamage, laserDamageRate);
                damagingTarget = false;                
            }
            cDWState = ContinousDamageWeaponStates.RELOADING;            
            laserAnimState = false;
            TimerUtility.Instance.RegisterTimer( laserBatteriesRechargesIn, CountdownScope.Level, s => ResetWeapon(s), null );
        }
    }
    override protected void ResetWeapon(string r)
    {
        // since lsaer recharging is based on time, there is no need to check counter IDs (we cannot recover from an obsoleted timer anyway)
        cDWState = ContinousDamageWeaponStates.INACTIVE;
    }
    /// <summary>
    /// Puts the beam at half its length along local z and scales z to the full length: a size of 40
    /// gives local z 20 and z scale 40. x and y are fixed at 3.
    /// </summary>
    private void UpdateSize(float size)
    {
        if (laserRay != null)
        {
            laserRay.transform.localPosition = new Vector3(0.0f, 0.0f, size / 2);
            laserRay.transform.localScale = new Vector3(3.0f, 3.0f, size);
        }
    }
    private void StopLaserLoopSound()
    {
        if (laserLoopSoundId != string.Empty)
        {
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.StopLoopingPosition(laserLoopSoundId);
            }
            laserLoopSoundId = string.Empty;
        }
    }
    /// <summary>
    /// On: plays the start sound, opens a loop only if none is running, and shows the beam. Off:
    /// stops the loop, plays the stop sound and hides the beam.
    /// </summary>
    private void FireAnimation(bool online)
    {        
        if (online)
        {
            laserState = LaserStates.FIRING;
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlayPositionalSound("Enemy_Laser_Start", this.transform.position);
            }
            if (laserLoopSoundId == string.Empty)
            {
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    laserLoopSoundId = SoundSystem.Instance.SoundManager.StartLoopingPosition("Enemy_Laser_Loop", this.transform);
                }
            }
            laserRay.SetActive(true);           

        }
        else
        {
            StopLaserLoopSound();
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlayPositionalSound("Enemy_Laser_Stop", this.transform.position);
            }
            laserState = LaserStates.RELOADING;
            laserRay.SetActive(false);            
        }
    }
    #endregion Private Methods

    /// <summary>
    /// Closes any open damage, stops the loop sound and destroys the beam. Pooled effects under the
    /// barrel mouth are detached, iterating backwards because unparenting shifts later child
    /// indices.
    /// </summary>
    public override void Dying()
    {
        if (damagingTarget)
        {
            WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, Warfare.WeaponType.Laser, laserDamage, laserDamageRate);
            damagingTarget = false;
        }
        StopLaserLoopSound();
        if (laserRay != null)
        {
            Destroy(laserRay);
        }
        laserRay = null;
        if (barrelMouth != null)
        {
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
    /// Unlike the gatling, writes the transforms directly each call. The barrel's x angle and the
    /// pivot's y angle move toward targetAlignment through SmoothDampAngle with targettingDelay as
    /// smoothing time. Returns true once the angular velocity's magnitude is below 5.
    /// </summary>
    override protected bool AlignTarget(Quaternion targetAlignment)
    {        
        Quaternion turretPivotlocal;
        Quaternion barrelLocal;
        Vector3 turretPivotPositionEuler;
        Vector3 barrelPositionEuler;
        Vector3 sensorEuler = QuaternionTransformations.ToEuler(targetAlignment);

        turretPivotlocal = turretPivot.transform.localRotation;
        barrelLocal = turretBarrel.transform.localRotation;
        turretPivotPositionEuler = QuaternionTransformations.ToEuler(turretPivotlocal);
        barrelPositionEuler = QuaternionTransformations.ToEuler(barrelLocal);

        float x = sensorEuler.x;
        float y = sensorEuler.y;
        barrelPositionEuler.x = Mathf.SmoothDampAngle(barrelPositionEuler.x, x, ref targettingAngularVelocity.x, targettingDelay);
        turretPivotPositionEuler.y = Mathf.SmoothDampAngle(turretPivotPositionEuler.y, y, ref targettingAngularVelocity.y, targettingDelay);

        turretPivotlocal = QuaternionTransformations.ToQuaternion(turretPivotPositionEuler);
        turretPivot.transform.localRotation = turretPivotlocal;

        barrelLocal = QuaternionTransformations.ToQuaternion(barrelPositionEuler);
        turretBarrel.transform.localRotation = barrelLocal;

        if (targettingAngularVelocity.magnitude < 5)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
