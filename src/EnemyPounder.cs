/*
 * Pounder turret that fills in the visual and projectile steps of the staged fire sequence in
 * EnemyPWBase. Initialize marks it alive, acquires a target and reads the bullet speed from the
 * bullet prefab before switching the weapon online. BuildUp turns on prefire objects and a pooled
 * charge effect. Fire turns those objects off and spawns a pooled muzzle effect. BulletAway takes
 * a pooled bullet, gives it damage, owner and blast, then releases it under the moving anchor.
 * BuildUp, Fire and BulletAway each shut the turret down when the barrel mouth is missing.
 */
using UnityEngine;

public class EnemyPounder : EnemyPWBase {
                                    // our stuff:
	public GameObject 	bulletPrefab;                       // our bullet blueprint
	public GameObject	buildUpEffect;					    // our buildup effect
	public GameObject 	fireEffect;						    // our fire(ing) effect
    public GameObject   bulletBlast;                        // our bullet blast effect
    public GameObject[] activatedOnPrefire;                 // any special effect that should be activated during prefire-phase (e.g. particle warmup)
    private GameObject  currentBullet;

    /// <summary>
    /// Pooled objects parented under the barrel mouth, such as the charge and muzzle effects, are
    /// unparented so they no longer follow the dying turret. Walking the children backwards keeps
    /// the indices valid as children leave.
    /// </summary>
    public override void Dying()
    {
        if (barrelMouth != null)
        {
            for (int i = barrelMouth.childCount - 1; i >= 0; i--)
            {
                Transform t = barrelMouth.GetChild(i);
                if (t.GetComponent<PoolableObject>() != null)
                    t.parent = null;
            }
        }
    }

    public override void Initialize()
    {
        alive = true;
        // Order matters: targeting comes first, then the bullet speed is read, and only then does
        // weaponOnline let Update run the turret logic.
        InitializeTargettingSystem();
        CreatePools();
        weaponOnline = true;
    }

    private void CreatePools()
    {
		// Copies the prefab's bullet speed for lead aiming. With no prefab, bulletSpeed keeps its
		// default.
		if (bulletPrefab != null)
		{
			EnemyBullet b = bulletPrefab.GetComponent<EnemyBullet>();
			bulletSpeed = b.bulletSpeed;
			b.parentWarfareEntity = parentWarfareEntity;
		}
    }

    /// <summary>
    /// Unlike the base check, the horizontal cone here is centred on 0 degrees rather than 180.
    /// With horizontalSpreadAngle 60, a yaw of 20 or 340 passes and 40 fails. Pitch must lie below
    /// half the vertical spread or above 360 minus that half.
    /// </summary>
    protected override bool CheckIfTargetIsInRange()
    {
        if (targetTransform != null)
        {
            targetDistance = Vector3.Distance(targetTransform.position, turretPivot.transform.position);

            // targetDistance is stored even when the target is out of range, and lead aiming
            // divides it by bullet speed.
            if (targetDistance < range)
            {
                // The tests below treat the sensor's local Euler angles toward the target as 0–360
                // degrees.
                sensor.transform.LookAt(targetTransform);
                Vector3 targetDirection = QuaternionTransformations.ToEuler(sensor.transform.localRotation);
                float xAngle = targetDirection.x;
                float yAngle = targetDirection.y;

                if (xAngle < verticalSpreadAngle / 2 && xAngle >= 0
                    || xAngle > 360 - verticalSpreadAngle / 2 && xAngle < 360)
                {
                    if (
                            yAngle <= horizontalSpreadAngle / 2 && yAngle >= 0
                        || yAngle >= 360 - horizontalSpreadAngle / 2 && yAngle < 360
                        )
                        return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// No warning effect here, so the warning stage only spaces out the timers before BuildUp.
    /// </summary>
    protected override void FireWarning()
    {
    }

    protected override void BuildUp()
    {
        if (activatedOnPrefire != null)
        {
            for (int i = 0; i < activatedOnPrefire.Length; i++)
            {
                if (activatedOnPrefire[i] != null)
                    activatedOnPrefire[i].SetActive(true);
            }
        }
        // A missing barrel mouth clears both alive and isForcingFire, and that ends the timer
        // chain at its next stage.
        if (barrelMouth != null)
        {
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                SoundSystem.Instance.SoundManager.PlayPositionalSound("EnemyPounderCharge", barrelMouth.transform.position);
        	// Parented to the barrel mouth so the charge effect follows the turret while it aims.
        	GameObject go = WeaponFxManager.Instance.GetNextFreeOf(buildUpEffect);
        	go.transform.position = barrelMouth.transform.position;
        	go.transform.parent = barrelMouth.transform;
            go.SetActive(true);
		}
        else
        {
            alive = false;
            isForcingFire = false;
        }
    }

    protected override void Fire()
    {
        // The prefire objects switched on in BuildUp are switched off as the shot goes.
        if (activatedOnPrefire != null)
        {
            for (int i = 0; i < activatedOnPrefire.Length; i++)
            {
                if (activatedOnPrefire[i] != null)
                    activatedOnPrefire[i].SetActive(false);
            }
        }
        if (barrelMouth != null)
		{
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                SoundSystem.Instance.SoundManager.PlayPositionalSound("EnemyPounderFire", transform.position);
        	GameObject go = WeaponFxManager.Instance.GetNextFreeOf(fireEffect);
        	go.transform.position = barrelMouth.transform.position;
            // The muzzle effect also takes the barrel's rotation, so it faces the firing
            // direction.
            go.transform.rotation = barrelMouth.transform.rotation;
        	go.transform.parent = barrelMouth.transform;
            go.SetActive(true);
		}
        else
        {
            alive = false;
            isForcingFire = false;
        }
    }

    protected override void BulletAway()
    {
		if(barrelMouth != null)
		{
			// Each launch takes a pooled bullet, and damage, owner and blast are set every time so
			// that a reused bullet carries this turret's values.
			currentBullet = WeaponFxManager.Instance.GetNextFreeOf(bulletPrefab);
			EnemyBullet myBullet =  currentBullet.GetComponent<EnemyBullet>();
			
			myBullet.parentWarfareEntity = parentWarfareEntity;
			myBullet.bulletDamage = bulletDamage;
			myBullet.blast = bulletBlast;

			currentBullet.transform.position = barrelMouth.position;  
            currentBullet.transform.rotation = barrelMouth.rotation;
            // Reparented to the moving anchor rather than the barrel, so after launch the shot no
            // longer follows the turret's aim.
            currentBullet.transform.parent = RoadMaster.Instance.MovingAnchorTransform;
            currentBullet.SetActive(true);
		}
        else
        {
            alive = false;
            isForcingFire = false;
        }
    }

    protected override void Reload()
    {
        // no visual change compared to "reset"
    }

    protected override void Reset()
    {
        // no visual change compared to "reload"
    }

	protected override void StopEngagement()
	{
	}
}
