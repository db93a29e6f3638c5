namespace GoogleMobileAds.Api
{
    /// <summary>
    /// CustomTemplate is the only type and also the default 0.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad with programmatic setup.
        /// </summary>
        CustomTemplate = 0
    }
}
