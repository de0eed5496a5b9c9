/*
 * Checks saving and continuing. The test builds a state with a crafted base and chest, equipped
 * gear, moved meat and a placed bonfire, then saves and loads it in the same Game. A second Game
 * on the same prefs file loads it again as after a restart, and a final new game resets
 * everything. Inventory compares contents by collecting only icon and amount lines with the
 * inventory open.
 */
using System.Linq;
using Xunit;

public class SaveTests
{
    private static string Inventory(Game game)
    {
        game.Run("key I");
        // Only icon and amount lines are kept, so slot backgrounds and selection state do not
        // enter the comparison.
        string shown = string.Join("\n", game.Run("show").Split('\n').Where(l => l.Contains("/Icon [") || l.Contains("/Amount \"")));
        game.Run("key I");
        return shown;
    }

    [Fact]
    public void J16_SaveThenContinueInTheSameRunAndAfterARestart()
    {
        Game game = new Game();
        game.Run(Game.New + "\nsend Database MakingButt 14\nwait 1\nsend Database MakingButt 28\nwait 1");
        game.Run("key I\nclick slot2.0\nclick Weapon\nclick slot3.1\nclick Chest\nclick slot1.1\nclick slot3.3\nclick slot2.3\nclick OffHand\nkey I");
        game.Run("go Floor 2\nwait 0.1\nkey O\nkey I\nclick slot3.0\nclick OffHand\nkey I\ngo Trunk 3");
        string position = game.Get("Player Transform.position");
        string saved = Inventory(game);
        // Recipes 14 and 28 together take 20 metall, 500 to 480.
        Assert.Contains(Game.Slots + "slot0.0/Amount \"480\"", saved);
        game.Run("send UI SavePress\nsend UI MenuPress\nwait 1");
        Assert.Equal("True", game.Get("Continue Button.interactable"));
        game.Run("send Menu LoadGame\nwait 1");
        string loaded = Inventory(game);
        foreach (string stack in new[] { "[metall]", "\"480\"", "[leather]", "\"490\"", "[dragon fire]", "[pick]", "[torch]", "OffHand/Icon [base]" })
            Assert.Contains(stack, loaded);
        // Contains allows any order, and the equal line count rules out extra or missing stacks.
        Assert.Equal(saved.Split('\n').Length, loaded.Split('\n').Length);
        Assert.Equal(position, game.Get("Player Transform.position"));
        Assert.Equal("axe 1", game.Get("Weapon EquipController.item"));
        Assert.Equal("simple chest 1", game.Get("Chest EquipController.item"));
        Assert.Equal("\"Arm: 20\"", game.Shown("UI/ArmorText"));
        AssertFireBackAndBaseInHand(game);

        // Passing PrefsFile keeps the saved file, where the default constructor starts from a
        // deleted temp file.
        Game restarted = new Game(game.PrefsFile);
        Assert.Equal("True", restarted.Get("Continue Button.interactable"));
        restarted.Run("send Menu LoadGame\nwait 1");
        // After the restart the inventory must match the same-run load line for line.
        Assert.Equal(loaded, Inventory(restarted));
        Assert.Equal(position, restarted.Get("Player Transform.position"));
        Assert.Equal("axe 1", restarted.Get("Weapon EquipController.item"));
        AssertFireBackAndBaseInHand(restarted);

        restarted.Run("send UI MenuPress\nwait 1\nsend Menu NewGame\nwait 1");
        Assert.Contains(Game.Slots + "slot2.0/Icon [axe]", Inventory(restarted));
        // A new game drops the placed bonfire, so get prints an error.
        Assert.Contains("error", restarted.Run("get Bonfire(Clone) Transform.position"));
    }

    /// <summary>The placed bonfire is a fire again, and the base held at the save can be placed.</summary>
    private static void AssertFireBackAndBaseInHand(Game game)
    {
        // The bonfire is back at the spot where it was placed before the save.
        Assert.Equal("(0.00, 0.00, 0.48)", game.Get("Bonfire(Clone) Transform.position"));
        Assert.Equal("True", game.Get("Bonfire(Clone) Light.enabled"));
        Assert.Equal("True", game.Get("Flames GameObject.activeInHierarchy"));
        // Standing at Floor and pressing O places the base that was in hand at the save. It must
        // print no exception and leave OffHand at 0.
        Assert.DoesNotContain("Exception", game.Run("go Ore 3\ngo Floor 2\nwait 0.2\nkey O"));
        Assert.Equal("0", game.Get("OffHand EquipController.item").Split(' ')[^1]);
    }
}
