/*
 * Shows the health bar, shield bar and type icon of the enemy or boss that the UIManager reports
 * as targeted. It switches between a regular-enemy panel and a boss panel. OnEnemyTargeted stores
 * the entity in target and sets up the panel. Each later shield and hitpoint event changes a bar
 * only when its entity is that same stored target, so updates from other entities are ignored.
 * Handlers are attached and detached through the BaseHUD register and deregister overrides.
 */
using UnityEngine;
using static Warfare;

public class EnemyHUD : BaseHUD 
{
	// public references
	public GameObject enemyHUD;
	public GameObject bossHUD;
	
	public UISlider hitpointProgress;
	public UISlider shieldProgress;
	
	public UISlider bossHitpointProgress;
	public UISlider bossShieldProgress;
	
	public GameObject fatbirdIcon;
	public GameObject robotruckIcon;
	public GameObject wingbotIcon;
	
	public GameObject blackSpearIcon;
	public GameObject bulwarkIcon;
	public GameObject corruptorIcon;
	public GameObject giantHornetIcon;
	public GameObject punchbagIcon;
	public GameObject worldOfPainIcon;
	
	public ParticleSystem blastParticle;

	// private 
	private WarfareEntity target;

	/// <summary>
	/// Stores the target and fills the matching panel from the given percentages; an entity whose
	/// Type is neither Enemy nor Boss is still stored but changes no visuals.
	/// </summary>
	private void OnEnemyTargeted(WarfareEntity entity, float hitpointPercentage, bool hasShield, float shieldPercentage)
	{
		target = entity;
		
		if (entity.Type == EntityType.Enemy)
		{
			Enemy enemy = entity as Enemy;
			enemyHUD.SetActive(true);
			bossHUD.SetActive(false);
			hitpointProgress.sliderValue = hitpointPercentage;
			// Without a shield the bar is set to empty, so the previous target's shield value does
			// not linger.
			shieldProgress.sliderValue = hasShield ? shieldPercentage : 0.0f;
			// Hides a blast left from an earlier kill; OnHitpointDepleted activates it again when
			// needed.
			blastParticle.gameObject.SetActive(false);

			// Each case turns on one of the three icons and off the other two; an EnemyType not
			// listed here leaves the icons as they were.
			switch(enemy.EnemyType) 
			{
			case EnemyType.Fatbird: 
				fatbirdIcon.SetActive(true); 
				robotruckIcon.SetActive(false); 
				wingbotIcon.SetActive(false); 
				break;
			case EnemyType.Robotruck: 
				fatbirdIcon.SetActive(false);
				robotruckIcon.SetActive(true); 
				wingbotIcon.SetActive(false); 
				break;
			case EnemyType.Wingbot: 
				fatbirdIcon.SetActive(false); 
				robotruckIcon.SetActive(false); 
				wingbotIcon.SetActive(true); 
				break; 
			}
		}
		else if (entity.Type == EntityType.Boss)
		{
			Boss boss = entity as Boss;
			bossHUD.SetActive(true);
			enemyHUD.SetActive(false);
			bossHitpointProgress.sliderValue = hitpointPercentage;
			bossShieldProgress.sliderValue = hasShield ? shieldPercentage : 0.0f;
			
			// All six boss icons are cleared first, so each case only has to enable one; a
			// BossType not listed leaves none shown.
			blackSpearIcon.SetActive(false);
			bulwarkIcon.SetActive(false);
			corruptorIcon.SetActive(false);
			giantHornetIcon.SetActive(false);
			punchbagIcon.SetActive(false);
			worldOfPainIcon.SetActive(false);
			
			switch(boss.BossType) 
			{
			case BossType.BlackSpear: 
				blackSpearIcon.SetActive(true); 
				break;
			case BossType.Bulwark: 
				bulwarkIcon.SetActive(true); 
				break;
			case BossType.Corruptor: 
				corruptorIcon.SetActive(true); 
				break;
			case BossType.GiantHornet: 
				giantHornetIcon.SetActive(true); 
				break;
			case BossType.Punchbag: 
				punchbagIcon.SetActive(true); 
				break;
			case BossType.WorldOfPain: 
				worldOfPainIcon.SetActive(true); 
				break;
			}
		}
	}

	private void OnTargetCleared()
	{
		// Dropping the reference means bar events for the previous entity no longer pass the
		// target check.
		target = null;
        enemyHUD.SetActive(false);
	}

	/// <summary>
	/// The three shield handlers share one pattern: ignore any entity other than target, then
	/// choose the regular or boss slider by Type; full sets 1 and depleted sets 0.
	/// </summary>
	private void OnShieldFull(WarfareEntity enemy)
	{
		if (enemy == target)
		{
			if (enemy.Type == EntityType.Enemy)
			{
				shieldProgress.sliderValue = 1.0f;
			}
			else if (enemy.Type == EntityType.Boss)
			{
				bossShieldProgress.sliderValue = 1.0f;
			}
		}
	}

	private void OnShieldDepleted(WarfareEntity enemy)
	{
		if (enemy == target)
		{
			if (enemy.Type == EntityType.Enemy)
			{
				shieldProgress.sliderValue = 0.0f;
			}
			else if (enemy.Type == EntityType.Boss)
			{
				bossShieldProgress.sliderValue = 0.0f;
			}
		}
	}

	private void OnShieldPartial(WarfareEntity enemy, float percentage)
	{
		if (enemy == target)
		{
			if (enemy.Type == EntityType.Enemy)
			{
				shieldProgress.sliderValue = percentage;
			}
			else if (enemy.Type == EntityType.Boss)
			{
				bossShieldProgress.sliderValue = percentage;
			}
		}
	}

	private void OnHitpointFull(WarfareEntity enemy)
	{
		if (enemy == target)
		{
			if (enemy.Type == EntityType.Enemy)
			{
				hitpointProgress.sliderValue = 1.0f;
			}
			else if (enemy.Type == EntityType.Boss)
			{
				bossHitpointProgress.sliderValue = 1.0f;
			}
		}
	}

	/// <summary>
	/// Only a regular enemy plays the blast effect when its hitpoints reach zero; the boss branch
	/// just empties its bar.
	/// </summary>
	private void OnHitpointDepleted(WarfareEntity enemy)
	{
		if (enemy == target)
		{
			if (enemy.Type == EntityType.Enemy)
			{
				hitpointProgress.sliderValue = 0.0f;
				// The particle object is activated before Play because OnEnemyTargeted leaves it
				// inactive.
				blastParticle.gameObject.SetActive(true);
				blastParticle.Play();
			}
			else if (enemy.Type == EntityType.Boss)
			{
				bossHitpointProgress.sliderValue = 0.0f;
			}
		}
	}

	private void OnHitpointPartial(WarfareEntity enemy, float percentage)
	{
		if (enemy == target)
		{
			if (enemy.Type == EntityType.Enemy)
			{
				// The percentage goes straight into the slider, so it is expected in the same 0 to
				// 1 range that the full and depleted handlers use.
				hitpointProgress.sliderValue = percentage;
			}
			else if (enemy.Type == EntityType.Boss)
			{
				bossHitpointProgress.sliderValue = percentage;
			}
		}
	}

	override protected void InitializeStartValues()
	{
		// Starts with no target, so no bar event matches until an entity is targeted.
		target = null;
		enemyHUD.SetActive(false);		
	}

	override protected void RegisterLevelEventHandlers()
	{
		// Every subscription here has a matching removal in DeregisterLevelEventHandlers; keep
		// both lists in step when adding events.
		UIManager.OnEnemyTargeted += OnEnemyTargeted;
		UIManager.OnTargetCleared += OnTargetCleared;
		UIManager.OnEnemyShieldFull += OnShieldFull;
		UIManager.OnEnemyShieldDepleted += OnShieldDepleted;
		UIManager.OnEnemyShieldPartial += OnShieldPartial;
		UIManager.OnEnemyHitpointFull += OnHitpointFull;
		UIManager.OnEnemyHitpointDepleted += OnHitpointDepleted;
		UIManager.OnEnemyHitpointPartial += OnHitpointPartial;
	}
	
	override protected void DeregisterLevelEventHandlers()
	{
		UIManager.OnEnemyTargeted -= OnEnemyTargeted;
		UIManager.OnTargetCleared -= OnTargetCleared;
		UIManager.OnEnemyShieldFull -= OnShieldFull;
		UIManager.OnEnemyShieldDepleted -= OnShieldDepleted;
		UIManager.OnEnemyShieldPartial -= OnShieldPartial;
		UIManager.OnEnemyHitpointFull -= OnHitpointFull;
		UIManager.OnEnemyHitpointDepleted -= OnHitpointDepleted;
		UIManager.OnEnemyHitpointPartial -= OnHitpointPartial;
	}
}
