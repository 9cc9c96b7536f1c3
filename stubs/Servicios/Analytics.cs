// Stand-in for Unity Analytics (UnityEngine.Analytics). Not Unity's code: written from the game's
// calls. Nothing is sent anywhere: each custom event is logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
            bool sinDatos = eventData == null || eventData.Count == 0;
            Debug.Log("[analytics] " + customEventName + (sinDatos ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}"));
            return AnalyticsResult.Ok;
        }
    }
}

// The game imports this namespace without using anything from it; one type makes it exist.
namespace UnityEngine.Analytics.Experimental
{
    internal static class EspacioExperimental { }
}
