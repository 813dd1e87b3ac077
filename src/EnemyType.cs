/*
 * Five enemy kinds numbered zero to four in declaration order.
 */
using UnityEngine;

public enum EnemyType
{
	ASSAULT,
	SCOUT,
	HEAVY,
	TACTICAL,
	BOSS
}
