using System;
using System.IO;

/// <summary>
/// The start: `dotnet run --project host -- [--seed N] [--prefs FILE] [script.txt]`; with no script
/// file the script is read from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int seed = 1;
        string prefs = "playerprefs.txt";
        string script = null;

        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else if (args[i] == "--prefs") prefs = args[++i];
            else script = args[i];
        }

        string[] lines = script != null ? File.ReadAllLines(script) : Console.In.ReadToEnd().Split('\n');

        var runner = new Runner(Console.Out);
        runner.Start(seed, prefs);
        runner.Run(lines);
        return 0;
    }
}
