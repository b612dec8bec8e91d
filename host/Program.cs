// Entry of the start program: `dotnet run --project host -- [--data DIR] [--carscene]`, then
// commands on standard input (see GameHost.Help).
using System;

public static class Program
{
    public static int Main(string[] _args)
    {
        int d = Array.IndexOf(_args, "--data");
        GameHost.Start(d >= 0 ? _args[d + 1] : "savedata", Array.IndexOf(_args, "--carscene") >= 0);
        // A second of frames, so the first screen is up before the first command.
        GameHost.Wait(1);
        Console.WriteLine(GameHost.Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(GameHost.Exec(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            if (line.Trim() == "quit")
            {
                break;
            }
        }
        return 0;
    }
}
