using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// From the main menu to a level by the game's own buttons: the roles screen's way on to
// the weapon, device and pet screens of the role shown, and back; the same by the remote; the iOS
// menu's 福利 button.
public class RolesPathTests
{
    static void Tap(string button)
    {
        RolesPanel.instance.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    static Play AtTheRoles()
    {
        Play play = new Play().Start().Run(3f);
        Press(KeyCode.O);
        Press("MainPanel/StartBtn");
        return play;
    }

    [Fact]
    public void The_roles_screen_leads_to_the_weapon_screen_the_level_map_and_stage_ones_race()
    {
        using (Play play = AtTheRoles())
        {
            Tap("Bottom/WeaponBtn");
            Assert.False(Shown(PanelNames.DemoRolesPanel));
            Assert.True(Shown(PanelNames.DemoWeaponPanel));

            Press("DemoWeaponPanel1/Start");
            Assert.True(Shown(PanelNames.GameLevelsPanel));
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
            Press("DemoStartPanel/Start");
            RunUntil(Racing);
            Assert.Equal(1, LevelModelManager.Instance.levelID);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_device_and_pet_screens_open_for_the_role_shown_and_close_back_to_it()
    {
        using (Play play = AtTheRoles())
        {
            // the next weapon is 艾斯's (101): its close shows him on the roles screen
            Tap("Bottom/WeaponBtn");
            Press("DemoWeaponPanel1/Next");
            Press("DemoWeaponPanel1/Close");
            Assert.True(Shown(PanelNames.DemoRolesPanel));

            // 艾斯's weapon and device
            Tap("Bottom/WeaponBtn");
            Assert.Equal(ItemManager.instance.GetItem(851).name, DemoWeaponUI.instance.nameText.text);
            Press("DemoWeaponPanel1/Close");
            Tap("Bottom/DeviceBtn");
            Assert.False(Shown(PanelNames.DemoRolesPanel));
            Assert.Equal(ItemManager.instance.GetItem(101).name, DemoDevicePanel.instance.TargetRoleName.text);
            Press("DemoDevicePanel/Close");
            Assert.True(Shown(PanelNames.DemoRolesPanel));

            Tap("Bottom/PetBtn");
            Assert.True(Shown(PanelNames.PetChoosePanel));
            Assert.False(Shown(PanelNames.DemoRolesPanel));
            Press("PetChoosePanel/Close");
            Assert.True(Shown(PanelNames.DemoRolesPanel));

            // the role gift opens the light-the-hero screen, which off iOS closes at once
            Tap("RoleGiftBtn");
            Assert.NotNull(UIManager.instance.GetPanel("LightATMPanel"));
            Assert.False(Shown("LightATMPanel"));
            AssertNoExceptions();
        }
    }

    // the remote from the menu's start through the roles screen (the bottom row slides in as it
    // opens: the focus starts on the role gift at its right end, left of it the pets, the device
    // and the weapon) and the weapon screen (from its close right to its start) to the level map
    static void RemoteToTheMap()
    {
        Press(KeyCode.Return);
        EngineLoop.Run(1.5f);
        Assert.True(Shown("IPTV/DemoRolesPanel1"));
        for (int i = 0; i < 3; i++)
            Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        Assert.True(Shown("IPTV/DemoWeaponPanel1"));
        Assert.False(Shown("IPTV/DemoRolesPanel1"));
        for (int i = 0; i < 4; i++)
            Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.True(Shown("IPTV/GameLevelsPanel"));
    }

    [Fact]
    public void The_remote_goes_from_the_menu_to_the_map_wins_stage_1_and_reaches_stage_2_and_its_challenge()
    {
        using (Play play = new Play("IPTV").Start().Run(3f))
        {
            Press(KeyCode.O);
            play.Run(1f);
            RemoteToTheMap();
            // Enter on stage 1, right twice to the start panel's start; left in the race to its monster
            Press(KeyCode.Return);
            Press(KeyCode.RightArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            RunUntil(() => Racing() && PlayerControl.Instance.transform.position.z > 58f);
            Press(KeyCode.LeftArrow);
            RunUntil(ResultShown, 1200);
            Assert.Equal(3, ModelLevelManager.instance.getLevelStarNumer(1));
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu" && Shown("IPTV/MainPanel"));

            // right to stage 2, whose start panel Enter opens; its close (first) back to the map
            RemoteToTheMap();
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Equal(2, ModelLevelManager.instance.CurLevelID);
            Press(KeyCode.Return);
            Assert.False(Shown("IPTV/DemoStartPanel"));
            // from stage 1 right and up to stage 2's challenge, and its close back to the map
            Press(KeyCode.RightArrow);
            Press(KeyCode.UpArrow);
            Press(KeyCode.Return);
            Assert.True(Shown("IPTV/ChallengePanel"));
            Press(KeyCode.Return);
            Assert.False(Shown("IPTV/ChallengePanel"));
            Assert.True(Shown("IPTV/GameLevelsPanel"));
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_ios_menu_has_the_fuli_button_which_shows_the_sdks_join_group_view()
    {
        using (Play play = new Play("iOS").Start().Run(3f))
        {
            Press(KeyCode.O);
            Button fuli = MainUI.instance.transform.Find("FuLiBtn").GetComponent<Button>();
            System.IO.TextWriter console = System.Console.Out;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetOut(log);
            try { fuli.onClick.Invoke(); }
            finally { System.Console.SetOut(console); }
            Assert.Contains("[ios sdk] ShowJoinGroupView", log.ToString());
            AssertNoExceptions();
        }
    }
}
