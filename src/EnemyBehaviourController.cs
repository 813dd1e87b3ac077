/*
 * Runs an enemy through a looping list of behaviours, each setting a movement intent and a weapon
 * use for a fixed duration. Initialize sets up the enemy, its weapons and its targeting. It then
 * picks a behaviour pack by name, or at random among packs for the weapon layout, and starts the
 * first stage. Each stage registers a timer that advances to the next stage, wrapping at the end
 * of the list. A generation counter, bumped by Initialize and DeInitialize, makes stale timers do
 * nothing; this enemy's escape, or its death event at stage 0, triggers DeInitialize.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class EnemyBehaviour
{
	public string name;
	public Movement.Intent movesWithIntent;
	public EnemyWeaponController.WeaponTypes usesWeapon;
	public float behaviourDuration;
	public bool alternateFiringScheme = false;
}

[System.Serializable]
public class EnemyBehaviourPack
{
	public string name;
	public Warfare.WeaponLayout forWeaponLayout;
	public EnemyBehaviour[] behaviourList;
}

public class EnemyBehaviourController : MonoBehaviour
{
	public Enemy enemy;
	public EnemyMovement movement;
	public EnemyWeaponController weaponController;
	public EnemyTargettingSystem targettingSystem;
	public Transform meshTransform;

	public EnemyBehaviourPack[] enemyBehaviourPack;
	private EnemyBehaviourPack currentBehaviourPack;
	private int behaviourStage;
	/// <summary>
	/// Incremented on each Initialize and DeInitialize. Each timer captures the value and advances
	/// stages only while it still matches.
	/// </summary>
	private int behaviourGeneration;

	/// <summary>
	/// Static event subscriptions, paired with the removals in OnDisable so a disabled controller
	/// stops reacting.
	/// </summary>
	void OnEnable()
	{
		WarfareEventManager.OnEnemyDying += OnEnemyDying;
		WarfareEventManager.OnEnemyEscaping += OnEnemyEscaping;
	}

	public void Initialize(int level, Warfare.EnemyType enemyType, Warfare.Tier enemyTier, Warfare.WeaponLayout weaponLayout, Warfare.Tier weaponTier, string behaviour)
	{
		enemy.Initialize(enemyTier, level);
		weaponController.Initialize(weaponLayout, weaponTier, level);
		targettingSystem.Initialize(level, enemyType, enemyTier, weaponLayout, weaponTier);

		if (behaviour != string.Empty)
		{
			// Takes the first pack with that name. If no pack matches, behaviour is cleared so the
			// random choice below runs instead.
			currentBehaviourPack = enemyBehaviourPack.Where(bhaviour=> bhaviour.name == behaviour).FirstOrDefault();
			if (currentBehaviourPack == null)
			{
				//try with random behaviours
				behaviour = string.Empty; 		
			}
		}
		
		if (behaviour == string.Empty)
		{
			EnemyBehaviourPack[] packs = enemyBehaviourPack.Where(bhaviour => bhaviour.forWeaponLayout == weaponLayout).ToArray();
			// Range with ints excludes the upper bound, so any matching pack can be chosen. With
			// no pack for this layout, packs is empty and packs[0] throws.
			int pckIndex = UnityEngine.Random.Range(0, packs.Length);
			currentBehaviourPack = packs[pckIndex];	
		}
		
		// Starts at -1 so that the first BehaviourReceiver call lands on stage 0.
		behaviourStage = -1;
		behaviourGeneration++;
		BehaviourReceiver(string.Empty);
	}

	void OnEnemyEscaping(WarfareEntity entity)
	{
		if((WarfareEntity)enemy == entity)
		{
			DeInitialize();
		}
	}

	public void Pause(bool b)
	{
		weaponController.Pause(b);
	}

	void BehaviourReceiver(string s)
	{
		behaviourStage++;
		// Wraps around: with three behaviours the stages run 0, 1, 2, 0, and so on.
		if (behaviourStage >= currentBehaviourPack.behaviourList.Length)
		{
			behaviourStage = 0;
		}

		BehaviourStage(currentBehaviourPack.behaviourList[behaviourStage]);
	}
	void BehaviourStage(EnemyBehaviour behaviour)
	{
		movement.Intent = behaviour.movesWithIntent;
		weaponController.Use(behaviour.usesWeapon, behaviour.alternateFiringScheme);
		int generation = behaviourGeneration;
		// The captured generation makes a timer registered before a DeInitialize or re-Initialize
		// do nothing when it fires.
		TimerUtility.Instance.RegisterTimer(behaviour.behaviourDuration, CountdownScope.Level, s => { if (generation == behaviourGeneration) BehaviourReceiver(s); });
	}
	
	void DeInitialize()
	{
		behaviourGeneration++;
		weaponController.DeInitialize();
		targettingSystem.DeInitialize();
	}
	void OnDisable()
	{
		WarfareEventManager.OnEnemyDying -= OnEnemyDying;
		WarfareEventManager.OnEnemyEscaping -= OnEnemyEscaping;
	}
	void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		// Reacts only to the stage 0 death event of this controller's own enemy.
		if((WarfareEntity)this.enemy == entity && stage == 0)
		{
			switch (this.enemy.EnemyType) 
			{			
			case Warfare.EnemyType.Wingbot:
			{
				// Gives 0 to 3; value 3 plays nothing, so about a quarter of Wingbot deaths are
				// silent.
				int num = UnityEngine.Random.Range(0, 4);
				switch (num)
				{	
				case 0:
					if(SoundSystem.Instance!=null && SoundSystem.Instance.SoundManager!=null)
					{
						SoundSystem.Instance.SoundManager.PlayPositionalSound("WingbotDeath", weaponController.transform.position);
					}
					break;
				case 1:
					if(SoundSystem.Instance!=null && SoundSystem.Instance.SoundManager!=null)
					{
						SoundSystem.Instance.SoundManager.PlayPositionalSound("WingbotDeath2", weaponController.transform.position);
					}
					break;
				case 2:
					if(SoundSystem.Instance!=null && SoundSystem.Instance.SoundManager!=null)
					{
						SoundSystem.Instance.SoundManager.PlayPositionalSound("WingbotDeath3", weaponController.transform.position);
					}
					break;
				case 3:
					break;
				}
				break;
			}
			case Warfare.EnemyType.Fatbird:
			{
				if(SoundSystem.Instance!=null && SoundSystem.Instance.SoundManager!=null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound("FatbirdDeath", weaponController.transform.position);
				}
				break;
			}
			case Warfare.EnemyType.Robotruck:
				break;
			}

			this.DeInitialize();		
		}
	}
}
