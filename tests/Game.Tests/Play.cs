using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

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
        Press("DemoStartPanel/Start");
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

    public static LevelItem MapItem(int stage)
    {
        GameLevelsPanel.Show();
        return GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>().Single(i => i.levelId == stage);
    }

    public static bool Shown(string panel) { GameObject p = UIManager.instance.GetPanel(panel); return p != null && p.activeSelf; }

    // the remote's key pressed and let go
    public static void Press(KeyCode key)
    {
        Input.Press(key);
        EngineLoop.Frame();
        Input.Release(key);
        EngineLoop.Frame();
    }

    // the player's tap on a button of a shown view, by its path in the view (View/child/Button)
    public static void Press(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        UnityEngine.UI.Button button = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == parts[0] || t.name == parts[0] + "(Clone)")
            .Select(t => t.Find(parts[1])).Where(b => b != null && b.gameObject.activeInHierarchy).Select(b => b.GetComponent<UnityEngine.UI.Button>()).Single(b => b != null);
        button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
    }

    public static bool ResultShown() { return GameResultUI.instance != null && GameResultUI.instance.gameObject.activeInHierarchy; }

    // the player's tap on a point of the road scene (the main camera's screen point)
    public static void Tap(Vector3 world)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.Press(KeyCode.Mouse0);
        EngineLoop.Run(0.1f);
        Input.Release(KeyCode.Mouse0);
    }

    // stage 3's story, line by line on the panel's confirm, comes before its race
    static bool StoryToldAndRacing()
    {
        if (StoryPanel.instance != null && StoryPanel.instance.gameObject.activeInHierarchy)
            StoryPanel.instance.OnPressedConfirm();
        return Racing();
    }

    // the stage, open on the level map, tapped and started: its race is on
    public static void StartFromMap(int stage)
    {
        Xunit.Assert.False(MapItem(stage).closeObj.activeSelf);
        MapItem(stage).StartGame();
        Press("DemoStartPanel/Start");
        RunUntil(StoryToldAndRacing);
        Xunit.Assert.Equal(stage, LevelModelManager.Instance.levelID);
    }

    // a good run: stage 1 shoots its monster from the left lane, 3 takes the crate's coins on the
    // right, 4 and 6 take their tutorials' taps (the shot, the weak point); 2 and 5 run straight on
    public static void PlayWell(int stage)
    {
        if (stage == 1)
        {
            RunUntil(() => PlayerControl.Instance.transform.position.z > 58f);
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Left);
        }
        if (stage == 3)
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
        if (stage == 4 || stage == 6)
        {
            RunUntil(() => Time.timeScale == 0f);
            AttackPointCtrl point = UnityEngine.Object.FindObjectOfType<AttackPointCtrl>();
            Tap(point != null ? point.transform.position : Vector3.zero);
        }
    }

    // the stage started from the map and played by playWell to its result: three stars, back at the menu
    public static void WinFromMap(int stage, Action playWell, int frames = 1200)
    {
        StartFromMap(stage);
        playWell();
        RunUntil(ResultShown, frames);
        Xunit.Assert.Equal(3, ModelLevelManager.instance.getLevelStarNumer(stage));
        Press("GameResultPanel/Close");
        RunUntil(() => SceneManager.GetActiveScene().name == "Menu" && UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);
    }

    // stages 1 to 6 won in turn from the map by good runs
    public Play WinFirstStages()
    {
        for (int stage = 1; stage <= 6; stage++)
            WinFromMap(stage, () => PlayWell(stage));
        return this;
    }

    // stage 7's robot, stood up: each attack throws the robots at its hands and waits for taps,
    // which kill them; after its action's attacks it recovers and taps on it bring it down (or,
    // never tapped, it stands to the road's end); the robots killed
    public static int BeatTheRobot(RobotBossCtrl robot, bool bringDown = true)
    {
        int killed = 0;
        for (int i = 0; i < 1200 && robot.state != RobotBossCtrl.RobotBossState.Die && !ResultShown(); i++)
        {
            if (robot.state == RobotBossCtrl.RobotBossState.WaitTap)
                foreach (ChildRobotCtrl child in UnityEngine.Object.FindObjectsOfType<ChildRobotCtrl>().Where(c => c.isMove && !c.isDie))
                {
                    Tap(child.transform.position);
                    killed += child.isDie ? 1 : 0;
                }
            else if (robot.state == RobotBossCtrl.RobotBossState.Recover && bringDown)
                Tap(robot.transform.position + Vector3.up * 3);
            else
                EngineLoop.Frame();
        }
        Xunit.Assert.Equal(bringDown, robot.state == RobotBossCtrl.RobotBossState.Die);
        return killed;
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
