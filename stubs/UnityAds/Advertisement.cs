// Stand-in for the engine's ads API (UnityEngine.Advertisements.Advertisement, ShowOptions, ShowResult).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string s_GameId;

        // Ads run on the mobile platforms only.
        public static bool isSupported
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            s_GameId = gameId;
            isInitialized = isSupported;
            Debug.Log("Advertisement: initialized game " + gameId + (testMode ? " (test mode)" : string.Empty) + ": " + isInitialized);
        }

        // Once initialized, every placement has an ad loaded.
        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        // The ad plays to its end and reports Finished; without an ad ready it reports Failed.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement: show " + placementId + " of game " + s_GameId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
