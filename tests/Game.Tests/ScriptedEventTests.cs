using UnityEngine;
using Xunit;

// Scripted level events from the start: stage 4's first road carries obstacle group 4
// (Resources/ObstacleGroups/Road_1_1_4): a trigger box at z 30 in the middle lane whose event
// queue runs on its Chronos timeline: at once two flying monsters out at its path point 0.5 s
// apart (简单出怪), the close camera for 2 s (镜头切换), the guns' free-direction fire
// (射击参数变化), the fork's choice (分叉路选择); at 0.5 s the camera blur, at 1 s the fade out, at
// 0.6 s the trigger goes on with the player (跟随人物移动: a queue's trigger left on the road stops
// with its ground when that is put away), at 1.5 s the shoot tutorial, which brings time to a stop
// until the tap; 2 s later the fade in and the blur off.
public class ScriptedEventTests
{
    static MonsterObstacleControl[] Monsters()
    {
        return Object.FindObjectsOfType<MonsterObstacleControl>();
    }

    [Fact]
    public void The_trigger_box_runs_its_events_in_order_on_its_timeline()
    {
        using (Play play = Play.EnterStage(4))
        {
            Play.RunUntil(Play.Racing);
            Vector3 levelOffset = CameraFollow.Instance.offset;
            Play.RunUntil(() => PlayerControl.Instance.transform.position.z > 31f);

            // the steps at 0 ran together as the player entered
            Assert.Single(Monsters());
            Assert.True(Vector3.Distance(Monsters()[0].transform.position, new Vector3(3f, 1f, 60f)) < 1f);
            Assert.Equal(new Vector3(0f, 3f, -6f), CameraFollow.Instance.offset);
            Assert.Equal(BulletEmitterType.自由方向弹幕, PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].type);
            Assert.True(GameRunUI.instance.cross.activeInHierarchy);
            Assert.False(CameraEffects.Instance.isBlur);

            // the second monster comes 0.5 s after the first, flying at the player; the blur at 0.5 s
            play.Run(0.5f);
            Assert.Equal(2, Monsters().Length);
            Assert.True(CameraEffects.Instance.isBlur);
            Assert.Null(Object.FindObjectOfType<CameraFadeControl>());

            // the fade out at 1 s darkens the screen over 0.5 s
            play.Run(0.8f);
            CameraFadeControl fade = Object.FindObjectOfType<CameraFadeControl>();
            float alpha = fade.CurrentColor.a;
            Assert.InRange(alpha, 0.01f, 0.99f);
            play.Run(0.2f);
            Assert.True(fade.CurrentColor.a > alpha);

            // the close camera lasts 2 s, then the level's comes back
            play.Run(1.3f);
            Assert.Equal(levelOffset, CameraFollow.Instance.offset);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_shoot_tutorial_holds_the_queue_until_the_tap_and_is_shown_once()
    {
        using (Play play = Play.EnterStage(4))
        {
            Play.RunUntil(() => Play.Racing() && PlayerControl.Instance.transform.position.z > 31f);
            play.Run(1.6f);
            Assert.Equal(UITutorialType.Shoot, GuidUI.Instance.tutorialType);

            // time comes to a stop: the blur stays and the fade in does not come however long
            play.Run(5f);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(CameraEffects.Instance.isBlur);
            Assert.Null(Object.FindObjectOfType<CameraFadeControl>());

            // the tap ends the step; the rest of the queue runs 2 s later
            Input.Press(KeyCode.Mouse0);
            EngineLoop.Frame();
            Input.Release(KeyCode.Mouse0);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialStep_1", 0));
            Assert.True(CameraEffects.Instance.isBlur);
            play.Run(0.5f);
            Assert.True(CameraEffects.Instance.isBlur);
            Play.RunUntil(() => !CameraEffects.Instance.isBlur, 60);
            Assert.NotNull(Object.FindObjectOfType<CameraFadeControl>());
            Play.AssertNoExceptions();

            // the next play of the stage goes through without the tutorial
            play.Restart().Run(2f).Enter(4);
            Play.RunUntil(() => Play.Racing() && PlayerControl.Instance.transform.position.z > 31f);
            play.Run(1.6f);
            Assert.Equal(UITutorialType.None, GuidUI.Instance.tutorialType);
            play.Run(2.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(CameraEffects.Instance.isBlur);
            Play.AssertNoExceptions();
        }
    }
}
