/*
 * Initializes Unity Ads with the app id from its settings asset when the platform supports it, and
 * shows placements on request. Initialization waits for the connection checker's start event when
 * a checker exists; otherwise it runs in Awake. Every incentivized show passes the same
 * ShowOptions, so their results arrive at one callback. That callback grants the reward only for a
 * finished view; other shows pass no options and pay nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class UnityAdNetwork : MonoBehaviour
{
    static ShowOptions options;

    void Awake()
    {
        AddToEvent();
    }

    static void AddToEvent()
    {
        if (InternetConnectionChecker.instance != null)
        {
            InternetConnectionChecker.instance.StartAdNetworksEvent += Initialize;
        }
        else
        {
            Initialize();
        }
    }

    static void Initialize()
    {
        if (Advertisement.isSupported)
        {
            Debug.LogFormat("<color=blue>UnityAds.isSupported: {0}</color>", Advertisement.isSupported);
            UnityAdsSettings settings = UnityAdsSettings.Instance;
            Debug.LogFormat("<color=blue>settings.Instance: {0}</color>", settings);
            Debug.LogFormat("<color=blue>settings.AppID: {0}</color>", settings.AppID);
            // The second argument turns test mode off, so live ads are requested.
            Advertisement.Initialize(settings.AppID, false);
            Debug.LogFormat("<color=blue>UnityAds.isInitialize: {0}</color>", Advertisement.isInitialized);
            // The options are built only here, inside the supported branch, and are reused for
            // every incentivized show.
            options = new ShowOptions { resultCallback = HandleShowResult };
        }

    }
    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // A finished incentivized view pays the reward; skipped and failed views pay nothing.
            case ShowResult.Finished:
                Debug.LogFormat("--- UnityAds: The ad was successfully shown. ---");
                LoadCascadeSettings.instance.ReceiveReward();
                break;
            case ShowResult.Skipped:
                Debug.LogFormat("--- UnityAds: The ad was skipped before reaching the end. ---");
                break;
            case ShowResult.Failed:
                Debug.LogError("--- UnityAds: The ad failed to be shown. ---");
                break;
        }
    }

    public static bool PlayAd(string placementName, bool isIncentivized)
    {
        if (placementName == null)
        {
            Debug.LogErrorFormat("Unknown ad placement \"{0}\"; Unity Ads doesn't know what to show.", placementName);
            return false;
        }

        return PlayNormalAd(placementName, isIncentivized);
    }

    public static bool PlayNormalAd(string zoneID, bool isIncentivized)
    {
        Debug.Log("UNITY ADS is initialized? " + Advertisement.isInitialized);
        if (!Advertisement.isSupported || !Advertisement.isInitialized) return false;
        Debug.Log("UNITY ADS " + zoneID);
        UnityAdsSettings settings = UnityAdsSettings.Instance;
        string showAdsKind = string.Empty;

        // The check is case-sensitive and feeds only the log: "rewardedDeath" is labelled rewarded
        // while "RewardedDeath" is labelled interstitial, and the placement shown is zoneID either
        // way.
        if (zoneID.Contains("rewarded"))
            showAdsKind = "rewarded";
        else
            showAdsKind = "interstitial";

        Debug.LogFormat("<color=blue>UnityAds.play.zone: {0}, {1} </color>", zoneID, showAdsKind);
        Debug.LogFormat("AdNetwork called: <color=red>UnityAds</color>");

        // Returns false without showing anything when the placement has no ad loaded yet.
        if (Advertisement.IsReady(zoneID))
        {
            Debug.Log("Showing Ad");
            Advertisement.Show(zoneID, isIncentivized ? options : null);
            Debug.LogFormat("<color=green>Unity Ad played</color>");
            return true;
        }
        else
        {
            Debug.LogFormat("<color=red>Unity Ad Fail</color>");
            return false;
        }
    }
}
