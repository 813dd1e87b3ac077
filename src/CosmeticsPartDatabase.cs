/*
 * Keeps the cosmetic parts, each wrapping a prefab, and offers adding, name sorting, ID lookup and
 * removal by prefab. SectorPooler builds one pool per entry in this list's order and finds a
 * part's pool through IndexOf.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[System.Serializable]
public class CosmeticsPartDatabase : PartDatabaseBase<CosmeticPart>
{
    public void Add(GameObject prefabToAdd)
    {
        CosmeticPart op = new CosmeticPart();
        op.prefab = prefabToAdd;
        partList.Add(op);
    }

	public void Sort()
	{
		// The sort key reads each prefab's name, so every entry needs a live prefab; ClearOrphans
		// removes the ones that lack one.
		List<CosmeticPart> list = partList.OrderBy(o => o.prefab.name).ToList();
		partList = list;
	}	
	
    public override int IndexOf(CosmeticPart item)
    {
        // Matches by ID rather than by reference and scans from the end, so with duplicate IDs the
        // last match wins; -1 means absent.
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
        // Walks backwards so RemoveAt never shifts an entry still to be checked; Unity's == null
        // is also true for destroyed or missing prefabs.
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
        CosmeticPart op = Find(goToRemove);
        if (op != null)
        {
            partList.Remove(op);
        }
    }

    public void Remove(CosmeticPart opToRemove)
    {
        if (partList.Contains(opToRemove))
        {
            partList.Remove(opToRemove);
        }
    }

    public CosmeticPart Find(GameObject prefabToCheck)
    {
        if (partList != null)
        {
            for (int n = 0; n < partList.Count; ++n)
            {
                CosmeticPart part = partList[n];
                if (part.prefab == prefabToCheck)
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
                CosmeticPart part = partList[n];
                if (part.prefab == prefabToCheck)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
