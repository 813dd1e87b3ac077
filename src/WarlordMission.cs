/*
 * Counts progress toward a mission described by a MissionInfo: kills of enemies or bosses,
 * optionally filtered by weapon and type, or the milestone reached. InitializeTypeSpecific
 * subscribes to the event sources chosen by info.Variable, info.Criteria and info.PeriodType.
 * CleanUp detaches them using the same choices. Kill handlers add to trackedValue through
 * UpdateAndAssessTrackedValue, which calls Complete once trackedValue reaches goal. Three flags
 * record active weapon potency, pounder fire and gatling overheat; both setup methods reset them.
 */
using UnityEngine;

public class WarlordMission : Mission
{
	/// <summary>
	/// True between the potency start and end events; read only when PeriodType is
	/// UnderEffectWeaponPotency.
	/// </summary>
	private bool potencyOn;

	/// <summary>
	/// Only set when the criterion is WithoutPounderFired, since only then is OnPounderFired
	/// subscribed; once set, it blocks milestone progress until a setup method clears it.
	/// </summary>
	private bool pounderFired;

	/// <summary>
	/// Set by an overheat and cleared when a boss enters; a boss death also clears it, and that
	/// death goes uncounted.
	/// </summary>
	private bool gatlingOverheated;

	public WarlordMission()
	{
	}

	/// <summary>
	/// Copies the stored state of a generic Mission into this subclass; no events are subscribed
	/// here, since that happens in InitializeTypeSpecific.
	/// </summary>
	public WarlordMission(Mission mission)
	{
		info = mission.Info;
		status = mission.Status;
		trackedValue = mission.TrackedValue;
		goal = mission.Goal;
		skipPrice = mission.SkipPrice;
		completedInLastRun = mission.CompletedInLastRun;
	}

	protected override void InitializeTypeSpecific(MissionInfo info)
	{
		potencyOn = false;
		pounderFired = false;
		gatlingOverheated = false;
		// Boss missions listen for boss death and entry, enemy missions for enemy death, and
		// milestone missions for milestone entry; other variables subscribe to nothing here.
		switch (info.Variable)
		{
		case Variable.Boss:
		case Variable.BossAny:
			WarfareEventManager.OnBossDying += OnBossDying;
			WarfareEventManager.OnBossEntered += OnBossEntered;
			break;
		case Variable.Enemy:
		case Variable.EnemyAny:
			WarfareEventManager.OnEnemyDying += OnEnemyDying;
			break;
		case Variable.Milestone:
			GamePlayEventManager.OnPlayerEntersMilestone += OnMilestoneChanged;
			break;
		}
		// Chosen separately from the Variable switch, so a kill mission can also track pounder
		// fire or gatling overheat.
		switch (info.Criteria)
		{
		case Criteria.WithoutPounderFired:
			WeaponEventManager.OnPounderFire += OnPounderFired;
			WeaponEventManager.OnPounderAltFire += OnPounderFired;
			break;
		case Criteria.WithoutGatlingOverheat:
			UIManager.OnGatlingOverheated += OnGatlingOverheated;
			break;
		}
		if (info.PeriodType == Period.UnderEffectWeaponPotency)
		{
			// Booster.Instance is dereferenced directly, so it must exist whenever a
			// potency-period mission initializes or cleans up.
			Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyStart;
			Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyEnd;
		}
	}

	/// <summary>
	/// Clears the three flags on activation so earlier fire, overheat or potency state does not
	/// carry over; subscriptions are left unchanged.
	/// </summary>
	protected override void ActivateTypeSpecific()
	{
		potencyOn = false;
		pounderFired = false;
		gatlingOverheated = false;
	}

	public override void CleanUp()
	{
		// The branches are chosen from info, so it must match what InitializeTypeSpecific saw for
		// the right handlers to be removed.
		switch (info.Variable)
		{
		case Variable.Boss:
		case Variable.BossAny:
			WarfareEventManager.OnBossDying -= OnBossDying;
			WarfareEventManager.OnBossEntered -= OnBossEntered;
			break;
		case Variable.Enemy:
		case Variable.EnemyAny:
			WarfareEventManager.OnEnemyDying -= OnEnemyDying;
			break;
		case Variable.Milestone:
			GamePlayEventManager.OnPlayerEntersMilestone -= OnMilestoneChanged;
			break;
		}
		switch (info.Criteria)
		{
		case Criteria.WithoutPounderFired:
			WeaponEventManager.OnPounderFire -= OnPounderFired;
			WeaponEventManager.OnPounderAltFire -= OnPounderFired;
			break;
		case Criteria.WithoutGatlingOverheat:
			UIManager.OnGatlingOverheated -= OnGatlingOverheated;
			break;
		}
		if (info.PeriodType == Period.UnderEffectWeaponPotency)
		{
			Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyStart;
			Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyEnd;
		}
	}

	private void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int phase, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		// Only death events reported with phase 0 are counted.
		if (phase != 0)
		{
			return;
		}
		// The type-specific branches read enemy.EnemyType, so they rely on entity being an Enemy.
		Enemy enemy = entity as Enemy;
		if (status != MissionStatus.Active)
		{
			return;
		}
		// Only deaths by continuous or impact damage count; every other cause is ignored.
		if (cod != Warfare.CauseOfDeath.Continuous_Damage && cod != Warfare.CauseOfDeath.Impact_Damage)
		{
			return;
		}
		// Gatling missions count only Gatling_Normal kills, Pounder missions only Pounder_Standard
		// kills, and Weapon.Any skips the weapon check. Within each, EnemyAny counts every
		// qualifying kill, while Enemy counts only when the victim's type equals info.EnemyType.
		// Example: Gatling with Enemy and Wingbot counts a gatling kill of a Wingbot and ignores
		// one of a Fatbird.
		switch (info.WeaponType)
		{
		case Weapon.Gatling:
			if (weapon != Warfare.WeaponType.Gatling_Normal)
			{
				break;
			}
			if (info.Variable == Variable.EnemyAny)
			{
				UpdateAndAssessTrackedValue(1);
				break;
			}
			if (info.Variable != Variable.Enemy)
			{
				break;
			}
			switch (info.EnemyType)
			{
			case Warfare.EnemyType.Fatbird:
				if (enemy.EnemyType == Warfare.EnemyType.Fatbird)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.EnemyType.Wingbot:
				if (enemy.EnemyType == Warfare.EnemyType.Wingbot)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.EnemyType.Robotruck:
				if (enemy.EnemyType == Warfare.EnemyType.Robotruck)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			}
			break;
		case Weapon.Pounder:
			if (weapon == Warfare.WeaponType.Pounder_Standard)
			{
				if (info.Variable == Variable.EnemyAny)
				{
					UpdateAndAssessTrackedValue(1);
					break;
				}
				if (info.Variable != Variable.Enemy)
				{
					break;
				}
				switch (info.EnemyType)
				{
				case Warfare.EnemyType.Fatbird:
					if (enemy.EnemyType == Warfare.EnemyType.Fatbird)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.EnemyType.Wingbot:
					if (enemy.EnemyType == Warfare.EnemyType.Wingbot)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.EnemyType.Robotruck:
					if (enemy.EnemyType == Warfare.EnemyType.Robotruck)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				}
			}
			break;
		case Weapon.Any:
			if (info.Variable == Variable.EnemyAny)
			{
				UpdateAndAssessTrackedValue(1);
				break;
			}
			if (info.Variable != Variable.Enemy)
			{
				break;
			}
			switch (info.EnemyType)
			{
			case Warfare.EnemyType.Fatbird:
				if (enemy.EnemyType == Warfare.EnemyType.Fatbird)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.EnemyType.Wingbot:
				if (enemy.EnemyType == Warfare.EnemyType.Wingbot)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.EnemyType.Robotruck:
				if (enemy.EnemyType == Warfare.EnemyType.Robotruck)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Applies the same weapon, variable and enemy-type filter as OnEnemyDying, but has no phase
	/// argument to check.
	/// </summary>
	private void OnEnemyKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		Enemy enemy = entity as Enemy;
		if (status == MissionStatus.Active && (cod == Warfare.CauseOfDeath.Continuous_Damage || cod == Warfare.CauseOfDeath.Impact_Damage))
		{
			switch (info.WeaponType)
			{
			case Weapon.Gatling:
				if (weapon != Warfare.WeaponType.Gatling_Normal)
				{
					break;
				}
				if (info.Variable == Variable.EnemyAny)
				{
					UpdateAndAssessTrackedValue(1);
					break;
				}
				if (info.Variable != Variable.Enemy)
				{
					break;
				}
				switch (info.EnemyType)
				{
				case Warfare.EnemyType.Fatbird:
					if (enemy.EnemyType == Warfare.EnemyType.Fatbird)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.EnemyType.Wingbot:
					if (enemy.EnemyType == Warfare.EnemyType.Wingbot)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.EnemyType.Robotruck:
					if (enemy.EnemyType == Warfare.EnemyType.Robotruck)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				}
				break;
			case Weapon.Pounder:
				if (weapon == Warfare.WeaponType.Pounder_Standard)
				{
					if (info.Variable == Variable.EnemyAny)
					{
						UpdateAndAssessTrackedValue(1);
						break;
					}
					if (info.Variable != Variable.Enemy)
					{
						break;
					}
					switch (info.EnemyType)
					{
					case Warfare.EnemyType.Fatbird:
						if (enemy.EnemyType == Warfare.EnemyType.Fatbird)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.EnemyType.Wingbot:
						if (enemy.EnemyType == Warfare.EnemyType.Wingbot)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.EnemyType.Robotruck:
						if (enemy.EnemyType == Warfare.EnemyType.Robotruck)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					}
				}
				break;
			case Weapon.Any:
				if (info.Variable == Variable.EnemyAny)
				{
					UpdateAndAssessTrackedValue(1);
					break;
				}
				if (info.Variable != Variable.Enemy)
				{
					break;
				}
				switch (info.EnemyType)
				{
				case Warfare.EnemyType.Fatbird:
					if (enemy.EnemyType == Warfare.EnemyType.Fatbird)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.EnemyType.Wingbot:
					if (enemy.EnemyType == Warfare.EnemyType.Wingbot)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.EnemyType.Robotruck:
					if (enemy.EnemyType == Warfare.EnemyType.Robotruck)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				}
				break;
			}
		}
	}

	private void OnBossDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int phase, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		if (phase != 0)
		{
			return;
		}
		// The type-specific branches read boss.BossType, so they rely on entity being a Boss.
		Boss boss = entity as Boss;
		if (status != MissionStatus.Active)
		{
			return;
		}
		// Under WithoutGatlingOverheat, a death counts only if no overheat has happened since the
		// last boss entry; an overheated kill is dropped and clears the flag for the next boss.
		if (info.Criteria == Criteria.WithoutGatlingOverheat)
		{
			if (!gatlingOverheated)
			{
				// BossAny counts any boss; otherwise the boss's type must equal info.BossType.
				// Example: with BossType Bulwark, a BlackSpear death is ignored.
				if (info.Variable == Variable.BossAny)
				{
					UpdateAndAssessTrackedValue(1);
				}
				else
				{
					switch (info.BossType)
					{
					case Warfare.BossType.BlackSpear:
						if (boss.BossType == Warfare.BossType.BlackSpear)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.BossType.Bulwark:
						if (boss.BossType == Warfare.BossType.Bulwark)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.BossType.Corruptor:
						if (boss.BossType == Warfare.BossType.Corruptor)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.BossType.GiantHornet:
						if (boss.BossType == Warfare.BossType.GiantHornet)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.BossType.Punchbag:
						if (boss.BossType == Warfare.BossType.Punchbag)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					case Warfare.BossType.WorldOfPain:
						if (boss.BossType == Warfare.BossType.WorldOfPain)
						{
							UpdateAndAssessTrackedValue(1);
						}
						break;
					}
				}
			}
			else
			{
				gatlingOverheated = false;
			}
		}
		else if (info.Variable == Variable.BossAny)
		{
			UpdateAndAssessTrackedValue(1);
		}
		else
		{
			switch (info.BossType)
			{
			case Warfare.BossType.BlackSpear:
				if (boss.BossType == Warfare.BossType.BlackSpear)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.Bulwark:
				if (boss.BossType == Warfare.BossType.Bulwark)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.Corruptor:
				if (boss.BossType == Warfare.BossType.Corruptor)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.GiantHornet:
				if (boss.BossType == Warfare.BossType.GiantHornet)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.Punchbag:
				if (boss.BossType == Warfare.BossType.Punchbag)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.WorldOfPain:
				if (boss.BossType == Warfare.BossType.WorldOfPain)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Same rules as OnBossDying, without the phase filter.
	/// </summary>
	private void OnBossKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		Boss boss = entity as Boss;
		if (status != MissionStatus.Active)
		{
			return;
		}
		if (info.Criteria == Criteria.WithoutGatlingOverheat)
		{
			if (!gatlingOverheated)
			{
				if (info.Variable == Variable.BossAny)
				{
					UpdateAndAssessTrackedValue(1);
					return;
				}
				switch (info.BossType)
				{
				case Warfare.BossType.BlackSpear:
					if (boss.BossType == Warfare.BossType.BlackSpear)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.BossType.Bulwark:
					if (boss.BossType == Warfare.BossType.Bulwark)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.BossType.Corruptor:
					if (boss.BossType == Warfare.BossType.Corruptor)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.BossType.GiantHornet:
					if (boss.BossType == Warfare.BossType.GiantHornet)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.BossType.Punchbag:
					if (boss.BossType == Warfare.BossType.Punchbag)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				case Warfare.BossType.WorldOfPain:
					if (boss.BossType == Warfare.BossType.WorldOfPain)
					{
						UpdateAndAssessTrackedValue(1);
					}
					break;
				}
			}
			else
			{
				gatlingOverheated = false;
			}
		}
		else if (info.Variable == Variable.BossAny)
		{
			UpdateAndAssessTrackedValue(1);
		}
		else
		{
			switch (info.BossType)
			{
			case Warfare.BossType.BlackSpear:
				if (boss.BossType == Warfare.BossType.BlackSpear)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.Bulwark:
				if (boss.BossType == Warfare.BossType.Bulwark)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.Corruptor:
				if (boss.BossType == Warfare.BossType.Corruptor)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.GiantHornet:
				if (boss.BossType == Warfare.BossType.GiantHornet)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.Punchbag:
				if (boss.BossType == Warfare.BossType.Punchbag)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			case Warfare.BossType.WorldOfPain:
				if (boss.BossType == Warfare.BossType.WorldOfPain)
				{
					UpdateAndAssessTrackedValue(1);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Milestone progress is absolute: trackedValue is overwritten with the milestone, not
	/// incremented. After pounder fire, later milestones neither update it nor complete the
	/// mission. Example: with goal 5, milestones 3 then 5 with no pounder fire complete the mission
	/// at 5.
	/// </summary>
	private void OnMilestoneChanged(int milestone)
	{
		if (status == MissionStatus.Active)
		{
			if (!pounderFired)
			{
				trackedValue = milestone;
			}
			if (trackedValue >= goal && !pounderFired)
			{
				Complete();
			}
		}
	}

	private void OnBossEntered(WarfareEntity entity)
	{
		// Each boss entry opens a fresh overheat window for the WithoutGatlingOverheat criterion.
		gatlingOverheated = false;
	}

	private void OnGatlingOverheated()
	{
		gatlingOverheated = true;
	}

	private void OnPounderFired()
	{
		pounderFired = true;
	}

	private void OnWeaponPotencyStart(float enhancement, float duration)
	{
		potencyOn = true;
	}

	private void OnWeaponPotencyEnd(float enhancement)
	{
		potencyOn = false;
	}

	/// <summary>
	/// Nothing happens unless the mission is Active. During a potency-period mission, the amount is
	/// added only while potencyOn, but the goal check still runs on every call. Example: goal 3 and
	/// trackedValue 2; a kill outside potency adds nothing and does not complete, while one during
	/// potency reaches 3 and calls Complete.
	/// </summary>
	private void UpdateAndAssessTrackedValue(int amount)
	{
		if (status == MissionStatus.Active)
		{
			if (info.PeriodType != Period.UnderEffectWeaponPotency || potencyOn)
			{
				trackedValue += amount;
			}
			if (trackedValue >= goal)
			{
				Complete();
			}
		}
	}
}
