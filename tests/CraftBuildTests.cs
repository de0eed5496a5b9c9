/*
 * Checks crafting, cooking and building through the inventory grid and component fields. Each Game
 * starts from a fresh prefs file and New, so the starting stacks of 500 are the baseline for every
 * amount. A craft starts when MakingButt is sent with a recipe index, and takes about one second
 * to finish. Placing follows one fixed sequence: open the inventory, move the item to OffHand,
 * close it, stand near a target and press O.
 */
using Xunit;

public class CraftBuildTests
{
    /// <summary>
    /// The bonfire starts in slot2.3. The 0.1 s wait at 2 units from Floor comes before key O
    /// places it.
    /// </summary>
    private const string PlaceBonfire = "key I\nclick slot2.3\nclick OffHand\nkey I\ngo Floor 2\nwait 0.1\nkey O";

    [Fact]
    public void J7_CraftSpendsMaterialsAfterTheBarFills()
    {
        Game game = new Game();
        game.Run(Game.New + "\nkey I\nsend Database MakingButt 0\nwait 0.2");
        // At 0.2 s the craft is still running and nothing has been spent, so slot0.1 still shows
        // 500.
        Assert.Equal("True", game.Get("Database CraftController.make"));
        Assert.Equal("\"500\"", game.Shown(Game.Slots + "slot0.1/Amount"));
        game.Run("wait 1");
        Assert.Equal("[bow]", game.Shown(Game.Slots + "slot3.0/Icon"));
        // When the bar fills, recipe 0 costs ten of slot0.1 (500 to 490) and puts the bow in the
        // first free slot, slot3.0.
        Assert.Equal("\"490\"", game.Shown(Game.Slots + "slot0.1/Amount"));
        // With slot0.1 trashed the materials are gone, so the next craft never starts and slot3.1
        // stays empty.
        game.Run("click slot0.1\nclick Trash\nsend Database MakingButt 0\nwait 1");
        Assert.Equal("False", game.Get("Database CraftController.make"));
        Assert.Equal("", game.Shown(Game.Slots + "slot3.1/Icon"));
    }

    [Fact]
    public void AFullInventoryCraftsNothing()
    {
        Game game = new Game();
        game.Run(Game.New);
        // Each craft of recipe 9 costs one of slot0.1 (500 to 496 after four) and fills the next
        // free slot of row 3, from 3.0 to 3.3.
        for (int i = 0; i < 4; i++) game.Run("send Database MakingButt 9\nwait 1");
        game.Run("key I");
        Assert.Equal("[torch]", game.Shown(Game.Slots + "slot3.3/Icon"));
        Assert.Equal("\"496\"", game.Shown(Game.Slots + "slot0.1/Amount"));
        // With no free slot left the fifth craft does not start and spends nothing, even after the
        // full second.
        game.Run("send Database MakingButt 9\nwait 0.2");
        Assert.Equal("False", game.Get("Database CraftController.make"));
        game.Run("wait 1");
        Assert.Equal("\"496\"", game.Shown(Game.Slots + "slot0.1/Amount"));
    }

    [Fact]
    public void J8_CookOnlyNearAPlacedBonfire()
    {
        Game game = new Game();
        // The bonfire's preview, held in OffHand, is no fire yet.
        game.Run(Game.New + "\nkey I\nclick slot2.3\nclick OffHand\nkey I\ngo Floor 2\nwait 0.1\nsend Database MakingMeat\nwait 1\nkey I");
        // With only the preview in hand, cooking fails and the raw meat stays in slot1.2.
        Assert.Equal("[raw meat]", game.Shown(Game.Slots + "slot1.2/Icon"));
        // Once O has placed the fire and the player stands 1 unit away, one raw meat in slot1.2
        // becomes grilled and slot1.3 keeps the other.
        game.Run("key I\nkey O\ngo Bonfire(Clone) 1\nsend Database MakingMeat\nwait 1\nkey I");
        Assert.Equal("[grilled meat]", game.Shown(Game.Slots + "slot1.2/Icon"));
        Assert.Equal("[raw meat]", game.Shown(Game.Slots + "slot1.3/Icon"));
        // While another craft runs, cooking keeps the raw meat.
        game.Run("key I\nsend Database MakingButt 0\nsend Database MakingMeat\nwait 1\nkey I");
        Assert.Equal("[raw meat]", game.Shown(Game.Slots + "slot1.3/Icon"));
    }

    [Fact]
    public void J14_BonfireBaseAndWallSnapWhereValid()
    {
        Game game = new Game();
        game.Run(Game.New + "\n" + PlaceBonfire);
        Assert.Equal("True", game.Get("Bonfire(Clone) Light.enabled"));
        Assert.Equal("True", game.Get("Flames GameObject.activeSelf"));
        // The last space-separated word of item is the held count; 0 means the placed bonfire left
        // the hand.
        Assert.Equal("0", game.Get("OffHand EquipController.item").Split(' ')[^1]);

        Game house = new Game();
        house.Run(Game.New + "\nsend Database MakingButt 15\nwait 1\nkey I\nclick slot3.0\nclick OffHand\nkey I\ngo Floor 2\nwait 0.1\nkey O");
        Assert.Equal("wall 1", house.Get("OffHand EquipController.item"));
        // A wall placed on the bare floor gets no parent, so it does not snap to anything.
        Assert.Equal("null", house.Get("Wall(Clone) Transform.parent"));
        house.Run("send Database MakingButt 14\nwait 1\nkey I\nclick slot3.0\nclick OffHand\nkey I\ngo Floor 2\nwait 0.1\nkey O");
        // Recipe 14 gives the base, which is placed rotated to 270 on x and parented under
        // Terrain.
        Assert.Equal("(270.00, 0.00, 0.00)", house.Get("Base(Clone) Transform.eulerAngles"));
        Assert.Equal("Terrain", house.Get("Base(Clone) Transform.parent"));
        house.Run("key I\nclick slot3.0\nclick OffHand\nkey I\ngo BasePoint 2\nwait 0.1\nkey O");
        // From BasePoint the wall lands exactly on the point's position. The point's collider then
        // goes off while the wall's stays on.
        Assert.Equal(house.Get("BasePoint Transform.position"), house.Get("Wall(Clone) Transform.position"));
        Assert.Equal("False", house.Get("BasePoint BoxCollider.enabled"));
        Assert.Equal("True", house.Get("Wall(Clone) BoxCollider.enabled"));
    }

    [Fact]
    public void J22_FurnitureMayStandOnTheBasesInteriorPoint()
    {
        Game game = new Game();
        // Recipes 14 and 20 fill slot3.0 and slot3.1 in order, giving the base and the table that
        // is clicked next.
        game.Run(Game.New + "\nsend Database MakingButt 14\nwait 1\nsend Database MakingButt 20\nwait 1");
        game.Run("key I\nclick slot3.0\nclick OffHand\nkey I\ngo Floor 2\nwait 0.1\nkey O\nkey I\nclick slot3.1\nclick OffHand\nkey I");
        Assert.Equal("False", game.Get("Table(Clone) InteriorScript.isPosToBuild"));
        // Standing at the base's IntAddPoint turns isPosToBuild on, where on the plain floor it
        // was false.
        game.Run("go IntAddPoint 2\nwait 0.1\nkey O\nwait 0.1");
        Assert.Equal("True", game.Get("Table(Clone) InteriorScript.isPosToBuild"));
    }
}
