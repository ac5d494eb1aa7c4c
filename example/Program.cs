using System;
using System.IO;

/// <summary>
/// Starts the game in the example host and reads a player's commands, one a line, from standard
/// input. The save lives in PICTURE_LOGIC_DATA, or the folder after --data, or ~/.picture-logic.
/// </summary>
public static class Program
{
    public static void Main(string[] _args)
    {
        string data = Environment.GetEnvironmentVariable("PICTURE_LOGIC_DATA");
        int option = Array.IndexOf(_args, "--data");
        if (option >= 0 && option + 1 < _args.Length) data = _args[option + 1];
        data ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".picture-logic");

        Host host = new Host(true);
        host.Start(data);

        string line;
        while (host.running && (line = Console.ReadLine()) != null)
        {
            try
            {
                host.Run(line);
            }
            catch (Exception e)
            {
                // As the engine does, a script's error is reported and the game goes on.
                Console.WriteLine(e);
            }
        }
        if (host.running) host.Run("quit");
    }
}
