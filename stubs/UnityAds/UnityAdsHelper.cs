// Stand-in for the Unity Ads helper script: starts Unity Ads from its settings asset and reports how an ad ended.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
    public static Action onFinished, onSkipped;

    public static void Initialize()
    {
        var settings = (UnityAdsSettings)Resources.Load("UnityAdsSettings");
        Advertisement.Initialize(settings.androidGameId);
    }

    public static bool IsReady(string zone) => Advertisement.IsReady(zone);

    public static void ShowAd(string zone)
    {
        Advertisement.Show(zone, result =>
        {
            if (result == ShowResult.Finished)
                onFinished?.Invoke();
            else if (result == ShowResult.Skipped)
                onSkipped?.Invoke();
        });
    }
}
