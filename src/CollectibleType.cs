/*
 * Three collectible values, R1, R2 and R3, numbered zero through two.
 */
using FullInspector;
using FullSerializer;
using UnityEngine;

public enum CollectibleType
{
	R1,
	R2,
	R3
}
