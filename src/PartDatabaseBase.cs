/*
 * Base for the part databases: owns the serialized list and exposes its count, clearing, index
 * lookup and the non-generic enumeration SectorPooler's foreach loops use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class PartDatabaseBase<T> : IEnumerable
{
    [SerializeField]
    protected List<T> partList;

    public PartDatabaseBase()
    {
        partList = new List<T>();
    }

	public int Count
	{
		get
		{
			return partList.Count;
		}
	}

    public void Clear()
    {
        for (int n = partList.Count - 1; n > -1 ; --n)
        {
            partList.RemoveAt(n);
        }
    }

    public virtual int IndexOf(T item)
    {
        return partList.IndexOf(item);
    }

    public IEnumerator GetEnumerator()
    {
        int partIndex = 0;
        // Reads by index with Count rechecked each step, so List's own modification check never
        // fires during a foreach.
        while(partIndex < partList.Count)
        {
           T item = partList[partIndex];
           yield return (object)item;
           partIndex++;
        }
    }
}
