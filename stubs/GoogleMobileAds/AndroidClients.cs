// Stand-in for the Google Mobile Ads Unity plugin's Android clients. There is no ad service here,
// so they behave as one with no ad to serve: loading reports a failure to the listener.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android {
	internal class AndroidBannerClient : IGoogleMobileAdsBannerClient {
		private readonly IAdListener listener;

		public AndroidBannerClient(IAdListener listener) {
			this.listener = listener;
		}

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { listener.FireAdFailedToLoad("No ad to serve"); }
		public void ShowBannerView() { }
		public void HideBannerView() { }
		public void DestroyBannerView() { }
	}

	internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient {
		private readonly IAdListener listener;

		public AndroidInterstitialClient(IAdListener listener) {
			this.listener = listener;
		}

		public void CreateInterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { listener.FireAdFailedToLoad("No ad to serve"); }
		public bool IsLoaded() { return false; }
		public void ShowInterstitial() { }
		public void DestroyInterstitial() { }
	}
}
