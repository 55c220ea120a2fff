// Stand-in for the InMobi ads SDK entry point and event data (InMobiAds.Api.InMobiPlugin and its EventArgs types).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InMobiAds.Api
{
    public class InMobiPlugin
    {
        internal static bool Initialized { get; private set; }

        public InMobiPlugin(string accountId)
        {
            // Any account id, even an invalid one, counts as initialized here, unlike the real
            // SDK, whose setup can fail.
            Initialized = true;
            Debug.Log("InMobi: initialized account " + accountId);
        }
    }

    public class AdLoadFailedEventArgs : EventArgs
    {
        public string Error { get; private set; }

        internal AdLoadFailedEventArgs(string error)
        {
            Error = error;
        }
    }

    public class AdInteractionEventArgs : EventArgs
    {
        public string Message { get; private set; }
    }

    public class AdRewardActionCompletedEventArgs : EventArgs
    {
        public Dictionary<string, string> Rewards { get; private set; }

        internal AdRewardActionCompletedEventArgs(Dictionary<string, string> rewards)
        {
            Rewards = rewards;
        }
    }
}
