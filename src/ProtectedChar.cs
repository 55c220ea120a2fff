/*
 * Stores a char as two ints: a random mask and the UTF-16 code unit XORed with it, so no field
 * holds the plain character. Value undoes the XOR and keeps sixteen bits, and setting it reuses
 * the current mask. Operators decode, work on plain code units and return a new instance under a
 * fresh mask. Two instances are compared through their masked fields without decoding.
 */
using System;
using UnityEngine;

[Serializable]
public struct ProtectedChar : IDisposable, IEquatable<ProtectedChar>
{
    [SerializeField, HideInInspector]
    private int _value;
    [SerializeField, HideInInspector]
    private int _secret;

    /// <summary>
    /// The char widens to int before masking, so the high sixteen bits of _value are simply the
    /// mask's high bits.
    /// </summary>
    internal ProtectedChar(char value)
    {
        _secret = DevXUnityTools.Random.Next();
        _value = value ^ _secret;
    }

    /// <summary>
    /// Restores a stored pair without re-masking. Both numbers must belong together, or Value
    /// yields a different char.
    /// </summary>
    internal ProtectedChar(int endrypted_value, int secret)
    {
        _secret = secret;
        _value = endrypted_value;
    }


    internal char Value
    {
        get { return (char)(_value ^ _secret); }
        set { _value = value ^ _secret; }
    }

    #region publics

    public void Dispose()
    {
        // Zeroing both fields leaves Value decoding to '\0'.
        _secret = 0;
        _value = 0;
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public override int GetHashCode()
    {
        // The hash comes from the decoded char, so Equals and hashing agree across masks.
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is ProtectedChar)
        {
            ProtectedChar v = (ProtectedChar)obj;
            // XORs both masks onto the other instance's stored value to compare without decoding.
            // For example, 'A' (65) under mask 1 is stored as 64 and under mask 2 as 67; 67 ^ 1 ^
            // 2 is 64, a match.
            return (_value == (v._value ^ _secret ^ v._secret));
        }
        if (obj is char)
        {
            char v = (char)obj;
            return (_value == (v ^ _secret));
        }

        if (obj is int)
        {
            int v = (int)obj;
            // An int can match only inside 0 to 65535, because any bits above sixteen in v would
            // differ from the mask's.
            return (_value == (v ^ _secret));
        }

        if (obj is long)
        {
            long v = (long)obj;
            return (Value == v);
        }

        if (obj is ulong)
        {
            ulong v = (ulong)obj;
            return (Value == (long)v);
        }

        if (obj is uint)
        {
            uint v = (uint)obj;
            return (Value == v);
        }
        if (obj is byte)
        {
            byte v = (byte)obj;
            return (Value == v);
        }
        if (obj is short)
        {
            short v = (short)obj;
            return (Value == v);
        }
        if (obj is ushort)
        {
            ushort v = (ushort)obj;
            return (Value == v);
        }
        return base.Equals(obj);
    }

    bool IEquatable<ProtectedChar>.Equals(ProtectedChar v)
    {
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    public static bool operator ==(ProtectedChar val1, ProtectedChar val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedChar val1, ProtectedChar val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedChar val1, char val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedChar val1, char val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedChar val1, int val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedChar val1, int val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(int val2, ProtectedChar val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(int val2, ProtectedChar val1)
    {
        return !val1.Equals(val2);
    }


    public static ProtectedChar operator +(ProtectedChar f1, ProtectedChar f2)
    {
        // Code units wrap at 65536, so (char)65535 plus (char)1 gives '\0'.
        return (char)(f1.Value + f2.Value);
    }
    public static ProtectedChar operator -(ProtectedChar f1, ProtectedChar f2)
    {
        return (char)(f1.Value - f2.Value);
    }

    public static bool operator >(ProtectedChar f1, ProtectedChar f2)
    {
        return (f1.Value > f2.Value);
    }
    public static bool operator <(ProtectedChar f1, ProtectedChar f2)
    {
        return (f1.Value < f2.Value);
    }
    public static bool operator <=(ProtectedChar f1, ProtectedChar f2)
    {
        return (f1.Value <= f2.Value);
    }
    public static bool operator >=(ProtectedChar f1, ProtectedChar f2)
    {
        return (f1.Value >= f2.Value);
    }

    public static ProtectedChar operator ++(ProtectedChar d)
    {
        // Steps by one code unit, so 'z' becomes '{', and each result gets a new mask.
        return (char)(d.Value + 1);
    }
    public static ProtectedChar operator --(ProtectedChar d)
    {
        return (char)(d.Value - 1);
    }

    public static implicit operator char(ProtectedChar d)
    {
        return d.Value;
    }
    public static implicit operator ProtectedChar(char d)
    {
        // Each conversion from a char draws a new mask from DevXUnityTools.Random.
        return new ProtectedChar(d);
    }

    #endregion
}
