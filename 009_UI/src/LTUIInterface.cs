using UnityEngine;

/// <summary>
/// The bridge between the UI and the game's scenes.
/// </summary>
public class LTUIInterface
{
    private static LTUIInterface _instance;
    public static LTUIInterface instance
    {
        get
        {
            if (_instance == null)
                _instance = new LTUIInterface();
            return _instance;
        }
    }

    /// <summary>
    /// The game side (RowingUIGameInterface, registered by ProjectControl in the game scene).
    /// </summary>
    public UIInterface mInf;

    public void SetUIInterface(UIInterface inf)
    {
        mInf = inf;
    }

    /// <summary>
    /// Whether the opening CG has been played; kept in the save.
    /// </summary>
    public bool IsCgStartPlay
    {
        get { return PlayerPrefs.GetInt("IsCgStartPlay", 0) == 1; }
        set { PlayerPrefs.SetInt("IsCgStartPlay", value ? 1 : 0); }
    }

    /// <summary>
    /// Whether the newbie gift (LittleGiftPanel) is still on offer, not yet bought; kept in the save.
    /// </summary>
    public bool UINewPlayerGifFirst
    {
        get { return PlayerPrefs.GetInt("UINewPlayerGifFirst", 1) == 1; }
        set { PlayerPrefs.SetInt("UINewPlayerGifFirst", value ? 1 : 0); }
    }

    /// <summary>
    /// The depth of the top panel shown.
    /// </summary>
    public int GetTopDepth()
    {
        return UIManager.instance.GetTopPanelZ();
    }

    /// <summary>
    /// Whether the menu scene's camera moves from role to role (the row of role models) instead of
    /// showing the chosen role on the boat; off in this build.
    /// </summary>
    public bool isCameraMove = false;

    /// <summary>
    /// The difficulty chosen in the menus for the next level (0, the normal one, in this build);
    /// the preview stage's StartGame stores it for the level scene.
    /// </summary>
    public int UIGameDifficulty = 0;

    /// <summary>
    /// The main menu's choice for the next level: the game model, and whether it is the random-role
    /// mode (MainUI.StartWidthModel) rather than the plain start (MainUI.StartGame).
    /// </summary>
    public GameModel gameModel = GameModel.NormalType;
    public bool isWidthModel;

    /// <summary>
    /// 静音: the main menu's sound button flips it together with MusicManager's switch.
    /// </summary>
    public bool IsMute;

    /// <summary>
    /// A role's highest level (RoleManager's).
    /// </summary>
    public int GetRoleMaxLevel()
    {
        return RoleManager.instance.GetRoleMaxLevel();
    }

    /// <summary>
    /// The chosen role's item id (100 and up).
    /// </summary>
    public int GetSelectedRoleId()
    {
        return GameDataManager.getCurrentRoleId();
    }

    #region 关卡进出 (stage)
    /// <summary>
    /// The kind of level being entered, and the challenge's id (-1 for a campaign stage); kept
    /// across the scene change for the game and the result screens.
    /// </summary>
    public LevelType CurLevelType;
    public int CurChallengeId = -1;

    private AsyncOperation levelLoad;

    /// <summary>
    /// 进入关卡: the game scene (2, "Game") loads behind the loading screen and waits there until
    /// ActivateScene.
    /// </summary>
    public void GoToLevelModelScene()
    {
        levelLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game");
        levelLoad.allowSceneActivation = false;
        LoadGameSceneUI.Show(true);
    }

    public float GetLevelLoadProgress()
    {
        return levelLoad == null ? 0 : levelLoad.progress;
    }

    public void ActivateScene()
    {
        levelLoad.allowSceneActivation = true;
    }

    /// <summary>
    /// 回到主菜单: loads the menu scene (1); onLoaded runs once it is loaded.
    /// </summary>
    public void GotoMenuScene(CallBack_Void onLoaded)
    {
        AsyncOperation menuLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(1);
        menuLoad.completed += op => onLoaded();
    }

    /// <summary>
    /// The round's takings of an item (the coins picked up), credited at the result.
    /// </summary>
    public int GetPlayerSingleRoundCurrencyWithAdd(ItemID id)
    {
        return id == ItemID.COIN ? GameDataManager.getVali(G_DataType.Coin) : 0;
    }

    public void SendGameOverLog(bool result)
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "游戏结算界面", result ? "关卡胜利" : "关卡失败", ModelLevelManager.instance.CurLevelID + "");
    }

    /// <summary>
    /// Back from a level to the role screen (the menu's DemoRolesPanel).
    /// </summary>
    public void ShowRandomRolePanel(bool fromGame)
    {
        UIManager.instance.ShowPanel(PanelNames.DemoRolesPanel, 0);
    }

    /// <summary>
    /// Whether the in-level gift pack (GameGiftsPanel) has been bought; kept in the save, set only
    /// by a paid purchase.
    /// </summary>
    public bool HasGotGameGifts()
    {
        return PlayerPrefs.GetInt("HasGotGameGifts", 0) == 1;
    }

    /// <summary>
    /// Whether a level's gift event may offer the gift pack; the server's "ShowGameGifts" switch,
    /// off while unset.
    /// </summary>
    public bool IsShowGameGifts()
    {
        return ServerData.GetBoolParam("ShowGameGifts", false);
    }
    #endregion

    #region 装备界面 (gear)
    /// <summary>
    /// Whether the call-mech guide is still to be shown; it shows once, kept in the save.
    /// </summary>
    public bool IsCallArmorTutorial
    {
        get { return PlayerPrefs.GetInt("IsCallArmorTutorial", 1) == 1; }
        set { PlayerPrefs.SetInt("IsCallArmorTutorial", value ? 1 : 0); }
    }

    public void ResumeGame()
    {
        mInf.ResumeGame();
    }

    /// <summary>
    /// The price id that buys an item: a role's unlock price, a weapon's, a mech's or a device's.
    /// </summary>
    public int GetBuyItemPrice(int itemId)
    {
        string tag = ItemManager.instance.GetItem(itemId).tag;
        if (tag == "role")
            return RoleManager.instance.getRoleAttr(itemId).unlockPayConfigId;
        if (tag == "equip")
            return EquipManagerV2.instance.GetEquipConfig(itemId).payConfigId;
        if (tag == "armor")
            return UIArmorManager.instance.GetArmorConfig(itemId).buyPrice;
        return DeviceManager.instance.GetDeviceConfig(itemId).payConfigId;
    }

    /// <summary>
    /// The model of a role, weapon or mech (of its current level), not instantiated.
    /// </summary>
    public GameObject GetItemPrefab(int itemId)
    {
        string tag = ItemManager.instance.GetItem(itemId).tag;
        if (tag == "role")
            return RoleManager.instance.GetRoleModelWithWeapon(itemId);
        if (tag == "equip")
            return Resources.Load<GameObject>("Equip/" + itemId);
        return UIArmorManager.instance.GetLevelPrefab(itemId, ItemManager.instance.GetItem(itemId).Level);
    }
    #endregion

    #region 关卡中的角色 (player in the level)
    /// <summary>
    /// A role's level (its item's level; roleId 100 and up).
    /// </summary>
    public int GetRoleLevel(int roleId)
    {
        return ItemManager.instance.GetItem(roleId).Level;
    }

    /// <summary>
    /// The weapon pose of a role (by index): 1 when the role's weapon is owned, 0 bare-handed.
    /// </summary>
    public int GetWeaponPos(int roleIndex)
    {
        return ItemManager.instance.GetItem(EquipManagerV2.instance.GetEquipidByRole(100 + roleIndex)).Count > 0 ? 1 : 0;
    }

    /// <summary>
    /// The player's health changed: the game panel shows it.
    /// </summary>
    public void OnPlayerHurt(int health)
    {
        GameObject panel = UIManager.instance.GetPanel(PanelNames.GameRun);
        if (panel != null)
            panel.SendMessage("OnPlayerHurt", health, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The player died: the revive panel opens.
    /// </summary>
    public void ShowResurrect()
    {
        UIManager.instance.ShowPanel(PanelNames.GameResurrectPanel);
    }

    /// <summary>
    /// A level trigger turned skills off: the game panel hides its skill buttons.
    /// </summary>
    public void HideSkillBtn()
    {
        GameObject panel = UIManager.instance.GetPanel(PanelNames.GameRun);
        if (panel != null)
            panel.SendMessage("HideSkillBtn", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The pet tutorial's trigger: the pet panel of the game panel opens.
    /// </summary>
    public void ShowTestPetPanl()
    {
        GameObject panel = UIManager.instance.GetPanel(PanelNames.GameRun);
        if (panel != null)
            panel.SendMessage("ShowPetUI", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region 战斗 (monsters, bosses, shooting)
    /// <summary>
    /// Whether the level is running (not paused, not over): the game panel's buttons work only then.
    /// </summary>
    public bool IsGameRunState()
    {
        return mInf.IsGameRunState();
    }

    /// <summary>
    /// Pauses the level (for a purchase or the pause panel); false when it cannot pause now.
    /// </summary>
    public bool PauseGame()
    {
        return mInf.PauseGame();
    }

    /// <summary>
    /// 技能可用: off while a pet boss's skill scene runs.
    /// </summary>
    public bool SkillAvailable = true;

    void SendToGamePanel(string method, object value = null)
    {
        GameObject panel = UIManager.instance.GetPanel(PanelNames.GameRun);
        if (panel != null)
            panel.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The crosshair of the free-direction shooting shows or hides.
    /// </summary>
    public void SetIsShowCross(bool isShow)
    {
        SendToGamePanel("SetCrossShow", isShow);
    }

    public void HideBossHealth()
    {
        SendToGamePanel("HideBossHealth");
    }

    public void ShowBossWarning()
    {
        SendToGamePanel("ShowBossWarningAni");
    }

    public void ShowBossHurtInfo(BossHurtInfo hurtInfo)
    {
        SendToGamePanel("ShowBossHurtInfo", hurtInfo);
    }

    public void ShowDriverButton()
    {
        SendToGamePanel("ShowDriverButton");
    }

    /// <summary>
    /// A boss's health bar on the game panel (shown on the boss's first hit and kept up to date).
    /// </summary>
    public void SetBossHealth(float curHealth, float maxHealth, BossType bossType)
    {
        if (GameRunUI.instance != null)
            GameRunUI.instance.UpdateBossHealth(curHealth, maxHealth, bossType);
    }

    /// <summary>
    /// 怪兽血条 (Golza): the boss's health on the game panel; (0, 0) at its death closes the bar.
    /// </summary>
    public void UpdateBossBlood(float curBlood, float maxBlood)
    {
        if (maxBlood <= 0)
            HideBossHealth();
        else
            SetBossHealth(curBlood, maxBlood, BossType.Boss1);
    }

    /// <summary>
    /// 打怪兽引导 (Golza, level 2): the tutorial panel points at the attack point to tap; closed
    /// after the first break.
    /// </summary>
    public void ShowBossGuidUI()
    {
        UIManager.instance.ShowPanel(PanelNames.TutorialPanel, 0).GetComponent<TutorialUI>().ShowClick();
    }

    public void CloseBossGuidUI()
    {
        UIManager.instance.HidePanel(PanelNames.TutorialPanel);
    }

    /// <summary>
    /// 机器人BOSS: a thrown robot was tapped down (1 the right one, 2 the left one); the game panel's
    /// tap marker of that side goes (a panel without one stays as it is).
    /// </summary>
    public void TapClickItem(int index)
    {
        SendToGamePanel("TapClickItem", index);
    }

    /// <summary>
    /// 奥特曼礼包 (the showcase, ATMShow): the gift pack is offered through the billing SDK; a paid
    /// purchase is kept in the save (HasGotGameGifts); onChoose gets whether it was bought.
    /// </summary>
    public void ShowGameGifts(CallBack_Void_B onChoose)
    {
        PaymentManager.instance.StartBuyItem(-1, (int)SpecialItemID.购买奥特曼礼包推送, 1, (result, cid, num) =>
        {
            if (result)
                PlayerPrefs.SetInt("HasGotGameGifts", 1);
            onChoose(result);
        });
    }

    /// <summary>
    /// 结算宝箱打开: the level's reward box was opened; its fragment gift has no panel of its own in
    /// this build, so the stage's success result follows, as on the box's timeout.
    /// </summary>
    public void ShowFragGifPanel()
    {
        LevelModelManager.Instance.GotoSucessResult();
    }

    /// <summary>
    /// 伤害数字: the damage a bullet did floats up from the hit point; a critical hit shows larger.
    /// </summary>
    public void ShowBulletDamage(int damage, Vector3 worldPos, bool isCrit = false)
    {
        if (GameRunUI.instance != null)
            GameRunUI.instance.ShowMonsterWorld(worldPos, damage.ToString(), 1f, isCrit ? Vector3.one * 1.5f : Vector3.one);
    }

    /// <summary>
    /// 头顶文字: a line of talk (the guarded hero's cries) floats at a world point on the game panel
    /// for destroyTime seconds.
    /// </summary>
    public void ShowMonsterWorld(Vector3 worldPosition, string content, float destroyTime, Vector3 scale)
    {
        if (GameRunUI.instance != null)
            GameRunUI.instance.ShowMonsterWorld(worldPosition, content, destroyTime, scale);
    }

    /// <summary>
    /// 单人守卫战: the game panel turns to its tower look (a panel without one stays as it is).
    /// </summary>
    public void ChangeTowerUIModel()
    {
        SendToGamePanel("ChangeTowerUIModel");
    }

    /// <summary>
    /// 召唤援助: the assist bought on the game panel comes in: a mech (ids 1100 and up, by role
    /// index) or another hero (role ids 100 and up).
    /// </summary>
    public void CallAssitById(int id)
    {
        if (id >= 1100)
            mInf.CallMechNPC(id - 1100);
        else
            mInf.CallGuoBaoNPC(id - 100);
    }

    /// <summary>
    /// 活动 (NPC chase): how far the NPC is ahead of the player, for the game panel's marker (a panel
    /// without one stays as it is).
    /// </summary>
    public void SetEnemyPosition(int distance)
    {
        SendToGamePanel("SetEnemyPosition", distance);
    }

    /// <summary>
    /// 活动结束: the activity's run is over; its score goes to the stage's end as the points.
    /// </summary>
    public void OnGameEnd(bool win, int score)
    {
        SendGameOverLog(win);
        if (win)
            ModelLevelManager.instance.GameFinish(score);
        else
            ModelLevelManager.instance.GameDead(score);
    }
    #endregion
}
