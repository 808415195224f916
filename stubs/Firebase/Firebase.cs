// Stand-in for Firebase for Unity and its Analytics: the dependencies are available, and the
// analytics replacement keeps the event log and prints each event.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>Every event logged in this run, in order.</summary>
        public static readonly List<string> events = new List<string>();

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void SetUserProperty(string name, string property) => UnityEngine.Debug.Log("Analytics property " + name + " = " + property);
        public static void SetUserId(string id) => UnityEngine.Debug.Log("Analytics user " + id);

        public static void LogEvent(string name)
        {
            lock (events)
            {
                events.Add(name);
            }
            UnityEngine.Debug.Log("Analytics event " + name);
        }
    }
}
