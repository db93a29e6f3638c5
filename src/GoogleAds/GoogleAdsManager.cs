/*
 * Wraps the Google Mobile Ads rewarded video: the constructor initializes the SDK with the app id
 * from settings and subscribes to the load, load-failure and reward events. It passes each event
 * on to public delegates that callers assign and logs it. Callers call RequestRewardVideo to load
 * the first video, then use IsLoaded or ShowAd. Each reward automatically requests the next video.
 */
using Core.Logging;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleAds
{
    public class GoogleAdsManager
    {
        private GoogleAdsSettings _adsSettings;
        private RewardBasedVideoAd _rewardVideoAd;
        
        /// <summary>
        /// Public delegate fields are assigned by callers and are null-checked before each call.
        /// </summary>
        public System.Action OnRewardVideoLoaded;
        public System.Action<string> OnRewardVideoLoadFailed;
        public System.Action<string, double> OnRewardVideoComplete;

        public GoogleAdsManager(GoogleAdsSettings adsSettings)
        {
            _adsSettings = adsSettings;
            MobileAds.Initialize(adsSettings.GetAppID());
            _rewardVideoAd = RewardBasedVideoAd.Instance;

            _rewardVideoAd.OnAdRewarded += RewardVideoComplete;
            _rewardVideoAd.OnAdLoaded += RewardVideoLoaded;
            _rewardVideoAd.OnAdFailedToLoad += RewardVideoLoadFailed;
        }

        public bool IsLoaded => _rewardVideoAd.IsLoaded();

        public void RequestRewardVideo()
        {
            AdRequest request = new AdRequest.Builder().Build();
            // The ad unit id comes from settings, so debug mode switches to the test unit.
            _rewardVideoAd.LoadAd(request, _adsSettings.GetRewardVideoBlockId());
        }

        public void RewardVideoComplete(object sender, Reward args)
        {
            string type = args.Type;
            double amount = args.Amount;
            OnRewardVideoComplete?.Invoke(type, amount);
            // Requesting right after the reward gets the next video ready for later.
            RequestRewardVideo();
            UniLogger.Log(UniLogCategory.Advertisment, $"Rewarded with {type}; Amount is {amount}");
        }

        public void RewardVideoLoaded(object sender, System.EventArgs args)
        {
            OnRewardVideoLoaded?.Invoke();
            UniLogger.Log(UniLogCategory.Advertisment, "Rewarded video loaded! ");
        }

        public void RewardVideoLoadFailed(object sender, AdFailedToLoadEventArgs args)
        {
            OnRewardVideoLoadFailed?.Invoke(args.Message);
            UniLogger.Log(UniLogCategory.Advertisment, "Reward video failed to load.");
        }

        public void ShowAd()
        {
            // Does nothing when no video is loaded, so callers that need feedback should check
            // IsLoaded first.
            if (_rewardVideoAd.IsLoaded())
            {
                _rewardVideoAd.Show();
            }
        }

    }
}
