/*
 * Drives ad display from three sources: a fan component tried first, then Google Mobile Ads
 * (banner, interstitial and rewarded video), and Unity Ads for rewarded video. Init requests the
 * AdMob banner and interstitial only when PrefInfo says ads are on, but it always sets up the
 * rewarded video and Unity Ads. A rewarded request falls through fan, then the Unity Ads
 * rewardedVideo placement, then AdMob. An AdMob reward callback or a finished Unity video ends in
 * masterControl.OnRewardedAd. Used interstitials and rewarded videos are reloaded, and failed
 * interstitial loads are retried a limited number of times.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first AdsManager to run Awake; later instances leave it unchanged and stay alive
    /// alongside it.
    /// </summary>
    static AdsManager instance;
    /// <summary>
    /// Receives OnRewardedAd when an AdMob reward fires or a Unity Ads video finishes.
    /// </summary>
    public MasterControl masterControl;

    public static AdsManager Instance
    {
        get { return instance; }
    }

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideoAd;

    public string bannerID = string.Empty;
    public string fullBannerID = string.Empty;
    public string rewardID = string.Empty;

    [SerializeField]
    FanManager fan;
    public string unityID;
    void Awake()
    {
        if (instance == null)
        { 
            instance = this;
        }
    }

    public void Start ()
    {
        Init();
    }

    public void Init ()
    {

        // The banner is created hidden in RequestBanner and made visible only through ShowBanner,
        // which may prefer fan.
        if (PrefInfo.IsUsingAd())
        {
            RequestInterstitial();
            RequestBanner();
            ShowBanner();
        }

     
        // eventLoaded is shared with LoadRewardBasedAd so the handlers are attached once, even
        // though ShowRewardAdmob calls Init again on every miss.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        if (!eventLoaded)
        {
            eventLoaded = true;

            rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        }

        LoadRewardBasedAd();

        Advertisement.Initialize(unityID);

    }
    public void HideBanner()
    {
        if (bannerView != null )
        {
            bannerView.Hide();
        }
        // fan is hidden after the AdMob banner, and any exception it throws is logged rather than
        // passed to the caller.
        try
        {
            fan.HideBanner();

        } catch
        {
            Debug.Log("FAN HIDEBANNER ERROR");
        }
    }

    public void ShowBanner()
    {
        // The AdMob banner is shown only when fan reports false, ads are enabled and RequestBanner
        // has built a view.
        if (!fan.ShowBanner()) if (PrefInfo.IsUsingAd() && bannerView != null) bannerView.Show();
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public bool ShowRewardAdmob ()
    {
        // Returns true only when a loaded video was shown. On a miss the player sees a message and
        // Init runs again, which also rebuilds the banner and interstitial when ads are on.
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
            return true;
        }
        else
        {
            Controller.Instance.messagePanel.SetUp("NOT AVAILABLE", "Try again later", "Or check your connection and wait a few seconds");
            Controller.Instance.messagePanel.Active();
            Init();
            return false;
        }
    }
    /// <summary>
    /// Guards handler attachment: RewardBasedVideoAd.Instance is one shared object, so attaching
    /// again would make each handler, including the reward, run twice per event.
    /// </summary>
    bool eventLoaded;
    public void LoadRewardBasedAd()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        if (!eventLoaded)
        {
            eventLoaded = true;
            rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        }


        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request.
        rewardBasedVideoAd.LoadAd(request, rewardID);
    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("LOAĐE");
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // A shown video is used up, so the next one is loaded now.
        LoadRewardBasedAd();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward is granted here; HandleRewardBasedVideoClosed only reloads.
        OnRewarded();
        Debug.Log("ON AD REWARED: :ADMOB");
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }


    public void RequestBanner()
    {


        // Clean up the banner before creating a new one.
        if (bannerView != null) bannerView.Destroy();
        // Each call builds a fresh standard-size view at the bottom and attaches the handlers to
        // that new object.
        bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());

        // Hidden straight after the load request so the banner appears only when ShowBanner is
        // called.
        bannerView.Hide();
    }

    // Create an interstitial ad.
    private void RequestInterstitial()
    {
        // This method is also called by name through Invoke, so renaming it stops the delayed
        // reloads and retries.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(fullBannerID);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }

    public void ShowInterstitial()
    {
        // The AdMob interstitial is shown only if fan returns false, ads are enabled and one has
        // loaded. A shown interstitial is used up, so a new one is requested two seconds later.
        if (!fan.ShowInterstitial())
        if (PrefInfo.IsUsingAd() && interstitial.IsLoaded())
        {
            interstitial.Show();
            Invoke("RequestInterstitial", 2f);
        }
    }


    #region Banner callback handlers

    /// <summary>
    /// Banner callbacks only log; a failed banner load is not retried.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }


    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // A successful load restores the full retry budget.
        countInitFullBanner = 3;
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    int countInitBanner;
    int countInitFullBanner = 3;
    int count;

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Each failure spends one try and retries after two seconds while tries remain: from 3,
        // failures leave 2 and 1, which retry, then 0, which stops, so three failures in a row
        // give two retries.
        countInitFullBanner -= 1;

        if (countInitFullBanner > 0)
        {
            Invoke("RequestInterstitial", 2f);
        }

        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }


    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region NativeExpress ad callback handlers

    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLeftApplication event received");
    }
    #endregion

    public void ShowUnityAds()
    {
        // When the placement is not ready the AdMob video is tried, and its false result on a miss
        // is dropped here.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleAdResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            ShowRewardAdmob();
        }
    }

    public bool IsAdsAvailable ()
    {
        // True when either rewarded source can show now; fan is not consulted.
        if (Advertisement.IsReady("rewardedVideo") || rewardBasedVideoAd.IsLoaded())
        {
            return true;
        }
        return false;
    }

    private void HandleAdResult(ShowResult result)
    {
        // Only a finished Unity Ads video grants the reward; skipped and failed results do
        // nothing.
        switch (result)
        {
            case ShowResult.Finished:
                OnRewarded();
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }
    void OnRewarded ()
    {
        masterControl.OnRewardedAd();
    }

    public void ShowRewardedAd()
    {
        // Order is fan, then Unity Ads, then AdMob, each tried only when the one before could not
        // show.
        if (!fan.ShowRewardedAd()) {
            ShowUnityAds();
        }
    }

}
