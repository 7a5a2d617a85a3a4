/*
 * Drives the game through Host with semicolon-separated scripts (tap, press, tilt, wait, scene,
 * show) plus key=value PlayerPrefs settings, then checks PlayerPrefs, live MotoAI objects and the
 * text lines that "show" writes. Run starts a script, Do continues the same session, Restart takes
 * extra flags, and Place moves a rider to an x and z position. Every test after the first loads
 * the Game scene and reads state through Host.Game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Rivals are the MotoAI objects with AI set; the list is rebuilt on each read, so indexed use
    /// across reads depends on the find returning them in the same order.
    /// </summary>
    static MotoAI[] Rivals => Object.FindObjectsOfType<MotoAI>().Where(m => m.AI).ToArray();

    [Fact]
    public void OpenIconSavesLevelAndLoadsGameThroughTheLoadingBar()
    {
        // The 0.25 loading bar is captured by "show" 0.04 s after tapping Level1.
        string output = Host.Run("tap Play;wait 0.1;tap Level1;wait 0.04;show;wait 0.1", "levelOpened1=1");
        Assert.Contains("loadMenu shown", output);
        Assert.Contains("loadBar bar: 0.25", output);
        Assert.Equal(1, PlayerPrefs.GetInt("levelNum"));
        Assert.NotNull(Host.Game);
    }

    [Fact]
    public void RaceSetUpFollowsLevelSpeedAndHealth()
    {
        Host.Run("scene Game;wait 0.02", "levelNum=2", "speed=22", "health=5");
        Assert.Equal(2000, Host.Game.finish.transform.position.z);
        Assert.Equal(22, Host.Game.player.speed);
        // Nitro speed is 1.25 times the set speed: 22 × 1.25 = 27.5.
        Assert.Equal(27.5f, Host.Game.player.nitroSpeed);
        Assert.Equal(11, Object.FindObjectsOfType<MotoAI>().Length);
        // Rival speeds come from the band 20 to 22 when speed is 22.
        Assert.All(Rivals, r => Assert.InRange(r.speed, 20f, 22f));
        Assert.Equal(5, Host.Game.me.lifes);
    }

    [Fact]
    public void ThePlayerRidesSteersBurnsNitroAndSwings()
    {
        Host.Run("scene Game;wait 1");
        MotoAI player = Host.Game.player;
        Assert.InRange(player.transform.position.z, 10f, 11f);
        // D steers right, LeftShift burns nitro and RightArrow swings the right weapon.
        Host.Do("press D;press LeftShift;press RightArrow;wait 0.1");
        Assert.True(player.rightWeapon.activeSelf);
        Host.Do("wait 0.5");
        // The swing lasts less than 0.6 s, so the weapon is hidden again.
        Assert.False(player.rightWeapon.activeSelf);
        Assert.True(player.transform.position.x > 0);
        Assert.True(player.currentSpeed > 20);
        Assert.InRange(player.nitroStock, 4.3f, 4.5f);
    }

    [Fact]
    public void ButtonsAndTiltSteerAndBurnAndSwingsKeepTheirCooldown()
    {
        Host.Restart("scene Game;wait 0.1;tilt -1;tap NitroOn;wait 0.5;tap NitroOff;tap AttackLeft;wait 0.1;tap AttackRight", "--tilt");
        MotoAI player = Host.Game.player;
        Assert.True(player.transform.position.x < -1);
        Assert.InRange(player.nitroStock, 4.4f, 4.6f);
        Assert.True(player.leftWeapon.activeSelf);
        // The right swing tapped 0.1 s after the left one is ignored during the cooldown, and it
        // works again after 0.5 s.
        Assert.False(player.rightWeapon.activeSelf);
        Host.Do("wait 0.5;press RightArrow;wait 0.02");
        Assert.True(player.rightWeapon.activeSelf);
    }

    [Fact]
    public void PlacesFollowDistanceAndTheArrowTheNearestRivalBehind()
    {
        Host.Run("scene Game;wait 0.1");
        MotoAI player = Host.Game.player;
        float z = player.transform.position.z;
        for (int i = 0; i < Rivals.Length; i++)
            Host.Place(Rivals[i], 0, z + 100 + 10 * i);
        Host.Place(Rivals[0], 5, z - 8);
        Host.Do("wait 0.1");
        Assert.Equal(6, player.place);
        Assert.Equal(7, Rivals[0].place);
        Arrow arrow = Host.Find<Arrow>();
        // Rivals[0] is 8 behind and to the right at x 5, so the arrow sits far to the right.
        Assert.True(arrow.GetComponent<RectTransform>().anchoredPosition.x > 400);
        Host.Place(Rivals[0], 0, z - 20);
        Host.Do("wait 0.1");
        // Once that rival is 20 behind, the arrow is hidden.
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void HudBarsFollowLifesAndNitro()
    {
        Host.Run("scene Game;wait 0.1;press LeftShift;wait 1");
        Host.Game.me.Shoted(1);
        string output = Host.Do("wait 0.02;show");
        // 0.67 is two of three lives after one hit.
        Assert.Contains("hp bar: 0.67", output);
        Assert.Contains("nitro bar: 0.80", output);

        ProgressBar hp = Host.Game.hp;
        hp.horizontal = false;
        hp.SetVal(1);
        Rect bar = hp.GetComponent<RectTransform>().rect, fill = hp.mask.rect;
        Assert.Equal(bar.width, fill.width);
        // With horizontal off, SetVal(1) leaves the fill at full width but a third of the bar's
        // height, with its centre pushed down so it lines up with the bar's bottom edge.
        Assert.Equal(bar.height / 3, fill.height, 3);
        Assert.Equal((fill.height - bar.height) / 2, hp.mask.localPosition.y, 3);
    }

    [Fact]
    public void CrossingTheFinishPaysOnceAfterThreeSeconds()
    {
        Host.Run("scene Game;wait 0.1", "levelNum=1", "balance=50");
        Host.Place(Host.Game.player, 0, 1495);
        Host.Do("wait 1");
        // One second after crossing, no pay has been given yet.
        Assert.Equal(50, PlayerPrefs.GetInt("balance"));
        string output = Host.Do("wait 2.5;show;wait 1");
        Assert.Contains("placeText: 1 place! 400$", output);
        Assert.Contains("winMenu shown", output);
        Assert.Equal(0, Time.timeScale);
        // 50 + 400 = 450, paid once.
        Assert.Equal(450, PlayerPrefs.GetInt("balance"));
    }

    [Fact]
    public void FinishingFourthOrLowerShowsTheFailMenuAndNoNegativePay()
    {
        Host.Run("scene Game;wait 0.1", "balance=50");
        Host.Place(Host.Game.player, 0, 995);
        foreach (MotoAI rival in Rivals.Take(5))
            Host.Place(rival, 0, 1100);
        string output = Host.Do("wait 4;show");
        Assert.Contains("placeText: 6 place! 0$", output);
        Assert.Contains("failMenu shown", output);
        Assert.DoesNotContain("winMenu", output);
        // Sixth place pays 0$, so the balance stays 50.
        Assert.Equal(50, PlayerPrefs.GetInt("balance"));
    }

    [Fact]
    public void ThePlayersCrashFailsTheRaceAndRestartGoesBackToLevelSelect()
    {
        Host.Run("scene Game;wait 0.1");
        MotoAI player = Host.Game.player;
        Host.Game.me.Shoted(3);
        // The fail menu appears between 1.9 and 2.1 s after the third hit.
        string output = Host.Do("wait 1.9;show");
        Assert.DoesNotContain("failMenu", output);
        output = Host.Do("wait 0.2;show");
        Assert.Contains("failMenu shown", output);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(16, player.place);
        // Unity's equality reports the destroyed player as null, yet its place field is still
        // readable.
        Assert.True(player == null);

        output = Host.Do("tap Restart;wait 0.02;show;wait 0.1;show");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("loadMenu shown", output);
        // The escaped "\\n" matches a literal backslash-n in the output.
        Assert.Contains("lblBalance: Balance:\\n0$", output);
    }

    [Fact]
    public void AdsRotateMixedThenAVideoEveryFourthTime()
    {
        Host.Run("wait 0.1;scene Game", "point=2");
        Host.Find<Ader>().adTime = 1;
        string output = Host.Do("wait 1.1");
        Assert.Matches("playing defaultZone|show interstitial mixed-banner-unit", output);
        // point=2 becomes 3 after the first ad, and the next ad plays the video and resets it to
        // 0.
        Assert.Equal(3, PlayerPrefs.GetInt("point"));
        output = Host.Do("wait 1");
        Assert.Contains("playing rewardedVideoZone", output);
        Assert.Equal(0, PlayerPrefs.GetInt("point"));
    }
}
