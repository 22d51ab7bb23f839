// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
