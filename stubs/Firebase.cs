// Stand-in for the Firebase Unity SDK (FirebaseApp and Firebase Analytics), namespaces Firebase and
// Firebase.Analytics. A small stand-in written from its callers (FireBaseManager): our own code, not
// Google's, with only the members the game calls. No Firebase service is reached.
using System;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    // The SDK returns a Task<DependencyStatus> and runs the continuation on a worker thread. Here the
    // check has nothing to wait for, so this tiny own type runs the continuation at once, on the
    // caller's thread: the host and the tests see Firebase set up deterministically, within Start.
    public class DependencyTask
    {
        public DependencyStatus Result { get; }

        public DependencyTask(DependencyStatus result)
        {
            Result = result;
        }

        public void ContinueWith(Action<DependencyTask> continuation)
        {
            continuation(this);
        }
    }

    public class FirebaseApp
    {
        public static DependencyTask CheckAndFixDependenciesAsync()
        {
            return new DependencyTask(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        // On by default, as in the SDK.
        static bool collectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
        }

        // Nothing here reads user properties or the user id back.
        public static void SetUserProperty(string name, string value) { }

        public static void SetUserId(string userId) { }

        public static void LogEvent(string name)
        {
            if (collectionEnabled) Console.WriteLine("Analytics: " + name);
        }
    }
}
