// Stand-in for the Google Mobile Ads SDK, an ad service that isn't rebuilt: only its namespaces,
// for the using lines of the stages that name them.
namespace GoogleMobileAds
{
    namespace Api { }
}
