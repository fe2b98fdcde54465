using System.Runtime.CompilerServices;

static class TestSetup
{
    /// <summary>
    /// Each test run keeps its saved game in its own data folder, draws repeatable random numbers, and sends every
    /// web request to the stand-in server on this machine.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "crossword-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "7");
        Environment.SetEnvironmentVariable("GAME_WEB_BASE", StandInServer.Server.Start());
    }
}
