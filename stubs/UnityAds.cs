// Stand-in for the Unity Ads SDK, namespace UnityEngine.Advertisements.
// A small stand-in written from its callers (AdsManager): our own code, not Unity's, with only the
// members the game calls. No ad network is reached: videos are ready once initialized with a game id.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool ready;

        // The last call decides: an empty game id leaves nothing ready.
        public static void Initialize(string gameId)
        {
            ready = !string.IsNullOrEmpty(gameId);
        }

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        // Called only when IsReady: a shown video always plays to the end.
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad: Unity Ads video shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
