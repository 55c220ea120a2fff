/*
 * Hooks Tapjoy connection and video events and, once the SDK reports a successful connection,
 * creates a single placement and requests its content. Initialization waits for the connection
 * checker's start event when a checker exists. PlayAd shows that placement's content when it is
 * ready, whatever placement name is passed, and requests the next; the reward is granted when the
 * video of an incentivized play completes.
 */
using TapjoyUnity;
using UnityEngine;

public class TapjoyAdNetwork : MonoBehaviour
{
    static TJPlacement adPlacement;
    static bool incentivized;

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
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;
        Tapjoy.OnVideoComplete += Tapjoy_OnVideoComplete;
    }

    static void Tapjoy_OnVideoComplete()
    {
        if (incentivized) LoadCascadeSettings.instance.ReceiveReward();
    }

    static void HandleConnectSuccess()
    {
        Debug.Log("TAPJOY CONNECT SUCCESS");
        // The placement is created only here, so PlayAd returns false until a successful connection
        // has happened.
        adPlacement = TJPlacement.CreatePlacement("ad5Death");
        adPlacement.RequestContent();
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
    }

    static void HandleConnectFailure()
    {
        Debug.Log("TAPJOY CONNECT FAILURE");
    }

    static void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        Debug.Log("PLACEMENT SUCCESS " + placement.GetName());
        Debug.Log(adPlacement.IsContentReady());
    }

    static void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.Log("PLACEMENT FAILURE " + error);
    }

    public static bool PlayAd(string placementName, bool isIncentivized)
    {
        if (adPlacement != null && adPlacement.IsContentReady())
        {
            incentivized = isIncentivized;
            adPlacement.ShowContent();
            adPlacement.RequestContent();
            return true;
        }
        else return false;
    }
}
