using UnityEngine;

/// <summary>
/// base class for enemy cannon's barrel mechanics, e.g. alignment 
/// </summary>
public abstract class EnemyWeaponBase : MonoBehaviour {
	/// <summary>
	/// Fires only while set and the target is in range.
	/// </summary>
	public bool 				isFireAtWill; // fire when target is in range
	public bool					onlineAtAwake; // automatically activated when loaded
	public WarfareEntity		parentWarfareEntity;				// who launched the ballistic projectile?
	
	public GameObject 			turretPivot;						// The turrets base
	public GameObject 			turretBarrel;						// turrets barrel. does not need rotation around z axis since we use only "missile", ergo bullet objects
	public Transform			barrelMouth;						// Barrel bullets are fired from, has to be "before" firing the bullet (foremost end of barrel)
	public Transform			sensor;								// is used to see if target is in our sight and can be engaged. Only set an object for this. no prefab with renderer mesh.
	
	public TurretTarget 		turretTarget;						// do we attack the player?

    public WarfareEntity        customTarget;                       // is only relevant, if "turretTarget" is set to Custom
		public float			horizontalSpreadAngle;				// server as base for our vision cone, horizontal (left, right)
		public float            verticalSpreadAngle;				// server as base for our vision cone, vertical (up, down)
		public float            targettingDelay;					// smoothafied SmoothDampAngle rotation turn delay from current align to new align.
		public float            range;								// enemy notices the player when entering this distance
	
	/// <summary>
	/// Update runs only while online, alive and not paused.
	/// </summary>
	protected bool 			weaponOnline;						// NOT serialized, used to keep track of on/off state
	protected Vector3 		targettingAngularVelocity;			// temporal data for turret angular velocity alignment
	private Vector3 		sensorDirection;					// helper var

	protected Transform targetTransform;
	protected float targetDistance;
	protected LayerMaskUtils.LayerMaskPack maskPack;
	protected WarfareEntity targetWarfareEntity;
	protected HitType hitT;
	private TargettingManager tManager;
	protected bool isPaused;
    protected bool alive;
	
	public enum TurretTarget
	{
		PLAYER, CUSTOM
	}

    public enum HitType
    {
        NONE = 0,
        SHIELD = 1,
        HULL = 2
    }
	
	#region MonoBehaviours

	/// <summary>
	/// Base for enemy turrets: picks a target, eases pivot and barrel towards it, and checks the
	/// vision cone and line of fire.
	/// </summary>
	protected EnemyWeaponBase()
	{
		
	}

    /// <summary>
    /// The new target must have a transform; the WarfareEntity may be null.
    /// </summary>
    public void ChangeTarget(GameObject newTarget)
    {
        targetTransform = newTarget.transform;
        targetWarfareEntity = targetTransform.gameObject.GetComponent<WarfareEntity>();
    }

	public void Pause(bool b)
	{
		isPaused = b;
	}

    /// <summary>
    /// Layer 21 counts as a shield hit and layer 20 as a hull hit; any other layer is a miss.
    /// </summary>
    public bool CheckPlayerHit(RaycastHit hit, Warfare.WeaponType weapon, out HitType hitType)
	{
        hitType = HitType.NONE;
		
		if(hit.collider.gameObject.layer == 21)
		{
            WarfareEventManager.TriggerPlayerShieldHit(hit.point, weapon);
            hitType = HitType.SHIELD;
			return true;
		}
		else if(hit.collider.gameObject.layer == 20)
		{
            WarfareEventManager.TriggerPlayerHullHit(hit.point, weapon);
            hitType = HitType.HULL;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Resolves the target from turretTarget, then builds a raycast mask with only layers 11, 12,
	/// 20 and 21.
	/// </summary>
	protected void InitializeTargettingSystem()
	{
		if(tManager == null)
			tManager = TargettingManager.Instance;
		
		switch(turretTarget)
		{
		case TurretTarget.PLAYER:
			Transform playerTransform;
			targetWarfareEntity = tManager.GetPlayer(out playerTransform);
			
			if(targetWarfareEntity != null)
			{
				targetTransform = playerTransform;
			}
			else
			{
				// With no player found the target is null, and every range and shot check fails.
				targetTransform = null;
			}
			
			break;

        case TurretTarget.CUSTOM:
            targetWarfareEntity = customTarget;
            // CUSTOM needs customTarget to be assigned, since its transform is read here.
            targetTransform = customTarget.transform;
            break;
		}
		
		maskPack = new LayerMaskUtils.LayerMaskPack();
		// Clears every layer before enabling the chosen ones.
		for(int i = 0; i < maskPack.layerInteraction.Length; ++i)
			maskPack.layerInteraction[i] = false;
		maskPack.layerInteraction[11] = true;
		maskPack.layerInteraction[12] = true;
		maskPack.layerInteraction[20] = true;
		maskPack.layerInteraction[21] = true;
	}
	
	void Start () 
	{
		if(onlineAtAwake)
			Initialize();	
	}
								
	/// <summary>
	/// Drops the cached manager so it is looked up again on the next Initialize.
	/// </summary>
	void OnDisable()
	{
		tManager = null;
	}
	
	void Update()
	{
        // wait until weapon is online and doesn't serve as free billboard (searching for targets not ready)
        if (weaponOnline && alive && !isPaused)
        {
            DoTurretUpdate();
        }
	}
	
	#endregion

	#region public functions

	/// <summary>
	/// turns turret off (not parented)
	/// </summary>
	public void DeActivate()
	{
        // The guard makes a second call do nothing, so StopEngagement runs once per shutdown.
        if (weaponOnline)
        {
            weaponOnline = false;
            StopEngagement();
        }
	}
	
	public void ReturnToIdlePosition()
	{
		AlignTarget(Quaternion.identity);					// neutral position
	}

    protected virtual bool AlignTarget(Quaternion targetAlignment)
    {
        Quaternion targetRotation = targetAlignment;
        Vector3 targetRVector = QuaternionTransformations.ToEuler(targetRotation);
        Quaternion turretPivotRotation = turretPivot.transform.localRotation;
        Quaternion turretBarrelRotation = turretBarrel.transform.localRotation;
        Vector3 turretPivotRVector = QuaternionTransformations.ToEuler(turretPivotRotation);
        Vector3 turretBarrelRVector = QuaternionTransformations.ToEuler(turretBarrelRotation);
		            
		turretBarrelRVector.x = Mathf.SmoothDampAngle(turretBarrelRVector.x, targetRVector.x, ref targettingAngularVelocity.x, targettingDelay);
        turretPivotRVector.y = Mathf.SmoothDampAngle(turretPivotRVector.y, targetRVector.y, ref targettingAngularVelocity.y, targettingDelay);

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
	/// Aligned means the sensor and pivot differ by less than 10 degrees.
	/// </summary>
	protected bool CheckAlignment()
	{
		if(Quaternion.Angle(sensor.transform.rotation, turretPivot.transform.rotation) < 10)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Casts from the muzzle along its forward axis and counts only a first hit on a player layer.
	/// </summary>
	protected bool CheckClearShot()
	{
		if(targetTransform != null)
		{
			Ray muzzleRay = new Ray(barrelMouth.position, barrelMouth.forward);
			RaycastHit aHit;
			if (Physics.Raycast(muzzleRay, out aHit, Mathf.Infinity, maskPack.Value()))
			{
				if(aHit.collider.gameObject.layer == 21 || aHit.collider.gameObject.layer == 20)
				{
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
    /// Distance is measured from the pivot; the sensor is turned to the target and its local angles
    /// are tested against half the spread angles.
    /// </summary>
    protected virtual bool CheckIfTargetIsInRange()
    {
        if (targetTransform != null)
        {
            targetDistance = Vector3.Distance(targetTransform.position, turretPivot.transform.position);

            if (targetDistance < range)
            {
                sensor.transform.LookAt(targetTransform);
                Vector3 targetDirection = QuaternionTransformations.ToEuler(sensor.transform.localRotation);
                float xAngle = targetDirection.x;
                float yAngle = targetDirection.y;

                if (xAngle < verticalSpreadAngle / 2 && xAngle >= 0
                    || xAngle > 360 - verticalSpreadAngle / 2 && xAngle <= 360)
                {
                    if (
                            yAngle < 180 + horizontalSpreadAngle / 2 && yAngle >= 180 - horizontalSpreadAngle / 2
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
	/// Dying runs before alive is cleared, so subclasses can still act on live state.
	/// </summary>
	public void Die()
	{
        Dying();
        alive = false;
	}

    public virtual void Initialize()
    { // setting up pools etc
        // implement in subclass
    }
    
    public virtual void Dying()
    {
        // implement in subclass
    }
    
	protected virtual void StopEngagement()
	{
        // implement in subclass
    }

	#endregion

    protected virtual void DoTurretUpdate()
    {
        // empty for inheritance
    }
}
