using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs host lines as a player types them, on a fresh PlayerPrefs file unless one is given.</summary>
public class Game
{
    public const string New = "send Menu NewGame\nwait 1";
    public const string Slots = "UI/InventoryCanvas/Inventory/";
    public readonly string PrefsFile;
    private readonly StringWriter output = new StringWriter();
    private readonly Host host;

    public Game(string prefsFile = null)
    {
        PrefsFile = prefsFile ?? Path.GetTempFileName();
        if (prefsFile == null) File.Delete(PrefsFile);
        host = new Host(output, PrefsFile);
    }

    /// <summary>A new game with the item in the slot (after crafting the recipe, if one is given) on Weapon.</summary>
    public static Game Armed(string slot, int recipe = -1)
    {
        Game game = new Game();
        game.Run(Game.New + (recipe < 0 ? "" : "\nsend Database MakingButt " + recipe + "\nwait 1"));
        game.Run("key I\nclick " + slot + "\nclick Weapon\nkey I");
        return game;
    }

    /// <summary>Runs the lines and returns what they printed.</summary>
    public string Run(string lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines.Split('\n')) host.Execute(line);
        return output.ToString().Substring(start);
    }

    /// <summary>The value that one `get` prints.</summary>
    public string Get(string objectAndMember)
    {
        return Run("get " + objectAndMember).Split('\n')[1].Trim();
    }

    public float Number(string objectAndMember)
    {
        return float.Parse(Get(objectAndMember), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The lines of `show` for one element path, without the path.</summary>
    public string Shown(string path)
    {
        return string.Join("\n", Run("show").Split('\n').Where(l => l.StartsWith(path + " ") || l.TrimEnd() == path).Select(l => l.Substring(path.Length).Trim()));
    }
}
