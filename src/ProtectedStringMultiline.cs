/*
 * Subclass of ProtectedString that hands an empty string array to the base constructor.
 */
using System;
using UnityEngine;
[Serializable]
public class ProtectedStringMultiline : ProtectedString
{
    public ProtectedStringMultiline() : base(new string[0])
    {
        
    }
}
