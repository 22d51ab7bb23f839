using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
        /// <summary>
        /// LoadAd returns nothing, so success and failure arrive only through these two events.
        /// Subscribe before calling LoadAd.
        /// </summary>
        public interface IAdLoaderClient
        {
                /// <summary>
                /// This is a call to native code notifying C# that the LoadAd function succeeded
                /// with a response and custom native template ad retrieved
                /// </summary>
                event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

                /// <summary>
                /// This is a call to native code notifying C# that the LoadAd function failed.
                /// </summary>
                event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

                /// <summary>
                /// Loads an ad.
                /// </summary>
                /// <param name="request">The AdRequest to use to load the ad.</param>
                void LoadAd(AdRequest request);
        }
}
