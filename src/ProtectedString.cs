/*
 * A string kept in memory masked with a random key, like the other Protected types. It is built
 * from lines, which are joined with line breaks; ToString gives the plain text back.
 */
using System;
using UnityEngine;

[Serializable]
public class ProtectedString
{
    [SerializeField, HideInInspector]
    private int[] _value;
    [SerializeField, HideInInspector]
    private int _secret;

    public ProtectedString(string[] lines)
    {
        _secret = DevXUnityTools.Random.Next();
        string text = string.Join("\n", lines);
        _value = new int[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            _value[i] = text[i] ^ _secret;
        }
    }

    public override string ToString()
    {
        char[] text = new char[_value.Length];
        for (int i = 0; i < _value.Length; i++)
        {
            text[i] = (char)(_value[i] ^ _secret);
        }
        return new string(text);
    }
}
