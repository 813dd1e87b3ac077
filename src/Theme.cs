/*
 * Five themes numbered zero to four; TEST is the default.
 */
using FullInspector;
using FullSerializer;
using UnityEngine;

public enum Theme
{
	TEST,
	ICE,
	LOWTECH,
	HIGHTECH,
	CITY
}
