// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
using System;

namespace GoogleMobileAds.Api
{
    // Named by IAdLoaderClient; no native ad is ever loaded here.
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
