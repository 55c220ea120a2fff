/*
 * Wraps the AdColony SDK for one interstitial zone and one rewarded zone. Initialization either
 * runs at once or waits for the connectivity checker's start event. It registers SDK callbacks and
 * then configures the SDK with both zone IDs from AdcolonySettings. When configuration finishes,
 * both ads are requested. Each loaded ad is cached by zone, and a failure or a close re-requests
 * that zone, so the cache is refilled continuously. The Play methods show whatever ad is cached
 * and return whether one was available.
 */
using AdColony;
using UnityEngine;

public class AdcolonyAdNetwork : MonoBehaviour
{
    /// <summary>
    /// Filled by the OnRequestInterstitial callback and cleared by OnClosed. The Play methods test
    /// this reference, not the Available flag.
    /// </summary>
    public static AdColony.InterstitialAd interstitialAd;
    public static bool InterstitialAdAvailable;

    public static AdColony.InterstitialAd incentivizedAd;
    public static bool IncentivizedAdAvailable;

    public static string interstitialZone;
    public static string incentivizedZone;

    #region Initialize Constructor

    void Awake()
    {
        AddToEvent();
    }

    /// <summary>
    /// If the connectivity checker exists, initialization is deferred until it raises
    /// StartAdNetworksEvent; otherwise it runs at once.
    /// </summary>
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
        Debug.LogFormat("------------ Initialize Adcolony ----------- ");

        // Callbacks are attached before Ads.Configure so that none of the configuration or request
        // events is missed.
        Ads.OnConfigurationCompleted += zones_ =>
        {

            Debug.LogFormat("---------- Adcolony OnConfigurationCompletedCallback  ----------");

            // Ads are requested only when configuration returns at least one zone.
            if (zones_ != null && zones_.Count > 0)
            {
                RequestIncentivizedAd();
                RequestInterstitialAd();
            }

        };


        Ads.OnRequestInterstitial += ad_ =>
        {


            // Loaded ads are routed by zone ID, and ads from any other zone are ignored.
            if (ad_.ZoneId == interstitialZone)
            {

                interstitialAd = ad_;
                InterstitialAdAvailable = true;
                
            }
            else if (ad_.ZoneId == incentivizedZone)
            {

                incentivizedAd = ad_;
                IncentivizedAdAvailable = true;
                
            }

        };



        // A failed request is retried immediately for the same zone, with no delay or retry limit.
        Ads.OnRequestInterstitialFailedWithZone += zoneId => {
            if (zoneId == interstitialZone)
            {
                InterstitialAdAvailable = false;
                RequestInterstitialAd();

            }
            else if (zoneId == incentivizedZone)
            {
                IncentivizedAdAvailable = false;
                RequestIncentivizedAd();
            }

        };


        Ads.OnClosed += ad_ =>
        {
            // ReceiveReward is called on every close, before the zone is checked.
            LoadCascadeSettings.instance.ReceiveReward();
            if (ad_.ZoneId == interstitialZone)
            {
                interstitialAd = null;
                InterstitialAdAvailable = false;
                RequestInterstitialAd();
            }
            else if (ad_.ZoneId == incentivizedZone)
            {
                incentivizedAd = null;
                IncentivizedAdAvailable = false;
                RequestIncentivizedAd();

            }

        };

        Ads.OnOpened += ad_ =>
        {



        };



        // Only the Android zone and app IDs are read, because those are what the settings
        // properties return.
        AdcolonySettings settings = AdcolonySettings.Instance;


        AppOptions adColonyOption = new AppOptions()
        {
            AdOrientation = AdOrientationType.AdColonyOrientationLandscape
        };

        interstitialZone = settings.InterstitialZone;
        incentivizedZone = settings.IncentivizedZone;

        var zones = new[] { interstitialZone, incentivizedZone };

        Ads.Configure(settings.AppID, adColonyOption, zones);


    }




    #endregion

    #region Internal API

    private static void RequestIncentivizedAd()
    {
        // Rewarded requests turn off the SDK's confirmation popups shown before and after the ad.
        var options = new AdOptions
        {
            ShowPrePopup = false,
            ShowPostPopup = false
        };

        Ads.RequestInterstitialAd(incentivizedZone, options);
    }

    private static void RequestInterstitialAd()
    {

        Ads.RequestInterstitialAd(interstitialZone, null);

    }

    #endregion

    #region Extra Functions
    /// <summary>
    /// Routes by isIncentivized alone, and placementName does not affect the choice.
    /// </summary>
    public static bool PlayAd(string placementName, bool isIncentivized)
    {
        if (isIncentivized)
        {

            return PlayIncentivizedAd();

        }
        else
        {

            return PlayNormalAd();
        }
    }

    public static bool PlayNormalAd()
    {
        Debug.LogFormat("AdNetwork called: <color=blue>interstitial</color>,<color=red>AdColony</color>");

        if (interstitialAd != null)
        {
            // The cached ad is not cleared here; OnClosed clears it and requests the next one.
            Ads.ShowAd(interstitialAd);
            Debug.LogFormat("<color=green>AdColony Ad played</color>");
            return true;
        }


        Debug.LogFormat("<color=red>AdColony Ad Fail</color>");
        return false;
    }

    public static bool PlayIncentivizedAd()
    {
        Debug.LogFormat("AdNetwork called: <color=blue>Incentivized</color>,<color=red>AdColony</color>");


        if (incentivizedAd != null)
        {
            Ads.ShowAd(incentivizedAd);
            Debug.LogFormat("<color=green>AdColony Ad played</color>");
            return true;
        }

        Debug.LogFormat("<color=red>AdColony Ad Fail</color>");
        return false;
    }
    #endregion
}
