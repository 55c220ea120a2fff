// Stand-in for the Tapjoy SDK entry point (TapjoyUnity.Tapjoy).
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        private static Action s_OnConnectSuccess;

        internal static bool IsConnected { get; private set; }

        // The SDK connects on its own at start; the first success listener hears of it.
        public static event Action OnConnectSuccess
        {
            add
            {
                s_OnConnectSuccess += value;
                if (!IsConnected)
                {
                    IsConnected = true;
                    Debug.Log("Tapjoy: connected");
                    s_OnConnectSuccess();
                }
            }
            remove { s_OnConnectSuccess -= value; }
        }

        public static event Action OnConnectFailure;
        public static event Action OnVideoComplete;

        internal static void VideoComplete()
        {
            OnVideoComplete?.Invoke();
        }
    }
}
