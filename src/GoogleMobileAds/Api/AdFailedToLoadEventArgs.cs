#if UNITY_ANDROID || UNITY_IOS
namespace GoogleMobileAds.Api
{
    using System;

    #region AdFailedToLoadEventArgs class
    /// <summary>
    /// Ad failed to load event arguments.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        #region public properties

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string Message { get; set; }

        #endregion
    }
    #endregion
}
#endif
