// Stand-in for the Google Mobile Ads Unity plugin: the request and size that the ad clients take.
// No member of theirs is called.
namespace GoogleMobileAds.Api {
	public class AdRequest {
	}

	public class AdSize {
	}
}
