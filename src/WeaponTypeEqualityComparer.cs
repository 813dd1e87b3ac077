/*
 * Compares WeaponTypeWrapper instances by their wrapped weapon value and hashes by it, so separate
 * wrappers of one weapon act as one dictionary key.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponTypeEqualityComparer : EqualityComparer<WeaponTypeWrapper>
{
	public override bool Equals(WeaponTypeWrapper w1, WeaponTypeWrapper w2)
	{
		return (w1.Weapon == w2.Weapon);
		
	}

	public override int GetHashCode(WeaponTypeWrapper w)
	{
		return w.Weapon.GetHashCode();
	}
}
