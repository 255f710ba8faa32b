// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: no ads are fetched.
// A load finishes on a later frame, with an ad unless a test's own call says there is none.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }
    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        internal static bool noFill;
        /// <summary>
        /// Does nothing here, while the SDK starts its ad service.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class Ad
    {
        protected bool loaded, destroyed;
        public event EventHandler OnAdLoaded, OnAdFailedToLoad, OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = false;
            Host.tasks.Add(() =>
            {
                loaded = !destroyed && !MobileAds.noFill;
                if (!destroyed) (loaded ? OnAdLoaded : OnAdFailedToLoad)?.Invoke(this, EventArgs.Empty);
                return false;
            });
        }

        public bool IsLoaded() => loaded;

        // The player has watched the ad and closed it.
        protected void Close()
        {
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public bool shown;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void Show() => shown = true;
        public void Hide() => shown = false;
        public void Destroy()
        {
            destroyed = true;
            shown = false;
        }
    }

    public class InterstitialAd : Ad
    {
        public bool shown;
        public InterstitialAd(string adUnitId) { }
        public void Destroy() => destroyed = true;

        public void Show()
        {
            shown = true;
            Close();
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        internal static void Reset() => instance = null;

        public event EventHandler OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => LoadAd(request);

        public void Show()
        {
            // Rewards at once and closes, loaded or not, while the SDK shows the video and rewards
            // only once it is watched.
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            Close();
        }
    }
}
