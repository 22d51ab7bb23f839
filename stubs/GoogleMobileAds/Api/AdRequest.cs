// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not Google's code.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
