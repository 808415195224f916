using AudienceNetwork;
using UnityEngine;

/// <summary>
/// Audience Network ads, AdsManager's first choice. Each Show returns false when no ad is loaded,
/// so that AdsManager falls back to the next network.
/// </summary>
public class FanManager : MonoBehaviour
{
    public string bannerID = "banner";
    public string interstitialID = "interstitial";
    public string rewardedID = "rewarded";

    private AdView banner;
    private InterstitialAd interstitial;
    private RewardedVideoAd rewardedVideo;

    void Start()
    {
        banner = new AdView(bannerID);
        banner.LoadAd();
        interstitial = new InterstitialAd(interstitialID);
        interstitial.LoadAd();
        rewardedVideo = new RewardedVideoAd(rewardedID);
        rewardedVideo.AdDidFinish += () => AdsManager.Instance.masterControl.OnRewardedAd();
        rewardedVideo.LoadAd();
    }

    /// <summary>
    /// AdsManager may call these before Start has loaded anything.
    /// </summary>
    public bool ShowBanner()
    {
        return Show(banner);
    }

    public bool ShowInterstitial()
    {
        return Show(interstitial);
    }

    public bool ShowRewardedAd()
    {
        return Show(rewardedVideo);
    }

    public void HideBanner()
    {
        if (banner != null)
        {
            banner.Hide();
        }
    }

    private bool Show(Ad ad)
    {
        return ad != null && ad.IsValid() && ad.Show();
    }
}
