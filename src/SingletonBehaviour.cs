using UnityEngine;

/// <summary>
/// Explicit singleton behaviour. T cannot be internal / private since
/// it needs to be public for our serialization scheme to work
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour
	where T : UnityEngine.Object
{
	protected static T instance;

	public static bool Exists {
		get { return instance; }	
	}

	public static T I {
		get { return instance; }	
	}



	protected virtual void SetInstance()
	{
		instance = this as T;
	}
}
