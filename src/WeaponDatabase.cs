/*
 * Serializable holder of three weapon stat sets, one per tier.
 */
using UnityEngine;

[System.Serializable]
public class WeaponDatabase{

  public WeaponStats tier1;
  public WeaponStats tier2;
  public WeaponStats tier3;

}
