/*
 * Serializable data records: a movement intent, a weapon set name and a duration, plus a named
 * array of them.
 */
using UnityEngine;

[System.Serializable]
public class BossBehaviour
{
	public enum State
	{
		STATE_1,
		STATE_2,
		STATE_3
	}
	
	public string name;
	public Movement.Intent movesWithIntent;
	public string usesWeaponSet;
	public float behaviourDuration;
}

public class BossBehaviourPack
{
	public string name;
	public BossBehaviour[] behaviourList;
}
