/*
 * Holds the Heyzap publisher ID as a ScriptableObject asset. Instance loads it once from a
 * Resources asset named HeyzapSettings and caches it. If the asset is missing, the ID stays unset.
 */
using UnityEngine;

public class HeyzapSettings : ScriptableObject
{
    public string heyzapID;

    #region Internal Fields
    private static HeyzapSettings instance;
    #endregion



    public static HeyzapSettings Instance
    {
        get
        {
            if (instance == null) instance = AdNetworkSettingsHelper.GetResourceInstance<HeyzapSettings>("_FPSProject/Scripts/Advertisements", "Resources", "HeyzapSettings", "asset");

            return instance;
        }
    }
}
