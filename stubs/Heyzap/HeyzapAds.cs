// Stand-in for the Heyzap ads SDK (Heyzap.HeyzapAds, HZInterstitialAd, HZIncentivizedAd).
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        internal static bool Started { get; private set; }

        public static void Start(string publisherID, int options)
        {
            Started = true;
            Debug.Log("Heyzap: started " + publisherID + " with options " + options);
        }
    }

    // A fetch after the SDK has started loads an ad; showing it uses it up.
    public static class HZInterstitialAd
    {
        private static bool s_Available;

        public static void Fetch()
        {
            s_Available = s_Available || HeyzapAds.Started;
        }

        public static bool IsAvailable()
        {
            return s_Available;
        }

        public static void Show()
        {
            Debug.Log("Heyzap: interstitial " + (s_Available ? "watched" : "not available"));
            s_Available = false;
        }
    }

    // A shown video plays to its end; the display listener hears "show", "incentivized_result_complete" and "hide".
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static bool s_Available;
        private static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }

        public static void Fetch()
        {
            s_Available = s_Available || HeyzapAds.Started;
        }

        public static bool IsAvailable()
        {
            return s_Available;
        }

        public static void Show()
        {
            Debug.Log("Heyzap: incentivized ad " + (s_Available ? "watched" : "not available"));
            if (s_Available && s_Listener != null)
            {
                foreach (string state in new[] { "show", "incentivized_result_complete", "hide" })
                {
                    s_Listener(state, "default");
                }
            }
            s_Available = false;
        }
    }
}
