// Stand-in for the Pokkt ad SDK (Pokkt, Pokkt.Extensions, Pokkt.Models), an ad service that can't be had here: a
// screen caches when the SDK was given an app id and a security key, and a cached screen plays through when shown;
// every answer comes on a later frame.
using System;
using System.Collections.Generic;
using Pokkt.Models;
using UnityEngine;

namespace Pokkt
{
    public static class PokktAds
    {
        internal static bool Configured;

        static PokktAds()
        {
            Engine.Resetting += () =>
            {
                Configured = false;
                VideoAd = new PokktVideoAd();
                Interstitial = new PokktInterstitial();
            };
        }

        public static PokktVideoAd VideoAd { get; private set; } = new PokktVideoAd();
        public static PokktInterstitial Interstitial { get; private set; } = new PokktInterstitial();

        public static void SetPokktConfig(string appId, string securityKey, object extension, bool debug)
        {
            Configured = !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(securityKey);
        }

        // There is no player view here: an ad plays through.
        public static void SetAdPlayerViewConfig(PokktAdPlayerViewConfig config)
        {
        }
    }

    public abstract class PokktAd
    {
        readonly HashSet<string> cached = new HashSet<string>();

        public event Action<string, bool, float> AdCachingCompletedEvent;
        public event Action<string, bool, string> AdCachingFailedEvent;
        public event Action<string, bool> AdClosedEvent;

        protected void Cache(string screenName, bool isRewarded)
        {
            Engine.Later(() =>
            {
                if (!PokktAds.Configured)
                {
                    AdCachingFailedEvent?.Invoke(screenName, isRewarded, "No app id or security key");
                    return;
                }
                cached.Add(screenName);
                AdCachingCompletedEvent?.Invoke(screenName, isRewarded, 0);
            });
        }

        protected void Show(string screenName, bool isRewarded)
        {
            if (!cached.Remove(screenName))
                return;
            Engine.Later(() =>
            {
                Play(screenName);
                AdClosedEvent?.Invoke(screenName, isRewarded);
            });
        }

        protected virtual void Play(string screenName)
        {
        }
    }

    public class PokktVideoAd : PokktAd
    {
        public event Action<string, bool> AdDisplayedEvent;
        public event Action<string, float> AdGratifiedEvent;
        // Never raised: the player view allows no skip here.
        public event Action<string, bool> AdSkippedEvent;

        public void CacheRewarded(string screenName)
        {
            Cache(screenName, true);
        }

        public void ShowRewarded(string screenName)
        {
            Show(screenName, true);
        }

        protected override void Play(string screenName)
        {
            AdDisplayedEvent?.Invoke(screenName, true);
            AdGratifiedEvent?.Invoke(screenName, 1);
        }
    }

    public class PokktInterstitial : PokktAd
    {
        public void CacheNonRewarded(string screenName)
        {
            Cache(screenName, false);
        }

        public void ShowNonRewarded(string screenName)
        {
            Show(screenName, false);
        }
    }
}

namespace Pokkt.Extensions
{
    public static class PokktExtensionProvider
    {
        // The native platform's bridge: there is none here.
        public static object GetExtension()
        {
            return null;
        }
    }
}

namespace Pokkt.Models
{
    public class PokktAdPlayerViewConfig
    {
        public bool BackButtonDisabled { get; set; }
        public bool ShouldAllowSkip { get; set; }
        public float DefaultSkipTime { get; set; }
    }
}
