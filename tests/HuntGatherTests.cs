/*
 * Checks gathering, melee reach, ranged attacks, skinning and the door. The distance given to go
 * decides whether a hit lands, and the hp and resource numbers follow from fixed damage per
 * weapon. Amount opens the inventory, reads one stack and closes it again, so the next command
 * runs with the inventory shut. Resource slots follow the start layout: 0.0 metall, 0.1 wood, 0.2
 * stone, 0.3 leather, 1.0 mithril.
 */
using Xunit;

public class HuntGatherTests
{
    /// <summary>
    /// Each melee hit in these tests is this key O and ShowAttack pair.
    /// </summary>
    private const string Swing = "key O\nsend Player ShowAttack";

    /// <summary>Crafts the ammo recipe, puts it on Ammo and draws the bow at the wolf.</summary>
    private static string AimWithAmmo(int recipe)
    {
        // The crafted ammo lands in slot3.0 because the bow already left it for Weapon. At 10.5
        // units the wolf is roaring and standing still.
        return "send Database MakingButt " + recipe + "\nwait 1\nkey I\nclick slot3.0\nclick Ammo\nkey I\ngo Wolf 10.5\nkey O";
    }

    private static int Amount(Game game, string slot)
    {
        game.Run("key I");
        string shown = game.Shown(Game.Slots + slot + "/Amount");
        game.Run("key I");
        // The amount is shown in quotes, such as "503", so the quotes are trimmed before parsing.
        return int.Parse(shown.Trim('"'));
    }

    [Fact]
    public void J11_AxeFellsATreeInFourSwingsAndASpentTreeGoes()
    {
        Game game = Game.Armed("slot2.0");
        game.Run("go Trunk 2\n" + Swing);
        // Each axe swing takes 25% off the trunk, so the fourth swing fells it.
        Assert.Equal("25%", game.Shown("UI/ProgressBar/ProgressFill"));
        game.Run(Swing + "\n" + Swing);
        Assert.Equal("75%", game.Shown("UI/ProgressBar/ProgressFill"));
        game.Run(Swing);
        int wood = Amount(game, "slot0.1");
        // Felling adds 1 to 4 wood to the 500 start stack.
        Assert.InRange(wood, 501, 504);
        game.Run("go Trunk 2\n" + Swing + "\n" + Swing + "\n" + Swing + "\n" + Swing);
        // Felling the same trunk a second time removes its tree, and get then reports no active
        // object.
        Assert.Contains("error: no active object Tree", game.Run("get Tree Transform.position"));

        Game far = Game.Armed("slot2.0");
        far.Run("go Trunk 5\n" + Swing + "\ngo Ore 3\n" + Swing);
        // The trunk at 5 is out of axe reach. The ore at 3 is within the 3.5 reach J12 shows, yet
        // the axe leaves it at 100.
        Assert.Equal("100", far.Get("Trunk ResourceController.resHealth"));
        Assert.Equal("100", far.Get("Ore ResourceController.resHealth"));
    }

    [Fact]
    public void J11_PickMinesStoneWithMetallOrMithril()
    {
        Game game = Game.Armed("slot2.1");
        game.Run("go Ore 3\n" + Swing + "\n" + Swing + "\n" + Swing + "\n" + Swing);
        // Four pick swings on ore add 1 to 3 stone and up to 2 metall.
        Assert.InRange(Amount(game, "slot0.2"), 501, 503);
        Assert.InRange(Amount(game, "slot0.0"), 500, 502);
        game.Run("go Mithril 3\n" + Swing + "\n" + Swing + "\n" + Swing + "\n" + Swing);
        Assert.InRange(Amount(game, "slot1.0"), 500, 502);
        Assert.Equal("1", game.Get("Mithril ResourceController.resCount"));
    }

    [Fact]
    public void J12_MeleeReachDependsOnTheWeaponInHand()
    {
        Game sword = Game.Armed("slot3.0", 1);
        sword.Run("go Deer 8\nsend Player ShowAttack");
        // From 8 units the sword misses. From 5 it takes 50 of the deer's 100, and a second swing
        // kills it.
        Assert.Equal("100", sword.Get("Deer BeastController.currHp"));
        sword.Run("go Deer 5\nsend Player ShowAttack");
        Assert.Equal("50", sword.Get("Deer BeastController.currHp"));
        sword.Run("send Player ShowAttack");
        Assert.Equal("True", sword.Get("Deer BeastController.dead"));

        Game spear = Game.Armed("slot3.0", 3);
        spear.Run("go Wolf 6.5\nsend Player ShowAttack");
        // The spear lands from 6.5 units, a distance between the sword's 5 and 8.
        Assert.Equal("110", spear.Get("Wolf BeastController.currHp"));

        Game axe = Game.Armed("slot2.0");
        axe.Run("go Deer 5\nsend Player ShowAttack");
        Assert.Equal("100", axe.Get("Deer BeastController.currHp"));
        axe.Run("go Deer 3.5\nsend Player ShowAttack");
        // The axe misses at 5 and takes 25 at 3.5.
        Assert.Equal("75", axe.Get("Deer BeastController.currHp"));
    }

    [Fact]
    public void J13_ArrowsFlyAndHitTheWolf()
    {
        Game game = Game.Armed("slot3.0", 0);
        game.Run(AimWithAmmo(10));
        // Drawing with ammo loaded sets Attack. The empty case below shows it stays off without
        // ammo.
        Assert.Contains("Attack: True", game.Run("get Player Animator.parameters"));
        game.Run("send Player CorouBowAttack\nwait 1.5");
        Assert.Equal("90", game.Get("Wolf BeastController.currHp"));
        // One shot takes 10 hp, and the ammo count drops to 19.
        Assert.Equal("\"19\"", game.Shown("UI/AmmoText"));

        Game fire = Game.Armed("slot3.0", 0);
        fire.Run(AimWithAmmo(12) + "\nsend Player CorouBowAttack\nwait 1.5");
        // Ammo from recipe 12 takes 30 hp, leaving the wolf at 70.
        Assert.Equal("70", fire.Get("Wolf BeastController.currHp"));

        Game empty = Game.Armed("slot3.0", 0);
        empty.Run("go Wolf 10.5\nkey O");
        Assert.DoesNotContain("Attack: True", empty.Run("get Player Animator.parameters"));
    }

    [Fact]
    public void J15_SkinADeadBeastAndOpenTheDoor()
    {
        Game game = Game.Armed("slot3.0", 1);
        game.Run("go Wolf 3\nkey E");
        // The wolf is alive, so E skins nothing and leather stays at 500.
        Assert.Equal("500", Amount(game, "slot0.3").ToString());
        // Two 50-damage swings kill the deer, and E from 3 units skins it. That adds 1 to 3
        // leather, puts raw meat in the free slot3.0 and removes the deer.
        game.Run("go Deer 5\nsend Player ShowAttack\nsend Player ShowAttack\ngo Deer 3\nkey E");
        Assert.InRange(Amount(game, "slot0.3"), 501, 503);
        game.Run("key I");
        string meat = game.Run("show");
        game.Run("key I");
        Assert.Contains(Game.Slots + "slot3.0/Icon [raw meat]", meat);
        Assert.Contains("error: no active object Deer", game.Run("get Deer Transform.position"));
        game.Run("go DoorTrigger 2\nkey E");
        Assert.Equal("True", game.Get("Door Door.open"));
        Assert.Equal("Open: True", game.Get("Door Animator.parameters"));
        // A second E at the trigger closes the door again.
        game.Run("key E");
        Assert.Equal("Open: False", game.Get("Door Animator.parameters"));
    }
}
