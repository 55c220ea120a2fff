/*
 * Holds a byte in memory only as two ints: a random mask and the byte XORed with it, so no field
 * ever contains the plain number. Value XORs the two fields back together and keeps the low eight
 * bits, and writing Value reuses the existing mask. Arithmetic and conversions decode, compute on
 * plain bytes and return the result under a new mask. Comparing two instances works on their
 * masked fields directly.
 */
using System;
using UnityEngine;

[Serializable]
public struct ProtectedByte : IDisposable, IEquatable<ProtectedByte>
{
    [SerializeField, HideInInspector]
    private int _value;
    [SerializeField, HideInInspector]
    private int _secret;

    /// <summary>
    /// Only the low eight bits of _value carry the byte, and its upper bits equal the mask's.
    /// Example: 200 (0xC8) under mask 0x1234 is stored as 0x12FC.
    /// </summary>
    internal ProtectedByte(byte value)
    {
        _secret = DevXUnityTools.Random.Next();
        _value = value ^ _secret;
    }

    /// <summary>
    /// Takes a masked pair as given. The value must have been masked with this same secret, or
    /// Value decodes to another byte.
    /// </summary>
    internal ProtectedByte(int endrypted_value, int secret)
    {
        _secret = secret;
        _value = endrypted_value;
    }


    internal byte Value
    {
        get { return (byte)(_value ^ _secret); }
        set { _value = value ^ _secret; }
    }

    #region publics

    /// <summary>
    /// With both fields zero, Value decodes to 0.
    /// </summary>
    public void Dispose()
    {
        _secret = 0;
        _value = 0;
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public override int GetHashCode()
    {
        // Hashes the decoded byte, so instances that Equals matches hash alike despite different
        // masks.
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is ProtectedByte)
        {
            ProtectedByte v = (ProtectedByte)obj;
            // Two instances hold the same byte when a._value equals b._value ^ a._secret ^
            // b._secret. For example, 5 under mask 3 is stored as 6 and 5 under mask 9 as 12; 12 ^
            // 3 ^ 9 is 6, so they match.
            return (_value == (v._value ^ _secret ^ v._secret));
        }
        if (obj is byte)
        {
            byte v = (byte)obj;
            return (_value == (v ^ _secret));
        }

        if (obj is int)
        {
            int v = (int)obj;
            // All 32 bits are compared, so only ints 0 to 255 can match. For example, 263 and 7
            // differ in bit 8.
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

    bool IEquatable<ProtectedByte>.Equals(ProtectedByte v)
    {
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    public static bool operator ==(ProtectedByte val1, ProtectedByte val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedByte val1, ProtectedByte val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedByte val1, byte val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedByte val1, byte val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedByte val1, int val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedByte val1, int val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(int val2, ProtectedByte val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(int val2, ProtectedByte val1)
    {
        return !val1.Equals(val2);
    }

    public static ProtectedByte operator +(ProtectedByte f1, ProtectedByte f2)
    {
        // The sum wraps at 256 before the implicit conversion masks it anew, so 200 + 100 gives
        // 44.
        return (byte)(f1.Value + f2.Value);
    }
    public static ProtectedByte operator -(ProtectedByte f1, ProtectedByte f2)
    {
        return (byte)(f1.Value - f2.Value);
    }

    public static bool operator >(ProtectedByte f1, ProtectedByte f2)
    {
        return (f1.Value > f2.Value);
    }
    public static bool operator <(ProtectedByte f1, ProtectedByte f2)
    {
        return (f1.Value < f2.Value);
    }
    public static bool operator <=(ProtectedByte f1, ProtectedByte f2)
    {
        return (f1.Value <= f2.Value);
    }
    public static bool operator >=(ProtectedByte f1, ProtectedByte f2)
    {
        return (f1.Value >= f2.Value);
    }

    public static ProtectedByte operator ++(ProtectedByte d)
    {
        return (byte)(d.Value + 1);
    }
    public static ProtectedByte operator --(ProtectedByte d)
    {
        return (byte)(d.Value - 1);
    }

    public static implicit operator byte(ProtectedByte d)
    {
        return d.Value;
    }
    public static implicit operator ProtectedByte(byte d)
    {
        return new ProtectedByte(d);
    }


    #endregion
}
