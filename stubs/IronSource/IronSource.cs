// Stand-in for the ironSource ads SDK entry point (IronSource.Agent).
using UnityEngine;

public class IronSource
{
    private static IronSource s_Agent;

    private bool m_Initialized;
    private bool m_InterstitialReady;

    public static IronSource Agent
    {
        get
        {
            if (s_Agent == null)
            {
                s_Agent = new IronSource();
            }
            return s_Agent;
        }
    }

    public void init(string appKey, params string[] adUnits)
    {
        m_Initialized = true;
        Debug.Log("IronSource: init " + appKey + " [" + string.Join(", ", adUnits) + "]");
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource: integration valid: " + m_Initialized);
    }

    public void loadInterstitial()
    {
        m_InterstitialReady = m_Initialized;
    }

    public bool isInterstitialReady()
    {
        return m_InterstitialReady;
    }

    // A shown interstitial is used up until the next loadInterstitial.
    public void showInterstitial(string placementName)
    {
        Debug.Log("IronSource: interstitial " + placementName + (m_InterstitialReady ? " watched" : " not ready"));
        m_InterstitialReady = false;
    }

    // The SDK loads rewarded videos by itself once initialised, and the next one after each show.
    public bool isRewardedVideoAvailable()
    {
        return m_Initialized;
    }

    public void showRewardedVideo(string placementName)
    {
        Debug.Log("IronSource: rewarded video " + placementName + (m_Initialized ? " watched" : " not available"));
    }
}
