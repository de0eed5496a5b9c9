/*
 * Checks inventory handling through click, hold and release on slot and equip names. A click
 * selects a slot's item, and the next click on another slot or equip target moves, swaps, equips,
 * eats or trashes it. Slots are named row.column in a four-wide grid. Assertions read icons by
 * path from the output of show.
 */
using Xunit;

public class InventoryTests
{
    [Fact]
    public void J3_MoveSwapAndLongPressDescription()
    {
        Game game = new Game();
        game.Run(Game.New + "\nkey I\nclick slot2.0\nclick slot3.3");
        Assert.Equal("[axe]", game.Shown(Game.Slots + "slot3.3/Icon"));
        Assert.Equal("", game.Shown(Game.Slots + "slot2.0/Icon"));
        // Clicking an occupied slot swaps: the pick that was in 2.1 goes to 3.3.
        game.Run("click slot3.3\nclick slot2.1");
        Assert.Equal("[axe]", game.Shown(Game.Slots + "slot2.1/Icon"));
        Assert.Equal("[pick]", game.Shown(Game.Slots + "slot3.3/Icon"));
        // Holding for one second shows the description, and releasing removes the whole FastInfo
        // element.
        game.Run("hold slot0.1\nwait 1");
        Assert.Equal("\"Used in crafting\"", game.Shown("UI/FastInfo/Description"));
        game.Run("release slot0.1");
        Assert.DoesNotContain("UI/FastInfo", game.Run("show"));
        game.Run("click slot3.0");
        Assert.Equal("False", game.Get("Inventory InventoryController.selecteditem"));
        // Closing the inventory drops a pick and shows its slot unselected, icon kept.
        game.Run("click slot2.1\nkey I\nkey I");
        // Passing the slot's own path returns its line, which shows the slot background and not
        // the icon.
        Assert.Equal("[inactive_icon_field]", game.Shown(Game.Slots + "slot2.1"));
        Assert.Equal("[axe]", game.Shown(Game.Slots + "slot2.1/Icon"));
    }

    [Fact]
    public void J4_EquipTwoHandedArmourRefusalAndUnequip()
    {
        Game game = new Game();
        game.Run(Game.New + "\nkey I\nclick slot2.0\nclick Weapon\nclick slot2.2\nclick OffHand");
        Assert.Equal("[axe]", game.Shown("UI/InventoryCanvas/EquipCanvas/Weapon/Icon"));
        Assert.Equal("[torch]", game.Shown("UI/InventoryCanvas/EquipCanvas/OffHand/Icon"));
        // Recipe 0's bow is two-handed. Equipping it sends the axe back to 2.0 and clears OffHand,
        // returning the torch to 2.2.
        game.Run("send Database MakingButt 0\nwait 1\nclick slot2.0\nclick Weapon");
        Assert.Equal("[bow]", game.Shown("UI/InventoryCanvas/EquipCanvas/Weapon/Icon"));
        Assert.Equal("[axe]", game.Shown(Game.Slots + "slot2.0/Icon"));
        Assert.Equal("[torch]", game.Shown(Game.Slots + "slot2.2/Icon"));
        Assert.Equal("", game.Shown("UI/InventoryCanvas/EquipCanvas/OffHand/Icon"));
        game.Run("send Database MakingButt 28\nwait 1\nclick slot3.0\nclick Chest");
        // Recipe 28 crafts a chest piece worth 20 armour.
        Assert.Contains("\"Arm: 20\"", game.Run("show"));
        game.Run("click Weapon\nclick slot3.3");
        // The unequipped bow goes to the first free slot, 3.0, not to the clicked 3.3.
        Assert.Equal("[bow]", game.Shown(Game.Slots + "slot3.0/Icon"));
        Assert.Equal("", game.Shown("UI/InventoryCanvas/EquipCanvas/Weapon/Icon"));

        Game refused = new Game();
        refused.Run(Game.New + "\nkey I\nclick slot2.1\nclick Chest");
        // A pick cannot go on Chest, so it stays in slot2.1.
        Assert.Equal("", refused.Shown("UI/InventoryCanvas/EquipCanvas/Chest/Icon"));
        Assert.Equal("[pick]", refused.Shown(Game.Slots + "slot2.1/Icon"));
    }

    [Fact]
    public void J4_ClosingTheInventoryShowsTheWeaponsHand()
    {
        Game game = Game.Armed("slot2.0");
        // Right after Armed closes the inventory the axe mesh is still off; it turns on within the
        // next second.
        Assert.Equal("False", game.Get("AxeMesh MeshRenderer.enabled"));
        game.Run("wait 1");
        Assert.Equal("True", game.Get("AxeMesh MeshRenderer.enabled"));
    }

    [Fact]
    public void J5_EatingRawMeatFeeds20()
    {
        Game game = new Game();
        game.Run(Game.New + "\nwait 100\nkey I\nclick slot1.2\nclick Head");
        // After 100 s food has fallen from 99 to 74, and raw meat adds 20, making 94.
        Assert.Equal("\"Food: 94\"", game.Shown("UI/FoodText"));
        Assert.Equal("", game.Shown(Game.Slots + "slot1.2/Icon"));
        Assert.Equal("[raw meat]", game.Shown(Game.Slots + "slot1.3/Icon"));
        // The meat is eaten, not equipped, so Head stays empty and only the second meat in 1.3
        // remains.
        Assert.Equal("", game.Shown("UI/InventoryCanvas/EquipCanvas/Head/Icon"));
    }

    [Fact]
    public void J6_ThrowAwayButNeverTheAxeOrPick()
    {
        Game game = new Game();
        game.Run(Game.New + "\nkey I\nclick slot1.1\nclick Trash");
        Assert.Equal("", game.Shown(Game.Slots + "slot1.1/Icon"));
        game.Run("click slot2.0\nclick Trash");
        // Trash refuses the axe, so it stays in slot2.0.
        Assert.Equal("[axe]", game.Shown(Game.Slots + "slot2.0/Icon"));

        Game torch = new Game();
        // The second OffHand click selects the equipped torch, and Trash then discards it from
        // hand and grid.
        torch.Run(Game.New + "\nkey I\nclick slot2.2\nclick OffHand\nclick OffHand\nclick Trash");
        Assert.Equal("", torch.Shown("UI/InventoryCanvas/EquipCanvas/OffHand/Icon"));
        Assert.Equal("", torch.Shown(Game.Slots + "slot2.2/Icon"));
        Assert.Equal("0", torch.Get("OffHand EquipController.item").Split(' ')[^1]);
    }
}
