/*
 * Keeps an unsigned 32-bit integer masked in memory as the number XORed with a random key held by
 * each instance, and decodes it in the Value property on every read. Unity serializes the masked
 * number and the key together, so they still decode after loading. Comparing two instances uses
 * the masked fields alone. Comparisons with other integer types, ordering, arithmetic, formatting
 * and hashing use the decoded value. Operators and the conversion from uint return new instances
 * with fresh keys, while the Value setter keeps the existing key.
 */
using System;
using UnityEngine;

/// <summary>
/// An available class that implements protected variables for unsigned int type
/// </summary>
[Serializable]
public struct ProtectedUInt : IDisposable,
                              IEquatable<ProtectedUInt>,
                              IFormattable
{
    #region Fields
    /// <summary>
    /// The value that we will save in the memory, actually it is not _value stored in the memory
    /// It is _value xor _secret
    /// </summary>
    [SerializeField, HideInInspector] private uint _value;
    /// <summary>
    /// Secret value. _value xor _secret
    /// </summary>
    [SerializeField, HideInInspector] private uint _secret;

    #endregion

    #region Constructors

    /// <summary>
    /// Standart constructor that has a default value as a parametr
    ///  Сreates the secret value at first
    /// </summary>
    /// <param name="value">value of the ProtectedUInt struct</param>
    internal ProtectedUInt(uint value = 0)
    {
        // Each instance draws its own key, so equal numbers usually end up with different masked
        // bits.
        _secret = (uint)DevXUnityTools.Random.Next();
        // XOR is its own inverse: with key 9 the value 5 is stored as 12, and 12 ^ 9 gives 5
        // again.
        _value = value ^ _secret;
    }

    /// <summary>
    /// Constructor that takes an already encrypted value and its secret
    /// </summary>
    /// <param name="endrypted_value"></param>
    /// <param name="secret"></param>
    internal ProtectedUInt(uint endrypted_value, uint secret)
    {
        // Stores the pair exactly as given. It decodes correctly only if both numbers came from
        // the same existing instance.
        _secret = secret;
        _value = endrypted_value;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Getter and setter of the _value field of the ProtectedUInt struct
    /// </summary>
    internal uint Value
    {
        // No cast is needed, because the number, the key and the mask are all 32-bit unsigned and
        // every bit of the stored field is meaningful.
        get { return (_value ^ _secret); }
        set
        {
            // Keeps the current key; only the masked field changes.
            _value = value ^ _secret;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Making the _secret and _value fields zero
    /// It can be calld when the ProtectedUInt struct is not necessary anymore
    /// </summary>
    public void Dispose()
    {
        // After clearing, the instance decodes to zero like a default one.
        _secret = 0;
        _value = 0;
    }

    /// <summary>
    /// Convert the ProtectedUInt struct to the string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Value.ToString();
    }

    /// <summary>
    /// Convert the ProtectedUInt struct to the string
    /// </summary>
    /// <param name="format"></param>
    /// <param name="formatProvider"></param>
    /// <returns></returns>
    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }

    /// <summary>
    /// Convert the ProtectedUInt struct to the string
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    /// <summary>
    /// Get the hash code of the Value property of the ProtectedUInt struct
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // Hashing the decoded number gives instances with equal values but different keys the same
        // hash, which is consistent with Equals.
        return Value.GetHashCode();
    }

    /// <summary>
    /// Compare the ProtectedUInt struct with the transferred value
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        if (obj is ProtectedUInt)
        {
            ProtectedUInt d = (ProtectedUInt)obj;
            // Decodes the other instance with its own key, re-masks it with this key and compares
            // the masked fields, so no plain value is built for this instance.
            if ((_value == (d._value ^ _secret ^ d._secret)))
                return true;
            return false;
        }
        else if (obj is uint)
        {
            uint o = (uint)obj;
            // The uint is masked with this key and compared with the stored field directly.
            if (_value == (o ^ _secret))
                return true;
            return false;
        }
        else if (obj is long)
        {
            // A uint widens to long without loss, so this comparison is exact.
            return Value == (long)obj;
        }
        else if (obj is ulong)
        {
            return Value == (ulong)obj;
        }
        else if (obj is int)
        {
            // Comparing a uint with an int promotes both to long, so a negative int never equals
            // the decoded value.
            return Value == (int)obj;
        }
        else if (obj is byte)
        {
            // byte, and ushort below, widen to uint before the comparison.
            return Value == (byte)obj;
        }
        else if (obj is short)
        {
            // short is promoted to long in the same way as int, so negative shorts never match.
            return Value == (short)obj;
        }
        else if (obj is ushort)
        {
            return Value == (ushort)obj;
        }
        // Other types, and null, reach ValueType.Equals, which returns false because the types
        // differ.
        return base.Equals(obj);
    }

    /// <summary>
    /// Compare the ProtectedUInt struct with the ProtectedUInt struct
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    bool IEquatable<ProtectedUInt>.Equals(ProtectedUInt v)
    {
        // Performs the same masked comparison without boxing. Because it is explicit, it is
        // reachable only through the IEquatable<ProtectedUInt> interface.
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedUInt val1, ProtectedUInt val2)
    {
        // Binds to Equals(object), because the IEquatable method is explicit, so val2 is boxed.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedUInt val1, ProtectedUInt val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedUInt val1, uint val2)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedUInt val1, uint val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedUInt val1, int val2)
    {
        // val2 is boxed as an int and handled by the int branch, so negative ints compare unequal.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedUInt val1, int val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator ==(uint val2, ProtectedUInt val1)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator !=(uint val2, ProtectedUInt val1)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that realize addition of ProtectedUInt structs. Operator overloading
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedUInt operator +(ProtectedUInt f1, ProtectedUInt f2)
    {
        // Unsigned addition wraps in the default unchecked context, so 4294967295 + 1 gives 0. The
        // sum gets a new key.
        return new ProtectedUInt(f1.Value + f2.Value);
    }

    /// <summary>
    /// Operator that realize subtraction of ProtectedUInt structs
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedUInt operator -(ProtectedUInt f1, ProtectedUInt f2)
    {
        // Subtraction below zero wraps: 3 - 5 gives 4294967294.
        return new ProtectedUInt(f1.Value - f2.Value);
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is bigger than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator >(ProtectedUInt f1, ProtectedUInt f2)
    {
        // Order is taken from the decoded values, because masked bits under different keys are
        // unordered.
        return f1.Value > f2.Value;
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is smaller than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator <(ProtectedUInt f1, ProtectedUInt f2)
    {
        return f1.Value < f2.Value;
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is smaller or equal than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator <=(ProtectedUInt f1, ProtectedUInt f2)
    {
        return f1.Value <= f2.Value;
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is bigger or equal than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator >=(ProtectedUInt f1, ProtectedUInt f2)
    {
        return f1.Value >= f2.Value;
    }

    /// <summary>
    /// Operator of ++ incrementation
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static ProtectedUInt operator ++(ProtectedUInt d)
    {
        // The cast invokes the implicit conversion from uint, so the result carries a fresh key.
        // uint.MaxValue wraps to 0.
        return (ProtectedUInt)(d.Value + 1);
    }

    /// <summary>
    /// Operator of --decrementation
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static ProtectedUInt operator --(ProtectedUInt d)
    {
        // Decrementing 0 wraps to 4294967295, again with a fresh key.
        return (ProtectedUInt)(d.Value - 1);
    }

    /// <summary>
    /// Implicit transformation from ProtectedUInt to uint
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator uint(ProtectedUInt d)
    {
        // Decodes on every implicit use as a uint.
        return d.Value;
    }

    /// <summary>
    /// Implicit transformation from uint to ProtectedUInt
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator ProtectedUInt(uint d)
    {
        // Each conversion from uint masks the number under a new random key.
        return new ProtectedUInt(d);
    }
    #endregion
}
