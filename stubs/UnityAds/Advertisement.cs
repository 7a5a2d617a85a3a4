// Stand-in for Unity Ads' network: an initialized game plays each ad at once to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished,
        Skipped
    }

    public static class Advertisement
    {
        static bool isInitialized;

        public static void Initialize(string gameId)
        {
            Debug.Log("Unity Ads: initialized game " + gameId);
            isInitialized = true;
        }

        public static bool IsReady(string zoneId) => isInitialized;

        /// <summary>
        /// The viewer watches the ad to its end.
        /// </summary>
        public static void Show(string zoneId, Action<ShowResult> resultCallback)
        {
            Debug.Log("Unity Ads: playing " + zoneId);
            resultCallback(ShowResult.Finished);
        }
    }
}
