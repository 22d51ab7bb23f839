// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        // Never raised: loading always succeeds here.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        // Always loads, with no content; no network.
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // An interstitial is shown once; it must be loaded again to show again.
        public void Show()
        {
            loaded = false;
            Console.WriteLine("ad interstitial shown");
        }

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("ad interstitial destroyed");
        }
    }
}
