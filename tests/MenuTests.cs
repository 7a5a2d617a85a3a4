/*
 * Plays the title and level-select menus through Host with chosen PlayerPrefs and reads the
 * printed labels and the saved prefs. The expected figures show the upgrade prices: speed 21 shows
 * 125mph and costs 4000, speed 22 shows 130mph and costs 6000, health 4 costs 2000 and health 5
 * costs 3000, and level n costs n times 1000.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleScreenPlayOpensLevelSelectAndEscapeQuits()
    {
        string output = Host.Run("tap Play;wait 0.1;show;scene FirstScene;press Escape;wait 0.1;show");
        Assert.Contains("lblBalance: Balance:\\n0$", output);
        // The trailing show prints nothing, so the run stops once Quit is printed after Escape on
        // the title scene.
        Assert.EndsWith("Quit\n", output);
    }

    [Fact]
    public void LevelSelectShowsSavedValuesAndEscapeGoesBack()
    {
        string output = Host.Run("tap Play;wait 0.1;show", "balance=1234", "speed=22", "health=4", "levelOpened2=1");
        Assert.Contains("lblBalance: Balance:\\n1234$", output);
        Assert.Contains("lblMaxSpeed: Max speed: 130mph", output);
        Assert.Contains("lblUpgradeSpeedCost: Upgrade (6000$)", output);
        Assert.Contains("lblHealth: Health: 4", output);
        Assert.Contains("lblUpgradeHealthCost: Upgrade (2000$)", output);
        Assert.Contains("Level1Cost: 1000$", output);
        // levelOpened2=1 hides level two's price; no level 0 price is shown at all.
        Assert.DoesNotContain("Level2Cost", output);
        Assert.Contains("Level3Cost: 3000$", output);
        Assert.DoesNotContain("Level0Cost", output);

        // Restart keeps the prefs saved above, and Escape from level select leads back to the
        // title scene.
        Host.Restart("tap Play;wait 0.1;press Escape;wait 0.1");
        Assert.NotNull(Host.Find<FirstScene>());
    }

    [Fact]
    public void SpeedUpgradePaysOnceThenBalanceIsShort()
    {
        // 2500 pays the 2000 upgrade to speed 21, leaving 500, which is short of the next 4000, so
        // the second tap changes nothing.
        string output = Host.Run("tap Play;wait 0.1;tap UpgradeSpeed;show;tap UpgradeSpeed;show", "balance=2500");
        Assert.Contains("Balance:\\n500$", output);
        Assert.Contains("Max speed: 125mph", output);
        Assert.Contains("lblUpgradeSpeedCost: Upgrade (4000$)", output);
        Assert.Equal(21, PlayerPrefs.GetInt("speed"));
        Assert.Equal(500, PlayerPrefs.GetInt("balance"));
    }

    [Fact]
    public void HealthUpgradePaysOnceThenBalanceIsShort()
    {
        // From health 4, 2000 is paid, leaving 500 against the next price of 3000.
        string output = Host.Run("tap Play;wait 0.1;tap UpgradeHealth;tap UpgradeHealth;show", "balance=2500", "health=4");
        Assert.Contains("Balance:\\n500$", output);
        Assert.Contains("lblHealth: Health: 5", output);
        Assert.Contains("lblUpgradeHealthCost: Upgrade (3000$)", output);
    }

    [Fact]
    public void BoughtLevelStaysOpenAfterARestartAndTooLittleBuysNothing()
    {
        Host.Run("tap Play;wait 0.1;tap Level2", "balance=2500");
        // Level two bought for 2000 in the first run stays hidden after the restart; the 500 left
        // can't buy level three at 3000.
        string output = Host.Restart("tap Play;wait 0.1;tap Level3;show");
        Assert.DoesNotContain("Level2Cost", output);
        Assert.Contains("Level3Cost: 3000$", output);
        Assert.Contains("Balance:\\n500$", output);
        Assert.Equal(0, PlayerPrefs.GetInt("levelOpened3"));
    }
}
