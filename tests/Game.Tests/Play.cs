using System;
using System.IO;
using System.Reflection;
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
        ForgetSingletons();
        PaymentManager.instance.paidForTests = false;
    }

    // a new process has none of the game's lazily made singletons, nor their event listeners
    static void ForgetSingletons()
    {
        ((System.Collections.IDictionary)typeof(GameEventDispatcher).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        foreach (Type type in typeof(UIManager).Assembly.GetTypes())
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && !type.ContainsGenericParameters && f.FieldType == type && f.Name.TrimStart('_', 's').ToLower() == "instance")
                    f.SetValue(null, null);
    }

    public Play Start()
    {
        Program.Start();
        return this;
    }

    // the game quit and started again on the same saves
    public Play Restart()
    {
        EngineLoop.Reset();
        ForgetSingletons();
        return Start();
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
