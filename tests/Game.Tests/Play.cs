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

    // a fresh run of another build (GAME_BUILD: IPTV, iOS)
    public Play(string build) : this()
    {
        Environment.SetEnvironmentVariable("GAME_BUILD", build);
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

    // the level map → stage 1's start panel → start → the game scene; another stage is recorded as
    // the one to play the way enterGame records a chosen stage
    public Play Enter(int level = 1)
    {
        GameLevelsPanel.Show();
        GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
        if (level != 1)
            GameDataManager.setVal(G_DataType.SCENE_TEST, level);
        UIManager.instance.GetPanel(PanelNames.DemoStartPanel).GetComponent<DemoStartUI>().StartGame();
        return this;
    }

    public static Play EnterStage(int level = 1)
    {
        return new Play().Start().Run(2f).Enter(level);
    }

    public static void RunUntil(Func<bool> done, int frames = 900)
    {
        for (int i = 0; i < frames && !done(); i++)
            EngineLoop.Frame();
        Xunit.Assert.True(done());
    }

    // the game scene is up, the player made and the race on
    public static bool Racing()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game" && PlayerControl.Instance != null && PlayerControl.Instance.playerModelCtrl != null && Master.GameState == GameState.Running;
    }

    // races into a side lane up to z along the first ground
    public static void RunLaneTo(SwipeDir lane, float z)
    {
        RunUntil(Racing);
        LTUIInterface.instance.mInf.HandleSwipe((int)lane);
        RunUntil(() => PlayerControl.Instance.transform.position.z > z);
    }

    public static void AssertNoExceptions()
    {
        Xunit.Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_BUILD", null);
        EngineLoop.Reset();
        Directory.Delete(dataPath, true);
    }
}
