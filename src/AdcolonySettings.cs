/*
 * Stores the AdColony app and zone IDs as a ScriptableObject asset, with placeholder defaults. The
 * properties always return the Android values, so the iOS fields are never read through them.
 * Instance loads the asset named AdcolonySettings from a Resources folder on first access and
 * caches it. If no asset exists, it falls back to an in-memory instance carrying the defaults.
 */
using UnityEngine;

public class AdcolonySettings : ScriptableObject
{
    #region Public Fields
    
    public string appVersion = @"Version:1.0,store:google";
    public string appID = @"Android AppID";
    public string incentivizedZoneAndroid = @"Incentivized zone Android ID";
    public string interstitialZoneAndroid = @"Interstitial zone Android ID";

    public string iOSAppVersion = @"Version:1.0,store:apple";
    public string iOSAppID = @"iOS App ID";
    public string incentivizedZoneIOS = @"Incentivized zone ID iOS";
    public string interstitialZoneIOS = @"Interstitial zone ID iOS";



    #endregion

    #region Internal Fields
    private static AdcolonySettings instance;
    #endregion

    #region Properties
    public string AppVersion
    {
        get
        {
            return appVersion;
        }
    }

    public string AppID
    {
        get
        {
            {
                return appID;
            }
        }
    }

    public string IncentivizedZone
    {
        get
        {
            return incentivizedZoneAndroid;
        }
    }
    public string InterstitialZone
    {
        get
        {
            return interstitialZoneAndroid;
        }
    }

    public static AdcolonySettings Instance
    {
        get
        {
            // The lookup happens only while the cache is null, so later edits to the asset file
            // are not reread during a session.
            if (instance == null) instance = AdNetworkSettingsHelper.GetResourceInstance<AdcolonySettings>("_FPSProject/Scripts/Advertisements", "Resources", "AdcolonySettings", "asset");

            return instance;
        }
    }
    #endregion
}
