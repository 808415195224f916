/*
 * Turns purchase answers, rewarded-video results and menu taps into changes of the saved hint,
 * skip and ad settings, reached through the shared Instance that Awake sets. Each Buy method sends
 * its product id to Store.Purchase and grants nothing outside the callback, and only when paid is
 * true. A rewarded video takes two calls: ShowRewardedAd stores the reward type, and OnRewardedAd
 * later reads it to choose what is granted.
 */
using Billing;
using UnityEngine;

/// <summary>
/// Purchases, ads and rewards, the store page and the leaderboard. Products by index: 0 hint
/// pack, 1 skip pack, 2 no ads, 3 premium.
/// </summary>
public class MasterControl : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; each later Awake replaces the earlier instance.
    /// </summary>
    public static MasterControl Instance;
    [SerializeField] string[] productIds;
    [SerializeField] string storeUrl;
    /// <summary>
    /// Defaults to RewardType.Star, the enum's first value, so OnRewardedAd before any
    /// ShowRewardedAd takes the star branch.
    /// </summary>
    private RewardType rewardType;

    void Awake()
    {
        Instance = this;
    }

    public string GetPrice(int index)
    {
        return Store.GetPrice(productIds[index]);
    }

    public void BuyHint()
    {
        // An unpaid answer changes nothing; a paid one adds 5 hints and no skips.
        Store.Purchase(productIds[0], paid =>
        {
            if (paid) AddHintAndSkip(5, 0);
        });
    }

    public void BuySkip()
    {
        Store.Purchase(productIds[1], paid =>
        {
            if (paid) AddHintAndSkip(0, 5);
        });
    }

    public void BuyNoAds()
    {
        Store.Purchase(productIds[2], paid =>
        {
            if (paid) RemoveAds();
        });
    }

    /// <summary>
    /// Premium is no ads with a hint pack and a skip pack.
    /// </summary>
    public void BuyPremium()
    {
        Store.Purchase(productIds[3], paid =>
        {
            if (!paid) return;
            RemoveAds();
            AddHintAndSkip(5, 5);
        });
    }

    private void AddHintAndSkip(int hint, int skip)
    {
        // Each total is read, raised and written back, so 3 saved hints plus a hint pack give 8;
        // the UI refresh comes last so the shown counts match the saved ones.
        PrefInfo.SetTotalHint(PrefInfo.GetTotalHint() + hint);
        PrefInfo.SetTotalSkip(PrefInfo.GetTotalSkip() + skip);
        GameController.Instance.ui.UpdateHintAndSkipInfo();
    }

    private void RemoveAds()
    {
        // With the saved ad flag cleared, ShowInterstitialAd passes over every later interstitial.
        PrefInfo.SetAd(false);
        AdsManager.Instance.HideBanner();
        MenuController.Instance.CleanAdButton();
        FireBaseManager.Instance.LogRemoveAd();
    }

    public void CheckConnection()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Controller.Instance.messagePanel.SetUp("NO CONNECTION", "PLEASE CHECK YOUR INTERNET CONNECTION", "...");
            Controller.Instance.messagePanel.Active();
        }
    }

    public void ShowInterstitialAd()
    {
        if (PrefInfo.IsUsingAd())
        {
            AdsManager.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// The type is kept until the video rewards through OnRewardedAd.
    /// </summary>
    public void ShowRewardedAd(RewardType type)
    {
        rewardType = type;
        AdsManager.Instance.ShowRewardedAd();
    }

    public void OnRewardedAd()
    {
        // Any type other than Star, which here is Skip, skips the level.
        if (rewardType == RewardType.Star)
        {
            GameController.Instance.ui.result.OnWatchAd();
        }
        else
        {
            GameController.Instance.SkipLevel();
        }
    }

    public void ToStore()
    {
        Application.OpenURL(storeUrl);
    }

    public void ShowLeaderBoard()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Debug.Log("Leaderboard: sign-in failed");
            }
        });
    }
}
