/*
 * Describes enemy squads as editable, serializable data: a squad holds per-level flags and a list
 * of steps, and each step holds a list of enemy parameter entries. Every level offers a deep Clone
 * that builds fresh objects down to each parameter entry, and a Compare that checks field by field
 * and element by element in order. EnemyParameters can also render itself as a compact one-line
 * summary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class EnemyParameters: System.ICloneable
{
	public Warfare.EnemyType type;
	public Warfare.Tier chassisTier;
	public Warfare.WeaponLayout weaponLayout;
	public Warfare.Tier weaponsTier;
	public float creationTimeOffset;
	public Vector3 creationPosition;
	public bool randomPosition;
	public string  behaviour;

	/// <summary>
	/// Defaults give a tier 1 Fatbird with a Gatling layout; the offset, position, random flag and
	/// behaviour keep their field defaults.
	/// </summary>
	public EnemyParameters()
	{
		type = Warfare.EnemyType.Fatbird;
		chassisTier = Warfare.Tier.Tier1;
		weaponLayout = Warfare.WeaponLayout.Gatling;
		weaponsTier = Warfare.Tier.Tier1;
	}

	//retrun cloned variable
	public object Clone()
	{
		return new EnemyParameters()
		{
			type = this.type,
			chassisTier = this.chassisTier,
			weaponLayout = this.weaponLayout,
			weaponsTier = this.weaponsTier,
			creationTimeOffset = this.creationTimeOffset,
			creationPosition = this.creationPosition,
			randomPosition = this.randomPosition,
			behaviour = this.behaviour
		};
	}

	//compare the current variable to another and
	//return true if they are the same
	public bool Compare(EnemyParameters comparableObject)
	{
		// Checks fields one by one and throws on a null argument; behaviour strings are compared
		// by value.
		if(comparableObject.type == this.type &&
		   comparableObject.chassisTier == this.chassisTier &&
		   comparableObject.weaponLayout == this.weaponLayout &&
		   comparableObject.weaponsTier == this.weaponsTier &&
		   comparableObject.creationTimeOffset == this.creationTimeOffset &&
		   comparableObject.creationPosition == this.creationPosition &&
		   comparableObject.randomPosition == this.randomPosition &&
		   comparableObject.behaviour == this.behaviour)
			return true;
		return false;
	}

	//this is to return a readable data for the inspector
	//squad information
	public override string ToString()
	{

		string strType = string.Empty;
		string strChassisTier = string.Empty;
		string strWeaponLayout = string.Empty;
		string strWeaponTier = string.Empty;
		strType = Enum.GetName(typeof(Warfare.EnemyType), type);
		switch(chassisTier)
		{
		case Warfare.Tier.Tier1:
			strChassisTier = "1";
			break;
		case Warfare.Tier.Tier2:
			strChassisTier = "2";
			break;
		case Warfare.Tier.Tier3:
			strChassisTier = "3";
			break;
		}

		switch(weaponLayout)
		{
		case Warfare.WeaponLayout.Gatling:
			strWeaponLayout = "Gatling";
			break;
		case Warfare.WeaponLayout.Pounder:
			strWeaponLayout = "Pounder";
			break;
		case Warfare.WeaponLayout.Laser:
			strWeaponLayout = "Laser";
			break;
		case Warfare.WeaponLayout.Gatling2:
			strWeaponLayout = "Gatling x2";
			break;
		case Warfare.WeaponLayout.Laser2:
			strWeaponLayout = "Laser x2";
			break;
		case Warfare.WeaponLayout.Gatling_Laser:
			strWeaponLayout = "Gatling Laser";
			break;
		case Warfare.WeaponLayout.Gatling_Laser2:
			strWeaponLayout = "Gatling Laser x2";
			break;
		}

		switch(weaponsTier)
		{
		case Warfare.Tier.Tier1:
			strWeaponTier = "1";
			break;
		case Warfare.Tier.Tier2:
			strWeaponTier = "2";
			break;
		case Warfare.Tier.Tier3:
			strWeaponTier = "3";
			break;
		}

		string strRandomPos = string.Empty;
		if(!randomPosition)
			strRandomPos = string.Format("P:({0};{1};{2})",creationPosition.x,creationPosition.y, creationPosition.z);
		else strRandomPos = string.Format("P:{0}","Random");
		// Example: a tier 1 Fatbird with Gatling, weapons tier 1, offset 0 at (1,2,3) gives "
		// Fatbird C1|Gatling W1 |t:0|P:(1;2;3) ". A tier or layout with no matching case leaves
		// its slot empty.
		return string.Format(" {0} C{1}|{2} W{3} |t:{4}|{5} ", strType,strChassisTier,strWeaponLayout,strWeaponTier,creationTimeOffset,strRandomPos);
	}
}

//steps are to separate squad spawning per stage.
[System.Serializable]
public class SquadStep :System.ICloneable
{
	//each step contains a list of enemies and their parameters
	public List<EnemyParameters> stepData;

	public SquadStep()
	{
		stepData = new List<EnemyParameters>();
	}

	//Perform deep copy for the step and all items inside
	public object Clone()
	{
		SquadStep data = new SquadStep();
		data.stepData = new List<EnemyParameters>();
		foreach(EnemyParameters param in stepData)
		{
			data.stepData.Add((EnemyParameters)param.Clone());
		}
		return data;
	}

	//Compare this step to the passed one and return true if they are the same
	public bool Compare(SquadStep that)
	{
		// Steps match only when they have the same count and each entry matches the one at the
		// same index, so a reordered list compares unequal.
		if(that.stepData.Count != this.stepData.Count)
			return false;

		for(int i = 0; i< this.stepData.Count; i++)
		{
			if(!this.stepData[i].Compare(that.stepData[i]))
				return false;
		}
		return true;
	}
}

[System.Serializable]
public class EnemySquadData: System.ICloneable
{
	public string name;
	public bool[] applicableToLevels;

	[SerializeField]
	public List<SquadStep> stageData;

	public EnemySquadData()
	{
		stageData = new List<SquadStep>();
		// Ten level flags; Compare and Clone walk exactly ten, so both arrays must hold at least
		// that many.
		applicableToLevels = new bool[10];

		//Add a dummy enemy as inspector have a fit when a list is empty
		SquadStep step = new SquadStep();

		EnemyParameters parameters = new EnemyParameters();
		parameters.type = Warfare.EnemyType.Fatbird;
		parameters.chassisTier = Warfare.Tier.Tier1;
		parameters.weaponLayout = Warfare.WeaponLayout.Gatling;
		parameters.weaponsTier = Warfare.Tier.Tier1;

		step.stepData.Add(parameters);

		stageData.Add(step);
	}

	public bool Compare(EnemySquadData that)
	{
		// The name, the stage count, the ten level flags and then each step in order must all
		// match.
		if(that.name != this.name)
			return false;

		if(that.stageData.Count != this.stageData.Count)
			return false;

		for(int i = 0;i < 10; i++)
		{
			if(this.applicableToLevels[i] != that.applicableToLevels[i])
				return false;
		}

		for(int j = 0; j < this.stageData.Count; j++)
		{
			if(!this.stageData[j].Compare(that.stageData[j]))
				return false;
		}

		return true;
	}

	//Perform deep copy
	public object Clone()
	{
		// The dummy step added by the constructor is discarded when stageData is replaced below,
		// so the clone holds only copies of this squad's steps.
		EnemySquadData clone = new EnemySquadData();
		clone.name = this.name;
		clone.applicableToLevels = new bool[10];

		for(int i = 0; i < 10; i++)
		{
			clone.applicableToLevels[i] = this.applicableToLevels[i];
		}

		clone.stageData = new List<SquadStep>();
		foreach(SquadStep step in stageData)
		{
			clone.stageData.Add((SquadStep)step.Clone());
		}

		return clone;
	}
}
