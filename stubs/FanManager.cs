// Stand-in for the Audience Network (Facebook) ad manager component that AdsManager holds.
// A small stand-in written from its callers (AdsManager): our own code, not Facebook's, with only the
// members the game calls. It has no fill: it shows nothing, so AdsManager falls back to its others.
public class FanManager : UnityEngine.MonoBehaviour
{
    public bool ShowBanner()
    {
        return false;
    }

    public void HideBanner() { }

    public bool ShowInterstitial()
    {
        return false;
    }

    public bool ShowRewardedAd()
    {
        return false;
    }
}
