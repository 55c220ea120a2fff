/*
 * Index helpers for arrays and lists: clamping, bounds checks, neighbour checks, and stepping to
 * the next or previous index with wraparound at either end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class IndexUtility
{
    public static int Clamp(this Array arr, int value)
    {
        return Mathf.Clamp(value, 0, Last(arr));
    }

    public static bool OutOfBounds(this Array arr, int index)
    {
        // Valid indices run from 0 to Length - 1, so an empty array treats every index as out of
        // bounds.
        return index < 0 || index > Last(arr);
    }

    public static int Last(this Array arr)
    {
        return arr.Length - 1;
    }

    public static int Last<T>(this List<T> list)
    {
        return list.Count - 1;
    }

    // Next

    public static int Add(int index, Array arr)
    {
        // Next with wraparound: for length 3, index 2 goes to 0. An empty collection also yields
        // 0.
        if (index + 1 > Last(arr))
        {
            return 0;
        }
        return index + 1;
    }

    public static int Add<T>(int index, List<T> list)
    {
        if (index + 1 > Last(list))
        {
            return 0;
        }
        return index + 1;
    }

    // Previous

    public static int Remove(int index, Array arr)
    {
        // Previous with wraparound: index 0 goes to Last, which is -1 for an empty collection.
        if (index - 1 < 0)
        {
            return Last(arr);
        }
        return index - 1;
    }

    public static int Remove<T>(int index, List<T> list)
    {
        if (index - 1 < 0)
        {
            return Last(list);
        }
        return index - 1;
    }

    public static bool Left(int index)
    {
        return index - 1 >= 0;
    }

    public static bool Right(int index, Array arr)
    {
        return index + 1 <= Last(arr);
    }

    /// <summary>
    /// Unlike Left(int), these check several places away. Here arr matters only to Right.
    /// </summary>
    public static bool Left(this Array arr, int index, int spaces = 1)
    {
        return index - spaces >= 0;
    }

    public static bool Right(this Array arr, int index, int spaces = 1)
    {
        return index + spaces <= Last(arr);
    }
}
