using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
        /// <summary>
        /// Same shape as IBannerClient. Create the view first, using either an AdPosition anchor or
        /// explicit x and y coordinates, then LoadAd. Show and Hide only toggle visibility, so a
        /// hidden view can be shown again. DestroyNativeExpressAdView removes it, and a new view
        /// must be created before loading again. LoadAd returns nothing, so results arrive only
        /// through OnAdLoaded and OnAdFailedToLoad.
        /// </summary>
        public interface INativeExpressAdClient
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
                /// This is called when the native express ad view is closed.
                /// </summary>
                event EventHandler<EventArgs> OnAdClosed;

                /// <summary>
                /// This is called when the ad click caused the user to leave the application.
                /// </summary>
                event EventHandler<EventArgs> OnAdLeavingApplication;

                /// <summary>
                /// Creates a native express ad view with the specified ad unit ID and size, positioned at the
                /// specified position.
                /// </summary>
                /// <param name="adUnitId">The ad unit Id.</param>
                /// <param name="adSize">The desired ad size.</param>
                /// <param name="position">The position of the ad.</param>
                void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

                /// <summary>
                /// Creates a native express ad view with the specified ad unit ID and size, positioned at the
                /// specified coordinates.
                /// </summary>
                /// <param name="adUnitId">The ad unit Id.</param>
                /// <param name="adSize">The desired ad size.</param>
                /// <param name="x">The x-axis ordinate.</param>
                /// <param name="y">The y-axis ordinate.</param>
                void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

                /// <summary>
                /// Loads a native express ad view.
                /// </summary>
                /// <param name="request">The ad request.</param>
                void LoadAd(AdRequest request);

                /// <summary>
                /// Shows the native express ad view on the screen.
                /// </summary>
                void ShowNativeExpressAdView();

                /// <summary>
                /// Hides the native express ad view.
                /// </summary>
                void HideNativeExpressAdView();

                /// <summary>
                /// Destroys the ad so it doesn't show on the screen.
                /// </summary>
                void DestroyNativeExpressAdView();
        }
}
