/*
 * Holds the InMobi account and placement ids as an asset, which the settings helper loads on first
 * access and a static field then caches.
 */
using UnityEngine;

public class InmobiSettings : ScriptableObject
{
    public string accountId;

    [Header("Ad units")]

    public string rewardedPlacementId;

    public string interstitialPlacementId;

    private static InmobiSettings instance;
    public static InmobiSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<InmobiSettings>("_FPSProject/Scripts/Advertisements", "Resources", "InmobiSettings", "asset");
            }
            return instance;
        }
    }
}
