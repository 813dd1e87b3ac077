/*
 * Runs a boss through its lifecycle by turning animator state changes and global warfare events
 * into weapon commands, grid movement and state changes. Initialize must run first: it sets up the
 * boss, weapons, animation callbacks, targeting, the ground mask and the engine loop, and
 * subscribes to player movement. Each state entered on chosenLayerName is matched against
 * stateMotionList and applied, while `moving` and `stackFollowingMotion` let only one grid move
 * run at a time. A follow request made mid-move is replayed in Update after OnBossMovementFinished
 * clears `moving`. Death runs in two stages, after which FixedUpdate slides the detached corpse
 * along the road until it falls behind the moving anchor and is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossBehaviourController : MonoBehaviour
{
	/// <summary>
	/// One entry per animator state: stateHash selects it, transitionState makes the boss immortal
	/// while in that state, coordinates are truncated to cells for GOTO and MOVE_RELATIVE, and
	/// message is the weapon set name for USE_WEAPON_SET and POUNDERSALVO.
	/// </summary>
	[System.Serializable]
	public class StateMotionWrapper
	{
        public bool transitionState;
		public int stateHash;
		public BossMovementIntents movementIntent;
		public Vector3 coordinates;
		public string message;
		public BossAttackIntents attackIntent;

	}
	public Boss boss;

	public BossMovement movement;
	public BossWeaponController weaponController;
	public BossTargettingSystem targettingSystem;
	public BossAnimationEventHandler bossAnimationEventHandler;
	public BossDamageReceiver bossDamageReceiver;
	public GameObject jumpOverTheBossCollider;
	public Transform groundDetectorRoot;
	
	/// <summary>
	/// Scanned linearly on each state change, so every entry whose hash matches is applied in array
	/// order, duplicates included.
	/// </summary>
	public StateMotionWrapper[] stateMotionList;
	public int lastLayer;
	public string chosenLayerName;

	
	private Animator animator;
	public bool movementDebugMessages;

	public bool weaponsDebugMessages;
	
	public delegate void UseWeaponType(string WeaponSet);
	
	public int flyInHash;

	/// <summary>
	/// Entering this animator state starts the play-dead physics and raises dying stage 1.
	/// </summary>
	public int bossDeathStartHash;
	public int lastBossDeathStateHash;
	
	public string bossEngineSound;
	public string bossIncomingSound;
	public string bossStateChange1Sound;
	public string bossStateChange2Sound;

	public string bossDeathSound;
	/// <summary>
	/// Empty means there is no engine loop to stop; it is set in Initialize and cleared again once
	/// stage 1 stops the loop.
	/// </summary>
	private string bossEngineSoundId = string.Empty;
	public enum BossState
	{
		INACTIVE=0,
		FLY_IN=1,
		HEALTY=2,
		WOUNDED=3,
		NEARDEATH=4,
		DYING_TRANS=5,
		DYING=6,
		DEAD=7,
	}
	
	public enum BossMovementIntents
	{
		STAY,
		STOP_FOLLOWING,
		MOVE_RELATIVE,
		GOTO,
		FACE_THE_PLAYER_AND_FOLLOW,
        GOTO_PLAYER_AND_FOLLOW
	}	
	
	public enum BossAttackIntents
	{
		CONTINUE,
		USE_WEAPON_SET,
		POUNDERSALVO,
		CEASE_FIRE
	}

	BossState bossState;

	/// <summary>
	/// Death details cached at dying stage 0 so they can be passed on unchanged when the death
	/// start animation raises stage 1.
	/// </summary>
	Warfare.CauseOfDeath cod;
	WarfareEntity attacker;
	Warfare.WeaponType weapon;
	Dictionary<WarfareEntity, float> attackers;

	bool isPlayDead;

	public float deathHangDistance = 0.3f;
	/// <summary>
	/// Lowered by deathSpeedDecreaseWithGroundHit on every physics step in which the ground ray
	/// hits, e.g. 20 with a step of 2 reaches 0 after ten such steps, after which the corpse moves
	/// only at road speed.
	/// </summary>
	public float deathSpeedOfset = 20;
	public float deathSpeedDecreaseWithGroundHit = 2;
	public float deathFallDeadGravitySpeed = 5;

	Transform playerPosition;
	
	bool onPlayerFollow;
	VectorInt3 currentPosition;
	
	bool moving;
	bool stackFollowingMotion;

	bool hitTheGround;

	bool mobbingPlayer;

	int groundDetectionLayerMask;
	/// <summary>
	/// OnPlayerMoved is not subscribed here; Initialize subscribes it and OnDestroy removes it, so
	/// it stays hooked while the component is disabled.
	/// </summary>
	void OnEnable ()
	{
		WarfareEventManager.OnBossDying += OnBossDying;
		GridAIMovement.OnBossMovementFinished += OnBossMovementFinished;
		WarfareEventManager.OnBossHealthStateChanged += OnBossHealthStateChanged;
		
		LevelCreationEventManager.OnFieldReset += OnFieldReset;
	}

	void OnFieldReset(float retractionAmount)
	{

		// Only an unparented controller, such as the corpse that FixedUpdate detaches, is shifted
		// back by the retraction amount itself.
		if(transform.parent==null)
		{
			Vector3 position = transform.position;
			position.z -= retractionAmount;
			transform.position = position;
		}
	}
	
	void OnDisable ()
	{
		WarfareEventManager.OnBossDying -= OnBossDying;
		GridAIMovement.OnBossMovementFinished -= OnBossMovementFinished;
		WarfareEventManager.OnBossHealthStateChanged -= OnBossHealthStateChanged;
		
		LevelCreationEventManager.OnFieldReset -= OnFieldReset;
	}

	void OnDestroy ()
	{
		GridAIMovement.OnPlayerMoved -= OnPlayerMoved;
	}

    public void Initialize(int level)
	{
		boss.Initialize (level);

		if (jumpOverTheBossCollider != null) 
		{
			jumpOverTheBossCollider.SetActive (false);
		}

		weaponController.Initialize (level,boss);
		weaponController.verboseMode = weaponsDebugMessages;

		bossAnimationEventHandler.Initialize(flyInHash, UseWeapon, OnAnimationStateChange);

		// After one second of level time TriggerNameTag announces the boss as entering.
		TimerUtility.Instance.RegisterTimer(1f,CountdownScope.Level,TriggerNameTag);

		bossState = BossState.INACTIVE;

		Transform playerTransform;
		playerPosition = TargettingManager.Instance.GetPlayer(out playerTransform).gameObject.transform;
		// Removing before adding keeps a repeated Initialize from subscribing the handler twice.
		GridAIMovement.OnPlayerMoved -= OnPlayerMoved;
		GridAIMovement.OnPlayerMoved += OnPlayerMoved;

		LayerMaskUtils.LayerMaskPack groundMask = new LayerMaskUtils.LayerMaskPack();
		groundMask.layerInteraction[11] = true;
		groundMask.layerInteraction[12] = true;
		groundDetectionLayerMask = groundMask.Value();

		targettingSystem.Initialize();

		// The boss stays immortal until a state entry with transitionState false is entered.
		bossDamageReceiver.immortal = true;

		// play incoming sound
		SoundSystem.Instance.SoundManager.PlaySound(
			bossIncomingSound,1);


		// play boss engine loop
		bossEngineSoundId = SoundSystem.Instance.SoundManager.StartLoopingPosition(
			bossEngineSound,boss.transform);
	}

	void OnPlayerMoved()
	{
		// While following, a player move that arrives during a grid move is queued and replayed by
		// Update rather than starting a second move.
		if(onPlayerFollow)
		{

			if(moving){
				stackFollowingMotion = true;
			}else{
				MoveToFollowPlayer();
			}
		}
	}

	/// <summary>
	/// Takes the player's cell x but normally keeps the boss's own y and z, so the boss only tracks
	/// sideways; while mobbing away from z 0, y and z are forced to 0. Example: boss at (3,1,2),
	/// player x 5 gives (5,1,2), or (5,0,0) while mobbing.
	/// </summary>
	void MoveToFollowPlayer()
	{
		if(playerPosition!=null)
		{
			VectorInt3 playerCellPos = GridAIMovement.Instance.Coordinates2CellAbsolute(playerPosition.localPosition);
			if(mobbingPlayer && currentPosition.z!=0)
			{
				playerCellPos.y = 0;
				playerCellPos.z = 0;


			}else
			{
				playerCellPos.y = currentPosition.y;
				playerCellPos.z = currentPosition.z;
			}

			// Mobbing ends once the boss's own cell reaches y 0 and z 0, so later follows keep its
			// row again.
			if(currentPosition.y==0 && currentPosition.z==0 && mobbingPlayer)
			{
				mobbingPlayer = false;
			}


			// `moving` is only set when Move accepts the target; a refused move is not retried
			// until the next follow request.
			if(movement.Move (Movement.DestinationType.Absolute,playerCellPos,new VectorInt3(0,0,0)))
			{
				
				moving = true;
			}
			
		}
	}

	void TriggerNameTag(string s)
	{

		WarfareEventManager.TriggerBossEntering (boss,2);
	}
	
	void OnBossMovementFinished (Boss boss, BossMovement movement)
	{
		if(boss==this.boss)
		{
			if(movementDebugMessages)
				DebugWrapper.Log ("[BossBehaviourController] Reached Destination");
			// Clearing `moving` here is what lets Update replay a follow request that was queued
			// during the move.
			bossAnimationEventHandler.UpdateMotion(true);
			moving = false;
		}
	}

	public void Pause(bool b)
	{

		weaponController.Pause (b);
	}
	
	void Update()
	{
		// Replays a follow request queued while a move was running, once that move has finished.
		if(stackFollowingMotion && !moving)
		{
			MoveToFollowPlayer ();
			stackFollowingMotion = false;
		}

		// Reasserted every frame while DYING, not only once.
		if(bossState==BossState.DYING)
		{
			bossAnimationEventHandler.UpdateHealthState(4);
			bossDamageReceiver.dead = true;
		}

		// MoveToFollowPlayer reads this cell, so it reflects the boss position from the most
		// recent Update.
		currentPosition = GridAIMovement.Instance.Coordinates2Cell(boss.gameObject.transform.localPosition);

	}

	public void DeInitialize()
	{


	}


	void FixedUpdate()
	{
		if(isPlayDead)
		{
			// Detaching makes localPosition equal the world position, so PlayDeadUpdate moves the
			// corpse independently of its former parent.
			if(transform.parent!=null)
			{
				transform.parent = null;
			}

			PlayDeadUpdate();
		}
	}

	void PlayDeadUpdate()
	{
		Vector3 newPos = transform.localPosition;

		Ray ray = new Ray(groundDetectorRoot.position, -groundDetectorRoot.up);
		RaycastHit rayInfo;
		// The ray reaches only deathHangDistance below groundDetectorRoot and tests only layers 11
		// and 12 from Initialize.
		bool hitSomething = Physics.Raycast(ray,out rayInfo, deathHangDistance,groundDetectionLayerMask);
		if(hitSomething)
		{
			deathSpeedOfset -= deathSpeedDecreaseWithGroundHit;
		}else
		{
			newPos.y -= deathFallDeadGravitySpeed*Time.deltaTime;

			// The jump-over collider is enabled on the first step in which the ray finds nothing.
			if(hitTheGround == false)
			{
				BossCorpseHitTheGround();
				hitTheGround = true;
			}
		}

		// Forward speed is the offset plus road speed, clamped at 0; e.g. offset 20 and road speed
		// 30 move the corpse 50 units per second along z.
		float finalSpeed = deathSpeedOfset+RoadMaster.Instance.CurrentSpeed;

		if(finalSpeed<=0)
		{
			finalSpeed = 0;
		}

		newPos.z += finalSpeed *Time.deltaTime;
		transform.localPosition = newPos;

		// Destruction needs both the DEAD state from stage 1 and the road's moving anchor having
		// passed the boss along z.
		if(RoadMaster.Instance.MovingAnchorTransform.position.z>boss.gameObject.transform.position.z && bossState==BossState.DEAD)
		{
			DeInitialize();
			Destroy (this.gameObject);
		}
	}


	void BossCorpseHitTheGround()
	{
		if (jumpOverTheBossCollider != null) 
		{
			jumpOverTheBossCollider.SetActive (true);
		}
	}
	
	void PlayDead()
	{
		isPlayDead = true;
	}
	
	void OnBossHealthStateChanged(WarfareEntity entity, Warfare.HealthState state)
	{
		if(entity == boss)
		{
			// Health only moves forward: Healthy is taken only from FLY_IN, and a Wounded event is
			// ignored once NEARDEATH is reached; indices 0 to 2 are used here, 3 and 4 in the
			// death path.
			switch(state)
			{
			case Warfare.HealthState.Healthy:
				
				if(bossState==BossState.FLY_IN)
				{			
					bossState = BossState.HEALTY;
					bossAnimationEventHandler.UpdateHealthState(0);
				}


				break;
			case Warfare.HealthState.Wounded:

					if(bossState==BossState.HEALTY ||bossState==BossState.FLY_IN)
					{
						bossState = BossState.WOUNDED;
						bossAnimationEventHandler.UpdateHealthState(1);
					}

				break;
			case Warfare.HealthState.NearDeath:

					if(bossState==BossState.WOUNDED ||bossState==BossState.HEALTY ||bossState==BossState.FLY_IN)
					{
						bossState = BossState.NEARDEATH;
						bossAnimationEventHandler.UpdateHealthState(2);

						// play near death sound

						SoundSystem.Instance.SoundManager.PlaySound(
							bossStateChange2Sound,1);
					}

				break;
			}
		}
	}
	
	void OnBossReady()
	{

		WarfareEventManager.TriggerBossEntered(boss);
		WarfareEventManager.TriggerBossTargeted(boss);

	}
	
	void UseWeapon(string weaponSetName)
	{
		weaponController.Use(weaponSetName);
	}
    /// <summary>
    /// Three independent steps run on every state change: the death start check, fly-in tracking,
    /// and the stateMotionList lookup, which is limited to chosenLayerName.
    /// </summary>
    public void OnAnimationStateChange(string layerName, int stateHash)
	{
		
        if (stateHash == bossDeathStartHash)
        {

            PlayDead();
            WarfareEventManager.TriggerBossDying(boss, boss.transform.position, boss.transform.rotation
                    , 1, cod, attacker, weapon, attackers);
        }
			
		
		if(bossAnimationEventHandler.CheckFlyInAnimationState())
		{
			if(bossState!=BossState.FLY_IN)
			{
				bossState = BossState.FLY_IN;
			}
		}else 
		{			
			// Leaving fly-in moves FLY_IN to HEALTY once, and OnBossReady raises the entered and
			// targeted events at that point.
			if(bossState==BossState.FLY_IN)
			{
				bossState = BossState.HEALTY;
				
				OnBossReady();

			}

		}
		

		if(layerName==chosenLayerName)
		{
			for(int i=0;i<stateMotionList.Length;i++)
			{
				StateMotionWrapper stateMotion = stateMotionList[i];
				
				if(stateMotion.stateHash==stateHash)
				{

                    if (stateMotion.transitionState == true)
                    {
                        bossDamageReceiver.immortal = true;
                    }else
                    {
                        bossDamageReceiver.immortal = false;
                    }

					// The cast truncates toward zero, so 2.7 becomes cell 2 and -1.5 becomes -1.
					VectorInt3 nextCoordinates = new VectorInt3(
						(int)stateMotion.coordinates.x,
						(int)stateMotion.coordinates.y,
						(int)stateMotion.coordinates.z);
					switch(stateMotion.attackIntent)
					{
						
					case BossAttackIntents.CONTINUE:
					break;
						
					case BossAttackIntents.USE_WEAPON_SET:
						weaponController.Use(stateMotion.message);
						break;
							
					case BossAttackIntents.POUNDERSALVO:
						weaponController.MakePounderSalvo(stateMotion.message);
						break;
						
					case BossAttackIntents.CEASE_FIRE:
						weaponController.StopFiring();
						break;
					}
					
					// GOTO and MOVE_RELATIVE stop following and are dropped rather than queued if
					// a move is already running; STAY has no case and leaves movement untouched.
					switch(stateMotion.movementIntent)
					{
					case BossMovementIntents.STOP_FOLLOWING:
						onPlayerFollow = false;
						stackFollowingMotion = false;
						
						break;
					case BossMovementIntents.GOTO:
						onPlayerFollow = false;
						if(!moving)
						{
							if(movement.Move(Movement.DestinationType.Absolute,nextCoordinates,new VectorInt3(0,0,0)))
							{
								moving = true;
								bossAnimationEventHandler.UpdateMotion(false);
							}else if(movementDebugMessages)
							{
								DebugWrapper.Log("[BossBehaviourController] Invalid movement");
							}
						}
						break;
                    case BossMovementIntents.GOTO_PLAYER_AND_FOLLOW:
                            mobbingPlayer = true;
                        // Mobbing is set first, then the shared follow code runs, so
                        // MoveToFollowPlayer heads for row y 0, z 0.
                        goto case BossMovementIntents.FACE_THE_PLAYER_AND_FOLLOW;
                    case BossMovementIntents.FACE_THE_PLAYER_AND_FOLLOW:


                        // If following is already on, the entry starts no new move.
                        if (onPlayerFollow ==false)
                        {
                            onPlayerFollow = true;
                            if (moving == false)
                            {
                                MoveToFollowPlayer();
                            }
                            else
                            {
                                stackFollowingMotion = true;
                            }
                        }
                     break;

                     case BossMovementIntents.MOVE_RELATIVE:
                        onPlayerFollow = false;
                        if (moving == false)
						{

                            if (movement.Move (Movement.DestinationType.Relative, 
                                new VectorInt3(0,0,0), 
                                new VectorInt3(
                                            (int)stateMotion.coordinates.x,
                                            (int)stateMotion.coordinates.y,
                                            (int)stateMotion.coordinates.z)))
							{
								moving = true;

                                if (movementDebugMessages)
                                {
                                    DebugWrapper.Log("[BossBehaviourController] Moving Relative"+ stateMotion.coordinates);
                                }

								bossAnimationEventHandler.UpdateMotion(false);

							}else
							{
								DebugWrapper.LogWarning("[BossBehaviourController] Invalid movement");
							}
						}
						break;
						
					}
					// Runs for every matched entry, whatever its movement intent.
					bossAnimationEventHandler.UpdateMotion(false);
				}
			}
		}
	}

	/// <summary>
	/// Stage 0 starts dying: it stops weapons and targeting and caches the death details; stage 1
	/// matches the value passed to TriggerBossDying in OnAnimationStateChange and marks the boss
	/// DEAD.
	/// </summary>
	void OnBossDying (WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if(entity == boss)
		{
			 if(stage==0)
			{
				bossState =BossState.DYING;
				bossAnimationEventHandler.UpdateHealthState(3);

				// play boss death sound
				SoundSystem.Instance.SoundManager.PlaySound(
					bossDeathSound,1);
				
				this.cod = cod;
				this.attacker = attacker;
				this.weapon = weapon;
				this.attackers = attackers;
				
				weaponController.DeInitialize();
				targettingSystem.DeInitialize();

				GamePlayEventManager.TriggerCondition(GameConstants.StockConditions.DEATH_BOSS, string.Empty);

			}else if(stage==1)
			{
                WarfareEventManager.TriggerBossKilled(boss, cod, attacker, weapon, attackers);


				// DEAD is what allows PlayDeadUpdate to destroy the corpse once the anchor has
				// passed it.
				bossState =BossState.DEAD;

				// stop boss engine loop

				 if(bossEngineSoundId!=string.Empty)
				{
					
					SoundSystem.Instance.SoundManager.StopLoopingPosition(bossEngineSoundId);
					
					bossEngineSoundId = string.Empty;
					
				}

			}
		}
	}
}
