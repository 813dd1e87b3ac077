/*
 * Holds the obstacle parts, each wrapping a prefab, with the same add, sort, ID lookup and
 * prefab-based removal as the cosmetic database, plus a lookup by prefab name. SectorPooler's
 * obstacle pools follow this list's order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[System.Serializable]
public class ObstaclePartDatabase: PartDatabaseBase<ObstaclePart>
{
    public void Add(GameObject prefabToAdd)
    {
        ObstaclePart op = new ObstaclePart();
        op.prefab = prefabToAdd;
        partList.Add(op);
    }
	
	public void Sort()
	{
		// Sorting swaps in a new list ordered by prefab name, so pools built on the old order no
		// longer line up with it.
		List<ObstaclePart> list = partList.OrderBy(o => o.prefab.name).ToList();
		partList = list;
	}
    public override int IndexOf(ObstaclePart item)
    {
        // Equality is on ID, not reference; scanning from the end returns the last entry sharing
        // that ID, or -1.
        for (int n = partList.Count - 1; n > -1; --n)
        {
            if (item.ID.Equals(partList[n].ID))
            {
                return n;
            }
        }
        return -1;
    }

    public void ClearOrphans()
    {
        // Backward iteration keeps the indices of unvisited entries stable as RemoveAt shifts
        // later ones down.
        for (int n = partList.Count - 1; n > -1; --n)
        {
            if (partList[n].prefab == null)
            {
                partList.RemoveAt(n);
            }
        }
    }

    public void Remove(GameObject goToRemove)
    {
        // Only the first entry whose prefab matches is removed; nothing happens if none does.
        ObstaclePart op = Find(goToRemove);
        if(op != null)
        {
            partList.Remove(op);
        }
    }

    public void Remove(ObstaclePart opToRemove)
    {
        if(partList.Contains(opToRemove))
        {
            partList.Remove(opToRemove);
        }
    }

    public ObstaclePart Find(GameObject prefabToCheck)
    {
        if(partList != null)
        {
            for (int n = 0; n < partList.Count; ++n)
            {
                ObstaclePart part = partList[n];
                if (part.prefab == prefabToCheck)
                {
                    return part;
                }
            }
        }
        return null;
    }
	
	/// <summary>
	/// Compares names with ordinal, case-sensitive string equality and returns the first match, or
	/// null when none matches or the list is null.
	/// </summary>
	public ObstaclePart Find(string prefabName)
    {
        if(partList != null)
        {
            for (int n = 0; n < partList.Count; ++n)
            {
                ObstaclePart part = partList[n];
                if (part.prefab.name == prefabName)
                {
                    return part;
                }
            }
        }
        return null;
    }

    public bool Contains(GameObject prefabToCheck)
    {
        if (partList != null)
        {
            for (int n = 0; n < partList.Count; ++n)
            {
                ObstaclePart part = partList[n];
                if (part.prefab == prefabToCheck)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
