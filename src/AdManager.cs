using UnityEngine;
using GoogleMobileAds.Api;

// Loads the banner and interstitial ads and hands them out, unless ads are removed.
public class AdManager : MonoBehaviour
{
    public static AdManager singleton = null;

    // Set once remove_ads is owned; no ad is loaded or given after that.
    public bool removeAds;

    // Google's public test ad unit ids.
    private const string bannerAdUnitId = "ca-app-pub-3940256099942544/6300978111";
    private const string interstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";

    private BannerView banner;
    private bool bannerLoaded;
    private InterstitialAd interstitial;

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else if (singleton != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    // Loads a banner at the bottom of the screen, unless there is one already.
    public void QueueBannerAd()
    {
        if (removeAds || banner != null)
        {
            return;
        }

        banner = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
        banner.OnAdLoaded += (sender, args) => bannerLoaded = true;
        banner.LoadAd(new AdRequest.Builder().Build());
    }

    // Loads an interstitial, unless one is loaded and not yet shown.
    public void QueueInterstitial()
    {
        if (removeAds || (interstitial != null && interstitial.IsLoaded()))
        {
            return;
        }

        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    // The loaded banner, or null.
    public BannerView GetBanner()
    {
        return removeAds || !bannerLoaded ? null : banner;
    }

    // The loaded interstitial, or null.
    public InterstitialAd GetInterstitial()
    {
        return removeAds || interstitial == null || !interstitial.IsLoaded() ? null : interstitial;
    }
}
