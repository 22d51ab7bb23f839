using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
        /// <summary>
        /// Lifecycle is CreateInterstitialAd, then LoadAd, then ShowInterstitial once IsLoaded is
        /// true or OnAdLoaded has fired, then DestroyInterstitial when finished. OnAdOpening and
        /// OnAdClosed bracket each showing. OnAdLeavingApplication reports a click that takes the
        /// user out of the app. LoadAd returns nothing, so failures surface through
        /// OnAdFailedToLoad.
        /// </summary>
        public interface IInterstitialClient
        {
                /// <summary>
                /// This is called when an ad request has been successfully loaded.
                /// </summary>
                event EventHandler<EventArgs> OnAdLoaded;

                /// <summary>
                /// This is called when an ad request failed to load.
                /// </summary>
                event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

                /// <summary>
                /// This is called every time the ad is shown on the screen.
                /// </summary>
                event EventHandler<EventArgs> OnAdOpening;

                /// <summary>
                /// This is called when the interstitial is closed.
                /// </summary>
                event EventHandler<EventArgs> OnAdClosed;

                /// <summary>
                /// This is called when the ad click caused the user to leave the application.
                /// </summary>
                event EventHandler<EventArgs> OnAdLeavingApplication;

                /// <summary>
                /// Initialize an Interstitial ad.
                /// </summary>
                /// <param name="adUnitId">The ad unit Id.</param>
                void CreateInterstitialAd(string adUnitId);

                /// <summary>
                /// Loads an interstitial ad.
                /// </summary>
                /// <param name="request">The ad request.</param>
                void LoadAd(AdRequest request);

                /// <summary>
                /// Checks to see if the interstitial has completed loading.
                /// </summary>
                /// <returns><c>true</c>, if interstitial loaded, <c>false</c> otherwise.</returns>
                bool IsLoaded();

                /// <summary>
                /// Show the Interstitial on the screen.
                /// </summary>
                void ShowInterstitial();

                /// <summary>
                /// Destroys the interstitial.
                /// </summary>
                void DestroyInterstitial();
        }
}
