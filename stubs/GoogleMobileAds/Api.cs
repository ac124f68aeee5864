// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that can't be had here: an ad loads
// when it has an ad unit id and plays through when shown; every answer comes on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Carries no Type or Amount here, unlike the SDK's Reward, which holds the reward's type and
    /// amount.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Engine.Later(() =>
            {
                if (destroyed)
                    return;
                if (string.IsNullOrEmpty(adUnitId))
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                else
                    loaded = true;
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Engine.Later(() => { if (!destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty); });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        static RewardBasedVideoAd()
        {
            Engine.Resetting += () => Instance = new RewardBasedVideoAd();
        }

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Engine.Later(() =>
            {
                if (string.IsNullOrEmpty(adUnitId))
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                    return;
                }
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows no ad and raises only the rewarded and closed events, on the next frame, while the
        /// SDK's reward video also raises OnAdOpening and OnAdStarted.
        /// </summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Engine.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
