using System;
using UnityEngine;


/// <summary>
/// Defines a range with integers.
/// </summary>
[Serializable]
public struct IntRange
{
    [SerializeField]
    private int min;

    [SerializeField]
    private int max;

    /// <summary>
    /// IntRange constructor
    /// </summary>
    /// <param name="min">Minimum value</param>
    /// <param name="max">Maximum value</param>
    public IntRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    public int Min
    {
        get { return min; }
        set { min = value; }
    }

    public int Max
    {
        get { return max; }
        set { max = value; }
    }

    /// <summary>
    /// Sets the minimum and maximum values at the same time.
    /// </summary>
    /// <param name="min">Minimum value</param>
    /// <param name="max">Maximum value</param>
    public void Set(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// Gets a random value in the range [min, max)
    /// </summary>
    /// <returns>Random value in the range [min, max)</returns>
    public int Get()
    {
        return UnityEngine.Random.Range(min, max);
    }

    public override bool Equals(object obj)
    {
        return Equals((IntRange)obj);
    }

    public bool Equals(IntRange other)
    {
        return min == other.min && max == other.max;
    }

    public override string ToString()
    {
        return string.Format("[FloatRange: Min={0}, Max={1}]", Min, Max);
    }
}
