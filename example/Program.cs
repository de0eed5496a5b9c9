// The console host: reads the player's lines from standard input and runs them on the stand-in engine.
using System;

public static class Program
{
    public static void Main()
    {
        Host host = new Host(Console.Out, null);
        string line;
        while ((line = Console.ReadLine()) != null) host.Execute(line);
    }
}
