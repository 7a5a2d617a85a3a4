// Stand-in for the Google Mobile Ads plug-in's API: BannerView, InterstitialAd, AdRequest, AdSize, AdPosition.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Raises the client's news as events.
    /// </summary>
    public class AdView : IAdListener
    {
        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        void IAdListener.OnAdLoaded() => AdLoaded?.Invoke(this, EventArgs.Empty);
        void IAdListener.OnAdFailedToLoad(string message) => AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
        void IAdListener.OnAdOpened() => AdOpened?.Invoke(this, EventArgs.Empty);
        void IAdListener.OnAdClosed() => AdClosed?.Invoke(this, EventArgs.Empty);
    }

    public class BannerView : AdView
    {
        readonly IGoogleMobileAdsBannerClient client;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
            // This stub ignores adSize, whereas the plug-in hands the size to the client along
            // with the position.
            client.CreateBannerView(adUnitId, position);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public void Show() => client.ShowBannerView();
        public void Destroy() => client.DestroyBannerView();
    }

    public class InterstitialAd : AdView
    {
        readonly IGoogleMobileAdsInterstitialClient client;

        public InterstitialAd(string adUnitId)
        {
            client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public bool IsLoaded() => client.IsLoaded();
        public void Show() => client.ShowInterstitial();
        public void Destroy() => client.DestroyInterstitial();
    }
}
