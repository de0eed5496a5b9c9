/*
 * Drives a Game through scripted text commands and reads component fields back as strings to check
 * the menu bear's roar timing, the music and sky dragon cycles, and that the snow moves after a
 * "go" command.
 */
using System.Collections.Generic;
using Xunit;

public class WorldTests
{
    [Fact]
    public void J21_MenuBearRoarsMusicLoopsSkyDragonFollowsItsWaypointsSnowFollows()
    {
        Game game = new Game();
        game.Run("wait 3");
        Assert.Equal("True", game.Get("MenuBear AudioSource.isPlaying"));
        Assert.Equal("Roar: True", game.Get("MenuBear Animator.parameters"));
        game.Run("wait 17");
        // By now 20 seconds have passed, so the roar timer should have reset at least once.
        Assert.InRange(game.Number("MenuBear BearAniController.timeRange"), 5, 14);
        Assert.True(game.Number("MenuBear BearAniController.timeSinceRoar") < game.Number("MenuBear BearAniController.timeRange"));

        game.Run(Game.New);
        List<string> music = new List<string>();
        List<string> waypoints = new List<string> { game.Get("SkyDragon DragonController.wayPointId") };
        Assert.Equal("True", game.Get("SkyPoint1 BoxCollider.enabled"));
        // 40 samples of 0.5 seconds cover 20 seconds; only changes are recorded, so the lists give
        // the order of transitions.
        for (int i = 0; i < 40; i++)
        {
            game.Run("wait 0.5");
            string clip = game.Get("Music AudioSource.playing"), point = game.Get("SkyDragon DragonController.wayPointId");
            if (music.Count == 0 || music[^1] != clip) music.Add(clip);
            if (waypoints[^1] != point) waypoints.Add(point);
        }
        Assert.Equal(new[] { "music0", "music1", "music2", "music0", "music1" }, music.GetRange(0, 5));
        Assert.Equal(new[] { "0", "1", "2", "3", "0" }, waypoints.GetRange(0, 5));
        int current = int.Parse(game.Get("SkyDragon DragonController.wayPointId"));
        // SkyPoint names count from 1 while wayPointId counts from 0, so id 2 means only SkyPoint3
        // is enabled.
        for (int k = 0; k < 4; k++) Assert.Equal(k == current ? "True" : "False", game.Get("SkyPoint" + (k + 1) + " BoxCollider.enabled"));

        Assert.Equal("(0.00, 20.00, 10.00)", game.Get("Snow(Clone) Transform.position"));
        // After the move, snow z goes from 10 to 40 and y from 20 to 15.
        game.Run("go Floor 40\nwait 0.2");
        Assert.Equal("(0.00, 15.00, 40.00)", game.Get("Snow(Clone) Transform.position"));
    }
}
