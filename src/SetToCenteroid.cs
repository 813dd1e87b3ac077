/*
 * Moves this GameObject every frame to a weighted average of the positions in transformList, or to
 * the origin when no element adds weight. Each element's own weight is multiplied by an optional
 * rank weight from sorting the list along z, and by yWeight whenever the element sets a new
 * running maximum height. Start deactivates the object when no list is assigned.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SetToCenteroid : MonoBehaviour
{
    [Serializable]
    public class WeightedGeometricElement
    {
        public Transform transform;

        public float weight;
    }
    public WeightedGeometricElement[] transformList;

    /// <summary>
    /// When set, the list is reordered in place by z each frame, and the i-th element (counting
    /// from 1) gets weight i/n, so elements further along z count more.
    /// </summary>
    public bool zWeightSort = false;
    /// <summary>
    /// Extra multiplier for an element whose y exceeds 0 and every earlier element's y. For
    /// example, heights 1, 3, 2 give it to the first two only.
    /// </summary>
    public float yWeight = 1.0f;

    void Start()
    {
        if(transformList == null)
        {
            gameObject.SetActive(false);
        }
    }

	void Update () 
    {
        // The sum is divided by the total weight of the non-null elements.
        float totalWeight = 0.0f;
        Vector3 temp = Vector3.zero;
        float weight = 0.0f;
        int iter = 0;

        // Because this starts at 0, elements at or below y 0 never get yWeight.
        float maxY = 0.0f;

	    if(transformList != null)
	    {
            if (zWeightSort)
            {
                QuickSortAlongZ(transformList, 0, transformList.Length - 1);
            }
            foreach (WeightedGeometricElement we in transformList)
            {
                // The counter also advances for null entries, so a null still takes up a rank.
                iter++;
                if (zWeightSort)
                {
                    weight = (float)iter / transformList.Length;
                }
                else
                {
                    weight = 1.0f;
                }

                if (we != null)
                {
                    float weightMultiplier = 1.0f;
                    if (we.transform.position.y > maxY)
                    {
                        maxY = we.transform.position.y;
                        weightMultiplier = yWeight;
                    }
                    temp += we.transform.position * weight * weightMultiplier * we.weight;
                    totalWeight += weight * weightMultiplier * we.weight;
                }
            }
            // Skipping the division avoids dividing by zero; when all weights are 0 the sum is
            // already the origin.
            if (totalWeight != 0.0f)
            {
                temp /= totalWeight;
            }
	    }
        transform.position = temp;	    
	}

    void QuickSortAlongZ(WeightedGeometricElement[] wes, int left, int right)
    {
        int i, j;
        float pivot;

        i = left;
        j = right;
        // The pivot is drawn at random from about the middle half of [left, right]. For example,
        // left 0 and right 8 pick an index from 2 to 5, since the int Random.Range excludes its
        // upper bound.
        pivot = wes[Random.Range(left + (right - (left + right) / 2) / 2, right - (right - (left + right) / 2) / 2)].transform.position.z;
        // Hoare-style partition: each scan stops at an element on the wrong side of the pivot, the
        // two are swapped, and this repeats until the indices cross. Elements equal to the pivot
        // may end up on either side.
        while (i <= j)
        {
            while (wes[i].transform.position.z.CompareTo(pivot) < 0)
            {
                i++;
            }

            while (wes[j].transform.position.z.CompareTo(pivot) > 0)
            {
                j--;
            }

            if (i <= j)
            {
                WeightedGeometricElement temp = wes[i];
                wes[i] = wes[j];
                wes[j] = temp;
                i++;
                j--;
            }
        }

        // Recursion only goes into parts that still hold more than one element.
        if (left < j)
        {
            QuickSortAlongZ(wes, left, j);
        }

        if (i < right)
        {
            QuickSortAlongZ(wes, i, right);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, 4.0f);
    }
}
