using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml.Linq;

/// <summary>
/// The example run as a player runs it: a child process (the game's statics allow one scene a process) with its own
/// data folder and a fixed seed, fed typed commands; each command answers with what was printed, screen included.
/// </summary>
sealed class GameSession : IDisposable
{
    readonly Process process;
    public readonly string First;

    public GameSession(string dataDir)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        start.Environment["GAME_DATA_DIR"] = dataDir;
        start.Environment["GAME_RANDOM_SEED"] = "7";
        start.Environment.Remove("GAME_WEB_BASE");
        process = Process.Start(start);
        process.ErrorDataReceived += (_, _) => { };
        process.BeginErrorReadLine();
        First = ReadScreen();
    }

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "crossword-play-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public string Send(string command)
    {
        process.StandardInput.WriteLine(command);
        return ReadScreen();
    }

    string ReadScreen()
    {
        var text = new System.Text.StringBuilder();
        var read = Task.Run(() =>
        {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "==") text.AppendLine(line);
        });
        if (!read.Wait(60_000)) throw new TimeoutException("no screen came:\n" + text);
        return text.ToString();
    }

    public void Dispose()
    {
        try { process.StandardInput.WriteLine("quit"); process.StandardInput.Close(); } catch (IOException) { }
        process.StandardOutput.ReadToEnd();
        if (!process.WaitForExit(30_000)) process.Kill(true);
    }

    // ---- The grid on the screen, and the answer from the level files.

    /// <summary>The letter cells on the screen: (row, col) to letter, with whether each is marked in place.</summary>
    public static Dictionary<(int, int), (string letter, bool placed)> Letters(string screen)
    {
        var cells = new Dictionary<(int, int), (string, bool)>();
        foreach (Match row in Regex.Matches(screen, @"^  (\d+): (.*)$", RegexOptions.Multiline))
        {
            var parts = row.Groups[2].Value.Split(" | ");
            for (int c = 0; c < parts.Length; c++)
            {
                var m = Regex.Match(parts[c], @"^\[([^#\]]+)\](✓?)");
                if (m.Success) cells[(int.Parse(row.Groups[1].Value), c)] = (m.Groups[1].Value, m.Groups[2].Value == "✓");
            }
        }
        return cells;
    }

    /// <summary>The answer letters of the level on the screen, found by its first clue.</summary>
    public static Dictionary<(int, int), string> Answer(string screen)
    {
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Levels"), "*.xml"))
        {
            var p = XElement.Load(file);
            int cols = int.Parse(p.Attribute("cols").Value);
            var cells = p.Elements().ToList();
            var clue = cells.Select(e => (string)e.Attribute("q") ?? (string)e.Attribute("topQ")).First(q => q != null);
            if (!screen.Contains("«" + clue + " ")) continue;
            return cells.Select((e, i) => (e, i)).Where(x => x.e.Name == "a").ToDictionary(x => (x.i / cols, x.i % cols), x => x.e.Value);
        }
        throw new InvalidOperationException("no level file has this grid");
    }

    /// <summary>Swaps that put every letter in place, each one putting at least one letter in place.</summary>
    public static List<((int, int) a, (int, int) b)> Solve(string screen)
    {
        var answer = Answer(screen);
        var now = Letters(screen).ToDictionary(x => x.Key, x => x.Value.letter);
        var swaps = new List<((int, int), (int, int))>();
        foreach (var cell in answer.Keys.OrderBy(k => k))
        {
            if (now[cell] == answer[cell]) continue;
            var from = answer.Keys.First(k => k != cell && now[k] != answer[k] && now[k] == answer[cell]);
            swaps.Add((cell, from));
            (now[cell], now[from]) = (now[from], now[cell]);
        }
        return swaps;
    }

    public string Swap((int r, int c) a, (int r, int c) b)
    {
        Send($"tap {a.r} {a.c}");
        return Send($"tap {b.r} {b.c}");
    }
}
