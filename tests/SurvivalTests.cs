/*
 * Checks hunger, cold and their cost to health, how gear and a fire change the cold rate, and
 * death with the ad revive. ColdRise measures currFreeze over ten seconds after a given setup. The
 * last test sets the advertisement's next result and restores it in finally.
 */
using UnityEngine.Advertisements;
using Xunit;

public class SurvivalTests
{
    [Fact]
    public void J9_HungerAndColdThenColdCostsHealth()
    {
        Game game = new Game();
        game.Run(Game.New + "\nwait 100");
        // After 100 s food reads 74 and cold 80. Thirty seconds more cap cold at 100 and show the
        // warning.
        Assert.Equal("\"Food: 74\"", game.Shown("UI/FoodText"));
        Assert.Equal("\"Cold: 80\"", game.Shown("UI/ColdText"));
        game.Run("wait 30");
        Assert.Equal("\"Cold: 100\"", game.Shown("UI/ColdText"));
        Assert.Equal("\"You are freezing!\"", game.Shown("UI/WarningCold/Label"));
        float hp = game.Number("Player PlayerController.currHp");
        game.Run("wait 2");
        // At full cold health falls one per second, so 2 over 2 s, within a tolerance of 1.
        Assert.Equal(hp - 2, game.Number("Player PlayerController.currHp"), 1);
    }

    [Fact]
    public void J9_TorchOrChestHalveTheColdAndAFireWarms()
    {
        // Bare, cold rises 8 in 10 s, and torch or chest halve that to 4. The 50 s wait first
        // builds about 40 cold so a bonfire 1 unit away has room to lower it by 12.
        Assert.Equal(8, ColdRise(""), 1);
        Assert.Equal(4, ColdRise("key I\nclick slot2.2\nclick OffHand\nkey I"), 1);
        Assert.Equal(4, ColdRise("send Database MakingButt 28\nwait 1\nkey I\nclick slot3.0\nclick Chest\nkey I"), 1);
        Assert.Equal(-12, ColdRise("wait 50\nkey I\nclick slot2.3\nclick OffHand\nkey I\ngo Floor 2\nwait 0.1\nkey O\ngo Bonfire(Clone) 1"), 1);
    }

    private static float ColdRise(string setUp)
    {
        Game game = new Game();
        game.Run(Game.New + "\n" + setUp);
        float before = game.Number("Player PlayerController.currFreeze");
        game.Run("wait 10");
        return game.Number("Player PlayerController.currFreeze") - before;
    }

    [Fact]
    public void J10_DeathAdReviveAndBackToTheMenu()
    {
        // A swing at a tree does not revive a later death.
        Game game = Game.Armed("slot2.0");
        // After 232 s health has run out. The shade shows, and ResNo 1 with a finished ad revives
        // to above 98.
        game.Run("go Trunk 2\nkey O\nsend Player ShowAttack\nwait 232");
        Assert.Equal("\"HP: 0\"", game.Shown("UI/HpText"));
        Assert.Equal("True", game.Get("Shade Image.enabled"));
        game.Run("send UI ResNo 1\nwait 1");
        Assert.True(game.Number("Player PlayerController.currHp") > 98);
        Assert.Equal("False", game.Get("Shade Image.enabled"));
        // 110 s later health is gone again, and ResNo 0 goes back to the menu.
        game.Run("wait 110");
        Assert.Equal("\"HP: 0\"", game.Shown("UI/HpText"));
        game.Run("send UI ResNo 0\nwait 1");
        Assert.Equal("example-studio", game.Get("Menu MenuController.moreApps"));
    }

    [Fact]
    public void UnfinishedAdRevivesNobody()
    {
        Game game = new Game();
        game.Run(Game.New + "\nwait 230");
        Advertisement.NextResult = ShowResult.Skipped;
        try
        {
            game.Run("send UI ResNo 1\nwait 1");
        }
        finally
        {
            // Finished is restored even if the run throws. Tests run one at a time because of the
            // assembly attribute, so later tests see finished ads.
            Advertisement.NextResult = ShowResult.Finished;
        }
        Assert.Equal("\"HP: 0\"", game.Shown("UI/HpText"));
        Assert.Equal("True", game.Get("Shade Image.enabled"));
    }
}
