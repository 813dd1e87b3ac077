using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class EnemySquadDataHolder{

	public string test;
	public EnemySquadData testSquad;
	public List<EnemySquadData> squadDataList;
	public EnemySquadDataHolder()
	{
		squadDataList = new List<EnemySquadData>();
	}

	//iterate through all squads and return the index if name is found
	public int GetNameIndex(string sampleName)
	{
		// Builds a new name array on each call, so a lookup costs O(n) allocation as well as O(n)
		// comparison.
		string[] arrNames = SquadNameList;
		int nIndex = 0;

		foreach(string sName in arrNames)
		{
			if(sampleName == sName)
			{
				return nIndex;
			}
		
			nIndex++;
		}

		return -1;
	}

	//Iterate through each data and clone
	public EnemySquadDataHolder Clone()
	{
		// Only squadDataList is copied; test and testSquad are left at their defaults in the
		// clone.
		EnemySquadDataHolder clone = new EnemySquadDataHolder();
		clone.squadDataList = new List<EnemySquadData>();
		foreach(EnemySquadData data in squadDataList)
		{
			clone.squadDataList.Add(data.Clone() as EnemySquadData);
		}
		return clone;
	}

	//return squad by name
	public EnemySquadData Find(string squadName)
	{
		int squadIndex = GetNameIndex(squadName);
		// -1 means not found, and null is returned in that case.
		if(squadIndex >= 0)
			return squadDataList[squadIndex];
		return null;
	}

	//Get the list of squad names
	public string[] SquadNameList
	{
		get{
			string[] arrNames = new string[squadDataList.Count];
			int count =0;
			foreach(EnemySquadData squadUnit in squadDataList)
			{
				arrNames[count++] = squadUnit.name;
			}

			return arrNames;
		}
	}

}
