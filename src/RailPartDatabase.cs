/*
 * Manages a list of RailPart entries, the inherited partList, looked up by prefab. Add wraps a
 * prefab in a new RailPart, Find and Contains scan the list front to back for that prefab, and
 * Remove(GameObject) goes through Find. IndexOf matches by ID rather than by reference, Sort
 * orders by prefab name, and ClearOrphans drops entries whose prefab is gone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class RailPartDatabase : PartDatabaseBase<RailPart>
{
    [Serializable]
    public class BlockRelation
    {
        public string relatorID;
        public string relatedID;
        public bool relation;

        public BlockRelation(string relator, string related, bool value)
        {
            relatorID = relator;
            relatedID = related;
            relation = value;
        }
    }

    public RailPartDatabase()
    {
    }

    public void Add(GameObject prefabToAdd)
    {
        RailPart partToAdd = new RailPart();
        partToAdd.prefab = prefabToAdd;

        // No duplicate check: adding one prefab twice gives two entries, and Find returns the
        // earlier one.
        partList.Add(partToAdd);
    }
    
    public void Sort()
    {
        // OrderBy is stable, so parts with equal prefab names keep their order.
        List<RailPart> parts = partList.OrderBy(o => o.prefab.name).ToList();
        partList = parts;
    }

    public override int IndexOf(RailPart item)
    {
        for (int i = partList.Count - 1; i > -1; i--)
        {
            // Matching on ID means a separate RailPart object with the same ID still counts as
            // found.
            if (item.ID.Equals(partList[i].ID))
            {
                return i;
            }
        }

        return -1;
    }

    public void ClearOrphans()
    {
        for (int i = partList.Count - 1; i > -1; i--)
        {
            // Unity's overloaded == also treats destroyed prefabs as null. Walking backward keeps
            // RemoveAt from skipping the next entry.
            if (partList[i].prefab == null)
            {
                partList.RemoveAt(i);
            }
        }
    }

    public void Remove(GameObject goToRemove)
    {
        RailPart opToRemove = Find(goToRemove);
        if (opToRemove != null)
        {
            partList.Remove(opToRemove);
        }
    }

    // Remove by reference
    public void Remove(RailPart opToRemove)
    {
        if (partList.Contains(opToRemove))
        {
            partList.Remove(opToRemove);
        }
    }

    public RailPart Find(GameObject prefabToCheck)
    {
        if (partList != null)
        {
            for (int i = 0; i < partList.Count; i++)
            {
                RailPart op = partList[i];
                if (op.prefab == prefabToCheck)
                    return op;
            }
        }

        return null;
    }

    public bool Contains(GameObject prefabToCheck)
    {
        if (partList != null)
        {
            for (int i = 0; i < partList.Count; i++)
            {
                RailPart op = partList[i];
                if (op.prefab == prefabToCheck)
                    return true;
            }
        }

        return false;
    }
}
