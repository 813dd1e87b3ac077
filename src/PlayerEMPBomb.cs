/*
 * When the EMP bomb event fires, every current target takes 2000 Pounder damage from this object's
 * WarfareEntity.
 */
using UnityEngine;
using System.Collections.Generic;
using static LanveRenLevelUtility;
using static Warfare;

public class PlayerEMPBomb : MonoBehaviour
{
	WarfareEntity player;

	void OnEnable()
	{
		GamePlayEventManager.OnPlayerEmpBomb += OnPlayerEmpBomb;
		player = this.gameObject.GetComponent<WarfareEntity>();
	}

	void OnPlayerEmpBomb()
	{
		List<WarfareEntity> monsters = TargettingManager.Instance.TargetList;
		if (monsters.Count > 0)
		{
			// Walking backwards keeps indices valid if a shot entity leaves the target list during
			// the loop.
			for (int i = monsters.Count - 1; i > -1; i--)
			{
				WarfareEventManager.TriggerGameEntityShot(monsters[i], player, WeaponType.Pounder_Standard, 2000f, 1.0f);
			}

			LanveRenLevelUtility.Debug.Log("Destroyed All Enemies");
		}
	}

	void OnDisable()
	{
		GamePlayEventManager.OnPlayerEmpBomb -= OnPlayerEmpBomb;
	}
}
