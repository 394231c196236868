using System;
using System.IO;
using UnityEngine;

// A fresh run of the game from the start, with its saves in a folder of its own.
public sealed class Play : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public Play()
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        EngineLoop.Reset();
    }

    public Play Start()
    {
        Program.Start();
        return this;
    }

    public Play Run(float seconds)
    {
        EngineLoop.Run(seconds);
        return this;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(dataPath, true);
    }
}
