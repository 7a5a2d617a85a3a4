// Stand-in for the Google Mobile Ads plug-in's editor client: no network, ads load and close a frame later.
using System;
using System.Collections;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Editor
{
    public class EditorClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Runs the network's and the viewer's answers on a later frame, across scene loads.
        /// </summary>
        class Later : MonoBehaviour
        {
            static Later runner;

            IEnumerator Run(Action action)
            {
                yield return null;
                action();
            }

            public static void Do(Action action)
            {
                if (runner == null)
                {
                    var go = new GameObject("EditorClient");
                    DontDestroyOnLoad(go);
                    runner = go.AddComponent<Later>();
                }
                runner.StartCoroutine(runner.Run(action));
            }
        }

        readonly IAdListener listener;
        string kind, adUnitId;
        bool loaded, destroyed;

        public EditorClient(IAdListener listener)
        {
            this.listener = listener;
        }

        void Log(string what) => Debug.Log("EditorClient: " + what + " " + kind + " " + adUnitId);

        public void CreateBannerView(string adUnitId, AdPosition position)
        {
            kind = "banner";
            this.adUnitId = adUnitId;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            kind = "interstitial";
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// The request is ignored and every load succeeds a frame later without a network, whereas
        /// the real SDK sends the request and can report a failure.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Log("load");
            Later.Do(() =>
            {
                if (destroyed)
                    return;
                loaded = true;
                listener.OnAdLoaded();
            });
        }

        public bool IsLoaded() => loaded;

        public void ShowBannerView() => Log("show");

        public void ShowInterstitial()
        {
            if (!loaded)
                return;
            Log("show");
            loaded = false;
            listener.OnAdOpened();
            // The ad closes by itself on the next frame, while a real interstitial stays open
            // until the viewer dismisses it.
            Later.Do(() =>
            {
                Log("closed");
                listener.OnAdClosed();
            });
        }

        public void DestroyBannerView() => Destroy();
        public void DestroyInterstitial() => Destroy();

        void Destroy()
        {
            Log("destroy");
            destroyed = true;
        }
    }
}
