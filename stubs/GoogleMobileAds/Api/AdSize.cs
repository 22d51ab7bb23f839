// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
        }
    }
}
