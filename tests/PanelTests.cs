/*
 * Works the UI panels through sent messages: inventory tabs, map, pause, bag, save lock, menu,
 * rewarded videos and the like prompt. Frozen time is checked by reading currHungry before and
 * after a wait. Hunger must stay equal while a panel is open and drop once it closes. Items counts
 * pickup notices to measure how many items a reward gave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    /// <summary>Items added so far: each AddItem shows a pickup.</summary>
    private static int Items()
    {
        // No active filter here, so every Pickup(Clone) in the scene counts, shown or not.
        return Engine.SceneObjects.Count(o => o.name == "Pickup(Clone)");
    }

    [Fact]
    public void J19_InventoryTabsMapPauseBagSaveLockAndMenu()
    {
        Game game = new Game();
        game.Run(Game.New + "\nkey I");
        Assert.Equal("[axe]", game.Shown("UI/InventoryCanvas/Inventory/slot2.0/Icon"));
        game.Run("send UI ChangeBtnLayer 1");
        Assert.Equal("\"Craft\"", game.Shown("UI/CraftTab/Title"));
        // The craft tab hides the equip canvas, and switching back to tab 0 shows it again.
        Assert.DoesNotContain("UI/InventoryCanvas/EquipCanvas", game.Run("show"));
        Assert.Equal("(75.00, 63.00)", game.Get("CraftButton RectTransform.sizeDelta"));
        game.Run("send UI ChangeBtnLayer 0");
        Assert.Contains("UI/InventoryCanvas/EquipCanvas/Weapon", game.Run("show"));
        game.Run("key I");
        string closed = game.Run("show");
        Assert.DoesNotContain("UI/InventoryCanvas", closed);
        game.Run("send UI MapButt");
        Assert.Contains("UI/Map/MapImage", game.Run("show"));
        game.Run("send UI MapButt");
        Assert.DoesNotContain("UI/Map", game.Run("show"));

        // The pause press plus the panel's TimeScaleEvent stop time, so 10 s pass with hunger
        // unchanged.
        game.Run("send UI PausePress\nsend PausePanel TimeScaleEvent");
        float food = game.Number("Player PlayerController.currHungry");
        game.Run("wait 10");
        Assert.Equal(food, game.Number("Player PlayerController.currHungry"));
        game.Run("send UI Resume\nwait 1");
        Assert.True(game.Number("Player PlayerController.currHungry") < food);

        game.Run("send UI BagButton");
        Assert.Equal("\"\"", game.Shown("UI/BagPanel/AmmoCount"));
        food = game.Number("Player PlayerController.currHungry");
        game.Run("wait 5");
        Assert.Equal(food, game.Number("Player PlayerController.currHungry"));
        game.Run("send UI CloseLayer\nwait 1");
        // Hunger falls again only after CloseLayer, so the bag panel also holds time.
        Assert.True(game.Number("Player PlayerController.currHungry") < food);
        Assert.DoesNotContain("EquipCanvas", game.Run("show"));

        game.Run("send UI SaveBtn");
        Assert.Equal("\"Saving is locked\"", game.Shown("UI/SaveLock/Label"));
        game.Run("send UI MenuPress\nwait 1");
        Assert.Equal("example-studio", game.Get("Menu MenuController.moreApps"));
    }

    [Fact]
    public void J20_RewardsWithACooldownAndTheLikeUsPrompt()
    {
        Game game = new Game();
        game.Run(Game.New);
        int items = Items();
        game.Run("send UI RewardedVideo\nwait 1");
        // A finished video gives 2 to 4 items, and one second later the timer reads 97%.
        Assert.InRange(Items() - items, 2, 4);
        Assert.Equal("97%", game.Shown("UI/RewardTimer"));
        items = Items();
        // A press during the cooldown gives nothing even after 31 s. A press after that wait pays
        // again, and an immediate fourth press gives nothing.
        game.Run("send UI RewardedVideo\nwait 31");
        Assert.Equal(items, Items());
        game.Run("send UI RewardedVideo\nwait 1");
        Assert.InRange(Items() - items, 2, 4);
        items = Items();
        game.Run("send UI RewardedVideo\nwait 1");
        Assert.Equal(items, Items());

        game.Run("wait 180");
        // After 180 s more the like prompt opens with the shade on.
        Assert.Equal("True", game.Get("Shade Image.enabled"));
        Assert.Equal("Res: True", game.Get("LikePanel Animator.parameters"));
        game.Run("send LikePanel TimeScaleEvent");
        float food = game.Number("Player PlayerController.currHungry");
        game.Run("wait 5");
        Assert.Equal(food, game.Number("Player PlayerController.currHungry"));
        items = Items();
        Assert.Contains("OpenURL https://www.example.com/like-winter-survival", game.Run("send UI LikeUs 1"));
        // Accepting the like gives exactly 30 items and clears the shade.
        Assert.Equal(30, Items() - items);
        Assert.Equal("False", game.Get("Shade Image.enabled"));
        game.Run("wait 1");
        Assert.True(game.Number("Player PlayerController.currHungry") < food);
        game.Run("send UI MenuPress\nwait 1\nsend Menu NewGame\nwait 1");
        // A new game does not bring the prompt back.
        Assert.Equal("False", game.Get("Shade Image.enabled"));

        Assert.Contains("OpenURL https://www.facebook.example/gamepage", game.Run("send UI FB"));
        Assert.Contains("OpenURL https://www.vk.example/gamepage", game.Run("send UI VK"));
    }
}
