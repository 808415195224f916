// Stand-in for the Google Mobile Ads (AdMob) SDK: a load succeeds at once and raises OnAdLoaded
// for the handlers attached by then; a shown ad is seen to its end.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        Bottom
    }

    public class Reward : EventArgs
    {
        public string Type = "reward";
        public double Amount = 1;
    }

    public class Ad
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        /// <summary>
        /// Never raised in this stub, where every load succeeds; the real SDK raises it when a
        /// request fails to load an ad.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        protected void Open(string what)
        {
            UnityEngine.Debug.Log("AdMob: " + what + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        protected void Close()
        {
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request) => Load();
        public void Show() => UnityEngine.Debug.Log("AdMob: banner shown");

        /// <summary>
        /// Does nothing in this stub; the real BannerView hides the banner.
        /// </summary>
        public void Hide()
        {
        }
    }

    /// <summary>One show a load.</summary>
    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => Load();

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Open("interstitial");
            Close();
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Open("rewarded video");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            Close();
        }
    }
}
