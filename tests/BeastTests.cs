/*
 * Drives beast behaviour through the Game host and checks it through component fields, HUD text
 * and scene object positions. The wolf and deer test covers the roar before a chase, bite damage,
 * fleeing and the spawner refill. The dragon test covers its waypoint flight, the fireball, its
 * death countdown and how that countdown survives a load and a pause. It ends with the respawn on
 * a new game. The helpers read Engine.SceneObjects directly, so they also reach objects that no
 * host command names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BeastTests
{
    /// <summary>
    /// Counts only active objects with exactly this name, so a killed dragon that is deactivated is
    /// not counted.
    /// </summary>
    private static int Count(string name)
    {
        return Engine.SceneObjects.Count(o => o.name == name && o.activeInHierarchy);
    }

    /// <summary>Six sword swings at the landed dragon; its countdown starts.</summary>
    private static void KillDragon(Game game)
    {
        // Four units is inside sword reach; J12 shows a sword hitting at 5 and missing at 8. At 50
        // damage a swing, six swings take the dragon's 300 hp to 0.
        game.Run("go Dragon(Clone) 4");
        for (int i = 0; i < 6; i++) game.Run("send Player ShowAttack");
        Assert.Equal("True", game.Get("Dragon(Clone) BeastController.dead"));
        game.Run("wait 1");
        // One second after death the timer already reads 00:08, so the countdown is under ten
        // seconds. The later nine-second waits depend on that.
        Assert.Equal("\"next dragon at 00:08\"", game.Shown("UI/TimerText"));
    }

    private static Vector3 Position(string name)
    {
        // Unlike Count there is no active filter, and First throws if no object has the name.
        return Engine.SceneObjects.First(o => o.name == name).transform.position;
    }

    [Fact]
    public void J17_WolfRoarsThenChasesAndBitesDeerRunsSpawnerRefills()
    {
        Game game = new Game();
        game.Run(Game.New + "\ngo Wolf 10.5");
        // At 10.5 units the wolf only roars; its agent speed is still 0, so it has not started to
        // chase.
        Assert.Contains("Roar: True", game.Run("get Wolf Animator.parameters"));
        Assert.Equal("0", game.Get("Wolf NavMeshAgent.speed"));
        game.Run("go Wolf 8\nwait 4");
        // The 84 to 88 band allows some play in how many bites land in the four seconds at 8
        // units.
        Assert.InRange(game.Number("Player PlayerController.currHp"), 84, 88);

        game.Run("go Deer 15");
        // Both positions are taken before the wait, so the flee vector can be compared with the
        // direction from the player to the deer.
        Vector3 player = Position("Player"), deer = Position("Deer");
        game.Run("wait 0.5");
        Vector3 fled = Position("Deer") - deer;
        // Both products are positive only if the deer moved away from the player on x and on z
        // separately. A zero offset on either axis would fail this check.
        Assert.True(fled.x * (deer.x - player.x) > 0 && fled.z * (deer.z - player.z) > 0);
        Assert.Contains("Run: True", game.Run("get Deer Animator.parameters"));
        Assert.Equal("5", game.Get("Deer NavMeshAgent.speed"));
        Assert.True(game.Number("Deer BeastController.distance") > 15);

        game.Run("wait 2");
        Assert.Equal("5", game.Get("Spawner SpawnController.beastCount"));
        string spawner = game.Get("Spawner Transform.position");
        game.Run("wait 0.1");
        // With no input the spawner does not move during 0.1 s, so any change after key C comes
        // from the key alone.
        Assert.Equal(spawner, game.Get("Spawner Transform.position"));
        game.Run("key C");
        Assert.NotEqual(spawner, game.Get("Spawner Transform.position"));
    }

    [Fact]
    public void ArmourSoftensABite()
    {
        Game game = new Game();
        game.Run(Game.New + "\nsend Database MakingButt 33\nwait 1\nkey I\nclick slot3.0\nclick Chest\nkey I\ngo Wolf 8\nwait 4");
        Assert.Equal("\"Arm: 40\"", game.Shown("UI/ArmorText"));
        // Here the same bite at 8 units for four seconds leaves 88 to 92 hp, against 84 to 88
        // without armour.
        Assert.InRange(game.Number("Player PlayerController.currHp"), 88, 92);
    }

    [Fact]
    public void J18_DragonLandsBreathesFireDiesAndReturns()
    {
        // Recipe 1 crafted into slot3.0 and put on Weapon is the sword that J12 shows halving a
        // 100 hp deer.
        Game game = Game.Armed("slot3.0", 1);
        // It tours the waypoints in order, then lands.
        string flight = game.Run("wait 9");
        // InRange requires Waypoint2 to be printed, and no later than Waypoint3. If Waypoint3 is
        // missing, its IndexOf is -1 and the range check fails.
        Assert.InRange(flight.IndexOf("Waypoint2"), 0, flight.IndexOf("Waypoint3"));
        Assert.Equal("True", game.Get("Dragon(Clone) NavMeshAgent.enabled"));
        game.Run("go Dragon(Clone) 15\nwait 2.6");
        // Single throws if there are no fireballs or more than one, so exactly one must be in
        // flight at 2.6 s.
        GameObject fireball = Engine.SceneObjects.Single(o => o.name == "Fireball(Clone)");
        Vector3 start = fireball.transform.position;
        Assert.InRange(game.Number("Player PlayerController.currHp"), 70, 80);
        game.Run("wait 1");
        Assert.True(Vector3.Distance(start, fireball.transform.position) > 10);
        game.Run("wait 6");
        // This uses Unity's overloaded ==, so the held reference compares equal to null once the
        // fireball is destroyed.
        Assert.True(fireball == null);
        KillDragon(game);
        // Continue runs the killed dragon's countdown again; dragons are not saved.
        game.Run("send UI SavePress\nsend UI MenuPress\nwait 1\nsend Menu LoadGame\nwait 1.5");
        Assert.Equal("\"next dragon at 00:08\"", game.Shown("UI/TimerText"));
        game.Run("pause on\nwait 2\npause off\nwait 1");
        // The timer fell from 8 to 5 across 2 paused seconds and 1 running second, so time spent
        // paused still counts down.
        Assert.Equal("\"next dragon at 00:05\"", game.Shown("UI/TimerText"));
        game.Run("wait 6");
        Assert.Equal("\"Kill the dragon\"", game.Shown("UI/TimerText"));
        Assert.Equal("300", game.Get("Dragon(Clone) BeastController.currHp"));
        // Two minutes away (the stored pause moment set back), and the next kill still counts down.
        game.Run("pause on");
        PlayerPrefs.SetFloat("DragonDieM", PlayerPrefs.GetFloat("DragonDieM") - 2);
        game.Run("pause off\nwait 9");
        KillDragon(game);
        // A live dragon comes back at once.
        game.Run("wait 9\nsend UI MenuPress\nwait 1\nsend Menu NewGame\nwait 1");
        // Count skips inactive objects, so exactly one live dragon is present after the new game.
        Assert.Equal(1, Count("Dragon(Clone)"));
    }
}
