/*
 * Holds the Unity Ads app id as an asset, which the settings helper loads on first access and a
 * static field then caches.
 */
using UnityEngine;

public class UnityAdsSettings : ScriptableObject
{
    public string AppID;

    private static UnityAdsSettings instance;
    public static UnityAdsSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<UnityAdsSettings>("_FPSProject/Scripts/Advertisements", "Resources", "UnityAdsSettings", "asset");
            }
            return instance;
        }
    }
}
