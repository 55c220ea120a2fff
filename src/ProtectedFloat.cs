/*
 * Keeps a float masked in memory. Its IEEE 754 bit pattern is read as an int through an
 * overlapping layout and XORed with a random int mask, and only that pair is stored. Value
 * reverses the steps, mapping the unmasked bits back onto a float. Arithmetic, increments and the
 * implicit conversion from float decode, compute in plain floats and return an instance under a
 * fresh mask. Equality between instances compares masked bit patterns, while equality with plain
 * numbers compares decoded values.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public struct ProtectedFloat : IDisposable, IEquatable<ProtectedFloat>, IFormattable
{
    [SerializeField, HideInInspector]
    private int _value;
    [SerializeField, HideInInspector]
    private int _secret;

    /// <summary>
    /// Both fields share offset 0, so writing Value and reading I0 gives the float's raw 32 bits
    /// with no numeric conversion, and the reverse also holds.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct InternalType
    {
        [FieldOffset(0)]
        internal float Value;
        [FieldOffset(0)]
        internal int I0;

        public InternalType(float f)
        {
            // Every field must be assigned before the constructor returns, so the overlapping int
            // is cleared first. Assigning it after Value would overwrite the float's bits.
            I0 = default(int);
            Value = f;
        }

        public InternalType(int i)
        {
            Value = default(float);
            I0 = i;
        }
    }


    internal ProtectedFloat(float value = default(float))
    {
        _secret = DevXUnityTools.Random.Next();
        // Example: 1.0f has bits 0x3F800000, so under mask 5 the stored value is 0x3F800005.
        _value = new InternalType(value).I0 ^ _secret;
    }

    internal float Value
    {
        get
        {
            return new InternalType(_value ^ _secret).Value;
        }
        set
        {
            _value = new InternalType(value).I0 ^ _secret;
        }
    }

    #region publics

    public void Dispose()
    {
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
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is ProtectedFloat)
        {
            ProtectedFloat v = (ProtectedFloat)obj;
            // Compares bit patterns, not float values: two instances match exactly when their
            // decoded bits are identical.
            return (_value == (v._value ^ _secret ^ v._secret));
        }
        if (obj is float)
        {
            float v = (float)obj;
            return Value == v;
        }
        if (obj is long)
        {
            long v = (long)obj;
            // Integral arguments are converted to float for the comparison, so a long beyond a
            // float's precision is compared after rounding.
            return (Value == v);
        }
        if (obj is ulong)
        {
            ulong v = (ulong)obj;
            return (Value == v);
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
        // Any other type, null included, is unequal.
        return false;
    }

    bool IEquatable<ProtectedFloat>.Equals(ProtectedFloat v)
    {
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    public static bool operator ==(ProtectedFloat val1, ProtectedFloat val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedFloat val1, ProtectedFloat val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedFloat val1, float val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedFloat val1, float val2)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(float val2, ProtectedFloat val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(float val2, ProtectedFloat val1)
    {
        return !val1.Equals(val2);
    }
    public static bool operator ==(ProtectedFloat val1, int val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedFloat val1, int val2)
    {
        return !val1.Equals(val2);
    }
    /// <summary>
    /// Lets any object on the right side reach Equals(object), so unrecognized types compare as
    /// unequal.
    /// </summary>
    public static bool operator ==(ProtectedFloat val1, object val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedFloat val1, object val2)
    {
        return !val1.Equals(val2);
    }


    public static ProtectedFloat operator +(ProtectedFloat f1, ProtectedFloat f2)
    {
        return new ProtectedFloat(f1.Value + f2.Value);
    }

    public static ProtectedFloat operator -(ProtectedFloat f1, ProtectedFloat f2)
    {
        return new ProtectedFloat(f1.Value - f2.Value);
    }

    public static ProtectedFloat operator ++(ProtectedFloat d)
    {
        // The float result goes through the implicit conversion and so gets a new mask.
        return (d.Value + 1);
    }
    public static ProtectedFloat operator --(ProtectedFloat d)
    {
        return (d.Value - 1);
    }

    public static implicit operator float(ProtectedFloat d)
    {
        return d.Value;
    }
    public static implicit operator ProtectedFloat(float d)
    {
        return new ProtectedFloat(d);
    }

    #endregion
}
