// The example's start: reads commands from standard input, one a line, and prints the screen after
// each. Options: --save DIR (default ./save) holds PlayerPrefs.txt and Player.log; --server URL
// (default http://127.0.0.1:8765) is where the game's server stand-in serves the weekly challenge.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = "save";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--save") save = args[i + 1];
            else if (args[i] == "--server") Scenes.server = args[i + 1];
        Console.WriteLine(Shell.Boot(Path.GetFullPath(save)));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim().Length > 0) Console.WriteLine(Shell.Run(line));
    }
}
