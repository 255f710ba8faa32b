/*
 * Drives the banner, interstitial and rewarded video ads and reports their state to the rest of
 * the game through static events. Start initializes the ads SDK, then creates and requests one ad
 * of each kind, and the banner's load results set isBannerLoaded and raise OnAdsActive. The game
 * events subscribed in OnEnable show the banner in the menu and hide it during play and the
 * tutorial. They also count crashes toward an interstitial and drop ads after the no-ads purchase.
 * The saved isAdsEnabled flag gates banner and interstitial loading and showing, while the
 * rewarded video is loaded and shown regardless of it.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileADS : MonoBehaviour
{
    /// <summary>
    /// Each event starts with an empty handler, so Invoke can be called without a null check even
    /// when nothing has subscribed.
    /// </summary>
    public static event Action OnPlayerRewarded = () => { };
    public static event Action<bool> OnAdsActive = (a) => { };
    public static event Action<bool> OnRewardVideoState = (a) => { };
    public static event Action OnRewardVideoLoadFailure = () => { };

    #region Fields

    public static GoogleMobileADS Instance { get; private set; }

    public RewardBasedVideoAd rewardBasedVideo;
    public BannerView bannerView;  
    public InterstitialAd interstitial;
    /// <summary>
    /// Set once the banner reports a successful load, and BannerShow refuses to show the banner
    /// until then; nothing in this class clears it.
    /// </summary>
    bool isBannerLoaded;
    bool isAdsEnabled = true;
    /// <summary>
    /// Crashes since the last interstitial attempt; ShowInterstitial resets it to zero on the
    /// fifth.
    /// </summary>
    int deathCount = 0;

    #endregion

    #region Inits

    /// <summary>
    /// Each subscription here is paired with a removal in OnDisable, so a disabled or destroyed
    /// object receives no game events.
    /// </summary>
    void OnEnable()
    {
        Purchaser.OnNoAdsPurchase += DisableAds;
        Barrier.OnCrashed += ShowInterstitial;

        UIController.OnMenuLoaded += BannerShow;
        UIController.OnGameLoaded += BannerHide;

        TutorialManager.OnTutorialStart += BannerHide;
        TutorialManager.OnMenuPressed += BannerHide;
    }

    void OnDisable()
    {
        Purchaser.OnNoAdsPurchase -= DisableAds;
        Barrier.OnCrashed -= ShowInterstitial;

        UIController.OnMenuLoaded -= BannerShow;
        UIController.OnGameLoaded -= BannerHide;

        TutorialManager.OnTutorialStart -= BannerHide;
        TutorialManager.OnMenuPressed -= BannerHide;
    }

    /// <summary>
    /// Keeps the first instance as Instance and destroys the GameObject of any later duplicate.
    /// </summary>
    private void Awake()
    {
        // check singleton instance
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }
        }
        // The saved flag defaults to 1, so a player with no stored value has ads enabled; any
        // stored value other than 1 disables them.
        isAdsEnabled = DataController.Instance.LoadIntData("isAdsEnabled", 1) == 1 ? true : false;
    }

    // Use this for initialization
    public void Start()
    {
        string appId = "ca-app-pub-0000000000000000~0000000000";

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);

        // The rewarded video comes from the SDK's single Instance, so its handlers are attached
        // once here and stay in place across every reload in RequestRewardBasedVideo.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdRewarded += GetReward;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestBanner();
        RequestRewardBasedVideo();
        RequestInterstitial();

        // These must come after RequestBanner, because bannerView is null until that call creates
        // it.
        bannerView.OnAdLoaded += showAdsSpace;
        bannerView.OnAdFailedToLoad += hideAdsSpace;
    }

    void InterstitialStart(object sender, EventArgs args)
    {
        if (interstitial.IsLoaded() && isAdsEnabled)
        {
            interstitial.Show();
            interstitial.OnAdLoaded -= InterstitialStart;
        }
    }
    #endregion

    #region Request

    /// <summary>
    /// Destroys any existing banner before creating a new bottom banner. The view is created even
    /// when ads are disabled, so BannerShow and BannerHide have an object to call, but it is only
    /// loaded when ads are enabled.
    /// </summary>
    void RequestBanner()
    {
        string id = "ca-app-pub-0000000000000000/0000000001";

        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        bannerView = new BannerView(id, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();

        if (isAdsEnabled)
        {
            bannerView.LoadAd(request);
        }       
    }

    /// <summary>
    /// Closing a shown interstitial calls HandleInterstitialClosed, which comes back here, so a
    /// fresh interstitial is loaded after each showing.
    /// </summary>
    void RequestInterstitial()
    {
        string id = "ca-app-pub-0000000000000000/0000000002";

        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();

        if (isAdsEnabled)
        {
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.LoadAd(request);
        }
    }

    /// <summary>
    /// Unlike the banner and interstitial requests, this one does not check isAdsEnabled.
    /// </summary>
    void RequestRewardBasedVideo()
    {
        string id = "ca-app-pub-0000000000000000/0000000003";

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, id);
    }

    #endregion

    #region On 

    void showAdsSpace(object sender, EventArgs args)
    {
        isBannerLoaded = true;
        OnAdsActive.Invoke(true);
    }

    /// <summary>
    /// Only reports false and leaves isBannerLoaded as it was.
    /// </summary>
    void hideAdsSpace(object sender, EventArgs args)
    {
        OnAdsActive.Invoke(false); 
    }

    /// <summary>
    /// Shows the banner only when one has loaded, ads are enabled and the tutorial's firstLaunch
    /// flag is false.
    /// </summary>
    void BannerShow()
    {
        if(isBannerLoaded && isAdsEnabled)
        {
            if(!TutorialManager.Instance.firstLaunch)
            {
                bannerView.Show();
                OnAdsActive.Invoke(true);
            }
        }
    }

    void BannerHide()
    {
        bannerView.Hide();
        OnAdsActive.Invoke(false);
    }

    /// <summary>
    /// Rereads the flag from saved data rather than setting it to false, so ads stay on unless a
    /// value other than 1 has already been stored.
    /// </summary>
    void DisableAds()
    {
        if(interstitial != null)
        {
            interstitial.Destroy();
        }
        if(bannerView != null)
        {
            bannerView.Destroy();
        }
        isAdsEnabled = DataController.Instance.LoadIntData("isAdsEnabled", 1) == 1 ? true : false;
        OnAdsActive.Invoke(false);
    }

    void ShowInterstitial()
    {
        // The interstitial is tried on every fifth crash (5, 10, 15...). The counter resets even
        // when no ad was ready, so a missed ad is requested again and waits another five crashes.
        deathCount++;

        if(deathCount >= 5)
        {
            if (interstitial.IsLoaded() && isAdsEnabled)
            {
                interstitial.Show();
            }
            else
            {
                RequestInterstitial();
            }
            deathCount = 0;
        } 
    }

    public void ShowRewardVideo()
    {
        if(rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // A load that failed is requested again, so a later try can show the video.
            RequestRewardBasedVideo();
            OnRewardVideoLoadFailure.Invoke();
        }
    }

    /// <summary>
    /// Each closing loads the next rewarded video, so one can be ready for the next
    /// ShowRewardVideo.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
    }

    void GetReward(object sender, EventArgs args)
    {
        OnPlayerRewarded.Invoke();
    }

    #endregion
}
