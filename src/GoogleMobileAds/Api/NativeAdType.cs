namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The native ad type.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Indicates an ad type of CUSTOM_TEMPLATE.
        /// </summary>
        CustomTemplate,
    }
}
