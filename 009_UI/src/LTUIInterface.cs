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
    /// Whether the menu scene's camera moves from role to role (the row of role models) instead of
    /// showing the chosen role on the boat; off in this build.
    /// </summary>
    public bool isCameraMove = false;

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
}
