/*
 * Shows one device from the item-ID range DeviceStartId to DeviceStartId+DeviceCount-1 and lets
 * the player buy it, upgrade it, max it out or step through the range. Show opens the panel,
 * stores the ID, close callback and origin on the static instance, then initPage refreshes the
 * scene choice, the currency and the page. RefreshPage picks a layout: an ID one below or one past
 * the range shows the gift bundle, and any other ID shows device details, model and node markers.
 * Purchases go through PayTools, and the page updates when the item-count and upgrade events fired
 * through GameEventDispatcher reach the handlers registered in Awake. OnClose returns to the
 * screen named by enterFrom.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoDevicePanel : IptvPanel
{
    /// <summary>
    /// The item ID being shown. It can be one outside the device range, which selects the gift
    /// layout.
    /// </summary>
    int deviceId = 0;//当前神光棒ID
    /// <summary>
    /// 礼包ID
    /// </summary>
    int giftPriceId = 67;

    #region 当前角色本次登陆是否第一次进入神光棒界面
    /// <summary>
    /// initPage sets this back to true on every Show, so the first non-gift refresh after each Show
    /// plays the first-enter music.
    /// </summary>
    private bool isFirstIn = true;//先以sceneIn的播放播放，之后以deviceSelect之后播放
    #endregion

    #region Unity函数
    /// <summary>
    /// Set in Awake. Show uses it right after ShowPanel, so the panel object must already have run
    /// Awake by then.
    /// </summary>
    public static DemoDevicePanel instance;
    
    public Text DiamondCount;
    public Text CoinCount;

  
    /// <summary>
    /// RefreshPage sets these three only for in-range IDs. In the gift layout they keep the values
    /// of the last device shown.
    /// </summary>
    DeviceManager deviceMgr;
    DeviceConfig deviceCfg;
    Item deviceItem;
    public Transform devicePos;

    //展示
    public Text DeviceName;//名称
    public Text TargetRoleName;//适合角色
    public Text DeviceDesLbl;//描述
    public Image[] Nodes;//节点标志

    public PriceItem BuyPrice;//购买价格
    public PriceItem UpgradePrice;//升级价格
    public PriceItem OneKeyMaxPrice;//一键满级价格

    public GameObject BtnBuy;//购买按钮
    public GameObject BtnUpgrade;//升级按钮

    public Text UpBtnLbl;

    public GameObject UpPart;//升级部分
    public GameObject MaxPart;//已是最高级部分

    public Text SkillName;
    public Image SkillIcon;
    public Image DeviceQuality;

    public GameObject BuyInfoPart;//属性购买部分
    public GameObject UpInfoPart;//属性升级部分

    public Text CurCd;//当前CD
    public Text NextCd;//升级后Cd
    public Text MaxCd;//最大Cd 

    public GameObject DeviceGift;//礼包
    public GameObject GiftPref;//礼包3D预设
    public PriceItem GiftPrice;//礼包价格

    public GameObject CenterPart;//底部不动
    public GameObject TopPart;//顶部不动

    public Text textBuyBtn;

    /// <summary>
    /// Read only by OnClose to choose where to go back to.
    /// </summary>
    private OpenUIFrom enterFrom;
    private bool isShowGift;
    /// <summary>
    /// Called only when the panel is closed with enterFrom set to GameRun. It may be null.
    /// </summary>
    private CallBack_Void closeCallback;


    /// <summary>
    /// Each listener added here is removed in OnDestroy, so the dispatcher stops calling handlers
    /// on this object once it is destroyed.
    /// </summary>
    private void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("UISliderEvent", OnSliderListener);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnDeviceUpgrade);
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("UISliderEvent", OnSliderListener);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnDeviceUpgrade);
    }
    #endregion
    #region 面板启动
    /// <summary>
    /// The fields are assigned before initPage because initPage and RefreshPage read deviceId. If
    /// the callback is omitted, closeCallback is reset to null.
    /// </summary>
    public static void Show(int _deviceId, OpenUIFrom from = OpenUIFrom.UISelectRole, int depth = 0, CallBack_Void callback = null)
    {
        UIManager.instance.ShowPanel(PanelNames.DemoDevicePanel, depth);
        instance.deviceId = _deviceId;
        instance.closeCallback = callback;
        instance.enterFrom = from;
        instance.initPage();
    }

    void initPage()
    {
        isFirstIn = true;//本次登陆后第一次进入神光棒界面

        isShowGift = false;

        DemoSceneManager.instance.SetChoiceDevice(deviceId);

        RefreshCurrency();

        RefreshPage();

        // The free-diamond button is shown only on the iPhone player or when the TestIOS flag is
        // on. On any other platform it is hidden.
        if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
        {
            getFreeDiamondBtn.SetActive(true);
        }
        else
        {
            getFreeDiamondBtn.SetActive(false);
        }
        if (!DataController.IsIos)
            GMGSDKAssist.AndroidPlayVideo(8);

    }

    void RefreshCurrency()
    {
        // Appending "" turns the item count into a string.
        DiamondCount.text = ItemManager.instance.GetItem(ItemID.Diamond).Count + "";
        CoinCount.text = ItemManager.instance.GetItem(ItemID.Coin).Count + "";
    }

    #endregion
    #region UI相关
    void RefreshPage()
    {   
        // Example: with DeviceStartId 1001 and DeviceCount 5 the devices are 1001 to 1005, so ID
        // 1000 or 1006 shows the gift instead.
        deviceMgr = DeviceManager.instance;
        //神光棒赠品情况
        if (deviceId == DeviceManager.instance.DeviceStartId - 1 ||
            deviceId == DeviceManager.instance.DeviceStartId + DeviceManager.instance.DeviceCount)
        {
            RefreshGift(true);
            // Returning here skips the music, the config lookup, the model and the node markers,
            // none of which exist for the gift.
            return;
        }
        else
        {
            RefreshGift(false);
        }

#region 播放音乐(普通角色)
        MusicManager.instance.TurnVolumeDown();

        if (isFirstIn)
        {
            isFirstIn = false;
            MusicManager.instance.PlayFirstEnterDevicePanel();
        }
        else
        {
            // Music is chosen by the offset within the range, for example ID 1003 with start 1001
            // plays index 2.
            MusicManager.instance.PlayDeviceSelect(deviceId - DeviceManager.instance.DeviceStartId);
        }
#endregion

        deviceMgr = DeviceManager.instance;
        deviceCfg = deviceMgr.GetDeviceConfig(deviceId);
        deviceItem = deviceMgr.GetDeviceItem(deviceId);

        RefreshDeviceInfo();//商品信息

        RefreshModel();//模型

        RefreshNodels();//星环节点提示

    }

    void RefreshGift(bool showGift)
    {
        isShowGift = showGift;

        // The gift model is cleared on every refresh, so leaving the gift layout removes it. A new
        // one is added only when the gift is shown.
        DemoSceneManager.instance.deviceGiftPos.DeleteAllChild();
        DeviceGift.SetActive(showGift);
        BuyInfoPart.gameObject.SetActive(!showGift);
        UpInfoPart.gameObject.SetActive(!showGift);
        CenterPart.SetActive(!showGift);
        TopPart.SetActive(!showGift);

        if (showGift)
        {
            DemoSceneManager.instance.deviceGiftPos.AddChild(GiftPref);

            GiftPrice.Refresh(giftPriceId);
        }
    }

    void RefreshDeviceInfo()
    {
        // Everything is hidden first, and then exactly one of the buy, upgrade or max branches
        // below shows its own parts.
        BtnBuy.SetActive(false);
        BtnUpgrade.SetActive(false);

        BuyInfoPart.SetActive(false);
        UpInfoPart.SetActive(false);
        
        refreshCommonPart();


        // A device with no count is offered for purchase. An owned device shows the max view at
        // its top level and the upgrade view otherwise.
        if (deviceItem.Count <= 0)
        {
            RefreshBuyAttribute();
        }
        else
        {
            if (deviceMgr.IsDeviceMaxLevel(deviceId))
            {
                RefreshMaxAttribute();
            }
            else
            {
                RefreshUpgradeAttribute();
            }
        }
    }

    /// <summary>
    /// 刷新神光棒共用部分
    /// </summary>
    private void refreshCommonPart()
    {
        DeviceName.text = deviceItem.name;
        TargetRoleName.text = ItemManager.instance.GetItem(deviceCfg.targetRoleId).name;
        DeviceDesLbl.text = deviceItem.description;

        SkillName.text = deviceCfg.SkillName;
        ImageUtil.SetSprite(SkillIcon, deviceCfg.SkillIcon);
        ImageUtil.SetSprite(DeviceQuality, deviceCfg.QualityImg);
    }

    private void RefreshBuyAttribute()
    {
        BuyInfoPart.SetActive(true);
        BtnBuy.SetActive(true);
        // 价格
        BuyPrice.Refresh(deviceCfg.payConfigId);
        textBuyBtn.text = DataController.instance.GetButtonWord();
    }

    /// <summary>
    /// 刷新神光棒升级属性
    /// </summary>
    private void RefreshUpgradeAttribute()
    {
        UpInfoPart.SetActive(true);
        UpPart.SetActive(true);
        MaxPart.SetActive(false);
        BtnUpgrade.SetActive(true);
        UpgradePrice.gameObject.SetActive(true);

        // The upgrade price depends on the current level, so after each upgrade the refresh shows
        // the next step's price.
        UpgradePrice.Refresh(deviceCfg.GetLevelUpgradePrice(deviceItem.Level));

        OneKeyMaxPrice.Refresh(deviceCfg.OneKeyPriceID,DataController.instance.AddButtonWord());
        //当前CD
        CurCd.text = deviceCfg.GetLevelCd(deviceItem.Level) + LanguageManager.GetString("秒");
        //升级后CD
        NextCd.text = deviceCfg.GetLevelCd(deviceItem.Level + 1) + LanguageManager.GetString("秒");
        UpBtnLbl.text = LanguageManager.GetString("升 级");
    }

    /// <summary>
    /// 刷新最大属性
    /// </summary>
    void RefreshMaxAttribute()
    {
        UpInfoPart.SetActive(true);
        UpPart.SetActive(false);
        MaxPart.SetActive(true);
        BtnUpgrade.SetActive(false);
        UpgradePrice.gameObject.SetActive(false);

        // The max view shows the CD at the manager's top level rather than at the item's own
        // level.
        MaxCd.text = deviceCfg.GetLevelCd(deviceMgr.DeviceMaxLevel) + LanguageManager.GetString("秒");
        UpBtnLbl.text = LanguageManager.GetString("已满级");
    }
    void RefreshModel()
    {
        devicePos.DeleteAllChild();
        deviceMgr.GetDeviceModel(deviceId, devicePos);
    }

    /// <summary>
    /// Nodes is indexed by the offset from DeviceStartId, so it needs at least DeviceCount entries.
    /// The current device gets one sprite, owned devices a second and unowned devices a third.
    /// </summary>
    void RefreshNodels()
    {
        for (int i = 0; i < deviceMgr.DeviceCount; i++)
        {
            int itemId = deviceMgr.DeviceStartId + i;
            if (itemId == deviceId)
            {
                ImageUtil.SetSprite(Nodes[i], "xuanren_yuanquan3");
            }
            else
            {
                if (ItemManager.instance.GetItem(itemId).Count > 0)
                {
                    ImageUtil.SetSprite(Nodes[i], "xuanren_yuanquan2");
                }
                else
                {
                    ImageUtil.SetSprite(Nodes[i], "xuanren_yuanquan1");
                }
            }
        }
    }
    #endregion

    #region UI事件

    //购买
    public void OnBuyClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "神光棒界面", "购买按钮", "神光棒ID" + deviceId);
        // Buys one unit of the shown device at its configured price. The page updates later
        // through OnItemCountChange.
        PayTools.BuyItem(deviceId, deviceCfg.payConfigId, 1, PayPos.神光棒制作);
    }

    //升级
    public void OnUpgradeClick()
    {
        // The config is not asked for a price past the top level. The player gets a tip instead.
        if (deviceMgr.IsDeviceMaxLevel(deviceId))
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("已满级"));
            return;
        }
        AldeniaManager.instance.logSender.SendPageLog(false, "神光棒界面", "升级按钮", "");
        // Passes the current level's price and the target level Level+1.
        PayTools.UpgradeItem(deviceId, deviceCfg.GetLevelUpgradePrice(deviceItem.Level), deviceItem.Level + 1, PayPos.神光棒制作);
    }

    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();

        UIManager.instance.HidePanel(PanelNames.DemoDevicePanel);
        DemoSceneManager.instance.deviceGiftPos.DeleteAllChild();

        // The origin is only one of these three values. Any other value just hides the panel.
        if (enterFrom == OpenUIFrom.UIFight)
        {
            UIFightValuePanel.Show(GameDataManager.getCurrentRoleId(), false);
            DemoSceneManager.instance.SetChoiceRole(GameDataManager.getCurrentRoleId(), false);

			DemoSceneManager.instance.ToggleCameraAni (true, false);
        }
        else if (enterFrom == OpenUIFrom.UISelectRole)
        {
            // RolesPanel gets 100 plus the device offset, for example 1003 gives 102. A gift ID
            // outside the range falls back to 100.
            if (deviceId < deviceMgr.DeviceStartId || deviceId >= deviceMgr.DeviceStartId+deviceMgr.DeviceCount)
                RolesPanel.Show(100, true);
            else
                RolesPanel.Show(deviceId - deviceMgr.DeviceStartId + 100, true);
        }
        else if (enterFrom == OpenUIFrom.GameRun)
        {
            //回到GameRun界面
            if (closeCallback != null)
                closeCallback();
        }
    }

    public void OnNextClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Wraps from the last device to the first. A gift ID above the range is also at or past
        // the last, so it wraps to the first as well.
        if (deviceId >= deviceMgr.DeviceStartId + deviceMgr.DeviceCount - 1)
        {
            deviceId = deviceMgr.DeviceStartId;
        }
        else
        {
            deviceId += 1;
        }
        RefreshPage();
    }
    
    public void OnPreClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Wraps from the first device to the last. A gift ID below the range is also at or below
        // the start, so it jumps to the last. Both buttons therefore only ever land on in-range
        // IDs.
        if (deviceId <= deviceMgr.DeviceStartId)
        {
            deviceId = deviceMgr.DeviceStartId + deviceMgr.DeviceCount - 1;
        }
        else
        {
            deviceId -= 1;
        }
        RefreshPage();
    }

    public void OnSliderListener(object sender, GameEvent evt)
    {
        // Swipes are ignored unless this panel is the topmost one, so a panel opened above it
        // keeps its own swipes.
        if (UIManager.instance.GetTopPanel() != this.gameObject)
        {
            return;
        }
        UISliderEvent slider = (UISliderEvent)evt;
        if (slider.isRight)
        {
            OnNextClick();
        }
        else
        {
            OnPreClick();
        }
    }

    public void OnItemCountChange(object sender, GameEvent evt)
    {
        // Events are ignored while the panel is inactive, because the refresh would touch hidden
        // UI.
        if (!gameObject.activeSelf)
            return;
        ItemCountChangeEvent countChange = (ItemCountChangeEvent)evt;
        int itemId = (int)countChange.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // A count change on any device, not only the one shown, shows the tip and refreshes the
        // whole page, which also updates the node markers.
        if (item.tag == "device" && deviceId != -1)
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得") + item.name);
            RefreshPage();
        }

        if (item.itemId == (int)ItemID.Diamond || item.itemId == (int)ItemID.Coin)
        {
            RefreshCurrency();
        }
    }

    public void OnDeviceUpgrade(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf)
            return;
        ItemUpgradeEvent upgrade = (ItemUpgradeEvent)evt;
        // Only an upgrade of the shown device plays the upgrade effect and refreshes the page.
        if ((int)upgrade.itemId == deviceId)
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("升级成功"));
            DemoSceneManager.instance.ShowDeviceUpgrade();
            RefreshPage();
        }
    }

    #endregion
    /// <summary>
    /// 底部按钮点击
    /// </summary>
    public void OnBottonBtnClick()
    {
        // Does nothing at the top level. If the device is owned it maxes it out in one step, and
        // if not it buys it.
        if (deviceMgr.IsDeviceMaxLevel(deviceId))
            return;
        if(ItemManager.instance.GetItem(deviceId).Count>0)
        {
        ////满级购买

            OneKeyMax();
        }
        else
        {
            OnBuyClick();
        }

    }
    /// <summary>
    /// 一键满级
    /// </summary>
    public void OneKeyMax()
    {

        // Requires ownership, since upgrading from nothing isn't offered. UpgradeMaxItem is given
        // the one-key price and the manager's top level.
        if (deviceItem.Count > 0)
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "神光棒界面", "一键满级按钮", "");
            PayTools.UpgradeMaxItem(deviceId, deviceCfg.OneKeyPriceID, deviceMgr.DeviceMaxLevel, PayPos.神光棒制作);
            return;
        }
    }

    /// <summary>
    /// initPage shows or hides this button depending on the platform.
    /// </summary>
    public GameObject getFreeDiamondBtn;
    /// <summary>
    /// 点击打开商城
    /// </summary>
    public void OpenStore()
    {
        MusicManager.instance.PlayBtnClick();
        // Opens the store 200 above the depth of the current top panel so it draws over this one.
        StoreUI.Show(UIManager.instance.GetTopPanelZ() + 200);
    }

    /// <summary>
    /// 预览
    /// </summary>
    public void OnClickSkill()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "神光棒界面", "技能按钮", "");
        PreviewPanel.Show(deviceId, PreviewType.预览神光棒);
    }

    /// <summary>
    /// 购买赠品
    /// </summary>
    public void OnBuyGift()
    {
        // Buys item 1020 at the gift price, and the result goes to buyGiftResult.
        PayTools.BuyItem(1020, giftPriceId, 1, PayPos.神光棒制作, buyGiftResult);
    }

    /// <summary>
    /// On success every unowned device in the range gets one unit, and devices already owned are
    /// skipped. The local deviceId here hides the field. Show then reopens the first device, which
    /// resets the origin to UISelectRole and the close callback to null.
    /// </summary>
    void buyGiftResult(bool result)
    {
        if(result)
        {
            for(int deviceId=deviceMgr.DeviceStartId;deviceId<deviceMgr.DeviceStartId+deviceMgr.DeviceCount;deviceId++)
            {
                if (ItemManager.instance.GetItem(deviceId).Count <= 0)
                    ItemManager.instance.AddItem(deviceId);
            }
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得装备大礼包"));
            Show(deviceMgr.DeviceStartId, OpenUIFrom.UISelectRole);
        }
    }
}
