/*
 * Picks which ad network serves each banner, interstitial and rewarded video, asking FanManager
 * first and falling back to AdMob, or for rewarded videos to Unity Ads and then AdMob. Awake keeps
 * the first instance as the singleton, and Start then runs Init and starts Unity Ads. The AdMob
 * banner and interstitial are only created when PrefInfo.IsUsingAd is true at Init time, while the
 * rewarded video is always loaded. Rewards from either a finished Unity Ads video or an AdMob
 * rewarded event go through OnRewarded to masterControl.OnRewardedAd.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
    /// <summary>
    /// Set only by the first Awake; a later AdsManager leaves it pointing at the first.
    /// </summary>
    private static AdsManager instance;
	public MasterControl masterControl;
    private BannerView bannerView;

    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideoAd;

    [SerializeField]
    private FanManager fan;

    /// <summary>
    /// These two flags record whether the last banner or interstitial load succeeded; the load
    /// handlers set them true and the failure handlers set them false.
    /// </summary>
    private bool isBannerAdInit;
    private bool isFullBannerAdInit;
    private int count;

    /// <summary>
    /// AdMob ad unit IDs; they are public and serialized, so values set in the Inspector replace
    /// these defaults.
    /// </summary>
    public string bannerID = "ca-app-pub-3940256099942544/6300978111";
    public string fullBannerID = "ca-app-pub-3940256099942544/1033173712";
    public string rewardID = "ca-app-pub-3940256099942544/5224354917";

    public static AdsManager Instance {
        get {
            return instance;
        }
    }

    private void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    public void Start() {
        Init();
        // The second argument is Unity Ads test mode, here off; unityID comes from the serialized
        // field in the UnityAds region.
        Advertisement.Initialize(unityID, false);
    }

    public void Init() {
		// Banner and interstitial depend on the ad preference, but the rewarded video below is
		// loaded either way, because players can choose to watch it.
		if (PrefInfo.IsUsingAd()) {
	        RequestInterstitial();
	        RequestBanner();
	        ShowBanner();
        }
		LoadRewardBasedAd ();
    }

    /// <summary>
    /// Hides both networks' banners; an exception from FanManager is caught and only logged, so the
    /// AdMob banner is hidden even if FAN fails.
    /// </summary>
    public void HideBanner() {
        if (bannerView != null) {
            bannerView.Hide();
        }

        try {
            fan.HideBanner();
        } catch {
            Debug.Log("FAN HIDEBANNER ERROR");
        }
    }

    public void ShowBanner() {
        // FanManager reports whether it showed its own banner; only when it did not does the AdMob
        // banner appear.
        bool isActiveFan = fan.ShowBanner();

        if (!isActiveFan) {
            // bannerView stays null when ads were off at Init, so this guard skips the AdMob
            // banner in that case.
            if (PrefInfo.IsUsingAd() && bannerView != null)
                bannerView.Show();
        }
    }

    private AdRequest CreateAdRequest() {
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// Returns whether an AdMob rewarded video was actually shown; false when none has loaded yet,
    /// as after a failed load, and then another is requested.
    /// </summary>
    public bool ShowRewardAdmob() {
        if (rewardBasedVideoAd.IsLoaded()) {
            rewardBasedVideoAd.Show();
            return true;
        }
        rewardBasedVideoAd.LoadAd(CreateAdRequest(), rewardID);
        return false;
    }

    public void LoadRewardBasedAd() {
        // RewardBasedVideoAd.Instance is one shared object, and each += below adds another
        // subscription, so calling this method again would make every handler, including the
        // reward, run once more per call.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();
        // The load is requested before the handlers are attached, which can miss the loaded event
        // for this first request.
        rewardBasedVideoAd.LoadAd(request, rewardID);
        // Register for ad events.
        rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        Debug.Log("LOAĐE");
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // A video serves one show, so the next is loaded here with the handlers already attached.
        rewardBasedVideoAd.LoadAd(CreateAdRequest(), rewardID);
    }

    /// <summary>
    /// Grants the in-game reward through OnRewarded; the event that closes the video triggers the
    /// reload separately.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		OnRewarded ();
		Debug.Log ("ON AD REWARED: :ADMOB");
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }


    /// <summary>
    /// Each call builds a new BannerView and replaces the field; handlers attach to the new object
    /// only.
    /// </summary>
    public void RequestBanner() {
        // Create a standard banner at the bottom of the screen.
        bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
        // Hidden right after loading so the banner stays invisible until ShowBanner or Init shows
        // it.
        bannerView.Hide();
    }

    /// <summary>
    /// Each call creates a fresh InterstitialAd, since a shown one is not reused; ShowInterstitial
    /// calls this again after every show.
    /// </summary>
    private void RequestInterstitial() {
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(fullBannerID);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when the ad is clicked.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
        interstitial.LoadAd(CreateAdRequest());
    }

    public void ShowInterstitial() {
        // FanManager gets the first chance; AdMob is used only when it returns false.
        bool isActiveFan = fan.ShowInterstitial();

        if (!isActiveFan) {
            // The preference check comes first, so interstitial is only touched when ads are on;
            // nothing is shown if the ad has not finished loading.
            if (PrefInfo.IsUsingAd() && interstitial.IsLoaded()) {
                interstitial.Show();
                // Starts loading the next interstitial straight away so one is ready for the
                // following call.
                RequestInterstitial();
            }
        }
    }

    #region BannerView callback handlers

    public void HandleAdLoaded(object sender, EventArgs args) {
        isBannerAdInit = true;
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        isBannerAdInit = false;
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args) {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args) {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args) {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region InterstitialAd callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args) {
        isFullBannerAdInit = true;
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        isFullBannerAdInit = false;
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args) {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args) {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region Google Native Express Ad callback handlers

    /// <summary>
    /// These native express handlers only print the event name.
    /// </summary>
    public void HandleNativeExpressAdLoaded(object sender, EventArgs args) {
        MonoBehaviour.print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpressAdFailedToLoad(
            object sender, AdFailedToLoadEventArgs args) {
        MonoBehaviour.print(
            "HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args) {
        MonoBehaviour.print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args) {
        MonoBehaviour.print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args) {
        MonoBehaviour.print("HandleNativeExpressAdAdLeftApplication event received");
    }

	#endregion

	#region UnityAds
	public string unityID;
	/// <summary>
	/// Shows the Unity Ads placement "rewardedVideo" when ready; otherwise it falls back to AdMob
	/// and ignores whether that showed anything, so a call may show no video at all.
	/// </summary>
	public void ShowUnityAds() {
        if (!Advertisement.isInitialized) {
			Advertisement.Initialize (unityID, false);
		}
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleAdResult };
			Advertisement.Show("rewardedVideo", options);
		}
        else{
            ShowRewardAdmob();
        }
	}

    /// <summary>
    /// True when either the Unity Ads placement or the AdMob rewarded video is ready; FanManager is
    /// not consulted.
    /// </summary>
    public bool IsAdsAvailable() {
        if (Advertisement.IsReady("rewardedVideo") || rewardBasedVideoAd.IsLoaded())
            return true;
        return false;
    }

	private void HandleAdResult(ShowResult result)
	{
		// Only a video watched to the end grants the reward; skipped and failed results give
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

	private void OnRewarded() {
		masterControl.OnRewardedAd ();
	}

	/// <summary>
	/// Rewarded chain: FanManager first, then Unity Ads, then AdMob inside ShowUnityAds.
	/// </summary>
	public void ShowRewardedAd(){
        bool isActivateFan = fan.ShowRewardedAd();
		if(!isActivateFan)
            ShowUnityAds();
	}
	#endregion
}
