/*
 * Keeps a Unity Vector3 masked in memory by XORing the raw 32-bit pattern of each float component
 * with one shared random key. InternalType places a float and an int on the same bytes, so the
 * bits move between the two views unchanged. Value decodes all three components into a fresh
 * Vector3 on read and re-masks them with the current key on write. Comparing two instances checks
 * masked bit patterns component by component. Comparisons with floats and Vector3, arithmetic,
 * formatting and hashing work on the decoded Vector3, and every operator result gets a new key.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// An available class that implements protected variables for Vector3 class
/// </summary>
[Serializable]
public struct ProtectedVector3 : IDisposable,
                                IEquatable<ProtectedVector3>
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
    [SerializeField,HideInInspector] private int _value2;
        /// <summary>
    /// The third value that we will save in the memory, actually it is not Value.z stored in the memory
    /// It is Value.z xor _secret
    /// </summary>
    [SerializeField,HideInInspector] private int _value3;
    /// <summary>
    /// Secret value. _value xor _secret
    /// </summary>
    [SerializeField,HideInInspector] private int _secret;
    /// <summary>
    /// Both fields start at offset 0 and share four bytes, so a float written to Value reads back
    /// from I0 as its IEEE 754 bits; for example, -2f reads as -1073741824.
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
            // This write exists only because a struct constructor must assign every field; Value
            // then overwrites the same bytes.
            I0 = 0;
            Value = f;
        }
        public InternalType(int i)
        {
            // The same rule applies in reverse: the later write to I0 keeps the bits of i.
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
    /// <param name="value">value of the ProtectedVector3 struct</param>
    internal ProtectedVector3(float value = 0f)
    {
        // A single key masks all three components.
        _secret = DevXUnityTools.Random.Next();
        // Fills x, y and z with the same value, so the default argument builds a zero vector.
        _value1 = new InternalType(value).I0 ^ _secret;
        _value2 = new InternalType(value).I0 ^ _secret;
        _value3 = new InternalType(value).I0 ^ _secret;
    }
    /// <summary>
    /// The constructor that accepts the x, y and z values
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    internal ProtectedVector3(float x, float y, float z)
    {
        _secret = DevXUnityTools.Random.Next();
        _value1 = new InternalType(x).I0 ^ _secret;
        _value2 = new InternalType(y).I0 ^ _secret;
        // z is stored here as the third masked component.
        _value3 = new InternalType(z).I0 ^ _secret;
    }

    /// <summary>
    /// The constructor that accepts the Vector3 type
    /// </summary>
    /// <param name="value"></param>
    internal ProtectedVector3(Vector3 value)
    {
        _secret = DevXUnityTools.Random.Next();
        _value1 = new InternalType(value.x).I0 ^ _secret;
        _value2 = new InternalType(value.y).I0 ^ _secret;
        _value3 = new InternalType(value.z).I0 ^ _secret;
    }
    #endregion

    #region Properties
    /// <summary>
    /// It is the getter and setter for the Value field of ProtectedVector3 struct
    /// </summary>
    internal Vector3 Value
    {
        get
        {
            // Undoing the XOR restores each component's exact bits before they are read as floats.
            float v1 = new InternalType(_value1 ^ _secret).Value;
            float v2 = new InternalType(_value2 ^ _secret).Value;
            float v3 = new InternalType(_value3 ^ _secret).Value;
            return new Vector3(v1, v2,v3);
        }
        set
        {
            // Re-masks under the current key; the setter never changes the key.
            _value1 = new InternalType(value.x).I0 ^ _secret;
            _value2 = new InternalType(value.y).I0 ^ _secret;
            _value3 = new InternalType(value.z).I0 ^ _secret;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Making the _secret and _value fields zero
    /// It can be calld when the ProtectedVector3 struct is not necessary anymore
    /// </summary>
    public void Dispose()
    {
        // Afterwards every component decodes to 0f, as for a default instance.
        _secret = 0;
        _value1 = 0;
        _value2 = 0;
        _value3 = 0;
    }

    /// <summary>
    /// Convert the ProtectedVector3 struct to the string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Value.ToString();
    }

    /// <summary>
    /// Convert the ProtectedVector3 struct to the string
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    /// <summary>
    /// Get the hash code of the Value property of the ProtectedVector3 struct
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // The hash comes from the decoded vector, so the random key does not affect it.
        return Value.GetHashCode();
    }

    /// <summary>
    /// Compare the ProtectedVector3 struct with the transferred value
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        if (obj is ProtectedVector3)
        {
            ProtectedVector3 d = (ProtectedVector3)obj;
            // Moves all three components of the other instance under this key and compares them as
            // raw bits. Equal floats match under any pair of keys, but 0f and -0f do not, unlike
            // under the float rules in the branches below.
            if ((_value1 == (d._value1 ^ _secret ^ d._secret)) && (_value2 == (d._value2 ^ _secret ^ d._secret)) && (_value3 == (d._value3 ^ _secret ^ d._secret)))
                return true;
            return false;
        }
        else if (obj is float)
        {
            // Matches only a vector whose three components all equal the given float, which is the
            // shape the single-value constructor builds.
            return (Value.x == (float)obj &&Value.y == (float)obj && Value.z == (float)obj);
        }       
        else if (obj is Vector3)
        {
            // Uses Unity's Vector3 equality operator on the decoded value, which accepts
            // approximately equal vectors.
            return (Value == (Vector3)obj);
        }
        // Other types, including null, compare unequal.
        return false;
    }

    /// <summary>
    /// Compare the ProtectedVector3 struct with the ProtectedVector3 struct
    /// </summary>
    /// <param name="v">Other ProtectedVector3 struct</param>
    /// <returns></returns>
    bool IEquatable<ProtectedVector3>.Equals(ProtectedVector3 v)
    {
        // Explicit interface implementation, reachable only through IEquatable<ProtectedVector3>.
        // It performs the same masked bitwise check without boxing.
        return ((_value1 == (v._value1 ^ _secret ^ v._secret)) && (_value2 == (v._value2 ^ _secret ^ v._secret)) && (_value3 == (v._value3 ^ _secret ^ v._secret)));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedVector3 val1, ProtectedVector3 val2)
    {
        // Because the IEquatable method is explicit, this binds to Equals(object) and boxes val2.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedVector3 val1, ProtectedVector3 val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedVector3 val1, float val2)
    {
        // The float is boxed and compared against all three components.
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedVector3 val1, float val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator ==(ProtectedVector3 val1, Vector3 val2)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    /// <returns></returns>
    public static bool operator !=(ProtectedVector3 val1, Vector3 val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that calls the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator ==(float val2, ProtectedVector3 val1)
    {
        return val1.Equals(val2);
    }

    /// <summary>
    /// Operator that negotiate the call the Equals method. Operator overloading
    /// </summary>
    /// <param name="val2"></param>
    /// <param name="val1"></param>
    /// <returns></returns>
    public static bool operator !=(float val2, ProtectedVector3 val1)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Sends any other right-hand operand to Equals(object), which returns false for types it does
    /// not handle.
    /// </summary>
    public static bool operator ==(ProtectedVector3 val1, object val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector3 val1, object val2)
    {
        return !(val1.Equals(val2));
    }

    /// <summary>
    /// Operator that realize addition of ProtectedVector3 structs. Operator overloading
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedVector3 operator +(ProtectedVector3 f1, ProtectedVector3 f2)
    {
        // Adds the decoded vectors component by component and masks the sum under a fresh key.
        return new ProtectedVector3(f1.Value + f2.Value);
    }

    /// <summary>
    /// Operator that realize subtraction of ProtectedVector3 structs
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static ProtectedVector3 operator -(ProtectedVector3 f1, ProtectedVector3 f2)
    {
        // Subtraction likewise builds a new instance with its own key.
        return new ProtectedVector3(f1.Value - f2.Value);
    }

    /// <summary>
    /// Implicit transformation from ProtectedVector3 to Vector3
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator Vector3(ProtectedVector3 d)
    {
        // Decodes on every implicit use as a Vector3.
        return d.Value;
    }

    /// <summary>
    /// Implicit transformation from Vector3 to ProtectedVector3
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static implicit operator ProtectedVector3(Vector3 d)
    {
        // Each converted Vector3 gets a new random key.
        return new ProtectedVector3(d);
    }
    #endregion
}
