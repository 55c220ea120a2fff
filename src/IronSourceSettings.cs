/*
 * Holds the ironSource app key and ad unit ids as an asset, which the settings helper loads on
 * first access and a static field then caches.
 */
using UnityEngine;

public class IronSourceSettings : ScriptableObject
{
    public string appkey;

    [Header("Ad units")]
    public string rewardedUnitId;
    public string interstitialUnitId;

    private static IronSourceSettings instance;
    public static IronSourceSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<IronSourceSettings>("_FPSProject/Scripts/Advertisements", "Resources", "IronSourceSettings", "asset");
            }
            return instance;
        }
    }
}
