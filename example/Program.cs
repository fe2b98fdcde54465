// The start: plays the engine's part. It starts the stand-in server (unless GAME_WEB_BASE is set), loads the
// scene, runs frames and takes typed commands, one a line, printing the screen after each (it ends with a line "==").
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_WEB_BASE")))
            Environment.SetEnvironmentVariable("GAME_WEB_BASE", StandInServer.Server.Start());

        GameScene.Load();
        EngineHost.Frame();
        Console.WriteLine(ScreenPrinter.Print());
        Console.WriteLine("==");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Commands.Run(line); }
            catch (Exception e) { Console.WriteLine("command failed: " + e.Message); }
            Console.WriteLine(ScreenPrinter.Print());
            Console.WriteLine("==");
        }
        EngineHost.Quit();
        StandInServer.Server.Stop();
        return 0;
    }
}
