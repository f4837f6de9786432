// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api); there is no ad service here. An ad
// fills on LoadAd when its ad unit id is not empty; Show prints what is shown, and a full-screen ad then
// closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing in this stub, whereas the real plug-in starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { BottomRight }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    // What the ad kinds below share: loading by ad unit id, with the load's event at the next frame.
    public abstract class AdBase
    {
        protected string adUnitId;
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        protected void Load(string id)
        {
            adUnitId = id;
            // Whether an ad fills depends only on its id being non-empty; a real ad request can
            // fail to fill even with a valid id.
            bool filled = loaded = !string.IsNullOrEmpty(id);
            UnityHost.Later(() =>
            {
                if (filled) OnAdLoaded?.Invoke(this, EventArgs.Empty);
                else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no fill: empty ad unit id" });
            });
        }

        public bool IsLoaded() => loaded;

        protected void Close() => OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(adUnitId);

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] interstitial " + adUnitId + " shown");
            Close();
        }

        public void Destroy() { loaded = false; }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(adUnitId);

        public void Show() => Console.WriteLine("[ads] banner shown");

        public void Hide() => Console.WriteLine("[ads] banner hidden");
    }

    public class RewardBasedVideoAd : AdBase
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] rewarded video " + adUnitId + " shown");
            // The reward is always type "reward" with amount 1, whereas a real reward comes from
            // the ad unit's settings.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            Close();
        }

        internal static void Reset() => instance = null;
    }
}
