/*
 * Wraps the Heyzap SDK for interstitial and rewarded ads. Like the AdColony wrapper,
 * initialization either waits for the connectivity checker's event or runs at once. It then starts
 * the SDK with the ID from HeyzapSettings and prefetches both ad types. The Play methods show an
 * ad only if one is already available and return whether it was shown. Some of them fetch the next
 * ad right after showing, and the rewarded path grants the reward when the SDK reports that the
 * video was watched to its end.
 */
using Heyzap;
using UnityEngine;
using UnityEngine.Events;

public class HeyzapAdNetwork : MonoBehaviour
{
    private static HeyzapSettings heyzapSettings;

    private static string HeyzapID;

    #region Initialize Constructor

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
        heyzapSettings = HeyzapSettings.Instance;
        HeyzapID = heyzapSettings.heyzapID;

       
        Debug.LogFormat(@"<Color=green>Heyzap ID: {0}</Color>", HeyzapID);
        // The second argument passes no start option flags.
        HeyzapAds.Start(HeyzapID, 0 );

        HZInterstitialAd.Fetch();
        HZIncentivizedAd.Fetch();
        HZIncentivizedAd.SetDisplayListener((state, tag) =>
        {
            if (state == "incentivized_result_complete") LoadCascadeSettings.instance.ReceiveReward();
        });
    }
    #endregion

    #region Extra Functions
    public static bool PlayAd(string placementName, bool isIncentivized)
    {
        if (isIncentivized)
        {
           
            return PlayHeyzapIncentivizedAd();

        }
        else
        {
            
            return PlayHeyzapVideoAd();
        }
    }


    /// <summary>
    /// The fetch here only starts loading; the check below sees only an ad that was already loaded,
    /// so a first call after a long idle can still fail.
    /// </summary>
    public static bool PlayAd()
    {
        HZInterstitialAd.Fetch();
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
            Debug.LogFormat("<color=green>Heyzap Ad played</color>");
            return true;
        }

        Debug.LogFormat("<color=red>Heyzap Ad Fail</color>");
        return false;
    }


    /// <summary>
    /// Exactly one of the two callbacks runs, if it is non-null. onAdPlay runs right after Show
    /// returns, not when the ad ends.
    /// </summary>
    public static bool PlayAd(UnityAction onAdPlay, UnityAction adNotAviable)
    {
        HZInterstitialAd.Fetch();
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();

            if (onAdPlay != null)
            {
                onAdPlay();
            }

            return true;

        }
        else
        {
            if (adNotAviable != null)
            {
                adNotAviable();
            }
           
            return false;

        }

    }
    private static bool PlayHeyzapVideoAd()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
            // The next ad is fetched straight after showing, so a later call can find one ready.
            HZInterstitialAd.Fetch();

            return true;
        }
        return false;
    }

    private static bool PlayHeyzapIncentivizedAd()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            Debug.LogFormat("<color=green>Heyzap Ad played</color>");
            HZIncentivizedAd.Fetch();
            return true;
        }

        Debug.LogFormat("<color=red>Heyzap Ad Fail</color>");
        return false;


    }
    #endregion
}
