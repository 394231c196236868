using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelRunFromStartTests
{
    [Fact]
    public void Scratch()
    {
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            using (Play play = new Play().Start().Run(2f))
            {
                GameLevelsPanel.Show();
                GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
                UIManager.instance.GetPanel(PanelNames.DemoStartPanel).GetComponent<DemoStartUI>().StartGame();
                Console.WriteLine("==== start");
                play.Run(3f);
                Console.WriteLine("==== scene " + SceneManager.GetActiveScene().name + " state " + Master.GameState);
                for (int i = 0; i < 10; i++)
                {
                    play.Run(1f);
                    PlayerControl p = PlayerControl.Instance;
                    Console.WriteLine("==== t " + Time.time + " state " + Master.GameState + " pos " + (p == null ? "-" : p.transform.position.ToString()) + " ground " + (GroundManager.Instance.curGround == null ? "-" : GroundManager.Instance.curGround.name));
                }
                Console.WriteLine("==== errors\n" + string.Join("\n", EngineLoop.Errors));
            }
        }
        finally
        {
            Console.SetOut(old);
            File.WriteAllText("/tmp/levelrun/scratch.log", log.ToString());
        }
    }
}
