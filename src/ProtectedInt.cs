/*
 * Keeps an int in memory as two ints: a random mask and the value XORed with it, so the plain
 * number never sits in one field. Value XORs the pair back, and assigning it keeps the existing
 * mask. Arithmetic and conversion from int decode, compute in plain ints and store the result
 * under a new mask. Comparing two instances XORs their masks onto the stored value instead of
 * decoding.
 */
using System;
using UnityEngine;

[Serializable]
public struct ProtectedInt : IDisposable, IEquatable<ProtectedInt>, IFormattable
{
    [SerializeField, HideInInspector]
    private int _value;
    [SerializeField, HideInInspector]
    private int _secret;

    /// <summary>
    /// With mask 0x0F, 10 is stored as 5 and read back as 5 ^ 0x0F = 10.
    /// </summary>
    internal ProtectedInt(int value = default(int))
    {
        _secret = DevXUnityTools.Random.Next();
        _value = value ^ _secret;
    }

    /// <summary>
    /// Rebuilds from a stored pair without re-masking. Pass the masked value together with its own
    /// mask, or Value returns a different number.
    /// </summary>
    internal ProtectedInt(int endrypted_value, int secret)
    {
        _secret = secret;
        _value = endrypted_value;
    }


    internal int Value
    {
        get { return _value ^ _secret; }
        set { _value = value ^ _secret; }
    }

    #region publics

    public void Dispose()
    {
        // Both fields at zero make Value decode to 0.
        _secret = 0;
        _value = 0;
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }

    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    public override int GetHashCode()
    {
        // The hash is based on the decoded int, so instances that Equals matches hash equally
        // whatever their masks.
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is ProtectedInt)
        {
            ProtectedInt v = (ProtectedInt)obj;
            // Two instances are equal when a._value == b._value ^ a._secret ^ b._secret. For
            // example, 10 under mask 15 is stored as 5 and under mask 3 as 9; 9 ^ 15 ^ 3 = 5, a
            // match.
            return (_value == (v._value ^ _secret ^ v._secret));
        }

        if (obj is int)
        {
            int v = (int)obj;
            // Masking the argument with this mask gives the same test as comparing against Value.
            return (_value == (v ^ _secret));
        }

        if (obj is long)
        {
            long v = (long)obj;
            // Wider and smaller numeric types compare against the decoded int after promotion.
            return (Value == v);
        }

        if (obj is ulong)
        {
            ulong v = (ulong)obj;
            return (Value == ((long)v));
        }

        if (obj is int)
        {
            int v = (int)obj;
            return (Value == v);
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

    bool IEquatable<ProtectedInt>.Equals(ProtectedInt v)
    {
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    public static bool operator ==(ProtectedInt val1, ProtectedInt val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedInt val1, ProtectedInt val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedInt val1, int val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedInt val1, int val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(int val2, ProtectedInt val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(int val2, ProtectedInt val1)
    {
        return !val1.Equals(val2);
    }

    public static ProtectedInt operator +(ProtectedInt f1, ProtectedInt f2)
    {
        // Sums in plain int arithmetic, then masks the result under a new random secret.
        return new ProtectedInt(f1.Value + f2.Value);
    }

    public static ProtectedInt operator -(ProtectedInt f1, ProtectedInt f2)
    {
        return new ProtectedInt(f1.Value - f2.Value);
    }
    public static bool operator >(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value > f2.Value);
    }
    public static bool operator <(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value < f2.Value);
    }
    public static bool operator <=(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value <= f2.Value);
    }
    public static bool operator >=(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value >= f2.Value);
    }

    public static ProtectedInt operator ++(ProtectedInt d)
    {
        // The int result reaches the return type through the implicit conversion, which draws a
        // new mask.
        return (d.Value + 1);
    }
    public static ProtectedInt operator --(ProtectedInt d)
    {
        return (d.Value - 1);
    }

    public static implicit operator int(ProtectedInt d)
    {
        return d.Value;
    }
    public static implicit operator ProtectedInt(int d)
    {
        return new ProtectedInt(d);
    }

    #endregion
}
