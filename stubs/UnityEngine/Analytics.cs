/* Stand-in for UnityEngine.Analytics: a custom event is printed as one trace line instead of being sent. */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string pairs = eventData == null ? "" : string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value));
            EngineLoop.Print("analytics " + customEventName + pairs);
            return AnalyticsResult.Ok;
        }
    }
}
