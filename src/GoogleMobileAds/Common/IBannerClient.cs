using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
        /// <summary>
        /// Create the banner first, either anchored with AdPosition or placed at x and y
        /// coordinates, then call LoadAd. Load results arrive only through OnAdLoaded and
        /// OnAdFailedToLoad. OnAdOpening fires on each expansion after a tap, and OnAdClosed fires
        /// on return. Hide keeps the view for a later Show. DestroyBannerView discards it, and a
        /// new banner must be created before further use.
        /// </summary>
        public interface IBannerClient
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
                /// This is called each time the user taps and action on the
                /// ad and the ad expands.
                /// </summary>
                event EventHandler<EventArgs> OnAdOpening;

                /// <summary>
                /// This is called when a user returns from an expanded ad
                /// state.
                /// </summary>
                event EventHandler<EventArgs> OnAdClosed;

                /// <summary>
                /// This is called when the ad click caused the user to leave the application.
                /// </summary>
                event EventHandler<EventArgs> OnAdLeavingApplication;

                /// <summary>
                /// Creates a banner view with the specified ad unit ID and size, positioned at the
                /// specified position.
                /// </summary>
                /// <param name="adUnitId">The ad unit Id.</param>
                /// <param name="adSize">The desired ad size.</param>
                /// <param name="position">The position of the ad.</param>
                void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

                /// <summary>
                /// Creates a banner view with the specified ad unit ID and size, positioned at the
                /// specified coordinates.
                /// </summary>
                /// <param name="adUnitId">The ad unit Id.</param>
                /// <param name="adSize">The desired ad size.</param>
                /// <param name="x">The x-axis ordinate.</param>
                /// <param name="y">The y-axis ordinate.</param>
                void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

                /// <summary>
                /// Loads an advertisement.
                /// </summary>
                /// <param name="request">The ad request.</param>
                void LoadAd(AdRequest request);

                /// <summary>
                /// Shows the banner view on the screen.
                /// </summary>
                void ShowBannerView();

                /// <summary>
                /// Hides the banner view.
                /// </summary>
                void HideBannerView();

                /// <summary>
                /// Destroys the banner view.
                /// </summary>
                void DestroyBannerView();
        }
}
