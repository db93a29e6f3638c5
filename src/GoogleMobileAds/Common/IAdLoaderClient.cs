using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Results arrive through the events, not a return value, so subscribe before calling LoadAd.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Called when an ad request failed to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when a custom native ad is loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad with a native ad request.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);
    }
}
