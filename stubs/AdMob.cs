// Stand-in for the Google Mobile Ads (AdMob) Unity SDK, namespace GoogleMobileAds.Api.
// A small stand-in written from its callers (AdsManager): our own code, not Google's, with only the
// members the game calls. No ad network is reached: an ad loads when its ad unit id is not empty.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        // Opening, closed and leaving follow a player's tap on a banner: nobody taps one here.
#pragma warning disable CS0067
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = AdEvents.Load(this, adUnitId, ref OnAdLoaded, ref OnAdFailedToLoad);
        }

        public void Show()
        {
            if (loaded) Console.WriteLine("Ad: AdMob banner shown");
        }

        public void Hide()
        {
            if (loaded) Console.WriteLine("Ad: AdMob banner hidden");
        }

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("Ad: AdMob banner destroyed");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        // Raised when a player taps through to another app: nobody taps here.
#pragma warning disable CS0067
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = AdEvents.Load(this, adUnitId, ref OnAdLoaded, ref OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("Ad: AdMob interstitial destroyed");
        }

        public void Show()
        {
            // A shown interstitial is used up until the next LoadAd.
            loaded = false;
            Console.WriteLine("Ad: AdMob interstitial shown");
            AdEvents.Raise(ref OnAdOpening, this, EventArgs.Empty);
            AdEvents.Raise(ref OnAdClosed, this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        private RewardBasedVideoAd() { }

        // One per process, as in the SDK.
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        // Raised when a player taps through to another app: nobody taps here.
#pragma warning disable CS0067
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = AdEvents.Load(this, adUnitId, ref OnAdLoaded, ref OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            // A shown video is used up until the next LoadAd.
            loaded = false;
            Console.WriteLine("Ad: AdMob rewarded video shown");
            AdEvents.Raise(ref OnAdOpening, this, EventArgs.Empty);
            AdEvents.Raise(ref OnAdStarted, this, EventArgs.Empty);
            AdEvents.Raise(ref OnAdRewarded, this, new Reward());
            AdEvents.Raise(ref OnAdClosed, this, EventArgs.Empty);
        }
    }

    // Private to this file: loading and raising shared by the three ad kinds.
    file static class AdEvents
    {
        // Loads at once: a non-empty ad unit id fills (OnAdLoaded), an empty one fails (OnAdFailedToLoad).
        public static bool Load(object sender, string adUnitId,
            ref EventHandler<EventArgs> onLoaded, ref EventHandler<AdFailedToLoadEventArgs> onFailed)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                Raise(ref onFailed, sender, new AdFailedToLoadEventArgs { Message = "No fill" });
                return false;
            }
            Raise(ref onLoaded, sender, EventArgs.Empty);
            return true;
        }

        // Handlers of objects destroyed with their scene are dropped, as a scene unload would drop
        // them (the tests rebuild the scene on the one process-wide RewardBasedVideoAd.Instance).
        // A destroyed UnityEngine.Object compares equal to null.
        public static void Raise<T>(ref EventHandler<T> handlers, object sender, T args)
        {
            if (handlers == null) return;
            foreach (EventHandler<T> handler in handlers.GetInvocationList())
            {
                if (handler.Target is UnityEngine.Object owner && owner == null)
                {
                    handlers -= handler;
                    continue;
                }
                handler(sender, args);
            }
        }
    }
}
