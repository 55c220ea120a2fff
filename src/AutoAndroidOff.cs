/*
 * A MonoBehaviour whose OnEnable hook runs no code when enabled.
 */
using UnityEngine;

public class AutoAndroidOff : MonoBehaviour {

	void OnEnable () 
	{
	}
}
