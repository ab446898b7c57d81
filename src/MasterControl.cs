using UnityEngine;

/// <summary>
/// Purchases, rewards, the store page and the leaderboard.
/// </summary>
public class MasterControl : MonoBehaviour {
    public static MasterControl Instance;

    public const int NO_ADS = 0, SKIP = 1, PREMIUM = 3;
    private const int SKIPS_PER_PACK = 5;

    /// <summary>
    /// Store product ids and their shown prices, by the indexes above.
    /// </summary>
    [SerializeField]
    private string[] productIds, prices;

    [SerializeField]
    private string storeUrl;

    private RewardType rewardType;

    private void Awake() {
        Instance = this;
    }

    public string GetPrice(int index) {
        return prices[index];
    }

    public void BuyNoAds() {
        if (Billing.Purchase(productIds[NO_ADS])) {
            RemoveAds();
        }
    }

    public void BuyPremium() {
        if (Billing.Purchase(productIds[PREMIUM])) {
            RemoveAds();
        }
    }

    public void BuySkip() {
        if (Billing.Purchase(productIds[SKIP])) {
            PrefInfo.SetTotalSkip(PrefInfo.GetTotalSkip() + SKIPS_PER_PACK);
        }
    }

    private void RemoveAds() {
        PrefInfo.SetAd(false);
        AdsManager.Instance.HideBanner();
        MenuController.Instance.CleanAdButton();
        FireBaseManager.Instance.LogRemoveAd();
    }

    public void CheckConnection() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Controller.Instance.messagePanel.SetUp("NO CONNECTION", "Check your connection", "and try again");
            Controller.Instance.messagePanel.Active();
        }
    }

    public void ShowLeaderBoard() {
        Social.localUser.Authenticate(success => {
            if (success) {
                Social.ShowLeaderboardUI();
            }
        });
    }

    public void ToStore() {
        Application.OpenURL(storeUrl);
    }

    public void ShowRewardedAd(RewardType type) {
        rewardType = type;
        AdsManager.Instance.ShowRewardedAd();
    }

    public void OnRewardedAd() {
        if (rewardType == RewardType.Star) {
            Controller.Instance.resultPanel.OnWatchAd();
        } else {
            PrefInfo.SetTotalSkip(PrefInfo.GetTotalSkip() + 1);
            GameController.Instance.ui.Skip();
        }
    }
}
