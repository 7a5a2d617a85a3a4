#if UNITY_ANDROID || UNITY_IOS || UNITY_EDITOR
namespace GoogleMobileAds
{
    using GoogleMobileAds.Common;

    using UnityEngine;

    #region GoogleMobileAdsClientFactory class

    /// <summary>
    /// Factory class for creating different versions of the Google Mobile Ads client interface
    /// </summary>
    internal class GoogleMobileAdsClientFactory
    {
        #region Public methods

        /// <summary>
        /// Gets the google mobile ads client.
        /// </summary>
        /// <returns>The google mobile ads client.</returns>
        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(IAdListener listener)
        {
#if (UNITY_ANDROID && !UNITY_EDITOR) || (UNITY_EDITOR && PLATFORM_SUPPORT_GMA)
            return new GoogleMobileAds.Android.AndroidBannerClient(listener);
#elif UNITY_IOS && !UNITY_EDITOR
            return new IOS.IOSBannerClient(listener);
#elif UNITY_EDITOR            
            return new Editor.EditorClient(listener);
#else
            return null;
#endif
        }

        /// <summary>
        /// Gets the google mobile ads client.
        /// </summary>
        /// <returns>The google mobile ads client.</returns>
        internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(IAdListener listener)
        {
#if (UNITY_ANDROID && !UNITY_EDITOR) || (UNITY_EDITOR && PLATFORM_SUPPORT_GMA)
            return new GoogleMobileAds.Android.AndroidInterstitialClient(listener);
#elif UNITY_IOS && !UNITY_EDITOR
            return new IOS.IOSInterstitialClient(listener);
#elif UNITY_EDITOR            
            return new Editor.EditorClient(listener);
#else
            return null;
#endif
        }

        #endregion
    }

    #endregion
}
#endif
