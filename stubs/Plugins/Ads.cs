// Stand-in for the ad SDK namespaces AdsUOS.AdsManager and GoogleMobileAds.Api (the scripts only import them; a namespace needs a type to exist in an assembly).
namespace AdsUOS.AdsManager
{
	static class Marker { }
}

namespace GoogleMobileAds.Api
{
	static class Marker { }
}
