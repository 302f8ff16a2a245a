/*
 * Collects every transform inside a sphere that an area attack can hit. The layer mask adds the
 * building-obstacle layer only for attacking-side GROUND_AIR attacks. Soldiers are then dropped by
 * their movement type and by being on the caller's own side.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class AoeHelper
{
	#region
	/// <summary>
	/// side is compared with the integer value of Side; range is the sphere radius in world units
	/// around center.
	/// </summary>
	public static List<Transform> GetAffectedUnit(int side,int attackType, float range, Vector3 center)
	{
        LayerMask mask;

        if (side == (int)Side.ATTACK)
        {
            if (attackType == AttackRangeType.GROUND_AIR)
            {
                mask = (1 << LayerMask.NameToLayer("UnitSelect")) | (1 << LayerMask.NameToLayer("BuildingObstacle"));
            }
            else
            {
                mask = (1 << LayerMask.NameToLayer("UnitSelect"));
            }
        }
        else
        {
            mask = (1 << LayerMask.NameToLayer("UnitSelect"));
        }

		Collider[] hitcolliders = Physics.OverlapSphere(center, range, mask);
		
		List<Transform> hitObjs = new List<Transform>();

        int moveway = 0;
        // GROUND_AIR maps to move way 2 and any other attack type to 1. A soldier whose moveWay
        // casts to that same value is skipped below.
        moveway = attackType == AttackRangeType.GROUND_AIR ? 2 : 1;

        foreach (Collider hitcollider in hitcolliders)
        {
            // Colliders without a parent, or whose parent has no Soldier component, such as
            // buildings, skip both filters and are always added.
            if (hitcollider.transform.parent != null)
            {
                Soldier tempSoldier = hitcollider.transform.parent.GetComponent<Soldier>();
                if (tempSoldier != null && (int)tempSoldier.moveWay == moveway)
                {
                    continue;
                }

                if (tempSoldier != null && (int)tempSoldier.side == side)
                {
                    continue;
                }
            }
            hitObjs.Add(hitcollider.transform);
        }

		return hitObjs;
	}
	#endregion
}
