// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(0, 0) { IsSmartBanner = true };

        public int Width { get; }
        public int Height { get; }
        public bool IsSmartBanner { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
