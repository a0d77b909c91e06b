/*
 * Creates the banner and interstitial ad clients, each wrapping the given listener; both static
 * methods build the Android implementations without any platform check.
 */
using GoogleMobileAds.Common;
using GoogleMobileAds.Android;

namespace GoogleMobileAds
{
    class GoogleMobileAdsClientFactory
    {
        public GoogleMobileAdsClientFactory() { }
        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(IAdListener listener)
        {
            return new AndroidBannerClient(listener);
        }
        internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(IAdListener listener)
        {
            return new AndroidInterstitialClient(listener);
        }
	}
}
