using System.Diagnostics;

/// <summary>
/// Runs the example as a player does: a child process (the game's statics allow one scene a process) with its own
/// data folder and a fixed seed, fed typed commands; returns what it printed.
/// </summary>
static class GameRun
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "crossword-play-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Play(string dataDir, params string[] commands)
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
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        foreach (var c in commands) process.StandardInput.WriteLine(c);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        if (!process.WaitForExit(120_000)) { process.Kill(true); throw new TimeoutException("the game did not quit"); }
        return output.Result + errors.Result;
    }

    /// <summary>The screen printed after the command of that index (0: the first screen).</summary>
    public static string Screen(string output, int index) =>
        output.Split("== state:")[index + 1];
}
