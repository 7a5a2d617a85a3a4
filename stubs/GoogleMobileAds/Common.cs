// Stand-in for the Google Mobile Ads plug-in's client interfaces, between the API and a platform's ad SDK.
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdListener
    {
        void OnAdLoaded();
        void OnAdFailedToLoad(string message);
        void OnAdOpened();
        void OnAdClosed();
    }

    public interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId, AdPosition position);
        void LoadAd(AdRequest request);
        void ShowBannerView();
        void DestroyBannerView();
    }

    public interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);
        void LoadAd(AdRequest request);
        bool IsLoaded();
        void ShowInterstitial();
        void DestroyInterstitial();
    }
}
