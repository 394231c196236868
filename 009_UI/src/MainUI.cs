/*
 * Main menu panel that connects buttons to the game's managers and SDK wrappers. Awake publishes
 * the static instance, initialises mission orders, subscribes to item-count and mail-count events
 * and schedules the start-up ads. Start resets the time scale, shows VIP daily reward tips and
 * sets button visibility by platform. OnEnable runs each time the panel is shown and refreshes the
 * sound icon, the setup panel, the more-game button, the newbie gift button and the channel login
 * buttons. The remaining public methods are click handlers that open panels through UIManager or
 * call into the SDK singletons.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : IptvPanel
{
    public GameObject moreGameBtn;
    public GameObject setupPanel;
    public Image musicSprite;
    /// <summary>
    /// Set in Awake, so it is null until the panel has awoken, and a later MainUI replaces it.
    /// </summary>
    public static MainUI instance;
    public GameObject DoorObj;
    public SimpleTweenAni[] DoorAnis;
    /// <summary>
    /// Seconds between reward tips in WaitTimes; with three rewards and 0.7, the tips appear at 0,
    /// 0.7 and 1.4 seconds.
    /// </summary>
    public float WaitForDailyReward = .7f;
    public GameObject recoveryBtn;
    public GameObject inputCodeBtn;
    public GameObject objActivityBtn;
    public GameObject objCloseBtn;
    public GameObject objNewbieGiftBtn;

    /// <summary>
    /// Filled only in Start when the VIP daily reward applies; WaitTimes is started only in that
    /// case, so the list is never null when it is iterated.
    /// </summary>
    private List<Item> DailyRewards;
    private void Awake()
    {
        instance = this;
        MissionOrderLogic.instance.InitMissionOrders();
        // Both subscriptions are removed in OnDestroy with the same handler references, so the
        // dispatcher keeps no handlers of a destroyed panel.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnPetChangeListener);
        //刷新mail的数字
        GameEventDispatcher.addListener("OnMailCountChangeEvent", OnMessageCountChange);
		// Invoke looks the method up by its string name, so renaming InitPage without changing
		// this string silently drops the ad calls.
		Invoke("InitPage", 0.5f);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnPetChangeListener);
        GameEventDispatcher.removeListener("OnMailCountChangeEvent", OnMessageCountChange);
    }

    private void InitPage()
    {

        // Runs half a second after Awake and shows the Aldenia init ad and then the SDKManager ad.
        AldeniaManager.instance.aldeniaSDK.showInitAd();
        SDKManager.instance.sdkInstance.ShowAD();
    }

    /// <summary>
    /// 获取盒子邮件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    public void OnMessageCountChange(object sender, GameEvent evt)
    {
      
        RefreshMessage();
    }
    void Start()
	{
        //游戏开始的时候游戏事件是正常的
        Time.timeScale = 1f;

        // Both conditions must hold: a VIP level of 0 gets no tips even when today's reward is
        // still open.
        if (VipManager.instance.isTodayCanGetDailyReward() && VipManager.instance.getVipLevel() >= 1)
        {
            DailyRewards = VipManager.instance.getDailyReward();
            UIManagerExtension.showMyTips(UIManager.instance, "已领取VIP每日奖励", true);
            // The tips are spaced out by the coroutine instead of being shown all at once.
            StartCoroutine(WaitTimes());
        }
       
        // The iPhone branch is also taken in any build with the TestIOS flag set; Android is taken
        // only without that flag, and every other platform, such as the editor, falls to the last
        // branch.
        if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
        {
			//1 为恢复技能,2 为免费升青铜机甲
			recoveryBtn.SetActive(true);
			// Video request on iOS; the result callback is empty, so the outcome is ignored here.
			IosFreeVideoManager.PlayVideo (1, 0, 0, result=>{
				
			});
			objActivityBtn.SetActive(false);
			objCloseBtn.SetActive(false);
		}
		else if (Application.platform == RuntimePlatform.Android && !TestIOS.instance.isTestIOS)
		{
			recoveryBtn.SetActive(false);
			// Android counterpart of the iOS video request; its result is also ignored.
			GMGSDKAssist.AndroidPlayVideo(1, 0, 0, (result) => {
				
			});
			objActivityBtn.SetActive(false);
			objCloseBtn.SetActive(true);
		}
		else
        {
            recoveryBtn.SetActive(false);
			objActivityBtn.SetActive(true);
			objCloseBtn.SetActive(true);
		}
		// The code button is changed only on the iOS path; on other platforms it keeps the state
		// the scene gave it.
		if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
        {
            // The server parameter defaults to 0 when it is absent, so the button appears only
            // when the server sends exactly 1.
            if (ServerData.GetIntParam("iscode"
            ,0) == 1)
            {
                inputCodeBtn.SetActive(true);
            }
            else
            {
                inputCodeBtn.SetActive(false);
            }
        }
    }

    System.Collections.IEnumerator WaitTimes()
    {
        // One tip per reward, built as the item name, an "x" and the count, so a count of 50 ends
        // in "x50"; the wait comes after each tip.
        foreach (var item in DailyRewards)
        {
			UIManagerExtension.showMyTips(UIManager.instance, item.name+"x"+item.Count, true);
            yield return new WaitForSeconds(WaitForDailyReward);
        }
    }

    /// <summary>
    /// 链接网络日常永久登录
    /// </summary>
    private void ShowDailyRewardPanel()
    {
        // The index defaults to 0 when nothing is saved; reaching 7 ends the check before any SDK
        // or date work.
        int dri = PlayerUtils.GetInt(nameof(GameData.Task.UIDailyRewardIndex), 0);
        //7天签到
        if (dri == 7) return;
        //链接联网
        if (PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            PaymentManager.instance.paymentSdk.InitOperator();
        }
        string LastDailyRewardTime = "UILastDailyRewardTime";
        string ldrt;
        System.DateTime last;
        System.DateTime dt_now;
        // With no saved time the default is DateTime.MinValue, which is earlier than any date, so
        // the panel shows on first run.
        ldrt = PlayerUtils.GetString(LastDailyRewardTime, System.DateTime.MinValue.Ticks.ToString());
        last = new System.DateTime(long.Parse(ldrt));
        dt_now = System.DateTime.Now;
        //小于多少天则会显示这个界面
        if (last.DayOfYear < dt_now.DayOfYear || last.Year < dt_now.Year || !PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            // Reached when the saved day-of-year is before today's, the saved year is earlier, or
            // there is no internet. Example: last on Dec 31 (day 365) and now Jan 1 (day 1) fails
            // the day test but passes the year test. This method shows the panel but does not save
            // a new time.
            UIManager.instance.ShowPanel(PanelNames.DailyLoginPanel, 0);
        }
    }

    /// <summary>
    /// 界面开启时显示
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
		HowinLog.Log ("channel is" + GameDataManager.getCurrentChannel ());
        // The same sprite choice is made in OnSoundButtonClick, so the icon matches the music
        // state each time the panel opens.
        ImageUtil.SetSprite(musicSprite, MusicManager.instance.IsMusicOn ? "sy_shengying" : "sy_shengying2");
		if (setupPanel != null) {
			setupPanel.SetActive (false);
		}
        // A null payment SDK hides the more-game button, which is why OnMoreGameButtonClick can
        // call the SDK without a null check.
        if (PaymentManager.instance.paymentSdk != null)
        {
            moreGameBtn.SetActive(PaymentManager.instance.paymentSdk.haveMoreGame());
        }
        else
        {
            moreGameBtn.SetActive(false);
        }

        // The gift check is skipped while the loading screen is preloading.
        if (!LoadingGameUI.Is_Preload)
        {
            GiftsPushManager.instance.CheckIsShowGift(62);
        }
        // Both button checks run on every enable, so changes in login or newbie state show up the
        // next time the panel appears.
        CheckNewbieBtn();
        CheckLoginBtn();
    }
    /// <summary>
    /// 显示
    /// </summary>
    public void OpenDoor()
    {
        DoorObj.SetActive(true);
        // The door is activated first so its tweens run on a visible object; each one plays in
        // reverse.
        foreach (var ani in DoorAnis)
        {
            ani.PlayReverse();
        }
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void HideDoor()
    {
        // Hides the door at once, with no animation.
        DoorObj.SetActive(false);
    }

    private void RefreshNewActivityBtn()
    {
    }

    public void HideqihuLoginBtn()
    {
    }


    private void RefreshMessage()
    {
    }

    public void OnMessageClick()
    {
        MusicManager.instance.PlayBtnClick();
        AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
		 HowinLog.Log ("message has clicked");
    }

    public void Login()
    {
        SDKManager.instance.sdkInstance.Login();
    }

    /// <summary>
    /// 开启青币活动
    /// </summary>
    public void OpenQBActivity()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "role");
    }

    /// <summary>
    /// 闪烁添加
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator ShowLogoFlash()
    {
        yield return null;
    }

    private void Check()
    {
        if (ServerData.initAddPages != null && ServerData.initAddPages.Count > 0)
        {
            // Only the first entry is used. The tests are substring matches in this order, so a
            // value containing both "VIP" and "PetGift" takes the VIP branch.
            string jumpType = ServerData.initAddPages[0];
            if (jumpType.Contains("VIP"))
            {
                Item item = ItemManager.instance.GetItem(ItemID.Vip);
                if (item.Count > 0 && item.Level >= 3)
                {

                }
                else
                {
                    VipManager vip = VipManager.instance;
                    int vipLevel = vip.getVipLevel();
                }
            }
            else if (jumpType.Contains("PetGift"))
            {
                if (checkShouldShowPetGift())
                {
                    // Opened only when at least one of the four pets is missing.
                    UIManager.instance.ShowPanel("GifPanel", 0);
                }
            }
            else
            {
                // Any other value is passed unchanged to the SDK as a jump target.
                AldeniaManager.instance.aldeniaSDK.JumpIntoGameType(jumpType);
            }
        }
    }

    /// <summary>
    /// 开始游戏方法
    /// </summary>
    /// <param name="ob"></param>
    public void StartGame(Object ob)
    {
        // Same steps as StartWidthModel, but with the width flag off and the role panel shown with
        // the camera on the role instead of the random role panel.
        LTUIInterface.instance.isWidthModel = false;
        MusicManager.instance.TurnVolumeDown();
        SDKManager.instance.sdkInstance.ShowInitBanner(false);
        int fixedModel = 1;

        // The model is fixed at 1 and written both to GameDataManager and to LTUIInterface so the
        // two stay in agreement.
        GameDataManager.setVal(G_DataType.GameModel, fixedModel);
        LTUIInterface.instance.gameModel = (GameModel)fixedModel;

        UIManager.instance.HidePanel(PanelNames.MainPanel, false);
        UIManager.instance.ShowPanel(PanelNames.DemoRolesPanel, 0);
        DemoSceneManager.instance.LookRole();
    }

    public void StartWidthModel()
    {
        MusicManager.instance.PlayBtnClick();
        LTUIInterface.instance.isWidthModel = true;
        MusicManager.instance.TurnVolumeDown();
        SDKManager.instance.sdkInstance.ShowInitBanner(false);
        int fixedModel = 1;

        GameDataManager.setVal(G_DataType.GameModel, fixedModel);
        LTUIInterface.instance.gameModel = (GameModel)fixedModel;

        UIManager.instance.HidePanel(PanelNames.MainPanel, false);
        LTUIInterface.instance.ShowRandomRolePanel(false);

    }

    /// <summary>
    /// 退出游戏方法
    /// </summary>
    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        // Logs are flushed before the SDK exit call so the flush runs while the app is still
        // running.
        LogPageManager.Instance.Flush();
        SDKManager.instance.sdkInstance.ExitGame();
    }
    /// <summary>
    /// 免费获得金币钻石的作
    /// </summary>

    public void OnclickTestBtn()
    {
     ItemManager.instance.AddItem(1023, 1);
      ItemManager.instance.AddItem(2, 1000);
    }
    /// <summary>
    /// 指令码界面
    /// </summary>
    public void ShowActivity()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.ShowPanel("ActivityPanel",0);
    }
    /// <summary>
    /// //显示VIP界面,判断vip等级进行是否显示
    /// </summary>
    public void ShowVip()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "MainUI界面", "打开VIP界面按钮", "");
        MusicManager.instance.PlayBtnClick();
        VipShowPanel.Show("MainUI页面");
    }

    private void RefreshPetGift()
    {
    }

    /// <summary>
    /// 判断宠物礼包判断
    /// </summary>
    /// <returns></returns>
    private bool checkShouldShowPetGift()
    {
        // Checks four consecutive item ids from pet_01 and returns true at the first one with a
        // count of zero or less. Example: pet_01 owned and pet_01+1 at 0 returns true at i = 1. If
        // all four are owned, it returns false.
        for (int i = 0; i < 4; i++)
        {
            if (ItemManager.instance.GetItem(ItemID.pet_01 + i).Count <= 0)
            {
                return true;
            }
        }
        return false;
    }

    public void OpenKefu()
    {
        MusicManager.instance.PlayBtnClick();

        KefuUI.Show(300);
    }

    /// <summary>
    /// 点击设置按钮
    /// </summary>
    public void OnSetupButtonClick()
    {
        MusicManager.instance.PlayBtnClick();
		if (setupPanel != null) {
			// Toggles visibility; with no setup panel assigned, only the click sound plays.
			if (setupPanel.activeSelf) {
				setupPanel.SetActive (false);
			} else {
				setupPanel.SetActive (true);
			}
		}
    }
    public void OnSoundButtonClick()
    {
        MusicManager.instance.PlayBtnClick();
        MusicManager.instance.Toogle();
        LTUIInterface.instance.IsMute = !LTUIInterface.instance.IsMute;
        // The icon is read after Toogle, so it shows the new music state.
        ImageUtil.SetSprite(musicSprite, MusicManager.instance.IsMusicOn ? "sy_shengying" : "sy_shengying2");
    }
    public void OnHelpButtonClick()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.ShowPanel(PanelNames.HelpPanel, 300);
    }
    public void OnAboutButtonClick()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.ShowPanel(PanelNames.AboutPanel, 300);
    }
    public void OnMoreGameButtonClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Reachable only through the button, which OnEnable shows only when the SDK exists and
        // reports more games.
        PaymentManager.instance.paymentSdk.startMoreGame();
    }

    public void ShowKefu()
    {
        MusicManager.instance.PlayBtnClick();
        KefuUI.Show(0);
    }
    /// <summary>
    /// 打开输入面板
    /// </summary>
    public void ShowInputCode()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.ShowPanel(PanelNames.InputCodePanel, 300);
 
    }
    /// <summary>
    /// 888活动
    /// </summary>
    public void GetNewActivity()
    {
        MusicManager.instance.PlayBtnClick();
        // showActivityPage returns false when it did not open the page, and the player then gets
        // an alert tip.
        if (!AldeniaManager.instance.aldeniaSDK.showActivityPage(false))
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("活动暂未开启，敬请期待！"));
        }
    }

    public void ShowDifficultChoice()
    {
    }

    /// <summary>
    /// 宠物按钮
    /// </summary>
    public void OnPet()
    {
    }

    /// <summary>
    /// Vip按钮
    /// </summary>
    public void OnVIP()
    {
        MusicManager.instance.PlayBtnClick();
        VipManager vip = VipManager.instance;
        int currentLevel = vip.getVipLevel();
        HowinLog.Log(currentLevel);
        ShowVip();
    }

    /// <summary>
    /// 修改宠物状态
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    public void OnPetChangeListener(object sender, GameEvent evt)
    {
        // A direct cast: an event object of another type raises InvalidCastException.
        ItemCountChangeEvent ev = (ItemCountChangeEvent)evt;
        Item changedItem = ItemManager.instance.GetItem(ev.itemId);
        // Only items tagged "pet" trigger the pet gift refresh.
        if (changedItem.tag == "pet")
        {
            RefreshPetGift();
        }
    }

    public void ShowQirPanel()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "封面页面", "打开七日礼包界面按钮", "");
        // Opens the daily login panel directly, without the day and index checks in
        // ShowDailyRewardPanel.
        UIManager.instance.ShowPanel(PanelNames.DailyLoginPanel, 0);
    }

    /// <summary>
    /// ContextMenu lets this method be run from the component's inspector menu in the editor.
    /// </summary>
    [ContextMenu("显示机甲升级")]
    public void ShowArmordUI()
    {
        ArmorUpgradePanel.Show(1100);
    }

    [ContextMenu("显示武器升级")]
    public void ShowWeaponUI()
    {
        WeaponUpgradePanel.Show(850);
    }

    [ContextMenu("显示人物升级")]
    public void ShowRoleUpgradeUI()
    {
        RoleUpgradePanel.Show(100);
    }

    //检查新手礼包按钮是否需要显示
    public void CheckNewbieBtn()
    {

        // Shown only when the newbie gift flag is set and the build is neither iPhone nor
        // test-iOS.
        if (LTUIInterface.instance.UINewPlayerGifFirst
            && Application.platform != RuntimePlatform.IPhonePlayer
            && !TestIOS.instance.isTestIOS
			){
			objNewbieGiftBtn.SetActive(true);
        }
        else
        {
			objNewbieGiftBtn.SetActive(false);
		}
	}

    //点击新手礼包按钮
    public void OnClickNewbieGift()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "主界面", "新手礼包按钮", "");
        // The gift panel is placed 500 above the current top panel. A true result re-runs the
        // check, which hides the button once the flag is cleared.
        LittleGiftPanel.Show(UIManager.instance.GetTopPanelZ() + 500, (result) =>
        {
            if (result)
            {
                CheckNewbieBtn();
            }
        });
    }

    public void CheckLoginBtn()
    {
        // Both login buttons are hidden first, so at most one is shown again, and only while login
        // has not succeeded for a matching channel.
        objQihooLoginBtn.SetActive(false);
		objAnZhiLoginBtn.SetActive(false);

		if (GameDataManager.getCurrentChannel() == GameChannel.Qhoo && !DataController.s_Is_LoginSuccess)
        {
            objQihooLoginBtn.SetActive(true);
        }else if(GameDataManager.getCurrentChannel() == GameChannel.Anzhi && !DataController.s_Is_LoginSuccess)
        {
			objAnZhiLoginBtn.SetActive(true);
		}
    }
    /// <summary>
    /// Assigned in the inspector; declared below the method that uses them.
    /// </summary>
    public GameObject objQihooLoginBtn;
	public GameObject objAnZhiLoginBtn;

	public void OnClickLoginBtn()
    {
        SDKManager.instance.sdkInstance.Login();
    }
}
