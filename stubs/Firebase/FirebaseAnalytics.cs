// Stand-in for the Firebase SDK (analytics, messaging), which can't be had here: an analytics
// event is reported through the engine stand-in's log instead of being sent.
using UnityEngine;

namespace Firebase
{
    namespace Messaging { }

    namespace Analytics
    {
        public static class FirebaseAnalytics
        {
            public static void LogEvent(string name) => EngineHost.Say("analytics " + name);
        }
    }
}
