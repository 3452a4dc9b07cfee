// Stand-in for Fabric's Fabric.Answers.Answers (analytics SDK not available here): keeps the logged events.
using System.Collections.Generic;
using System.Linq;

namespace Fabric.Answers
{
    public static class Answers
    {
        private static readonly List<AnswersEvent> events = new List<AnswersEvent>();

        public static IReadOnlyList<AnswersEvent> LoggedEvents
        {
            get { return events; }
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            // Keeps the event in memory and writes it to the Unity log, where the SDK sends it to
            // Fabric.
            events.Add(new AnswersEvent(eventName, customAttributes));
            UnityEngine.Debug.Log("[Answers] " + eventName + " {" + string.Join(", ", events[events.Count - 1].Attributes.Select(a => a.Key + ": " + a.Value)) + "}");
        }

        internal static void Clear()
        {
            events.Clear();
        }
    }
}
