/*
 * Keeps the cube currency as an integer in PlayerPrefs under the Data key, so it persists between
 * sessions and reads 0 when the key is absent.
 */
using System;
using UnityEngine;


public struct BlockCurrency
{
	public static readonly int Max = 9999;
	public static readonly String Data = "CubesPickup";

	public static int Balance
	{
		get
		{
			return PlayerPrefs.GetInt(Data);
		}
		set
		{
			PlayerPrefs.SetInt(Data, value);
		}
	}

	public static void Add(int amount)
	{
		int currentBalance = PlayerPrefs.GetInt(Data);
		currentBalance += amount;
		// The sum is clamped to Max, so 9995 plus 10 stores 9999; Remove likewise never goes below
		// 0.
		currentBalance = Mathf.Min(Max, currentBalance);
		PlayerPrefs.SetInt(Data, currentBalance);
	}

	public static void Remove(int amount)
	{
		int currentBalance = PlayerPrefs.GetInt(Data);
		currentBalance -= amount;
		currentBalance = Mathf.Max(0, currentBalance);
		PlayerPrefs.SetInt(Data, currentBalance);
	}

	public static void Delete()
	{
		if (PlayerPrefs.HasKey(Data))
		{
            PlayerPrefs.DeleteKey(Data);
        }
	}
}
