/*
 * Boot screen that sets up the game's managers and then loads the next scene while showing its
 * progress. Start initializes the singletons and registers interface implementations with the
 * payment, VIP, level and SDK systems, all before loadScene starts. loadScene waits delay seconds,
 * starts the asynchronous load of build index 1 and prepares four panels in the meantime. After
 * the load completes it runs OnGameLoaded and destroys this object. Update mirrors the load
 * progress on the slider once the load has begun.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoadingGameUI : MonoBehaviour
{

    public Slider slider;
    public Text text;
    public Text cashText;

    public static bool Is_Preload = true;
    public float delay = 1f;

    private AsyncOperation async = null;

    void Awake()
    {
    }
    void OnEnable()
    {
    }
    // Use this for initialization
    void Start()
    {
        uptime = 0;
        VipManager.instance.SetVipInf(new VipImp());
        VipManager.instance.Initialize();
        ModelLevelUIController.ModelLevelImpl = new ModelLevelImp();
        ModelLevelManager.instance.Initialize();
        StoryManager.instance.Initialize();
        UIPushManager.instance.Initialize();
        UIBossActionManager.instance.Initialize();
        RoleManager.instance.Initialize();
        RolePropertyManager.instance.Initialize();
        UIArmorManager.instance.Initialize();
        UISkillManager.instance.Iniatialize();
        LoginManager.instance.Initialize();
        PetModelManager.SharedPetModelManager().Initialize();
        PaymentManager.instance.SetOnCostCurrencyListener(new OnCostCurrencyListenerImpl());
        PaymentManager.instance.SetOnPaymentCallBack(new OnPaymentCallBackImpl());
        PaymentManager.instance.SetOnStartPayListener(new OnStartPayListenerImp());
        // The EquipInfImpl registered here routes special-user purchase requests to PayTools.
        PaymentManager.instance.SetEquipInf(new EquipInfImpl());
        GMGSDK.SetSDKCallback(new Impy_GMGSSDK());
        GiftsPushManager.instance.InitGiftsPool();
        MonthGiftMgr.instance.Initialize();
        UIActivityManager.Instance.Initialize();
        DevieceLogManager.instance.SendEnterGameStep();
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        DevieceLogManager.instance.SendLoadingStart();
        yield return new WaitForSeconds(delay);
        // async is assigned before LoadInitPanel runs, which also enables Update's progress
        // display.
        async = Application.LoadLevelAsync(1);
        LoadInitPanel();
        yield return async;
        OnGameLoaded();
        Destroy(gameObject);
    }

    void LoadInitPanel()
    {
        cashText.text = LanguageManager.GetString("UI文字缓冲");

        InitPanel(PanelNames.DemoRolesPanel);
        InitPanel(PanelNames.DemoWeaponPanel);
        InitPanel(PanelNames.GameLevelsPanel);
        InitPanel(PanelNames.GamePausePanel);

        // Is_Preload starts true and is cleared once these four panels have gone through
        // InitPanel.
        Is_Preload = false;
    }

    /// <summary>
    /// Shows the panel and hides it at once, so it ends up prepared but not visible.
    /// </summary>
    void InitPanel(string name)
    {
        UIManager.instance.ShowPanel(name, 0);
        UIManager.instance.HidePanel(name, false);
    }
    /// <summary>
    /// 加载进入游戏界面
    /// </summary>
    void OnGameLoaded()
    {
        
        /*数据上报*/
        DevieceLogManager.instance.SendLoadingFinish();


        // The main panel is opened here only when IsCgStartPlay is set. The CU panel appears if
        // either SDK check reports it.
        if (LTUIInterface.instance.IsCgStartPlay)
        {
            UIManager.instance.ShowPanel(PanelNames.MainPanel, 0);
        }
        MusicManager.instance.PlayMenuBGM();
        if(PaymentManager.instance.paymentSdk.isCUCard() || AldeniaManager.instance.aldeniaSDK.IsCU())
            CUUserPanel.Show();
    }

    /// <summary>
    /// 判断是否要显示登录天数界面
    /// </summary>
    /// <returns></returns>
    bool ShowLoginDay()
    {
        // The stored value is decoded and split on '_'. The default's first field, -1, never
        // matches a day of month, so a missing entry returns true. Only the day of month is
        // compared; when it matches, true is returned only if the third field is 0.
        string value = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0"))); // 默认是昨天
        string[] arr = value.Split('_');

        // 判断最后一次登录的日期是不是今天，是今天，代表已经签到过，否则进入签到
        if (int.Parse(arr[0]) == System.DateTime.Now.Day)
        {
            // 如果日期就在今天，则代表已经登录过，是否显示界面就要依赖签到的天数
            if (int.Parse(arr[2]) == 0)
                return true;
            else
                return false;
        }

        return true;
    }

    // Update is called once per frame
    private float uptime = 0;
    void Update()
    {
        // Nothing is drawn until loadScene has started the load.
        if (async == null)
            return;
        uptime += Time.deltaTime * 0.1f;

        SetProgress(async.progress);
    }

    /// <summary>
    /// A p of 0.5 shows as "loading... 50%"; the percentage is truncated.
    /// </summary>
    public void SetProgress(float p)
    {
        slider.value = p;
        text.text = string.Format("loading... {0}%", (int)(p * 100));
    }
}
