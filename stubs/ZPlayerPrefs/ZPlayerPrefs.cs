// Stand-in for the encrypted player prefs wrapper (ZPlayerPrefs): keys and values are masked before they reach PlayerPrefs.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    // XOR key stream: SHA-256 of password + salt.
    private static byte[] s_Key = SHA256.HashData(Encoding.UTF8.GetBytes(string.Empty));

    public static void Initialize(string password, string salt)
    {
        s_Key = SHA256.HashData(Encoding.UTF8.GetBytes(password + salt));
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(Mask(key));
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetString(Mask(key), Mask(value.ToString()));
    }

    public static int GetInt(string key, int defaultValue)
    {
        string masked = Mask(key);
        if (!PlayerPrefs.HasKey(masked))
        {
            return defaultValue;
        }
        int value;
        string text = Unmask(PlayerPrefs.GetString(masked));
        return text != null && int.TryParse(text, out value) ? value : defaultValue;
    }

    private static string Mask(string text)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
    }

    // Null when the stored text was not masked with the current key.
    private static string Unmask(string masked)
    {
        try
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(masked)));
        }
        catch (FormatException)
        {
            return null;
        }
    }

    private static byte[] Xor(byte[] data)
    {
        var result = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            result[i] = (byte)(data[i] ^ s_Key[i % s_Key.Length]);
        }
        return result;
    }
}
