using System;
using UnityEngine;

/// <summary>
/// Defines a range with multiple float values.
/// </summary>
[Serializable]
public struct FloatGroupRange
{
	public float[] value;


	/// <summary>
	/// FloatGroupRange constructor
	/// </summary>
	/// <param name="value">Values of the group</param>
	public FloatGroupRange(params float[] value)
	{
		this.value = new float[value.Length];

		for (int i = 0; i < this.value.Length; i++)
		{
			this.value[i] = value[i];
		}
	}

	/// <summary>
	/// Gets a random float value between the defined ones. If none have been defined, returns 0.
	/// </summary>
	/// <returns>Random float value among the defined ones</returns>
	public float Get()
	{
		if (Empty)
			return 0f;

		int index = UnityEngine.Random.Range(0, value.Length);
		return value[index];
	}

	public override bool Equals(object obj)
	{
		return Equals((FloatGroupRange)obj);
	}

	public bool Equals(FloatGroupRange other)
	{
		if (Empty || other.Empty)
		{
			return (Empty && other.Empty);
		}
		return System.Linq.Enumerable.SequenceEqual(value, other.value);
	}

	public override string ToString()
	{
		if (Empty)
			return "FloatGroupRange with no values";

		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendFormat("FloatGroupRange with values: ");

		for (int i = 0; i < value.Length - 1; i++)
		{
			builder.AppendFormat("{0}, ", value[i]);
		}

		if(value.Length > 0)
			builder.AppendFormat("{0}", value[value.Length - 1]);

		return builder.ToString();
	}

	public bool Empty
	{
		get { return (value == null || value.Length == 0); }
	}
}
