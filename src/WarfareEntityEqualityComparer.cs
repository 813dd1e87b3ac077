/*
 * Treats two entities as equal when their Id strings match and hashes by Id, so dictionary keys
 * follow Id rather than object reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarfareEntityEqualityComparer : EqualityComparer<WarfareEntity>
{
	public override int GetHashCode(WarfareEntity obj)
	{
		return obj.Id.GetHashCode();
	}

	public override bool Equals(WarfareEntity x, WarfareEntity y)
	{
		return x.Id == y.Id;
	}
}
