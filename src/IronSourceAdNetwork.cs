/*
 * Starts the ironSource SDK with the app key and the rewarded and interstitial unit ids, checks
 * the integration and preloads an interstitial. Initialization waits for the connection checker's
 * start event when a checker exists; otherwise it runs during Awake. PlayAd picks the ad type from
 * the placement name and shows the ad if one is available.
 */
using UnityEngine;

public class IronSourceAdNetwork : MonoBehaviour
{
    static IronSourceSettings settings;
    static string[] adUnits = new string[2];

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
        settings = IronSourceSettings.Instance;

        adUnits[0] = settings.rewardedUnitId;
        adUnits[1] = settings.interstitialUnitId;

        IronSource.Agent.init(settings.appkey, adUnits);
        IronSource.Agent.validateIntegration();

        IronSource.Agent.loadInterstitial();

        Debug.Log("Ironsource");

    }

    static void OnAdFinishedEventCallback()
    {
        // ad finished display
    }

    static void OnAdStartedEventCallback()
    {
        // ad started display
    }

    public static bool PlayAd(string placementName)
    {
        Debug.LogFormat("<color=blue>Ironsource ad placement: {0} </color>", placementName);
        Debug.LogFormat("AdNetwork called: <color=red>Ironsource</color>");

        // Matching is by substring: "Rewarded_Death" and "REWARDED_X" count as rewarded through
        // "ewarded" or "REWARDED", while "Reward_X" falls to the interstitial branch.
        if (placementName.Contains("ewarded") || placementName.Contains("REWARDED"))
        {
            Debug.Log("Rewarded");
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                IronSource.Agent.showRewardedVideo(placementName);
                Debug.LogFormat("<color=green>Ironsource played</color>");
                // The reward is granted here as soon as the show call returns, not from a
                // completion callback.
                LoadCascadeSettings.instance.ReceiveReward();

                return true;
            }
            Debug.LogFormat("<color=red>Ironsource Ad Fail</color>");
            return false;
        }
        else
        {
            if (IronSource.Agent.isInterstitialReady())
            {
                IronSource.Agent.showInterstitial(placementName);
                Debug.LogFormat("<color=green>Ironsource played</color>");

                return true;
            }
            Debug.LogFormat("<color=red>Ironsource Ad Fail</color>");
            return false;
        }
    }
}
