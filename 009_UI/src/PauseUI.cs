/*
 * Pause screen: Show opens the panel through UIManager, stores the entry type and remaining health
 * on the singleton, then refreshes the coin, kill and health texts, rebuilds a role model and
 * tells the SDK the game is paused. From here the player either resumes, which hides the panel and
 * asks GameRunUI for its resume countdown, or returns to the menu scene, where MainPanel is shown
 * once loading completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 恢复游戏界面
/// </summary>
public class PauseUI : IptvPanel
{
    #region 元素
    public Text currentCoin;
    public Text currentDistance;
    public Text currentKill;
    public Transform rolePos;
    private GameObject player;
    private int health = 0;
    #endregion
    #region 属性

    public static PauseUI instance;

    private EnterPauseType enterType;

    private UIAnimatorControl playerAni;

    #endregion
    
    /// <summary>
    /// instance is set in Awake, so it is usable only after ShowPanel has brought the panel up; the
    /// fields are assigned before RefreshPage because it reads health. Each call overwrites health,
    /// and leaving the argument out passes 0, which RefreshPage replaces with the role's blood.
    /// </summary>
    public static void Show(EnterPauseType _type, int remainHealth = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.GamePausePanel, 0);
        instance.enterType = _type;
        instance.health = remainHealth;
        instance.RefreshPage();
    }

    void Awake()
    {
        instance = this;
    }

    void RefreshPage()
    {
        currentCoin.text = GameDataManager.getVali(G_DataType.Coin).ToString();
        int range = (int)DynamicData.RunDistance;
        // Zero means no value was given: the current role's blood at its item level is used and
        // written back to health, so the text shows that full value.
        if (health == 0)
        {
            int curRoleId = GameDataManager.getCurrentRoleId();
            health = (int)RoleManager.instance.getRoleLevelAttr(curRoleId, ItemManager.instance.GetItem(curRoleId).Level).blood;
        }
        currentDistance.text = health + "";
        currentKill.text = GameDataManager.getVali(G_DataType.KillMonsterNum).ToString();
        CreateRoleModel();

        // The SDK pause notice is sent on every refresh, that is once per Show.
        SDKManager.instance.sdkInstance.OnGamePause();

    }

    void OnClose()
    {
        ContinueGame();
    }

    public void ContinueGame()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.GamePausePanel, false);
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.ShowPauseTimeCount();
        }
    }

    public void OnUpgrade()
    {

    }
    
    /// <summary>
    /// Any previous model is destroyed first so repeated refreshes leave one model under rolePos;
    /// layer 5 is Unity's built-in UI layer.
    /// </summary>
    void CreateRoleModel()
    {
        int r = GameDataManager.getCurrentRoleId();
        if (player != null)
            Destroy(player);
        player = rolePos.AddChild(RoleManager.instance.GetRoleModelWithWeapon(r), 1f);
        player.SetRecursivelyLayer(5);
        playerAni = player.AddComponent<UIAnimatorControl>();
        playerAni.PlayIdle(0);
    }

    public void OnMenu()
    {

        UIManager.instance.HidePanel(PanelNames.GamePausePanel, false);
        UIManager.instance.HidePanel(PanelNames.GameRun, false);
        // OnMenuLoaded is passed as the callback and shows MainPanel after the menu scene has
        // loaded.
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
    }

    void OnMeneuConfirm(bool result)
    {
        // When the result is false nothing happens and the pause panel stays open.
        if (result)
        {
            MusicManager.instance.PlayBtnClick();
            UIManager.instance.HidePanel(PanelNames.GamePausePanel, false);
            UIManager.instance.HidePanel(PanelNames.GameRun, false);
            UIManager.instance.HidePanel(PanelNames.BackMainPanel, false);
            UIDemo1SceneMgr.instance.Reset();
            LoadGameSceneUI.Show(false, 1);


        }
    }

    void OnMenuLoaded()
    {
        HowinLog.Log("PauseUI  :  OnMenuLoaded");
        UIManager.instance.ShowPanel(PanelNames.MainPanel, 0);
    }


    public void OnUpgradeRole()
    {
        MusicManager.instance.PlayBtnClick();
        RoleUpgradePanel.Show(GameDataManager.getCurrentRoleId());
    }
}
