using UnityEngine;

/// <summary>
/// Turret that fires volleys through a chain of level-scoped timers: warning, buildup, fire, bullet
/// away, then either the next shot or reload and reset.
/// </summary>
public class EnemyPWBase : EnemyWeaponBase {
	public float			bulletDamage;					   // damage a bullet in the volley
	public float            bulletLife;                        // lifetime of fired pounder
	public float			bulletCountAtOneSalvo;			   // how many shots for each volley
	public float			warningDuration;				   // how long before firing will the warning appear
	public float			chargeTime; 					   // duration, preparation of volley
	public float			bulletLaunchDelayAfterFire;		   // time after firing, until the actual bullet gets sent away. 
	public float			waitTimeInterBulletLaunch;		   // recovery time until next fire (only for burst salvos with more than one shot)
	public float			reloadDuration;					   // duration for reloading a magazine after a full salvo
	public float			weaponResetTimeAfterReload; 	   // recovery ('comeback') time for returning to relaxed state
	private bool			isFiring;					// helper var
	private int 			launchedBullet; 				// helper var
	private bool 			straightFire; 					// helper var

	public bool				isForcingFire;					// use for scene manager or script-event-driven-mechanics
	public bool				isSmartGun;						// experimental
    protected Vector3		targetsOldPosition;					// helper var for speed prediction
    protected Vector3       targetDeltaMovement;                // helper var for smartcalculating guns
    protected float         bulletSpeed;                        // helper var for smartcalculating guns

    /// <summary>
    /// Clears the busy flag first so a forced volley starts even while a salvo is still running.
    /// </summary>
    public void ForceFire()
    {
        isFiring = false;
        FirePounder();
    }

    /// <summary>
    /// Runs only when not forced; the previous target position is stored every frame so
    /// targetDeltaMovement holds one frame of target motion.
    /// </summary>
    protected override void DoTurretUpdate()
    {
        if (!isForcingFire)
        {
            if (targetTransform != null)
            {
                // Old minus new, so this points against the target's motion; SmartGunAlign negates
                // it again.
                targetDeltaMovement = targetsOldPosition - targetTransform.position;

                if (CheckIfTargetIsInRange() && isFireAtWill)
                {
                    if (isSmartGun)
                    {
                        // The lead rotation is a world one, turned into the sensor's parent
                        // space as sensor.localRotation is.
                        AlignTarget(Quaternion.Inverse(sensor.parent.rotation) * SmartGunAlign());
                    }
                    else if (!straightFire)
                        AlignTarget(sensor.localRotation);
                    else
                        AlignTarget(sensor.parent.localRotation);

                    // Fires only when the muzzle ray hits a player layer, so a blocked line of
                    // sight never starts a volley.
                    if (CheckClearShot())
                    {
                        FirePounder();
                    }
                }

                // Checked again because targetTransform can change during this update.
                if (targetTransform != null)
                {
                    targetsOldPosition = targetTransform.position;
                }
                else
                    targetsOldPosition = (transform.forward);
            }
        }
    }

    /// <summary>
    /// While isFiring is true, further calls do nothing, so only one salvo chain runs at a time.
    /// </summary>
    private void FirePounder()
    {
        if (!isFiring)
        {
            isFiring = true;
            TimerUtility.Instance.RegisterTimer(0, CountdownScope.Level, (s) => TurretPhysicalFireWarning(s), null);
        }
    }

    /// <summary>
    /// Every step checks alive or isForcingFire, so a turret that dies stops the chain at its next
    /// step.
    /// </summary>
    private void TurretPhysicalFireWarning(string s)
    {
        if (alive || isForcingFire)
        {
            FireWarning();
            TimerUtility.Instance.RegisterTimer(warningDuration, CountdownScope.Level, (k) => TurretPhysicalBuildup(k), null);
            // Already set by FirePounder before the zero-delay timer is registered, so only one
            // chain starts.
            isFiring = true;
        }
    }

    private void TurretPhysicalBuildup(string s)
    {
        if (alive || isForcingFire)
        {
            BuildUp();
            TimerUtility.Instance.RegisterTimer(chargeTime, CountdownScope.Level, (k) => TurretPhysicalFire(k), null);
        }
    }

    private void TurretPhysicalFire(string s)
    {
        if (alive || isForcingFire)
        {
            Fire();
            TimerUtility.Instance.RegisterTimer(bulletLaunchDelayAfterFire, CountdownScope.Level, (k) => TurretPhysicalBulletAway(k), null);
        }
    }

    /// <summary>
    /// After bulletCountAtOneSalvo launches it reloads, otherwise it loops back to Fire; a count of
    /// 0 or 1 reloads after the first bullet.
    /// </summary>
    private void TurretPhysicalBulletAway(string s)
    {
        if (alive || isForcingFire)
        {
            BulletAway();
            launchedBullet++;

            if (launchedBullet >= bulletCountAtOneSalvo)
            {
                TimerUtility.Instance.RegisterTimer(reloadDuration, CountdownScope.Level, (k) => TurretPhysicalReload(k), null);
                // Resets the counter for the next salvo.
                launchedBullet = 0;
            }
            else
            {
                TimerUtility.Instance.RegisterTimer(waitTimeInterBulletLaunch, CountdownScope.Level, (k) => TurretPhysicalFire(k), null);
            }
        }
    }

    private void TurretPhysicalReload(string s)
    {
        if (alive || isForcingFire)
        {
            Reload();
            straightFire = false;
            TimerUtility.Instance.RegisterTimer(weaponResetTimeAfterReload, CountdownScope.Level, (k) => TurretPhysicalReset(k), null);
        }
    }

    /// <summary>
    /// Only here is isFiring cleared, so the next volley waits for warning, charge, all shots,
    /// reload and the reset time.
    /// </summary>
    private void TurretPhysicalReset(string s)
    {
        if (alive || isForcingFire)
        {
            isFiring = false;
        }
    }

     /// <summary>
     /// Eases barrel pitch (x) and pivot yaw (y) towards the target with SmoothDampAngle; returns
     /// true once the combined angular speed is below 5.
     /// </summary>
     protected override bool AlignTarget(Quaternion targetAlignment)
     {
        Quaternion targetRotation = targetAlignment;
        Vector3 targetRVector = QuaternionTransformations.ToEuler(targetRotation);
        Quaternion turretPivotRotation = turretPivot.transform.localRotation;
        Quaternion turretBarrelRotation = turretBarrel.transform.localRotation;
        Vector3 turretPivotRVector = QuaternionTransformations.ToEuler(turretPivotRotation);
        Vector3 turretBarrelRVector = QuaternionTransformations.ToEuler(turretBarrelRotation);
		            
		turretBarrelRVector.x = Mathf.SmoothDampAngle(turretBarrelRVector.x, targetRVector.x, ref targettingAngularVelocity.x, targettingDelay);
        turretPivotRVector.y = Mathf.SmoothDampAngle(turretPivotRVector.y, targetRVector.y, ref targettingAngularVelocity.y, targettingDelay);

        // Snaps a near-zero pitch to exactly zero.
        if(turretBarrelRVector.x > -0.01f && turretBarrelRVector.x < 0.01f)
        {
            turretBarrelRVector.x = 0;  
        }
        
        turretPivotRotation = QuaternionTransformations.ToQuaternion(turretPivotRVector);
        turretPivot.transform.localRotation = turretPivotRotation;
        turretBarrelRotation = QuaternionTransformations.ToQuaternion(turretBarrelRVector);
        turretBarrel.transform.localRotation = turretBarrelRotation;

        if (targettingAngularVelocity.magnitude < 5f)
        {   //angvelo check
            return true;
        }

		return false;
    }

    /// <summary>
    /// Lead aim: flight time = distance / bulletSpeed, divided by the frame time gives frames, and
    /// the target is moved on by that many frames of its per-frame motion. Example: distance 50,
    /// speed 100, deltaTime 0.02 gives 0.5 s, or 25 frames ahead.
    /// </summary>
    private Quaternion SmartGunAlign()
    {
        // bulletSpeed comes from the bullet prefab; if it is 0, time becomes infinite.
        float time = targetDistance / bulletSpeed;
        float suburbanLandscape = time / Time.deltaTime;
        Vector3 ballisticTrajectoryVector = suburbanLandscape * -targetDeltaMovement + targetTransform.position;
        Quaternion result = Quaternion.LookRotation(ballisticTrajectoryVector - turretPivot.transform.position, turretPivot.transform.up);
        return result;
    }

	protected virtual void FireWarning()
	{
		// implement in subclass
    }

    protected virtual void BuildUp()
    {
        // implement in subclass
	}

    protected virtual void Fire()
    {
        // implement in subclass
	}

	protected virtual void BulletAway()
	{
		// implement in subclass
    }

    protected virtual void Reload()
    {
        // implement in subclass
	}

	protected virtual void Reset()
	{
		// implement in subclass
	}
}
