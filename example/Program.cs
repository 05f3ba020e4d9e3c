// The engine's part for a console: reads a player's commands, one a line, until quit.
using System;

class Program
{
    static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "player.prefs");
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(host.Run(line));
        }
    }
}
