using System.Runtime.CompilerServices;

static class TestSetup
{
    /// <summary>Each test run keeps its saved game in its own data folder, and draws repeatable random numbers.</summary>
    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "crossword-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "7");
    }
}
