using UnityEngine;
using Xunit;

/// <summary>
/// The example's scene loaded in this test process, once (the game's statics allow one scene a process), for the
/// jobs that no screen reaches and that a call after the scene has loaded drives. Its tests share the scene's state.
/// </summary>
public sealed class SceneFixture
{
    public SceneFixture()
    {
        GameScene.Load();
        EngineHost.Frame();
    }

    /// <summary>A typed command, as the example runs it; returns the screen after it.</summary>
    public string Run(string command)
    {
        Commands.Run(command);
        return ScreenPrinter.Print();
    }
}

[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<SceneFixture> { }
