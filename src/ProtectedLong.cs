/*
 * Holds a long masked in memory. Both fields are 64-bit, and the value is kept only XORed with a
 * mask taken from DevXUnityTools.Random.Next(). Value XORs the two to decode, and writing it
 * reuses the mask. Arithmetic and the implicit conversion from long build new instances with new
 * masks. Equality between two instances compares masked fields without decoding.
 */
using System;
using UnityEngine;

[Serializable]
public struct ProtectedLong : IDisposable, IEquatable<ProtectedLong>, IFormattable
{
    [SerializeField, HideInInspector]
    private long _value;
    [SerializeField, HideInInspector]
    private long _secret;

    internal ProtectedLong(long value = default(long))
    {
        _secret = DevXUnityTools.Random.Next();
        // Example: 100 under mask 7 is stored as 99.
        _value = value ^ _secret;
    }

    /// <summary>
    /// Reassembles from a stored pair as given. The masked value must match this secret to decode
    /// correctly.
    /// </summary>
    internal ProtectedLong(long endrypted_value, long secret)
    {
        _secret = secret;
        _value = endrypted_value;
    }


    internal long Value
    {
        get { return _value ^ _secret; }
        set { _value = value ^ _secret; }
    }

    #region publics

    public void Dispose()
    {
        // Zeroing both fields makes Value decode to 0.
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
        // Hashes the decoded long, which keeps hashing consistent with Equals across different
        // masks.
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {

        if (obj is ProtectedLong)
        {
            ProtectedLong v = (ProtectedLong)obj;
            // Stored values agree when a._value equals b._value ^ a._secret ^ b._secret. For
            // example, 100 under mask 7 is stored as 99 and under mask 1 as 101; 101 ^ 7 ^ 1 is
            // 99, a match.
            return (_value == (v._value ^ _secret ^ v._secret));
        }

        if (obj is long)
        {
            long v = (long)obj;
            // Masks the argument instead of decoding, which gives the same result as Value == v.
            return (_value == (v ^ _secret));
        }

        if (obj is ulong)
        {
            ulong v = (ulong)obj;
            return (Value == ((long)v));
        }

        if (obj is int)
        {
            int v = (int)obj;
            // int, uint, byte, short and ushort widen to long and compare against the decoded
            // value.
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

    bool IEquatable<ProtectedLong>.Equals(ProtectedLong v)
    {
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    public static bool operator ==(ProtectedLong val1, ProtectedLong val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedLong val1, ProtectedLong val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedLong val1, long val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedLong val1, long val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(long val2, ProtectedLong val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(long val2, ProtectedLong val1)
    {
        return !val1.Equals(val2);
    }


    public static ProtectedLong operator +(ProtectedLong f1, ProtectedLong f2)
    {
        // Adds in plain longs and wraps the sum in a new instance with its own mask.
        return new ProtectedLong(f1.Value + f2.Value);
    }

    public static ProtectedLong operator -(ProtectedLong f1, ProtectedLong f2)
    {
        return new ProtectedLong(f1.Value - f2.Value);
    }

    public static bool operator >(ProtectedLong f1, ProtectedLong f2)
    {
        return (f1.Value > f2.Value);
    }
    public static bool operator <(ProtectedLong f1, ProtectedLong f2)
    {
        return (f1.Value < f2.Value);
    }
    public static bool operator <=(ProtectedLong f1, ProtectedLong f2)
    {
        return (f1.Value <= f2.Value);
    }
    public static bool operator >=(ProtectedLong f1, ProtectedLong f2)
    {
        return (f1.Value >= f2.Value);
    }

    public static ProtectedLong operator ++(ProtectedLong d)
    {
        // The long result reaches the return type through the implicit conversion at the end of
        // the file, which draws a fresh mask.
        return (d.Value + 1);
    }
    public static ProtectedLong operator --(ProtectedLong d)
    {
        return (d.Value - 1);
    }

    public static implicit operator ProtectedLong(long d)
    {
        return new ProtectedLong(d);
    }

    #endregion
}
