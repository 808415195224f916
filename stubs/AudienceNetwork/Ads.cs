// Stand-in for the Audience Network SDK: banner, interstitial and rewarded video ads that load and
// show; no ad network answers here, so a load never fills and IsValid stays false.
using System;

namespace AudienceNetwork
{
    public class Ad
    {
        readonly string placementId;
        bool filled;

        /// <summary>Raised when a shown ad is seen to its end.</summary>
        public event Action AdDidFinish;

        public Ad(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            filled = false;
            UnityEngine.Debug.Log("Audience Network: no fill for " + placementId);
        }

        public bool IsValid() => filled;

        public bool Show()
        {
            if (!filled) return false;
            filled = false;
            AdDidFinish?.Invoke();
            return true;
        }

        public void Hide()
        {
        }
    }
}

namespace AudienceNetwork
{
    public class AdView : Ad
    {
        public AdView(string placementId) : base(placementId)
        {
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string placementId) : base(placementId)
        {
        }
    }

    public class RewardedVideoAd : Ad
    {
        public RewardedVideoAd(string placementId) : base(placementId)
        {
        }
    }
}
