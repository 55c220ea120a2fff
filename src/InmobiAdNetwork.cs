/*
 * Connects the InMobi SDK and keeps one rewarded ad and one interstitial ad loaded so callers can
 * show them on demand. Awake either subscribes Initialize to the connection checker's start event
 * or, when there is no checker, runs it at once. Initialize reads the settings asset, constructs
 * the plugin with the account id and then loads both ads. PlayAd shows whichever ad matches the
 * request if that ad is ready, and reports whether it did. All fields are static, so every
 * instance of the component shares the same settings and ad objects. The reward is granted only
 * from the rewarded ad's completion event.
 */
using InMobiAds.Api;
using System;
using UnityEngine;

public class InmobiAdNetwork : MonoBehaviour
{
    private static InmobiSettings settings;

    private static RewardedVideoAd rewardedVideo;
    private static InterstitialAd interstitialAd;

    private static string[] adUnits = new string[2];

    void Awake()
    {
        AddToEvent();
    }

    /// <summary>
    /// When a checker is present, initialization waits until it raises StartAdNetworksEvent; each
    /// Awake call adds one more subscription.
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
        // Must run before either Load method, since both read placement ids from this field.
        settings = InmobiSettings.Instance;

        InMobiPlugin inmobiPlugin = new InMobiPlugin(settings.accountId);

        LoadRewarded();
        LoadInterstitial();

        Debug.Log("Inmobi");

    }

    static public void LoadInterstitial()
    {
        // Each call replaces the stored ad with a fresh object and wires all logging handlers to
        // it before requesting content, so events from the new load are observed.
        interstitialAd = new InterstitialAd(settings.interstitialPlacementId);

        interstitialAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
        interstitialAd.OnAdLoadFailed += HandleAdLoadFailed;
        interstitialAd.OnAdDisplayed += HandleAdDisplayed;
        interstitialAd.OnAdDismissed += HandleAdDismissed;
        interstitialAd.OnAdInteraction += HandleAdInteraction;
        interstitialAd.OnUserLeftApplication += HandleUserLeftApplication;
        interstitialAd.OnAdReceived += HandleAdReceived;
        interstitialAd.OnAdDisplayFailed += HandleAdDisplayFailed;
        interstitialAd.OnAdWillDisplay += HandleAdWillDisplay;

        interstitialAd.LoadAd();
    }


    static public void LoadRewarded()
    {
        rewardedVideo = new RewardedVideoAd(settings.rewardedPlacementId);
        rewardedVideo.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
        rewardedVideo.OnAdLoadFailed += HandleAdLoadFailed;
        rewardedVideo.OnAdDisplayed += HandleAdDisplayed;
        rewardedVideo.OnAdDismissed += HandleAdDismissed;
        rewardedVideo.OnAdInteraction += HandleAdInteraction;
        rewardedVideo.OnUserLeftApplication += HandleUserLeftApplication;
        rewardedVideo.OnAdReceived += HandleAdReceived;
        rewardedVideo.OnAdDisplayFailed += HandleAdDisplayFailed;
        rewardedVideo.OnAdWillDisplay += HandleAdWillDisplay;
        // Only the rewarded ad carries this handler, and this handler is where the reward is paid.
        rewardedVideo.OnAdRewardActionCompleted += HandleRewardActionCompleted;

        rewardedVideo.LoadAd();
    }

    static void OnAdFinishedEventCallback()
    {
        // ad finished display
    }

    static void OnAdStartedEventCallback()
    {
        // ad started display
    }

    /// <summary>
    /// incentivized picks the rewarded ad, otherwise the interstitial; returns true only when the
    /// chosen ad was ready and Show was called, and false when it has not loaded yet, its load
    /// failed or the SDK has not been initialized.
    /// </summary>
    public static bool PlayAd(string placementName, bool incentivized)
    {

        Debug.LogFormat("<color=blue>Inmobi ad placement: {0} </color>", placementName);
        Debug.LogFormat("AdNetwork called: <color=red>Inmobi</color>");

        if (incentivized)
        {
            Debug.Log("Rewarded");
            if (rewardedVideo != null && rewardedVideo.isReady())
            {
                rewardedVideo.Show();
                Debug.LogFormat("<color=green>Inmobi ad played</color>");
                return true;
            }
            Debug.LogFormat("<color=red>inmobi Ad Fail</color>");
            return false;
        }

        if (interstitialAd != null && interstitialAd.isReady())
        {
            interstitialAd.Show();
            Debug.LogFormat("<color=green>Inmobi played</color>");

            return true;
        }
        Debug.LogFormat("<color=red>Inmobi Ad Fail</color>");
        return false;
    }


    public static void HandleOnAdLoadSucceeded(object sender, EventArgs args)
    {
        print("HandleOnAdLoadSucceded event received");
    }

    public static void HandleAdLoadFailed(object sender, AdLoadFailedEventArgs args)
    {
        print("HandleAdLoadFailed event received with message: " + args.Error);
    }

    public static void HandleAdDisplayed(object sender, EventArgs args)
    {
        print("HandleAdDisplayed event received");
    }

    public static void HandleAdDismissed(object sender, EventArgs args)
    {
        print("HandleAdDismissed event received");
    }

    public static void HandleAdInteraction(object sender, AdInteractionEventArgs args)
    {
        print("HandleAdDismissed event received " + args.Message);
    }

    public static void HandleUserLeftApplication(object sender, EventArgs args)
    {
        print("HandleUserLeftApplication event received");
    }

    public static void HandleAdReceived(object sender, EventArgs args)
    {
        print("HandleAdReceived event received");
    }

    public static void HandleAdWillDisplay(object sender, EventArgs args)
    {
        print("HandleAdWillDisplay event received with message: ");
    }

    public static void HandleAdDisplayFailed(object sender, EventArgs args)
    {
        print("HandleAdDisplayFailed event received");
    }

    /// <summary>
    /// Grants the reward through the shared cascade settings object before logging; this is the
    /// only InMobi path that pays out.
    /// </summary>
    public static void HandleRewardActionCompleted(object sender, AdRewardActionCompletedEventArgs args)
    {
        LoadCascadeSettings.instance.ReceiveReward();
        print("HandleRewardActionCompleted event received for " + args.Rewards);
    }

}
