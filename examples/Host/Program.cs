// The start: does the engine's part (scenes, frames, input, screen) and reads commands, one a line,
// from standard input. What the phone would show or play outside the screen goes to standard
// output; the game's log goes to standard error.
using System;
using System.Globalization;

public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Commands.Boot();
        Commands commands = new Commands(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null) commands.Run(line);
    }
}
