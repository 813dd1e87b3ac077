/*
 * Serializable pair of string lists for triggers and conditions, both created empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameIncidentDatabase 
{
	public List<string> triggerList;
	public List<string> conditionList;
	public GameIncidentDatabase()
	{
		triggerList = new List<string>();
		conditionList = new List<string> ();
	}

}
