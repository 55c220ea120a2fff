// Stand-in for the engine's analytics API (UnityEngine.Analytics.Analytics, AnalyticsResult).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        // Logs the event and its parameters on one line.
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string parameters = eventData == null ? string.Empty : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics.CustomEvent: " + customEventName + " {" + parameters + "}");
            return AnalyticsResult.Ok;
        }
    }
}
