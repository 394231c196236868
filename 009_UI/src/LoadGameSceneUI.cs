/*
 * Runs the loading screen shown when moving between the menu and a game level. Show sets
 * isEnterGame and toPos on the single instance. It then either plays the door animations or, on
 * IPTV when returning to the menu, starts the progress bar and the menu load at once. Update feeds
 * the bar with the larger of a slow timed value and the real load progress, and activates the
 * level once the bar passes OpenPercent. A return to the menu finishes in OnMenuLoaded, which
 * opens the target panel and hides this one; OnDisable then shows the next UI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadGameSceneUI : MonoBehaviour {
    public Text text;

    public static LoadGameSceneUI instance;
    /// <summary>
    /// Awake must already have assigned instance. isEnterGame is set before the door setup because
    /// initDoorAnis reads it.
    /// </summary>
    public static void Show(bool _isEnterGame, int _toPos = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.LoadGameScenePanel, 0);
        instance.isEnterGame = _isEnterGame;

        instance.toPos = _toPos;

        if(_isEnterGame)
        {
            int levelIndex = GameDataManager.getVali(G_DataType.LastEnterLevel);
            int chargeCount = (int)(PaymentManager.instance.getChargeCount());
            HowinLog.Log("Rider_ID___" + GameDataManager.getVali(G_DataType.LEVELNUM));
            AldeniaManager.instance.logSender.SendTmpLog(levelIndex, chargeCount, -1, (List<Item>)null);
            // The demo scene is hidden while a level loads. OnDisable makes it visible again only
            // when the screen was used to return to the menu.
            if(UIDemo1SceneMgr.instance.gameObject.activeSelf)
                UIDemo1SceneMgr.instance.SetVisible(false);
        }
        instance.initPage();

        if (!DataController.IsIPTV)
            instance.initDoorAnis();
        else
        {
            if (!_isEnterGame)
            {
                instance.showSlider();
            }
        }
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.LoadGameScenePanel, true);
    }

    private void Awake()
    {
        instance = this;
    }

    //------开启时

    public SimpleTweenAni[] ForeDoorMoveAnis;
    public SimpleTweenAni[] BackDoorMoveAnis;

    public GameObject ProgressObj;
    public Slider ProgressSlider;

    public SimpleTweenAni[] CircleAnis;

    [HowinInspectorLabel("开门百分比(<0.9f)")]
    public float OpenPercent = 0.8f;

    private float uptime;
    private float targetProgress;
    private float progress;

    private bool openFlagF = false;
    private bool openFlagB = false;

    private bool isShowing = false;

    private void initPage()
    {
        isShowing = false;
        ProgressObj.gameObject.SetActive(false);
        foreach (var item in CircleAnis)
        {
            item.transform.localScale = item.from;
        }
        // OpenPercent is capped at 0.9, so an inspector value above that is overwritten.
        if (OpenPercent > 0.9f)
            OpenPercent = 0.9f;
    }

    public void showCircle()
    {
        if(openFlagF)
            return;
        foreach (var item in CircleAnis)
        {
            item.PlayForward();
        }
    }

    public void showSlider()
    {
        // Once the level has been activated (openFlagF), a later call does nothing.
        if (openFlagF)
            return;
        SetProgress(0); progress = targetProgress = 0;
        isShowing = true;
        ProgressObj.SetActive(true);


        if (!isEnterGame)
        {
            LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        }
        else
        {
            // For a level load, every other panel is hidden, unused assets are released and a
            // garbage collection is forced.
            ClearPanels();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public void ClearPanels()
    {
        Transform Root = UIManager.instance.UIRoot;
        for (int i = 0; i < Root.childCount; i++)
        {
            // Skips the loading panel itself. Other children are hidden only if their name
            // contains '(', using the text before it, so 'MainPanel(Clone)' becomes 'MainPanel'.
            // Children without '(' are left alone.
            if(Root.GetChild(i).name != "LoadGameScenePanel" && Root.GetChild(i).name != "LoadGameScenePanel(Clone)")
            {
                string panelName = Root.GetChild(i).name;
                if (Root.GetChild(i).name.Contains("("))
                {
                    panelName = panelName.Substring(0, panelName.IndexOf("("));
                    UIManager.instance.HidePanel(panelName, true);
                }
            }
        }
    }

    private void OnMenuLoaded()
    {
        // toPos 0 opens the main panel; any other value opens the random role panel.
        if(toPos == 0)
        {
            HowinLog.Log("PauseUI  :  OnMenuLoaded");
            UIManager.instance.ShowPanel(PanelNames.MainPanel, 0);
        }
        else
        {
            HowinLog.Log("GameResultUI : OnMenuLoaded");
            LTUIInterface.instance.ShowRandomRolePanel(true);
        }
        // openFlagB is the only gate for hidePanel, so the screen stays up until the menu has
        // loaded.
        openFlagB = true;
        hidePanel();
    }

    public void hidePanel()
    {
        if (openFlagB)
        {
            Hide();
        }
    }

    // Use this for initialization
    void Start()
    {
        uptime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // On non-IPTV the bar runs only after showSlider has set isShowing. On IPTV it runs only
        // for level loads.
        if (!DataController.IsIPTV && !isShowing)
            return;
        if (DataController.IsIPTV && !isEnterGame)
            return;
        // uptime adds 0.1 per second up to OpenPercent, which gives a floor that keeps the bar
        // moving even if the reported progress is lower. With OpenPercent 0.8 the floor reaches
        // 0.8 after about 8 seconds.
        targetProgress = Mathf.Clamp01(Mathf.Max(uptime, LTUIInterface.instance.GetLevelLoadProgress()));
        if (uptime < OpenPercent && isEnterGame)
        {
            uptime += Time.deltaTime * 0.1f;
        }
        // openFlagF keeps ActivateScene from being called again on later frames.
        if (targetProgress > OpenPercent && !openFlagF && isEnterGame)
        {
            openFlagF = true;
            LTUIInterface.instance.ActivateScene();
        }
        progress = targetProgress;
        SetProgress(progress);
    }

    private void OnDisable()
    {
        // The bar is shown full as the screen closes. A level load continues into GameRunUI, while
        // a menu return restores the demo scene if it is hidden.
        ProgressSlider.value = 1;
        if (isEnterGame)
        {
            GameRunUI.Show();
        }
        else
        {
            if(!UIDemo1SceneMgr.instance.gameObject.activeSelf)
                UIDemo1SceneMgr.instance.SetVisible(true);
        }
    }

    public void SetProgress(float p)
    {
        ProgressSlider.value = p;
        // The percentage is truncated, so 0.456 shows as 45%.
        text.text = string.Format("{0}%", (int)(p * 100));
    }

    #region 开门关门动画

    private bool isEnterGame = false;

    /// <summary>
    /// 初始化 门动画
    /// </summary>
    private void initDoorAnis()
    {
        instance.openFlagF = false;
        instance.openFlagB = false;

        // Fore doors start at from and are played forward. Back doors start at to for a level load
        // and at from otherwise, and they are only played forward when returning to the menu.
        foreach (var item in ForeDoorMoveAnis)
        {
            item.transform.localPosition = item.from;
        }
        foreach (var item in BackDoorMoveAnis)
        {
            if(isEnterGame)
                item.transform.localPosition = item.to;
            else
                item.transform.localPosition = item.from;
        }
        playDoorAni(true, false);
        if (!isEnterGame)
        {
            playDoorAni(false, false);
        }
    }

    /// <param name="isForeDoor">为真代表是第一个门，为假是第二个门</param>
    public void playDoorAni(bool isForeDoor, bool openDoor)
    {
        // openDoor true plays the chosen door set in reverse and false plays it forward.
        // isForeDoor picks ForeDoorMoveAnis or BackDoorMoveAnis.
        if (openDoor)
        {
            if (isForeDoor)
            {
                foreach (var item in ForeDoorMoveAnis)
                {
                    item.PlayReverse();
                }
            }
            else
            {
                foreach (var item in BackDoorMoveAnis)
                {
                    item.PlayReverse();
                }
            }
        }
        else
        {
            if (isForeDoor)
            {
                foreach (var item in ForeDoorMoveAnis)
                {
                    item.PlayForward();
                }
            }
            else
            {
                foreach (var item in BackDoorMoveAnis)
                {
                    item.PlayForward();
                }
            }
        }
    }

    #endregion
    private int toPos = 0;
}
