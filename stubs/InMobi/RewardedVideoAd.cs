// Stand-in for the InMobi rewarded video ad (InMobiAds.Api.RewardedVideoAd).
using System;
using System.Collections.Generic;

namespace InMobiAds.Api
{
    // Loads and shows as the interstitial does; the reward is reported after the video is watched.
    public class RewardedVideoAd : InterstitialAd
    {
        public event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

        public RewardedVideoAd(string placementId) : base(placementId)
        {
        }

        protected override string Kind { get { return "rewarded video"; } }

        protected override void Watched()
        {
            OnAdRewardActionCompleted?.Invoke(this, new AdRewardActionCompletedEventArgs(new Dictionary<string, string>()));
        }
    }
}
