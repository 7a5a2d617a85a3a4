/*
 * Drives the game through Host and checks the ad flow by its printed log and by the AdsController
 * left in the scene. The checks cover which ad unit each event shows, that an interstitial is
 * requested and loaded again after it closes, and that finished videos pay money or open levels.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void TopBannerShowsOneControllerStaysAndEverySceneLoadOffersTheLargeInterstitial()
    {
        string output = Host.Run("wait 0.1;show");
        Assert.Contains("EditorClient: show banner top-banner-unit", output);
        Assert.Matches("console: .*Banner loaded", output);
        AdsController ads = Host.Find<AdsController>();
        // Zero keeps Unity Ads videos out of the rest of this test; the next test shows that 100
        // picks Unity Ads.
        ads.unityAdsChance = 0;

        output = Host.Do("scene FirstScene;wait 0.1;scene LevelSelect;wait 0.1");
        // Assert.Single also proves that the controller outlived both scene loads and that no
        // second one was made.
        Assert.Same(ads, Assert.Single(Object.FindObjectsOfType<AdsController>()));
        Assert.Equal(2, Regex.Matches(output, "show interstitial large-banner-unit").Count);
        // The (.*\n)* groups let other log lines fall between, so only the order close, request,
        // loaded is checked.
        Assert.Matches("closed interstitial large-banner-unit\n(.*\n)*Requesting large banner\n(.*\n)*Large banner loaded", output);
    }

    [Fact]
    public void MixedAdIsUnityAdsOrGoogleAndNoneWhileOneShows()
    {
        Host.Run("wait 0.1");
        AdsController ads = Host.Find<AdsController>();
        ads.unityAdsChance = 100;
        Assert.Contains("Unity Ads: playing defaultZone", Host.Capture(ads.TryToShowMixedBanner));
        ads.unityAdsChance = 0;
        // The second call comes while the first interstitial is still open, so exactly one show
        // line is expected from the pair.
        string output = Host.Capture(ads.TryToShowMixedBanner) + Host.Capture(ads.TryToShowMixedBanner);
        Assert.Single(Regex.Matches(output, "show interstitial mixed-banner-unit"));
        output = Host.Do("wait 0.1");
        Assert.Contains("closed interstitial mixed-banner-unit", output);
        Assert.Contains("Mixed banner loaded", output);
    }

    [Fact]
    public void FinishedVideoAddsMoney()
    {
        string output = Host.Run("tap Play;wait 0.1;tap GetMoney;show", "balance=50");
        Assert.Contains("Video finished", output);
        // 50 saved plus one finished video gives 250, so a video pays 200; the \\n matches a
        // backslash and an n in the output, not a line break.
        Assert.Contains("lblBalance: Balance:\\n250$", output);
    }

    [Fact]
    public void VideosOpenLevelTwoThenThreeThenNothing()
    {
        // Each wait 0.02 is one frame; the first video opens level two only.
        Host.Run("wait 0.1;scene Lvl;wait 0.02;tap OpenLevel;wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("lvl2"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl3"));
        Assert.Contains("Level loaded 3", Host.Do("wait 0.02;tap OpenLevel;wait 0.02"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl3"));
        // A third video after lvl2 and lvl3 are set loads no level.
        Assert.DoesNotContain("Level loaded", Host.Do("wait 0.02;tap OpenLevel;wait 0.02"));
    }
}
