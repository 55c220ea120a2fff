/*
 * Keeps a 16-bit integer masked in memory as the number XORed with a random key held by each
 * instance, and decodes it on every read through the Value property. Unity serializes the masked
 * number and the key together, so a saved pair decodes to the same number after loading. Equality
 * between two instances is checked on the masked fields without decoding. Ordering, arithmetic,
 * formatting and hashing decode first. Arithmetic, increment, decrement and the conversion from
 * short each build a new instance with a fresh key, while assigning Value keeps the current key.
 */
using System;
using UnityEngine;

/// <summary>
/// An available class that implements protected variables for short type
/// </summary>
[Serializable]
public struct ProtectedShort : IDisposable,
                               IEquatable<ProtectedShort>,
                               IFormattable
{
    #region Fields
    /// <summary>
    /// The value that we will save in the memory, actually it is not _value stored in the memory
    /// It is _value xor _secret
    /// </summary>
    [SerializeField,HideInInspector] private int _value;
    /// <summary>
    /// Secret value. _value xor _secret
    /// </summary>
    [SerializeField,HideInInspector] private int _secret;

    #endregion

    #region Constructors

    /// <summary>
    /// Standart constructor that has a default value as a parametr
    /// Сreates the secret value at first
    /// </summary>
    /// <param name="value">value of the ProtectedShort struct</param>
    internal ProtectedShort(short value = 0)
    {
        // Each instance draws its own key, so two instances holding the same number usually store
        // different masked bits.
        _secret = DevXUnityTools.Random.Next();
        // The short is sign-extended to int before the XOR, so the upper 16 bits hold the sign
        // bits mixed with the key; the cast in the Value getter drops them again.
        _value = value ^ _secret;
    }

    /// <summary>
    /// Constructor that takes an already encrypted value and its secret
    /// </summary>
    /// <param name="endrypted_value"></param>
    /// <param name="secret"></param>
    internal ProtectedShort(int endrypted_value, int secret)
    {
       // The pair is stored exactly as given, with no re-masking. It decodes correctly only if it
       // came from the _value and _secret of one existing instance.
       _secret = secret;
        _value = endrypted_value;
    }

    #endregion

    #region Properties
    /// <summary>
    /// Getter and setter of the _value field of the ProtectedShort struct
    /// </summary>
    internal short Value
    {
        // XOR with the same key undoes the mask, and the cast keeps the low 16 bits, which are the
        // original short. Example: under key 3 the value 5 is stored as 6, and 6 ^ 3 gives 5 back.
        get { return (short)(_value ^ _secret); }
        set
        {
            // The current key is reused, so writing through Value does not re-key the instance,
            // unlike the operators that return new instances.
            _value = value ^ _secret;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Making the _secret and _value fields zero
    /// It can be calld when the ProtectedShort struct is not necessary anymore
    /// </summary>
    public void Dispose()
    {
        // Once both fields are cleared, the instance decodes to zero, the same as a default
        // instance.
        _secret = 0;
        _value = 0;
    }

    /// <summary>
    /// Convert the ProtectedShort struct to the string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Formats the decoded number, so the masked bits never reach the string.
        return Value.ToString();
    }

    /// <summary>
    /// Convert the ProtectedShort struct to the string
    /// </summary>
    /// <param name="format"></param>
    /// <param name="formatProvider"></param>
    /// <returns></returns>
    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }

    /// <summary>
    /// Convert the ProtectedShort struct to the string
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    /// <summary>
    /// Get the hash code of the Value property of the ProtectedShort struct
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // Hashing the decoded number gives two instances with equal values but different keys the
        // same hash, which matches the masked comparison in Equals.
        return Value.GetHashCode();
    }

    /// <summary>
    /// Compare the ProtectedShort struct with the transferred value
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        if (obj is ProtectedShort)
        {
            ProtectedShort d = (ProtectedShort)obj;
            // Compares without decoding this instance. d._value ^ d._secret is the other number,
            // and XORing it with this key must reproduce this masked field. Example: 5 under key 3
            // is 6, and 5 under key 9 is 12. Since 12 ^ 3 ^ 9 gives 6, the two are equal.
            if ((_value == (d._value ^ _secret ^ d._secret)))
                return true;
            return false;
        }
        else if (obj is short)
        {
            short o = (short)obj;
            // The short is widened to int the same way the constructor widens it, so the full
            // 32-bit masked field matches exactly when the numbers are equal.
            if (_value == (o ^ _secret))
                return true;
            return false;
        }
        else if (obj is int)
        {
            int o = (int)obj;
            // The whole int is compared against the stored sign-extended short, so an int outside
            // the short range does not match a value that was created from a short.
            if (_value == (o ^ _secret))
                return true;
            return false;
        }
        else if (obj is long)
        {
            // The remaining integer types are compared with the decoded value after both sides are
            // widened to a common type.
            return Value == (long)obj;
        }
        else if (obj is ulong)
        {
            return Value == (long)(ulong)obj;
        }
        else if (obj is uint)
        {
            return Value == (uint)obj;
        }
        else if (obj is byte)
        {
            return Value == (byte)obj;
        }
        else if (obj is ushort)
        {
            return Value == (ushort)obj;
        }
        // Any other type, including null, falls through to ValueType.Equals. It returns false
        // because the runtime types differ.
        return base.Equals(obj);
    }

    /// <summary>
    /// Compare the ProtectedShort struct with the ProtectedShort struct
    /// </summary>
    /// <param name="v">Other ProtectedShort struct</param>
    /// <returns></returns>
    bool IEquatable<ProtectedShort>.Equals(ProtectedShort v)
    {
        // This is an explicit implementation, so it is reached only through an
        // IEquatable<ProtectedShort> reference, such as in generic collections. It performs the
        // same masked comparison without boxing.
        return (_value == (v._value ^ _secret ^ v._secret));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedShort val1, ProtectedShort val2)
    {
        // Because the IEquatable method is explicit, this call binds to Equals(object). That boxes
        // val2, which then takes the first branch.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedShort val1, ProtectedShort val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedShort val1, short val2)
    {
        // val2 is boxed as a short and handled by the short branch of Equals(object).
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedShort val1, short val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedShort val1, int val2)
    {
        // val2 is boxed as an int, so the int branch compares it against the full stored value.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedShort val1, int val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator ==(int val2, ProtectedShort val1)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator !=(int val2, ProtectedShort val1)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that realize addition of ProtectedShort structs. Operator overloading
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedShort operator +(ProtectedShort f1, ProtectedShort f2)
    {
        // Both values are decoded, added as int and cast back. In the default unchecked context
        // the cast wraps, so 32767 + 1 gives -32768. The result gets a new key.
        return new ProtectedShort((short)(f1.Value + f2.Value));
    }

    /// <summary>
    /// Operator that realize subtraction of ProtectedShort structs
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedShort operator -(ProtectedShort f1, ProtectedShort f2)
    {
        // Subtraction wraps the same way: -32768 - 1 gives 32767.
        return new ProtectedShort((short)(f1.Value - f2.Value));
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is bigger than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator >(ProtectedShort f1, ProtectedShort f2)
    {
        // Ordering always decodes both operands, because masked bits under different keys carry no
        // order.
        return f1.Value > f2.Value;
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is smaller than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator <(ProtectedShort f1, ProtectedShort f2)
    {
        return f1.Value < f2.Value;
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is smaller or equal than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator <=(ProtectedShort f1, ProtectedShort f2)
    {
        return f1.Value <= f2.Value;
    }

    /// <summary>
    /// Operator that check whether the left part of the operator is bigger or equal than the right one
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool operator >=(ProtectedShort f1, ProtectedShort f2)
    {
        return f1.Value >= f2.Value;
    }

    /// <summary>
    /// Operator of ++ incrementation
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static ProtectedShort operator ++(ProtectedShort d)
    {
        // This goes through the implicit conversion from short, so each increment returns an
        // instance with a new key. 32767 wraps to -32768.
        return (ProtectedShort)(short)(d.Value + 1);
    }

    /// <summary>
    /// Operator of --decrementation
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static ProtectedShort operator --(ProtectedShort d)
    {
        // Re-keys the same way as increment, and -32768 wraps to 32767.
        return (ProtectedShort)(short)(d.Value - 1);
    }

    /// <summary>
    /// Implicit transformation from ProtectedShort to short
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator short(ProtectedShort d)
    {
        // Lets a ProtectedShort be used wherever a short is expected, decoding it on each use.
        return d.Value;
    }

    /// <summary>
    /// Implicit transformation from short to ProtectedShort
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator ProtectedShort(short d)
    {
        // Every short assigned to a ProtectedShort variable gets its own fresh key through the
        // main constructor.
        return new ProtectedShort(d);
    }

    #endregion
}
