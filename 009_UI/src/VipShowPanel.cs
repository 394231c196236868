/*
 * Displays one VIP level's daily rewards, attribute lines, name and preview model, and runs the
 * buy, claim and upgrade flow. Show opens the panel through UIManager and picks the level to
 * preview: the next level while one remains, otherwise the current one. Flush and UpdateUI rebuild
 * the reward grid and button state from that level's message, while UpdateRoleModel places the
 * matching 3D model in one of four slots. Buying upgrades the level through OnBuyResult, and
 * claiming the daily reward plays a coroutine animation that then moves the preview forward.
 * Update runs a looping one-hour countdown label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VipShowPanel : IptvPanel
{
    string fromPageName = "";
    public GameObject Reward_Item_Prefab;
    public GameObject Show_Attrs_Prefab;

    public Transform rolePos;
    public Transform petPos;
    public Transform weaponPos;
    public Transform devicePos;
    public Text vipName;
    public Text btnLabel;
    public Text timeLabel;
    public Text CurModelName;
    /// <summary>
    /// Horizontal spacing between reward icons; icon i sits at rewardSnap * i, so with 200 the
    /// third icon is at x = 400.
    /// </summary>
    public float rewardSnap = 200f;
    public PriceItem priceItem;

    public List<ItemPrefab> rewardItems;
    public Transform dailyRewardGrid;
    public Text[] vipAttributes;
    public VIPPanelShowMessage message;
    int nowShowLevel;
    int curModelId = -1;

    public GameObject buyObj;
    /// <summary>
    /// True while the claim animation plays; OnGetRewardButton ignores clicks until the coroutine
    /// clears it.
    /// </summary>
    bool rewardAniFlag = false;
    DateTime beginTime;

    /// <summary>
    /// 刷新VIP页面
    /// </summary>
    /// <param name="level"></param>
    public void Flush(int level)
    {
        // Level 0 is mapped to 1, so a non-VIP player sees the first VIP level.
        nowShowLevel = level == 0 ? 1 : level;
        UpdateUI(nowShowLevel);
    }

    /// <summary>
    /// 显示VIP界面
    /// </summary>
    /// <param name="_fromPage"></param>
    public static void Show(string _fromPage = "")
    {
        // ShowPanel runs before the static instance is used, since every later line depends on
        // instance, which Awake sets.
        UIManager.instance.ShowPanel(PanelNames.VipShowPanel, UIManager.instance.GetTopPanelZ() + 1000);

        VipManager vm = VipManager.instance;
        int vipLevel = vm.getVipLevel();
        instance.fromPageName = _fromPage;

        // With 2 levels remaining at VIP 3, level 4 is previewed; with none remaining, level 3
        // stays on screen.
        if (VipManager.instance.GetRemainLevel() > 0)
        {
            instance.message = VipManager.instance.getVIPShowMessage(vipLevel + 1);
            instance.Flush(VipManager.instance.getVipLevel() + 1);
        }
        else
        {
            instance.message = VipManager.instance.getVIPShowMessage(vipLevel);
            instance.Flush(VipManager.instance.getVipLevel());
        }

        // curModelId is remembered so OnBuyResult can grant this model after a successful upgrade.
        instance.curModelId = instance.message.modelId;
        instance.UpdateRoleModel(instance.message.modelId);
    }


    /// <summary>
    /// 显示奖励模型
    /// </summary>
    /// <param name="id"></param>
    void UpdateRoleModel(int id)
    {
        // All four slots are emptied first so only one model shows even when the type changes.
        UI_TransformExtension.DeleteAllChild(rolePos);
        UI_TransformExtension.DeleteAllChild(petPos);
        UI_TransformExtension.DeleteAllChild(weaponPos);
        UI_TransformExtension.DeleteAllChild(devicePos);
        CurModelName.text = ItemManager.instance.GetItem(id).name;

        // The checks run in order and the first matching range wins; each range includes start +
        // count. An id in no range leaves all slots empty with only the name set.
        if (id >= (int)ItemID.RoleStartId && id <= (int)ItemID.RoleStartId + RoleManager.instance.GetRoleCount())
        {
            GameObject roleModel = UI_TransformExtension.AddChild(rolePos, RoleManager.instance.GetRoleModelWithWeapon(id));
            roleModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            //############################人物动画##########################
            UIAnimatorControl uiAnim = roleModel.GetComponent<UIAnimatorControl>();
            // The animation index is the id's offset from the role start id.
            uiAnim.PlaySelect(id - (int)ItemID.RoleStartId, true, true, false);
        }//############################宠物模型动画##########################
        else if (id >= (int)ItemID.PetStartId && id <= (int)ItemID.PetStartId + PetManager.SharedPetManager().GetPetCount())
        {
            GameObject petModel = PetModelManager.SharedPetModelManager().GetPetModel(id, ModelType.ui_model);

            UI_TransformExtension.SetParentAndInit(petModel.transform, petPos);

            //#########################播放动画#########################
            PetAnimsCtrl petAnimsCtrl = petModel.GetComponent<PetAnimsCtrl>();
            petAnimsCtrl.PlayUISelect(id);
        }
        else if (id >= EquipManagerV2.instance.EquipStartId && id <= EquipManagerV2.instance.EquipStartId + EquipManagerV2.instance.GetEquipCount())
        {
            GameObject weaponModel = EquipManagerV2.instance.GetEquipModel(id);
            UI_TransformExtension.SetParentAndInit(weaponModel.transform, weaponPos);
            weaponModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));

            UIWeaponModelController uictrl = weaponModel.GetComponent<UIWeaponModelController>();
            uictrl.SetPars(false);

        }
        else if (id >= DeviceManager.instance.DeviceStartId && id <= DeviceManager.instance.DeviceStartId + DeviceManager.instance.DeviceCount)
        {
            GameObject deviceModel = DeviceManager.instance.GetDeviceModel(id, devicePos);
            deviceModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));

            UIDeviceModelCtrl uictrl = deviceModel.GetComponent<UIDeviceModelCtrl>();
            uictrl.ShowPartis(false);
        }
    }

    void refreshVIPButton(int level, Transform button, bool isLight)
    {

    }

    void UpdateUI(int level)
    {
        // This local message shadows the field; the field set by Show keeps the message that
        // supplied the model id.
        VIPPanelShowMessage message = VipManager.instance.getVIPShowMessage(level);

        int vipLevel = VipManager.instance.getVipLevel();
        if (vipLevel <= 0)
        {
            MusicManager.instance.PlayVipPushSound();
        }
        // The buy object is shown only to players with no VIP level.
        buyObj.SetActive(vipLevel == 0);

        UI_TransformExtension.DeleteAllChild(dailyRewardGrid);

        // The list is replaced on every refresh, so the claim animation always uses the icons just
        // built.
        rewardItems = new List<ItemPrefab>();
        for (int i = 0; i < message.dailyRewards.Count; i++)
        {
            Item tmp = message.dailyRewards[i];
            GameObject o = UI_TransformExtension.AddChild(dailyRewardGrid, Reward_Item_Prefab);
            ItemPrefab script = o.GetComponent<ItemPrefab>();
            script.Init(tmp);
            rewardItems.Add(script);
            o.transform.localPosition = new Vector3(rewardSnap * i, 0, 0);
        }


        // Text slots beyond the message's line count are hidden, so fewer lines never leave stale
        // text.
        for (int i = 0; i < vipAttributes.Length; i++)
        {
            Text t = vipAttributes[i];
            if (i < message.showMessages.Count)
            {
                t.gameObject.SetActive(true);
                t.text = message.showMessages[i];
            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }

        vipName.text = message.levelName;
        // Claimable today with level 1 or more shows the claim label with no price; otherwise the
        // upgrade price shows while a next level exists, else the claimed label.
        if (VipManager.instance.isTodayCanGetDailyReward() && VipManager.instance.getVipLevel() >= 1)
        {
            btnLabel.text = LanguageManager.GetString("领取");
            priceItem.gameObject.SetActive(false);
        }
        else
        {
            if (VipManager.instance.hasNextLevel())
            {
                btnLabel.text = LanguageManager.GetString("购买");
                int priceMoney = VipManager.instance.GetVipUpgradePrice();
                priceItem.gameObject.SetActive(true);
                priceItem.Refresh(priceMoney);
            }
            else
            {
                priceItem.gameObject.SetActive(false);
                btnLabel.text = LanguageManager.GetString("已领取");
            }
        }
    }

    public void OnGetRewardButton()
    {
        if (rewardAniFlag)
            return;

        // The order matches UpdateUI's button label, so the click does what the label shows.
        if (VipManager.instance.isTodayCanGetDailyReward() && VipManager.instance.getVipLevel() >= 1)
        { 
            getTodayVIPReward();
        }
        else if (VipManager.instance.hasNextLevel())
        {
            AldeniaManager.instance.logSender.SendPageLog(false,"VIP展示页面", "购买vip按钮", fromPageName);
            LogSender.SaveIntentPayInfo(PayReason.SHOP, 803, VipManager.instance.getVipLevel() + 1, -1, PayPos.VIP, "");
            int price = VipManager.instance.GetVipUpgradePrice();
            var payConfigItem = PayConfigManager.getPayConfig(price);
            // A pay config with a cash price goes to real payment; otherwise the price is paid in
            // crystals from the inventory.
            if (payConfigItem.priceInMoney > 0)      //现金购买
            { 
                PaymentManager.instance.StartBuyItem(-1, 803, VipManager.instance.getVipLevel() + 1, OnBuyResult);
            }
            else
            {
                if (ItemManager.instance.UseItem(ItemID.CRYSTAL, payConfigItem.priceInCoin))
                {
                    OnBuyResult(true, -1, -1);
                }
                else
                {
                    // When crystals are short, exactly the missing price amount is bought and
                    // BuyVipLackCurrency retries this method.
                    PaymentManager.instance.StartBuyItem(-1, (int)ItemID.CRYSTAL, payConfigItem.priceInCoin, BuyVipLackCurrency);
                }
            }
        }
    }

    private void BuyVipLackCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            // Re-enters the click handler so the crystal spend is tried again with the new
            // balance.
            OnGetRewardButton();
        }
    }

    /// <summary>
    /// 购买VIP等级的回调
    /// </summary>
    /// <param name="result">是否购买成功</param>
    public void OnBuyResult(bool result, int param1, int param2)
    {
        if (result == true)
        {
            // The level rises before Flush so the panel redraws for the new level.
            VipManager.instance.levelUp();

            Flush(VipManager.instance.getVipLevel());

            VipManager.instance.OnVIPLevelUp();
            
            // The previewed model is granted only when not already owned, so a repeat upgrade does
            // not give a second copy.
            if (curModelId != -1 && ItemManager.instance.GetItem(curModelId).Count <=0)
            {
                HowinLog.Log("curModelId :" + curModelId);
                ItemManager.instance.AddItem(curModelId, 1);
            }
        }
        else
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("购买VIP失败！"));
        }
    }


    public void getTodayVIPReward()
    {
        if (VipManager.instance.isTodayCanGetDailyReward())
        {
            List<Item> resultItems = VipManager.instance.getDailyReward();

            // The flag is set right after starting the coroutine; its first wait means it cannot
            // be cleared before that.
            StartCoroutine(showGetDailyReward());
            rewardAniFlag = true;

      
        }
        else
        {
            btnLabel.text = LanguageManager.GetString("已领取");
        }
    }

    [ContextMenu("显示动画")]
    void ShowRewardAni()
    {
        StartCoroutine(showGetDailyReward());
    }

    IEnumerator showGetDailyReward()
    {
        // Every reward icon starts its collect animation towards the same fixed local point, then
        // after one second the flag clears and the preview moves on.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < rewardItems.Count; i++)
        {
            HowinLog.Log("showGetDailyReward" + i);
            rewardItems[i].ShowGetRewardAni(new Vector3(-62, 240, 0));
        }
        yield return new WaitForSeconds(1f);
        rewardAniFlag = false;
        OnClickVIPLabel();

    }
    public void OnClickVIPLabel()
    {
        // A VIP player with levels left moves to the next level and its model; at the top level
        // the current level is redrawn with the model unchanged; a level-0 player sees no change.
        if (VipManager.instance.getVipLevel() > 0 && VipManager.instance.hasNextLevel())
        {
            nowShowLevel = VipManager.instance.getVipLevel() + 1;
            Flush(nowShowLevel);

            curModelId = VipManager.instance.getVIPShowMessage(nowShowLevel).modelId;
            UpdateRoleModel(curModelId);
        }
        else if (!VipManager.instance.hasNextLevel())
        {
            nowShowLevel = VipManager.instance.getVipLevel();
            Flush(nowShowLevel);
        }

    }

    void DeleteGridChildren(Transform grid)
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject obj = grid.transform.GetChild(i).gameObject;
            // Unity's Destroy is deferred to the end of the frame, so childCount stays constant
            // while this loop runs.
            Destroy(obj);
        }
    }
    public void OnClose()
    {
        OnCloseButton();
    }

    /// <summary>
    /// 关闭VIP界面
    /// </summary>
    public void OnCloseButton()
    {
        UIManager.instance.HidePanel(PanelNames.VipShowPanel, false);

        // A resurrect panel still active underneath is refreshed by calling its OnEnable directly
        // once this panel hides.
        if (GameRessurectPanel.instance != null && GameRessurectPanel.instance.gameObject.activeSelf)
        {
            GameRessurectPanel.instance.OnEnable();
        }
    }

    void Start()
    {
    }

    IEnumerator TimeLimitShow()
    {
        yield return null;
    }
   

    void Update()
    {
        // Counts down one hour in milliseconds from beginTime and restarts when over an hour has
        // passed or the clock moved backwards.
        var span = DateTime.Now - beginTime;
        var passTime = (int)span.TotalMilliseconds;
        if (passTime < 0 || passTime > 3600000)
        {
            beginTime = DateTime.Now;
        }

        var remainTime = 3600000 - passTime;
        // Example: 61,500 ms passed leaves 3,538,500, shown as 58:58:50, where the last field is
        // hundredths of a second.
        int minite = remainTime / 60000;
        int second = remainTime / 1000 % 60;
        int ms = remainTime % 1000 / 10;

        timeLabel.text = minite.ToString("D2") + ":" + second.ToString("D2") + ":" + ms.ToString("D2"); 
    }

    static VipShowPanel _instance;
    public static VipShowPanel instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        beginTime = DateTime.Now;
        _instance = this;
    }

    private void ShowPage(int level = -1)
    {
        // A negative level means the player's current VIP level.
        if (level < 0)
        {
            level = VipManager.instance.getVipLevel();
        }
        message = VipManager.instance.getVIPShowMessage(level);
        Flush(level);
    }
}
