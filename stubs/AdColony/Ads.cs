// Stand-in for the AdColony ads SDK (AdColony.Ads, InterstitialAd, Zone, AppOptions, AdOptions).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType
    {
        AdColonyOrientationLandscape
    }

    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone
    {
        public string Identifier { get; private set; }

        internal Zone(string identifier)
        {
            Identifier = identifier;
        }
    }

    public class InterstitialAd
    {
        public string ZoneId { get; private set; }

        internal InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }
    }

    public static class Ads
    {
        private static readonly List<string> s_Zones = new List<string>();

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;

        /// <summary>
        /// In this stub, OnConfigurationCompleted fires at once, inside the call, with every given
        /// zone. The AdColony SDK reports completion later, after it has contacted its servers.
        /// </summary>
        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            s_Zones.Clear();
            s_Zones.AddRange(zoneIds);
            Debug.Log("AdColony: configured " + appId + " with " + s_Zones.Count + " zones");
            if (OnConfigurationCompleted != null)
            {
                OnConfigurationCompleted(s_Zones.ConvertAll(id => new Zone(id)));
            }
        }

        // A configured zone always has an ad to fill; any other zone fails.
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (s_Zones.Contains(zoneId))
            {
                if (OnRequestInterstitial != null)
                {
                    OnRequestInterstitial(new InterstitialAd(zoneId));
                }
            }
            else if (OnRequestInterstitialFailedWithZone != null)
            {
                OnRequestInterstitialFailedWithZone(zoneId);
            }
        }

        // The ad opens, plays to its end and closes.
        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony: ad of zone " + ad.ZoneId + " watched");
            if (OnOpened != null)
            {
                OnOpened(ad);
            }
            if (OnClosed != null)
            {
                OnClosed(ad);
            }
        }
    }
}
