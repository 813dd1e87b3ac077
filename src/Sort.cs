using System;

/// <summary>
/// In-place sorting of arrays whose elements compare themselves.
/// </summary>
public static class Sort
{
    /// <summary>
    /// Sorts elements[left..right] (both inclusive) in ascending CompareTo order. Pass 0 and
    /// Length - 1 to sort the whole array; an empty range does nothing.
    /// </summary>
    public static void Quicksort<T>(T[] elements, int left, int right) where T : IComparable
    {
        if (left >= right)
        {
            return;
        }

        int i = left;
        int j = right;
        T pivot = elements[(left + right) / 2];

        while (i <= j)
        {
            while (elements[i].CompareTo(pivot) < 0)
            {
                i++;
            }
            while (elements[j].CompareTo(pivot) > 0)
            {
                j--;
            }
            if (i <= j)
            {
                T tmp = elements[i];
                elements[i] = elements[j];
                elements[j] = tmp;
                i++;
                j--;
            }
        }

        if (left < j)
        {
            Quicksort(elements, left, j);
        }
        if (i < right)
        {
            Quicksort(elements, i, right);
        }
    }
}
