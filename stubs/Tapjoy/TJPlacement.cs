// Stand-in for the Tapjoy placement (TapjoyUnity.TJPlacement).
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        private readonly string m_Name;
        private bool m_ContentReady;

        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;

        private TJPlacement(string name)
        {
            m_Name = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        public string GetName()
        {
            return m_Name;
        }

        // Content is filled once the SDK is connected.
        public void RequestContent()
        {
            // Here the content is ready at once and no OnContentReady event is raised. In the
            // Tapjoy SDK, content loads after OnRequestSuccess and OnContentReady reports it.
            m_ContentReady = Tapjoy.IsConnected;
            if (m_ContentReady)
            {
                OnRequestSuccess?.Invoke(this);
            }
            else
            {
                OnRequestFailure?.Invoke(this, "Tapjoy is not connected");
            }
        }

        public bool IsContentReady()
        {
            return m_ContentReady;
        }

        // The video plays to its end; the content is used up.
        public void ShowContent()
        {
            if (!m_ContentReady)
            {
                return;
            }
            m_ContentReady = false;
            Debug.Log("Tapjoy: placement " + m_Name + " watched");
            Tapjoy.VideoComplete();
        }
    }
}
