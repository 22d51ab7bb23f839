// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        // Never raised: loading always succeeds here.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        // Always loads, with no content; no network.
        public void LoadAd(AdRequest request)
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            Console.WriteLine("ad banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("ad banner hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("ad banner destroyed");
        }
    }
}
