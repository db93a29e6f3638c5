// Stand-in for the Google Mobile Ads plug-in's external API (GoogleMobileAds.Api): MobileAds, AdRequest,
// Reward, CustomNativeEventArgs and the rewarded video singleton. Shares the project-held types in
// src/GoogleMobileAds (AdFailedToLoadEventArgs, IAdLoaderClient). A video loads on the frame after
// it is requested (as the real plug-in answers later, never inside LoadAd) and, when shown, rewards at once.
using System;
using System.Collections;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Nothing to set up: the stand-in serves every ad unit.
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();
        private string _loadedAdUnitId;

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance => _instance;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public bool IsLoaded() => _loadedAdUnitId != null;

        /// <summary>Loads on the next frame (OnAdLoaded); fails (OnAdFailedToLoad) without a request or ad unit id.</summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (request == null || string.IsNullOrEmpty(adUnitId))
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
                return;
            }

            UniRx.MainThreadDispatcher.StartCoroutine(Load(adUnitId));
        }

        private IEnumerator Load(string adUnitId)
        {
            yield return null;
            _loadedAdUnitId = adUnitId;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Plays the loaded video at once: rewarded (one "reward"). No video: nothing.</summary>
        public void Show()
        {
            if (_loadedAdUnitId == null)
            {
                return;
            }

            _loadedAdUnitId = null;
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
