/*
 * Keeps a Unity Vector2 masked in memory by taking the raw 32-bit pattern of each float component
 * and XORing it with one shared random key. The nested InternalType places a float and an int on
 * the same bytes, so the code can move between the two views without changing any bits. Value
 * decodes both components into a new Vector2 on each read and re-masks them with the current key
 * on write. Equality between two instances compares masked bit patterns. Comparisons with floats
 * and Vector2 values, arithmetic, formatting and hashing go through the decoded Vector2.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// An available class that implements protected variables for Vector2 class
/// </summary>
[Serializable]
public struct ProtectedVector2 : IDisposable,
                                IEquatable<ProtectedVector2>
{
    #region Fields
    /// <summary>
    /// The first value that we will save in the memory, actually it is not Value.x stored in the memory
    /// It is Value.x xor _secret
    /// </summary>
    [SerializeField,HideInInspector] private int _value1;
    /// <summary>
    /// The second value that we will save in the memory, actually it is not Value.y stored in the memory
    /// It is Value.y xor _secret
    /// </summary>
    [SerializeField, HideInInspector] private int _value2;
    /// <summary>
    /// Secret value. _value xor _secret
    /// </summary>
    [SerializeField,HideInInspector] private int _secret;

    /// <summary>
    /// Explicit layout with both fields at offset 0 makes Value and I0 share the same four bytes.
    /// Writing a float and reading I0 yields its IEEE 754 bit pattern; for example, 1f reads as
    /// 1065353216.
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
            // Assigning I0 here only satisfies the rule that a struct constructor must assign
            // every field; the next write overwrites the same bytes.
            I0 = 0;
            Value = f;
        }
        public InternalType(int i)
        {
            // The same rule applies here. The write to I0 wins, so the bits of i are read back
            // through Value unchanged.
            Value = 0;
            I0 = i;
        }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Standart constructor that has a default value as a parametr
    /// Сreates the secret value at first
    /// </summary>
    /// <param name="value">value of the ProtectedVector2 struct</param>
    internal ProtectedVector2(float value = 0)
    {
        // One key masks both components.
        _secret =DevXUnityTools.Random.Next();
        // A single value fills both components, so this constructor yields (value, value), and the
        // default argument gives a zero vector.
        _value1 = new InternalType(value).I0 ^ _secret;
        _value2 = new InternalType(value).I0 ^ _secret;
    }

    /// <summary>
    /// The constructor that accepts the x and y values; z is not used
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    internal ProtectedVector2(float x,float y, float z)
    {
        _secret = DevXUnityTools.Random.Next();
        _value1 = new InternalType(x).I0 ^ _secret;
        _value2 = new InternalType(y).I0 ^ _secret;
    }

    /// <summary>
    /// The constructor that accepts the Vector2 type
    /// </summary>
    /// <param name="value"></param>
    internal ProtectedVector2(Vector2 value)
    {
        _secret = DevXUnityTools.Random.Next();
        _value1 = new InternalType(value.x).I0 ^ _secret;
        _value2 = new InternalType(value.y).I0 ^ _secret;
    }

    #endregion

    #region Properties
    /// <summary>
    /// It is the getter and setter for the Value field of ProtectedVector2 struct
    /// </summary>
    internal Vector2 Value
    {
        get
        {
            // XOR with the key restores the original bit pattern, which is then read as a float.
            // Every component, including negative zero and NaN, comes back bit for bit.
            float v1 = new InternalType(_value1 ^ _secret).Value;
            float v2 = new InternalType(_value2 ^ _secret).Value;
            return new Vector2(v1, v2);
        }
        set
        {
            // Keeps the existing key, so only the masked components change.
            _value1 = new InternalType(value.x).I0 ^ _secret;
            _value2 = new InternalType(value.y).I0 ^ _secret;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Making the _secret and _value fields zero
    /// It can be calld when the ProtectedVector2 struct is not necessary anymore
    /// </summary>
    public void Dispose()
    {
        // Once all fields are cleared, the instance decodes to a zero vector, as a default
        // instance does.
        _secret = 0;
        _value1 = 0;
        _value2 = 0;
    }

    /// <summary>
    /// Convert the ProtectedVector2 struct to the string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Formats the decoded Vector2 with Unity's own formatting.
        return Value.ToString();
    }

    /// <summary>
    /// Convert the ProtectedVector2 struct to the string
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    /// <summary>
    /// Get the hash code of the Value property of the ProtectedVector2 struct
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // Hashing the decoded vector gives equal vectors under different keys the same hash.
        return Value.GetHashCode();
    }

    /// <summary>
    /// Compare the ProtectedVector2 struct with the transferred value
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        if (obj is ProtectedVector2)
        {
            ProtectedVector2 d = (ProtectedVector2)obj;
            // Moves each masked component of the other instance under this key and compares them
            // bit for bit. Because raw bits are compared, 0f and -0f differ here but are equal in
            // the float branch below.
            if ((_value1 == (d._value1 ^ _secret ^ d._secret))&&(_value2 == (d._value2 ^ _secret ^ d._secret)))
                return true;
            return false;
        }
        else if (obj is float)
        {
            // True only when both components equal the same float, which is the shape the
            // single-value constructor builds.
            return (Value.x == (float)obj && Value.y == (float)obj);
        }       
        else if (obj is Vector2)
        {
            // Uses Unity's Vector2 equality operator on the decoded vector, which accepts
            // approximately equal vectors rather than requiring exact bits.
            return (Value == (Vector2)obj);
        }
        // Any other type, and null, compares unequal.
        return false;
    }

    /// <summary>
    /// Compare the ProtectedVector2 struct with the ProtectedVector2 struct
    /// </summary>
    /// <param name="v">Other ProtectedVector2 struct</param>
    /// <returns></returns>
    bool IEquatable<ProtectedVector2>.Equals(ProtectedVector2 v)
    {
        // Explicit implementation, reachable only through IEquatable<ProtectedVector2>. It
        // performs the same bitwise masked check without boxing.
        return ((_value1 == (v._value1 ^ _secret ^ v._secret)) && (_value2 == (v._value2 ^ _secret ^ v._secret)));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedVector2 val1, ProtectedVector2 val2)
    {
        // Binds to Equals(object), since the IEquatable method is explicit, so val2 is boxed.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedVector2 val1, ProtectedVector2 val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedVector2 val1, float val2)
    {
        // val2 is boxed as a float and matched against both components.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedVector2 val1, float val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedVector2 val1, Vector2 val2)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedVector2 val1, Vector2 val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator ==(float val2, ProtectedVector2 val1)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator !=(float val2, ProtectedVector2 val1)
    {
        return !(val1.Equals(val2));
    }

    public static bool operator ==(ProtectedVector2 val1, object val2)
    {
        // Catches any other right-hand type and passes it to Equals(object), which returns false
        // for types it does not handle.
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector2 val1, object val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that realize addition of ProtectedVector2 structs. Operator overloading
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedVector2 operator +(ProtectedVector2 f1, ProtectedVector2 f2)
    {
        // Adds the decoded values component by component and wraps the sum in a new instance with
        // a fresh key.
        return new ProtectedVector2(f1.Value + f2.Value);
    }

    /// <summary>
    /// Operator that realize subtraction of ProtectedVector2 structs
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedVector2 operator -(ProtectedVector2 f1, ProtectedVector2 f2)
    {
        // The difference likewise gets its own new key.
        return new ProtectedVector2(f1.Value - f2.Value);
    }

    /// <summary>
    /// Implicit transformation from ProtectedVector2 to Vector2
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator Vector2(ProtectedVector2 d)
    {
        // Decodes on every implicit use as a Vector2.
        return d.Value;
    }

    /// <summary>
    /// Implicit transformation from Vector2 to ProtectedVector2
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator ProtectedVector2(Vector2 d)
    {
        // Every Vector2 converted this way is masked under a new key.
        return new ProtectedVector2(d);
    }

    #endregion
}
