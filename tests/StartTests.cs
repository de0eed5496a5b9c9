/*
 * Checks the menu on a fresh prefs file and the state right after a new game: starting stacks,
 * single items, HUD texts, the dragon's hp and hunger over the first minute.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void J1_MenuOnFreshPrefsThenNewGame()
    {
        Game game = new Game();
        // With no save yet, Continue is disabled and its label is drawn at half alpha.
        Assert.Equal("False", game.Get("Continue Button.interactable"));
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 0.500)", game.Get("Label Text.color"));
        Assert.Contains("OpenURL market://search?q=pub:example-studio", game.Run("send Menu MoreApps"));
        Assert.Contains("OpenURL market://details?id=com.example.wintersurvival", game.Run("send Menu ReviewApps"));
        game.Run(Game.New);
        Assert.Equal("100", game.Get("Player PlayerController.currHp"));
    }

    [Fact]
    public void J2_NewGameHoldsTheStartItemsAndHud()
    {
        Game game = new Game();
        game.Run(Game.New + "\nkey I");
        Assert.Contains("UI/MobileControl/Pickup(Clone) [metall]", game.Run("show"));
        // Destroying the first pickup notice brings up the next one, for the bonfire.
        game.Run("send Pickup(Clone) Destro");
        string shown = game.Run("show");
        Assert.DoesNotContain("Pickup(Clone) [metall]", shown);
        Assert.Contains("UI/MobileControl/Pickup(Clone) [bonfire]", shown);
        string[] stacks = { "metall", "wood", "stone", "leather", "mithril", "dragon fire" };
        for (int k = 0; k < 6; k++)
        {
            // k / 4 and k % 4 give row and column, so k = 5 maps to slot1.1, dragon fire.
            string slot = Game.Slots + "slot" + k / 4 + "." + k % 4;
            Assert.Contains(slot + "/Icon [" + stacks[k] + "]", shown);
            Assert.Contains(slot + "/Amount \"500\"", shown);
        }
        string[] singles = { "1.2/Icon [raw meat]", "1.3/Icon [raw meat]", "2.0/Icon [axe]", "2.1/Icon [pick]", "2.2/Icon [torch]", "2.3/Icon [bonfire]" };
        foreach (string single in singles) Assert.Contains(Game.Slots + "slot" + single, shown);
        foreach (string hud in new[] { "HP: 100", "Food: 99", "Cold: 0", "Arm: 0", "Kill the dragon" })
            Assert.Contains("\"" + hud + "\"", shown);
        Assert.Equal("300", game.Get("Dragon(Clone) BeastController.currHp"));
        game.Run("wait 60");
        // Sixty seconds take food from 99 to 84.
        Assert.Contains("\"Food: 84\"", game.Run("show"));
    }
}
