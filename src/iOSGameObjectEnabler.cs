/*
 * Switches its own GameObject off whenever it is enabled, so the object never stays active with
 * this component on.
 */
using UnityEngine;

public class iOSGameObjectEnabler : MonoBehaviour 
{
    void OnEnable()
    {
        gameObject.SetActive(false);
    }
}
