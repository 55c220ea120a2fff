// Stand-in for the InMobi interstitial ad (InMobiAds.Api.InterstitialAd).
using System;
using UnityEngine;

namespace InMobiAds.Api
{
    public class InterstitialAd
    {
        private readonly string m_PlacementId;
        private bool m_Ready;

        public event EventHandler<EventArgs> OnAdLoadSucceeded;
        public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
        public event EventHandler<EventArgs> OnAdReceived;
        public event EventHandler<EventArgs> OnAdWillDisplay;
        public event EventHandler<EventArgs> OnAdDisplayed;
        public event EventHandler<EventArgs> OnAdDisplayFailed;
        public event EventHandler<EventArgs> OnAdDismissed;
        public event EventHandler<AdInteractionEventArgs> OnAdInteraction;
        public event EventHandler<EventArgs> OnUserLeftApplication;

        public InterstitialAd(string placementId)
        {
            m_PlacementId = placementId;
        }

        // Loads once the plugin is initialized.
        public void LoadAd()
        {
            // Loading never waits: its events fire inside this call, and Show then runs the whole
            // display and dismissal at once, whereas the real SDK loads and reports over time.
            m_Ready = InMobiPlugin.Initialized;
            if (m_Ready)
            {
                OnAdReceived?.Invoke(this, EventArgs.Empty);
                OnAdLoadSucceeded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdLoadFailed?.Invoke(this, new AdLoadFailedEventArgs("InMobi is not initialized"));
            }
        }

        public bool isReady()
        {
            return m_Ready;
        }

        // The ad is shown to its end and dismissed; it is used up.
        public void Show()
        {
            if (!m_Ready)
            {
                OnAdDisplayFailed?.Invoke(this, EventArgs.Empty);
                return;
            }
            m_Ready = false;
            Debug.Log("InMobi: " + Kind + " " + m_PlacementId + " watched");
            OnAdWillDisplay?.Invoke(this, EventArgs.Empty);
            OnAdDisplayed?.Invoke(this, EventArgs.Empty);
            Watched();
            OnAdDismissed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual string Kind { get { return "interstitial"; } }

        protected virtual void Watched()
        {
        }
    }
}
