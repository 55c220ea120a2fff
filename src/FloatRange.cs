/*
 * A serializable pair of floats that the Inspector can edit, with Get returning a random value
 * between them.
 */
using System;
using UnityEngine;

[Serializable]
public struct FloatRange
{
    [SerializeField] private float min, max;

    public FloatRange (float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float Min
    {
        get { return min; }
        set { min = value; }
    }

    public float Max
    {
        get { return max; }
        set { max = value; }
    }

    public void Set(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float Get()
    {
        return UnityEngine.Random.Range(min, max);
    }

    public override bool Equals(object obj)
    {
        // Unboxes obj, so it must be a FloatRange; any other type throws.
        return Equals((FloatRange)obj);
    }

    public bool Equals(FloatRange other)
    {
        // Compares both ends as exact floats.
        return min == other.min && max == other.max;
    }

    public override string ToString()
    {
        return "[FloatRange: Min=" + Min + ", Max=" + Max + "]";
    }
}
