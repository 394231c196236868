/*
 * Runs the in-level HUD: Show clears other panels, opens the door, hides the main content for 4
 * seconds and then InitPage fills the avatar, hearts, skill buttons and the level target banner.
 * Coin, kill and item events, registered in Awake and removed in OnDestroy, update the counters, a
 * three-star progress slider and a combo counter, and Update eases those values each frame. Each
 * skill method checks health, its cooldown item and item counts, then either uses the skill
 * through ltuiInterface.mInf or pauses and opens a buy or choose panel whose callback restores the
 * scene and resumes. Every pause path pairs PauseTargetAnim with PlayTargetAgain on resume, and
 * directional presses become swipes unless Is_ShootLevel is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// The static instance is set in Awake, so the static Show and other callers can only use it after
/// the panel object has awakened.
/// </summary>
public class GameRunUI : IptvPanel
{
    /// <summary>
    /// Values are stored as ints in m_CanUseSkillList and cast back in OnPressedConfirm, so they
    /// must stay 0 to 3 in this order.
    /// </summary>
    public enum IptvSkillButtons
    {
        召唤机器人坐骑 = 0,
        宠物技能,
        神光棒技能,
        武器技能
    }
    /// <summary>
    /// Health points per heart image. For example, with 3, health 7 shows two full hearts and a
    /// third at one third in shoot mode.
    /// </summary>
    private int hpScale = 3;
    /// <summary>
    /// 双倍伤害乘数
    /// </summary>
    public float doubleDamage = 2;
    /// <summary>
    /// 连击数字停留时间
    /// </summary>
    public float comboWaitTime = 2;
    /// <summary>
    /// 连击数字缩放比例
    /// </summary>
    public float comboScale = 2;
    /// <summary>
    /// 连击数字缩放时间
    /// </summary>
    public float comboChangeTime = 0.2f;

    #region 公用
    /// <summary>
    /// Sprite name put on a star image once its threshold in starConditions is reached.
    /// </summary>
    const string liangStar = "gkxq_xin";
    public GameRunLevelUI levelUI;
    private LTUIInterface ltuiInterface;
    public GameObject cross;
    private int curWaveId = -1;
    /// <summary>
    /// Indexed 0, 1 and 2 by the left, middle and right buy callbacks and by GetGuidAssitId.
    /// </summary>
    private int[] callIdArry;
    #endregion

    #region 面板
    public Image roleAvatarImage;
    public Image[] RoleHp;
    public Text KillNum, CoinNum;
    public GameObject comboObject;
    public UI_SpriteLabel comboSpriteLabel;
    public GameObject comboPos;
    float timeDistanceFromWave = 0;
    //倒计时
    public GameObject TimeCountObj;
    public UI_SpriteLabel TimeCountNum;
    public GameObject TextGo;
    /// <summary>
    /// Pause countdown state: 3, 2 and 1 show digits, 0 shows the text object, and -1 closes the
    /// countdown and resumes the game.
    /// </summary>
    private int beginCount;
    private SimpleTweenAni timeCountAni;
    public static GameRunUI instance;
    /// <summary>
    /// Replaced in RefreshPage; weapon and device ids are derived from it by subtracting 100 and
    /// adding a base id.
    /// </summary>
    private int roleId = 100;
    #endregion

    #region 武器相关
    Item roleItem;
    UISkillConfig weaponSkillConfig;
    #endregion

    #region 插入
    int weaponId;

    int levelId;

    Item weaponItem;

    ModelLevelShowMessage showMessage;

    int lastLevelId = 1;
    #endregion


    #region boss血量
    public GameObject BossHealthObj;
    public Image BossHealthIcon;
    public Text BossHealthLbl;
    public Slider BossHealthSlider;
    public Transform HurtTipsContainer;
    [HowinInspectorLabel("加速攻击伤害提示")]
    public GameObject HurtTipsPrefab_speed;
    [HowinInspectorLabel("小球攻击伤害提示")]
    public GameObject HurtTipsPrefab_ball;
    /// <summary>
    /// Pools of hurt tips per attack type; ShowBossHurtInfo reuses an available entry before it
    /// instantiates a new one.
    /// </summary>
    List<BossHurtTipsEls> HurtTips_speed = new List<BossHurtTipsEls>();
    List<BossHurtTipsEls> HurtTips_ball = new List<BossHurtTipsEls>();
    float bossHealthPercent;
    /// <summary>
    /// 854 divided by the screen height. ShowBossHurtInfo uses this one factor for both axes.
    /// </summary>
    float screenXScale;
    float screenYScale;
    #endregion
    #region 门
    public GameObject DoorObj;
    public SimpleTweenAni[] DoorAnis;
    #endregion
    public GameObject PetSkillBtn;
    public GameObject WeaponSkillBtn;
    public GameObject DeviceSkillBtn;
    public GameObject CallRobotBtn;
    public Image PetSkillIcon;
    public Image WeaponSkillIcon;
    public Image DeviceSkillIcon;
    public SkillCdItem PetSCItem;
    public SkillCdItem WeaponSCItem;
    public SkillCdItem DeviceSCItem;
    public SkillCdItem CallRobotSCItem;
    public GameObject PushPetObj;
    public Transform PushPetPos;
    [HowinInspectorLabel("推送宠物显示时间")]
    public float pushShowTime = 10;
    [HowinInspectorLabel("推送宠物隐藏时间")]
    public float pushHideTime = 8;
    public GameObject BossWarningObj;
    public float WarningTime = 2;
	GameObject CameraBoxObj;
    private SimpleTweenAni pushAni;
    private PetAnimsCtrl petAniCtr;
	/// <summary>
	/// Starts at Pet1 and is replaced by a random unowned pet in refreshSkillBtns; it is shown in
	/// the push slot and passed to PetChooseUI.
	/// </summary>
	private int pushPetId = (int)ItemID.Pet1;
    #region 目标
	private GameObject mainContent;
    public GameObject TaskTarget;
    public GameObject CenterPart;
    public Image TargetIcon;
    public DG.Tweening.DOTweenAnimation RightTween;
    public DG.Tweening.DOTweenAnimation LeftTween;
    public DG.Tweening.DOTweenAnimation DownTween;
    public DG.Tweening.DOTweenAnimation UpTween;
    public DG.Tweening.DOTweenAnimation CenterTween;
    public DG.Tweening.DOTweenAnimation CenterBgTween;
    public DG.Tweening.DOTweenAnimation TargetIconTween;
    public Text TaskDescription;
    public float targetShowTime = 3;

    /// <summary>
    /// Stays true until StartShootDoubleDamage runs. While true in shoot mode, refreshSkillBtns may
    /// offer the double shoot gift.
    /// </summary>
    bool FirstCurlevel = true;
    #endregion

    public GameObject objDoubleShootGift;

    #region 目标进度
    public ModelLevelGameMessage message;
    //道具管理器
    PropItem tmpPropItem;
    public  Slider TargetProgressSlider;
    public float SliderSpeed = 1;
    /// <summary>
    /// Written by getSliderValue and eased toward by Update, so the bar moves smoothly instead of
    /// jumping.
    /// </summary>
    float targetSliderValue;
    public GameObject TargetProgress;
    public Image TargetProgressIcon;
    public Image[] stars;

    int currentKillOrCoinNum;
    public Text collectionCoinNumOrKillNum;
    int propCount = 0;
    public float targetProgressWaitTimeShow = 2;
    /// <summary>
    /// Number of stars lit so far, 0 to 3, and also the index of the next threshold in
    /// starConditions.
    /// </summary>
    int nowStar = 0;
    #endregion
	[HowinInspectorLabel("准星瞄准时间")]
	public float scaleRefreshTime = 0.1f;
	bool isLoad = false;
	bool isFlash = false;
	float shootTime = 0;
	bool isShoot = false;
	/// <summary>
	/// Raised on frames after a shot and decayed toward 0 otherwise, both in Update.
	/// </summary>
	float targetScale = 1;
	public float smallSpeed = 0.2f;
	public float bigScale = 0.8f;
	public float bigSpeeed = 0.3f;
	public float targetBigSpeed = 3;
    public float targetSmallSpeed = 3;
    #region 连击数显示
	public int xOffset = 20;
	public int yOffset = -20;
	int comboCount = 0;
	bool isComboShow = false;
	/// <summary>
	/// Time.time of the latest combo kill; Update measures the pop and the hold from it.
	/// </summary>
	float comboStartTime;
    #endregion
    float timeSnap = 0;
    public GameObject monsterWorldPrefab;
    /// <summary>
    /// The three event names here must match the ones removed in OnDestroy, or the handlers stay
    /// registered after the panel is gone.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // For example, on a screen 1708 pixels tall both factors are 0.5.
        screenXScale = 854f / Screen.height;
        screenYScale = 854f / Screen.height;
        GameEventDispatcher.addListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.addListener(G_DataType.KillMonsterEvent, OnKillMonsterEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("G_CollectionCoinEvent", OnCoinCollectEvent);
		GameEventDispatcher.removeListener(G_DataType.KillMonsterEvent, OnKillMonsterEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
        // Kills the banner tweens and hides the banner, but only if it is still visible.
        ResetTargetAnim();

    }
    /// <summary>
    /// Order matters: the first child is cached as mainContent before showUIdelay runs, because the
    /// coroutine deactivates it at once. StartData then loads message, which the banner and the
    /// event handlers read.
    /// </summary>
    static public void Show()
    {
        // Keyboard input through UIInputManager is switched off while this panel runs the level.
        if (UIManager.instance.GetComponent<UIInputManager>() != null)
            UIManager.instance.GetComponent<UIInputManager>().enabled = false;

        UIManager.instance.ShowPanel(PanelNames.GameRun);
        instance.ClearPanels();
        instance.OpenDoor();
        instance.mainContent = instance.gameObject.transform.GetChild(0).gameObject;
        instance.StartCoroutine("showUIdelay");
        instance.StartData();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Runs on each activation, including when closeBuyUI or closeCallPetUI reactivate the
        // panel, so a stale boss warning never reappears.
        BossWarningObj.SetActive(false);
    }

    /// <summary>
    /// Hides the banner and progress bar, empties the slider and fetches the level message with a
    /// false flag.
    /// </summary>
    private void StartData()
    {
        TaskTarget.SetActive(false);
        TargetProgress.SetActive(false);
        TargetProgressSlider.value = 0;
        message = ModelLevelManager.instance.getModelLevelGameMessage(false);
    }
    /// <summary>
    /// 关卡目标动画
    /// </summary>
    public void showLevelTargetAni()
    {
        // Coin and kill levels also get the progress bar after targetProgressWaitTimeShow seconds,
        // through Invoke by method name.
        PlayTargetAnim1();
        if (message.levelType == LevelType.Coin || message.levelType == LevelType.Kill)
        {
            Invoke("SetTargetProgressBgAnim", targetProgressWaitTimeShow);
        }
        refreshSkillBtns();
    }

    /// <summary>
    /// Builds the banner text from the first target description. A lowercase x is replaced by
    /// starConditions[2] plus the localized unit: "Kill x" with 30 gives "Kill 30" and the unit.
    /// Only the first and last pieces around the x are kept.
    /// </summary>
    public void PlayTargetAnim1()
    {
        TaskTarget.SetActive(true);
		{
			string content = message.targetDescriptions[0];
			if (content.Contains("x"))
			{
                string[] foo = content.Split('x');
				TaskDescription.text = "";
                ImageUtil.SetSprite(TargetIcon, message.iconSpriteName);
                TaskDescription.text = foo[0] + message.starConditions[2] + LanguageManager.GetString("个") + foo[foo.Length - 1];
			}
			else
			{
                ImageUtil.SetSprite(TargetIcon, message.iconSpriteName);
				TaskDescription.text = content;
			}

		}
        // These tweens are reversed by HideTargetContent and killed by ResetTargetAnim.
        LeftTween.DOPlayForward();
        RightTween.DOPlayForward();
        UpTween.DOPlayForward();
        DownTween.DOPlayForward();
        CenterTween.DOPlayForward();
        CenterBgTween.DOPlayForward();
        TargetIconTween.DOPlayForward();
    }

    public void PlayTargetAnim2()
    {
        if (instance != null)
        {
            // Started by name so that PauseTargetAnim can stop it by the same name.
            StartCoroutine("HideTargetContent");
        }
    }

    /// <summary>
    /// After targetShowTime the side tweens reverse and the center hides. The top and bottom
    /// reverse 0.3 s later, and at 0.6 s every tween is killed and the banner hidden.
    /// </summary>
    public IEnumerator HideTargetContent()
    {

        yield return new UnityEngine.WaitForSeconds(targetShowTime);
        if (TaskTarget.activeSelf)
        {
            LeftTween.DOPlayBackwards();
            RightTween.DOPlayBackwards();
            CenterPart.SetActive(false);
            Invoke("UpAndDownPlayBack", 0.3f);
            Invoke("ResetTargetAnim", 0.6f);
        }
    }

    void UpAndDownPlayBack()
    {
        UpTween.DOPlayBackwards();
        DownTween.DOPlayBackwards();
    }

    void ResetTargetAnim()
    {
        // Does nothing when the banner is already hidden, so it can be invoked again or from
        // OnDestroy.
        if (TaskTarget.activeSelf)
        {
            LeftTween.DOKill();
            RightTween.DOKill();
            UpTween.DOKill();
            DownTween.DOKill();
            TargetIconTween.DOKill();
            CenterBgTween.DOKill();
            CenterTween.DOKill();
            TaskTarget.SetActive(false);
        }
    }

    /// <summary>
    /// The center tweens are paused only while CenterPart is active, because the hide sequence
    /// turns it off. The hide coroutine is stopped, so on resume the timer starts over from the
    /// full targetShowTime.
    /// </summary>
    void PauseTargetAnim()
    {
        if (TaskTarget.activeSelf)
        {
            LeftTween.DOPause();
            RightTween.DOPause();
            UpTween.DOPause();
            DownTween.DOPause();
            if (CenterPart.activeSelf)
            {
                TargetIconTween.DOPause();
                CenterBgTween.DOPause();
                CenterTween.DOPause();
            }
            StopCoroutine("HideTargetContent");
        }
    }

    /// <summary>
    /// Restarts the hide timer from the beginning. If the hide sequence had already turned off the
    /// center, the banner is reset at once instead of finishing its reversal.
    /// </summary>
    void PlayTargetAgain()
    {
        if (TaskTarget.activeSelf)
        {
            StartCoroutine("HideTargetContent");
            LeftTween.DOPlay();
            RightTween.DOPlay();
            UpTween.DOPlay();
            DownTween.DOPlay();
            if (CenterPart.activeSelf)
            {
                CenterTween.DOPlay();
                CenterBgTween.DOPlay();
                TargetIconTween.DOPlay();
            }
            else
            {
                ResetTargetAnim();
            }
        }
    }
    /// <summary>
    /// The main content stays hidden for 4 seconds of scaled time before InitPage fills it.
    /// </summary>
    IEnumerator showUIdelay()
    {
        mainContent.SetActive(false);
        yield return new WaitForSeconds(4f);
        mainContent.SetActive(true);
        InitPage();
    }

    void OpenDoor()
    {
        DoorObj.SetActive(true);
        // The door tweens play in reverse. HideDoor later deactivates the door.
        foreach (SimpleTweenAni s in DoorAnis)
            s.PlayReverse();
    }

    public void HideDoor()
    {
        DoorObj.SetActive(false);
    }

    /// <summary>
    /// Hides each UIRoot child except this panel, the tutorial and the loading panel. The panel
    /// name is taken up to the first "(", so "ShopPanel(Clone)" is hidden as "ShopPanel". Children
    /// without "(" stay as they are.
    /// </summary>
    void ClearPanels()
    {
        Transform parentTransform = UIManager.instance.UIRoot;
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            if (parentTransform.GetChild(i).name != "GameRunPanel" && parentTransform.GetChild(i).name != "GameRunPanel(Clone)" && parentTransform.GetChild(i).name != "TutorialPanel(Clone)" && parentTransform.GetChild(i).name != "LoadGameScenePanel(Clone)")
            {
                string s = parentTransform.GetChild(i).name;
                if (parentTransform.GetChild(i).name.Contains("("))
                {
                    s = s.Substring(0, s.IndexOf("("));
                    UIManager.instance.HidePanel(s, true);
                }
            }
        }
        UIDemo1SceneMgr.instance.SetVisible(false);
    }

    void InitPage()
    {
        ltuiInterface = LTUIInterface.instance;
        // Found by name once; the buy and choose panel paths turn it off and closeBuyUI or
        // closeCallPetUI turn it back on.
        CameraBoxObj = GameObject.Find("CameraBox");
        pushAni = PushPetObj.GetComponent<SimpleTweenAni>();
        lastLevelId = ModelLevelManager.instance.lastLevelIndex();
        // Hiding every button first means RefreshPage and refreshSkillBtns decide what appears.
        InitHideObj();
        RefreshPage();
        RefreshCurrency();

        // Tutorial runs skip the target banner and its skill button refresh.
        if (!ltuiInterface.mInf.isTutorial())
        {
            showLevelTargetAni();
        }
    }

    void InitPropManager()
    {
        PropManger.Clear();
    }
    /// <summary>
    /// 刷新目标信息
    /// </summary>
    void RefreshTargetMessage()
    {
        //通过关卡的不同执行不同的刷新
        if (showMessage.levelType == LevelType.Kill)
        {
        }
        else
        {
        }
    }

    /// <summary>
    /// 隐藏关卡目标文字
    /// </summary>
    void HideDesText()
    {

    }
   
    /// <summary>
    /// 特殊怪物某某致死回应！！
    /// </summary>
    /// <param name="worldPos"></param>
    public void OnSpecialMonsterKill(Vector3 worldPos)
    {
        Vector3 uiPos = Camera.main.WorldToScreenPoint(worldPos);
    }

    void InitHideObj()
    {
        cross.SetActive(false);
        TimeCountObj.SetActive(false);
        BossHealthObj.SetActive(false);
        PetSkillBtn.SetActive(false);
        WeaponSkillBtn.SetActive(false);
        DeviceSkillBtn.SetActive(false);
        CallRobotBtn.SetActive(false);
        PushPetObj.SetActive(false);
        objDoubleShootGift.SetActive(false);
    }

    /// <summary>
    /// Invoked by name from showLevelTargetAni. Shows the bar with the level icon and the count
    /// reached so far.
    /// </summary>
    public void SetTargetProgressBgAnim()
    {
        TargetProgress.SetActive(true);
        ImageUtil.SetSprite(TargetProgressIcon, message.iconSpriteName);
        collectionCoinNumOrKillNum.text = currentKillOrCoinNum + "";
    }
    void Update()
    {
        // Q and W keys trigger the device and weapon skills directly.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            UseDeviceSkill();
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            UseWeaponSkill();
        }

        if (TargetProgress.activeSelf)
        {
            // The slider stays hidden while its target is 0. Lerp moves it by Time.deltaTime times
            // SliderSpeed of the gap per frame; at 0.02 s and speed 1 that is 2%.
            TargetProgressSlider.gameObject.SetActive(targetSliderValue > 0);
            TargetProgressSlider.value = Mathf.Lerp(TargetProgressSlider.value, targetSliderValue, Time.deltaTime * SliderSpeed);
        }

		// isShoot is set by SetCroseePosition and consumed here once. With the defaults, 0.5 grows
		// by smallSpeed to 0.7 and then 0.9, then by bigSpeeed to 1.2, after which it stops
		// growing because it is no longer below 1.
		if (isShoot)
		{
			isShoot = false;
			if (targetScale < 1)
			{
				
				if (targetScale > bigScale)
				{
					targetScale += bigSpeeed;
				}
				else
				{
					targetScale += smallSpeed;
				}
			}

        }
		else
		{
				// Without a shot this frame, the scale decays toward 0, at targetBigSpeed above
				// bigScale and at targetSmallSpeed below it.
				isShoot = false;
				if (targetScale > bigScale)
                {
                    targetScale = Mathf.Lerp(targetScale, 0, Time.deltaTime * targetBigSpeed);
                }
                else
                {
                    targetScale = Mathf.Lerp(targetScale, 0, Time.deltaTime * targetSmallSpeed);
                }
		}

        // With comboChangeTime 0.2 and comboScale 2, the scale is 1.5 at 0.1 s, peaks at 2 at 0.2
        // s, falls through 1.5 at 0.3 s toward 1 at 0.4 s, and then holds. At comboWaitTime the
        // combo hides and its count resets.
        if (isComboShow)
        {
            timeSnap = Time.time - comboStartTime;
            if (timeSnap >= comboWaitTime)
            {
                isComboShow = false;
                comboObject.SetActive(false);
                comboCount = 0;
            }
            else if (timeSnap <= comboChangeTime)
            {
                comboPos.transform.localScale = Vector3.one * (1 + timeSnap / comboChangeTime * (comboScale - 1));
            }
            else if (timeSnap <= comboChangeTime * 2)
            {
                comboPos.transform.localScale = Vector3.one * (comboScale - (timeSnap / comboChangeTime - 1) * (comboScale - 1));
            }
        }

        // The boss bar eases toward bossHealthPercent and snaps to it once within 0.02, so the
        // comparison above can settle to equal.
        if (BossHealthSlider.value != bossHealthPercent)
        {
            BossHealthSlider.value = Mathf.Lerp(BossHealthSlider.value, bossHealthPercent, Time.deltaTime);
            if (Mathf.Abs(BossHealthSlider.value - bossHealthPercent) < 0.02f)
                BossHealthSlider.value = bossHealthPercent;
        }
    }

    /// <summary>
    /// Reloads the counters, the role and weapon items, the avatar, the weapon skill config and the
    /// starting health, then resets every cooldown.
    /// </summary>
    void RefreshPage()
    {
        CoinNum.text = GameDataManager.getVali(G_DataType.Coin) + "";
        KillNum.text = GameDataManager.getVali(G_DataType.KillCount) + "";
        roleId = GameDataManager.getCurrentRoleId();
        // Weapon ids follow role ids: role 102 gives weapon 852.
        weaponId = roleId - 100 + 850;

        levelId = ModelLevelManager.instance.CurLevelID;
        roleItem = ItemManager.instance.GetItem(roleId);
        weaponItem = ItemManager.instance.GetItem(weaponId);
        ImageUtil.SetSprite(roleAvatarImage, roleItem.spriteName);
        weaponSkillConfig = UISkillManager.instance.GetSkillConfig(EquipManagerV2.instance.GetEquipConfig(weaponId).m_SkillId);

        // For example, blood 4 with hpScale 3 gives 12 health points.
        curHealth = (int)RoleManager.instance.getRoleLevelAttr(roleId, roleItem.Level).blood * hpScale;
         
        for (int i = 0; i < RoleHp.Length; i++)
        {
            RoleHp[i].fillAmount = 1;
            
            // Each starting heart is shown while its index is below the blood value: one heart per
            // blood point, hpScale health points each, as OnPlayerHurt shows them.
            RoleHp[i].gameObject.SetActive(i < curHealth / hpScale);
        }
        InitSkillCd();
        // Tutorial runs leave the skill buttons hidden.
        if (!ltuiInterface.mInf.isTutorial())
            refreshSkillBtns();
    }

    void Flush()
    {
        RefreshPage();

        
    }

    public void ChangeHpMode(int curHp)
    {
    }

    /// <summary>
    /// Pauses the game and the banner and shows the pause panel, then plays a rewarded video. On
    /// success it counts the gift, grants double damage and hides the gift button. The editor takes
    /// the iPhone path.
    /// </summary>
    public void OnClickDoubleShootGift()
    {

        MusicManager.instance.PlayBtnClick();
        ltuiInterface.PauseGame();
        SDKManager.instance.sdkInstance.OnGamePause();
        PauseTargetAnim();
        PauseUI.Show(EnterPauseType.PauseSuccess, curHealth);
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor) {
			IosFreeVideoManager.PlayVideo(-10, 0, 0, (bool result) => {
                if (result){
                    CommonDefine.FreeDoubleShootGiftCount++;
                    UIManager.instance.showAlertTip("恭喜角色获得双倍攻击");
                    StartShootDoubleDamage();
                    objDoubleShootGift.SetActive(false);
                }
            });
		}
        else if (Application.platform == RuntimePlatform.Android)
        {
			GMGSDKAssist.AndroidPlayVideo(-10, 0, 0, (bool result) => {
                if (result){
                    CommonDefine.FreeDoubleShootGiftCount++;
                    UIManager.instance.showAlertTip("恭喜角色获得双倍攻击");
                    StartShootDoubleDamage();
                    objDoubleShootGift.SetActive(false);                   
                }
            });
        }
    }

    /// <summary>
    /// Chooses which skill buttons appear and sets their icons. It either shows the selected pet's
    /// skill or cycles an unowned pet in the push slot, and decides whether the double shoot gift
    /// is offered.
    /// </summary>
    void refreshSkillBtns()
    {
        //召唤机器人
        CallRobotBtn.SetActive(ItemManager.instance.GetItem(ItemID.Road) .Count > 0);
        // Without Road items, the robot button still shows while the first-use robot gift is
        // pending.
        if (!(ItemManager.instance.GetItem(ItemID.Road).Count > 0))
        {
            CallRobotBtn.SetActive(CommonDefine.FirstUseGetRobotGift > 0);
        }
        //设备
        WeaponSkillBtn.SetActive(true);
        DeviceSkillBtn.SetActive(true);
        //宠物
        PushPetObj.SetActive(true);
        
        //机甲
        int deviceId = roleId - 100 + DeviceManager.instance.DeviceStartId;
        Item deviceItem = ItemManager.instance.GetItem(deviceId);
        //设备的Btn资源
        ImageUtil.SetSprite(DeviceSkillIcon, deviceItem.spriteName);
        string onDeviceskillSprite = EquipManagerV2.instance.GetEquipAttribute(weaponId).m_Skill.skillSpriteName;
        //武器的Btn资源
        ImageUtil.SetSprite(WeaponSkillIcon, onDeviceskillSprite);

        //宠物
        int petId = PetManager.SharedPetManager().GetSelectedPetId();
        PetSkillBtn.SetActive(petId != -1);
        // A selected pet replaces the push slot, so the push model is removed and its show and
        // hide loop is stopped by name.
        if (petId != -1)
        {
            string skillSprite = PetManager.SharedPetManager().GetPetAttribute(petId).GetSkill(0).skillSpriteName;
            ImageUtil.SetSprite(PetSkillIcon, skillSprite);
            PushPetPos.DeleteAllChild();
            PushPetObj.SetActive(false);
            StopCoroutine("showPet");
            StopCoroutine("hidePet");
        }
        else
        {
            List<int> pushList = new List<int>();
            // Collects every pet id from Pet1 whose item count is 0 or less. If none qualifies,
            // the previous pushPetId is kept.
            for (int i = (int)ItemID.Pet1; i < (int)ItemID.Pet1 + PetManager.SharedPetManager().GetPetCount(); i++)
            {
                Item item = ItemManager.instance.GetItem(i);
                if (item.Count <= 0)
                {
                    pushList.Add(i);
                }
            }
            if (pushList.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so the index is always inside
                // the list.
                pushPetId = pushList[UnityEngine.Random.Range(0, pushList.Count)];
            }
            PushPetPos.DeleteAllChild();
            GameObject pet = PetModelManager.SharedPetModelManager().GetPetModelInLevel(pushPetId, ModelType.MODEL_PUSH);
            pet.transform.SetParentAndInit(PushPetPos);
            petAniCtr = pet.GetComponent<PetAnimsCtrl>();
            togglePushAni(true, true);
            // Starts the show and hide loop that keeps cycling the push pet.
            StartCoroutine("showPet");
        }
        if (ltuiInterface.mInf.IsShootMode())
        {
            // Once double damage has been granted in this level, the gift stays hidden.
            if (!FirstCurlevel)
            {
                objDoubleShootGift.SetActive(false);
            }
            else
            {
                // While the gift is still open, any earlier double damage is switched off, and the
                // gift is offered only under 3 free uses and with ads enabled.
                LTUIInterface.instance.mInf.CloseDoubleDamageHurt();
                if (CommonDefine.FreeDoubleShootGiftCount < 3 && GMGSDKAssist.isAdsOpen())
                {
                    objDoubleShootGift.SetActive(true);

                }
                else
                {
                    objDoubleShootGift.SetActive(false);
                }
            }
        }
        else
        {
            objDoubleShootGift.SetActive(false);
        }
    }

    public void StartShootDoubleDamage()
    {
        // Clearing FirstCurlevel makes later refreshSkillBtns calls hide the gift.
        FirstCurlevel = false;
        LTUIInterface.instance.mInf.DoubleDamageHurt();
    }

    /// <summary>
    /// With animation the push tween plays toward shown or hidden; without it the slot snaps to the
    /// tween's to or from position.
    /// </summary>
    void togglePushAni(bool showPet, bool useAni)
    {
        if (showPet)
        {
            if (useAni)
                pushAni.PlayForward();
            else
                pushAni.transform.localPosition = pushAni.to;
        }
        else
        {
            if (useAni)
                pushAni.PlayReverse();
            else
                pushAni.transform.localPosition = pushAni.from;
        }
    }

    /// <summary>
    /// One cycle waits for the slide-in, plays the pet's select animation, stays for pushShowTime,
    /// slides out, and hidePet brings it back after pushHideTime. With the defaults that is 10 s
    /// shown and 8 s hidden.
    /// </summary>
    IEnumerator showPet()
    {
        yield return new WaitForSeconds(pushAni.duration);
        if (petAniCtr != null) petAniCtr.PlayUISelect(pushPetId,false);
        yield return new WaitForSeconds(pushShowTime);
        togglePushAni(false, true);
        StartCoroutine("hidePet");
    }

    IEnumerator hidePet()
    {
        yield return new WaitForSeconds(pushHideTime);
        togglePushAni(true, true);
        StartCoroutine("showPet");
    }

    /// <summary>
    /// Resets all four cooldown displays; RefreshPage and the context menu item both use it.
    /// </summary>
    void InitSkillCd()
    {
        PetSCItem.Init();
        WeaponSCItem.Init();
        DeviceSCItem.Init();
        CallRobotSCItem.Init();
    }
    /// <summary>
    /// Ignored outside the running state, at zero health and in the tutorial. The pause panel and
    /// video appear only if PauseGame reports success.
    /// </summary>
    public void OnPause()
    {
        if (!ltuiInterface.IsGameRunState())
        {
            return;
        }
        if (curHealth == 0)
        {
            return;
        }
        if (ltuiInterface.mInf.isTutorial())
        {
            return;
        }
        if (LTUIInterface.instance.PauseGame())
        {
            SDKManager.instance.sdkInstance.OnGamePause();
            PauseTargetAnim();
            PauseUI.Show(EnterPauseType.PauseSuccess, curHealth);
			if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
			{
				IosFreeVideoManager.PlayVideo(2, 0, 0, null);
			}
			else if (Application.platform == RuntimePlatform.Android || !TestIOS.instance.isTestIOS)
			{
				GMGSDKAssist.AndroidPlayVideo(2, 0, 0, null);
			}         
        }
    }

    public void RefreshCallIcon()
    {

    }


    /// <summary>
    /// Excludes the current role id, the role index plus 1100 and the defense player index plus
    /// 100. Each colliding entry of callIdArry is redrawn as 100 plus its thousands block plus 0 to
    /// 4: 1102 becomes one of 1100 to 1104. Every accepted id is added to the list, so later
    /// entries also avoid it.
    /// </summary>
    void AdjustCallArry(int[] callArry)
    {
        List<int> existIds = new List<int>();
        existIds.Add(GameDataManager.getCurrentRoleId());
        existIds.Add(GameDataManager.getCurrentRoleIndex() + 1100);
        HowinLog.Log(new object[] { " fobid+" + ltuiInterface.mInf.GetDefenseObjCurPlayerIndex() });
        existIds.Add(ltuiInterface.mInf.GetDefenseObjCurPlayerIndex() + 100);
        for (int i = 0; i < callIdArry.Length; i++)
        {
            while (existIds.Contains(callIdArry[i]))
            {
                callIdArry[i] = 100 + callIdArry[i] / 1000 * 1000 + UnityEngine.Random.Range(0, 5);
            }
            existIds.Add(callIdArry[i]);
        }
    }

    public void CallAssitLeft()
    {
        if (!ltuiInterface.IsGameRunState())
        {
            return;
        }
        MusicManager.instance.PlayBtnClick();
    }

    /// <summary>
    /// Resumes first, then summons the left assist only if the purchase succeeded.
    /// </summary>
    private void OnBuyLeftCallResult(bool result)
    {
        ltuiInterface.ResumeGame();
        if (result)
        {
            ltuiInterface.CallAssitById(callIdArry[0]);
        }
    }

    public void CallAassitMiddle()
    { 
        if (!ltuiInterface.IsGameRunState())
        {
            return;
        }
 
    }

    private void OnBuyMiddleCallResult(bool result)
    {
        ltuiInterface.ResumeGame();
        if (result)
        {
            ltuiInterface.CallAssitById(callIdArry[1]);
        }
    }

    public void CallAssitRight()
    {
        if (!ltuiInterface.IsGameRunState())
        {
            return;
        }

    }

    public void CallGuidAssit(int id)
    {

    }

    /// <summary>
    /// Id 2 maps to the third entry and any other id to the second.
    /// </summary>
    public int GetGuidAssitId(int id)
    {
        if (id == 2)
        {
            return callIdArry[2];
        }
        else
        {
            return callIdArry[1];
        }
    }
    private void OnBuyRightCallResult(bool result)
    {
        ltuiInterface.ResumeGame();
        if (result)
        {
            ltuiInterface.CallAssitById(callIdArry[2]);
        }
    }

    /// <summary>
    /// Starts the countdown at 3. Each ShowPauseCountAni call plays the tween once and steps the
    /// count down.
    /// </summary>
    public void ShowPauseTimeCount()
    {
        beginCount = 3;
        TimeCountObj.SetActive(true);
        TextGo.SetActive(false);
        TimeCountNum.gameObject.SetActive(true);
        TimeCountNum.ShowContent(beginCount + "");
        timeCountAni = TimeCountObj.GetComponent<SimpleTweenAni>();
        ShowPauseCountAni();
    }

    public void ShowPauseCountAni()
    {
        // At 0 the digit gives way to the text. At -1 the countdown closes, the game and the
        // banner resume, and the method returns before playing the tween again.
        if (beginCount == 0)
        {
            TimeCountNum.gameObject.SetActive(false);
            TextGo.SetActive(true);
        }
        else if (beginCount == -1)
        {
            TimeCountObj.SetActive(false);
            ltuiInterface.ResumeGame();
            PlayTargetAgain();
            beginCount = 4;
            return;
        }
        else
        {
            TimeCountNum.ShowContent(beginCount + "");
        }
        timeCountAni.PlayForward();
        beginCount--;
    }


    void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        OnPause();
    }

    #region 十字
    /// <summary>
    /// Is_ShootLevel follows the crosshair, so directional presses stop sending swipes while it is
    /// shown.
    /// </summary>
    public void SetCrossShow(bool isShow)
    {
		cross.SetActive(isShow);
		if (isShow)
		{
			Is_ShootLevel = true;
		}
		else
        {
            Is_ShootLevel = false;
        }
    }
    public void UpdateCross(bool load, bool flash)
    {
        
    }

    public void SetCroseePosition(Vector3 pos, bool load, bool flash)
    {
        // During the energy tutorial the crosshair is frozen unless time is stopped.
        if (GuidUI.Instance != null && GuidUI.Instance.tutorialType == UITutorialType.Enengy && Time.timeScale != 0) {
            return;
        }

        if (isLoad != load)
        {
			isLoad = load;
        }
        if (isFlash != flash)
        {
            isFlash = flash;
        }

		isShoot = true;
        shootTime = Time.time;

        // Maps screen pixels to a centered 720 by 1280 layout: on 1080 by 1920, (540, 1440)
        // becomes (0, 320).
        Vector3 uGUIPos = new Vector3((pos.x / Screen.width - 0.5f) * 720, (pos.y / Screen.height-0.5f)*1280, 0);

        cross.transform.localPosition = uGUIPos;
    }
    #endregion

    #region 大招
    public void ShowPanelSkill()
    {
        
    }

    public void ShowRoleSkill()
    {
        if (!ltuiInterface.IsGameRunState())
        {
            return;
        }
    }

    private void ShowRolePanelSkill()
    {

    }

    public void ShowTuRoleSkill()
    {
        ShowRolePanelSkill();
    }

    private void OnBuyRoleSkillResult(bool result)
    {
        ltuiInterface.ResumeGame();
        if (result)
        {
            ShowRoleSkill();
        }
    }

    public void UseRoleSkill()
    {
        // Passes 100 as the argument to the role skill call.
        ltuiInterface.mInf.UseRoleSkill(100);
    }

    /// <summary>
    /// 召唤机器人技能，召唤机器人
    /// </summary>
    public void UseCallRobotSkill()
    {
        if (curHealth <= 0)
        {
            return;
        }
        //召唤机器人CD
        if (CallRobotSCItem.IsCd())
            return;

        float cd = 0;
        //如果有机器人的数量大于0
        if (ItemManager.instance.GetItem(ItemID.Road).Count > 0)
        {
            if (LTUIInterface.instance.mInf.UseProp(PropType.StartRideShark, ref cd))
            {
                CallRobotSCItem.StartSkill(cd + 2, 0);
            }
            else
            {
                UIManager.instance.showMyTips("机甲暂时不可使用");
            }
        }
        else
        {
            //如果第一次使用，获得机甲奖励
            if (CommonDefine.FirstUseGetRobotGift > 0)
            {
                //... 直接使用时
                if (LTUIInterface.instance.mInf.UseProp(PropType.StartRideShark, ref cd))
                {
                    CommonDefine.FirstUseGetRobotGift = 0;
                    CallRobotSCItem.StartSkill(cd + 2, 0);
                }
                else
                {
                    UIManager.instance.showMyTips("机甲暂时不可使用");
                }
            }
            else
            {
                ltuiInterface.PauseGame();
                PauseTargetAnim();
                RobotGiftPanel.Show(buyRobotResult, 1000);

            }
        }
    }
	/// <summary>
	/// Resumes the game and the banner; a successful purchase calls UseCallRobotSkill again, which
	/// rechecks the Road count.
	/// </summary>
	private void buyRobotResult(bool result)
	{
		ltuiInterface.ResumeGame();
		PlayTargetAgain();
		if (result)
		{
			UseCallRobotSkill();
		}
	}
    /// <summary>
    /// 神光棒技能
    /// </summary>
    public void UseDeviceSkill()
    {
        if (curHealth <= 0)
        {
            return;
        }

        int deviceId = roleId - 100 + DeviceManager.instance.DeviceStartId;
        if (GuidUI.Instance != null && GuidUI.Instance.tutorialType == UITutorialType.Skill)
        {
            GuidUI.Instance.tutorialType = UITutorialType.None;
            float deviceCD = DeviceManager.instance.GetCurDeviceCD();
            ltuiInterface.mInf.UsePlayerSkill();
            DeviceSCItem.StartSkill(deviceCD, 0);
        }
        else
        {
            //CD
            if (DeviceSCItem.IsCd())
                return;

            // The && means PauseGame is only attempted when no device is owned.
            if (ItemManager.instance.GetItem(deviceId).Count == 0 && ltuiInterface.PauseGame())
            {
                //暂停游戏、、、弹出再次登录界面界面
                ltuiInterface.PauseGame();
                PauseTargetAnim();
                CameraBoxObj.SetActive(false);
                UIDemo1SceneMgr.instance.SetVisible(true);
                DemoSceneManager.instance.ToggleCameraAni(false, false);
                DemoSceneManager.instance.ShowScCamera();
                gameObject.SetActive(false);
                DemoDevicePanel.Show(deviceId, OpenUIFrom.GameRun, 100, closeBuyUI);
            }
            else
            {
                //.. 道具技能
                float cd = DeviceManager.instance.GetCurDeviceCD();
                if (ltuiInterface.mInf.UsePlayerSkill())
                {
                    DeviceSCItem.StartSkill(cd, 0);
                }
                else
                {
                    UIManager.instance.showMyTips("技能不可使用");
                }
            }
        }
    }

    /// <summary>
    /// 武器技能
    /// </summary>
    public void UseWeaponSkill()
    {
        if (GuidUI.Instance != null && GuidUI.Instance.tutorialType == UITutorialType.Skill)
        {
            GuidUI.Instance.tutorialType = UITutorialType.None;
            float skillCD = EquipManagerV2.instance.GetEquipAttribute(weaponId).GetSkillCD(weaponItem.Level);
            ltuiInterface.mInf.UseWeaponSkill();
            WeaponSCItem.StartSkill(skillCD, 0);
        }
        else
        {
            if (curHealth <= 0)
            {
                return;
            }

            if (WeaponSCItem.IsCd())
                return;
            if (weaponItem.Count == 0 && ltuiInterface.PauseGame())
            {
                //暂停游戏、、、弹出再次登录界面界面
                ltuiInterface.PauseGame();
                PauseTargetAnim();
                CameraBoxObj.SetActive(false);
                UIDemo1SceneMgr.instance.SetVisible(true);
                DemoSceneManager.instance.ToggleCameraAni(false, false);
                DemoSceneManager.instance.ShowScCamera();
                gameObject.SetActive(false);
                DemoWeaponUI.Show(weaponId, OpenUIFrom.GameRun, 100, closeBuyUI);
            }
            else
            {
                float cd = EquipManagerV2.instance.GetEquipAttribute(weaponId).GetSkillCD(weaponItem.Level);
                if (ltuiInterface.mInf.UseWeaponSkill())
                    WeaponSCItem.StartSkill(cd, 0);
                else
                    UIManager.instance.showMyTips("技能不可使用");
            }
        }
    }

    /// <summary>
    /// Shared by the device and weapon panels. It restores the game camera and this panel, takes
    /// the weapon if one is now owned, then resumes the game and the banner.
    /// </summary>
    void closeBuyUI()
    {
        CameraBoxObj.SetActive(true);
        UIDemo1SceneMgr.instance.SetVisible(false);
        DemoSceneManager.instance.HideScCamera();
        gameObject.SetActive(true);
        if (ItemManager.instance.GetItem(weaponId).Count > 0)
            ltuiInterface.mInf.TakeWeapon();
        ltuiInterface.ResumeGame();
        PlayTargetAgain();
    }

    /// <summary>
    /// 使用宠物技能
    /// </summary>
    public void UsePetSkill()
    {
        if (curHealth <= 0)
        {
            return;
        }

        if (PetSCItem.IsCd())
            return;
        int petId = PetManager.SharedPetManager().GetSelectedPetId();
        if (petId == -1)
            return;
        PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute((int)petId);
        PetSkill skill = attribute.GetSkill(0);
        Item petItem = ItemManager.instance.GetItem(petId);
        float cd = attribute.GetSkillCD(petItem.Level, 0);
        if (ltuiInterface.mInf.UsePetSkill(skill.GetSkillPartisCount(attribute.m_EvoLevel), skill.m_PartisInterval, skill.m_Duration))
            PetSCItem.StartSkill(cd, 0);
        else
            UIManager.instance.showMyTips("技能不可使用");
    }

    /// <summary>
    /// 召唤宠物
    /// </summary>
    public void ShowPetUI()
    {
        if (curHealth <= 0)
        {
            return;
        }
        if (!(PetManager.SharedPetManager().GetSelectedPetId() == -1))
            return;

        if (ltuiInterface.PauseGame())
        {
            PauseTargetAnim();
            CameraBoxObj.SetActive(false);
            UIDemo1SceneMgr.instance.SetVisible(true);
            DemoSceneManager.instance.ToggleCameraAni(false, false);
            DemoSceneManager.instance.ShowScCamera();
            gameObject.SetActive(false);
            PetChooseUI.Show(pushPetId, OpenUIFrom.GameRun, 100, closeCallPetUI);
        }
    }

    /// <summary>
    /// After a pet is chosen it is reloaded, and refreshSkillBtns swaps the push slot for the pet
    /// skill button.
    /// </summary>
    void closeCallPetUI()
    {
        CameraBoxObj.SetActive(true);
        UIDemo1SceneMgr.instance.SetVisible(false);
        DemoSceneManager.instance.HideScCamera();
        gameObject.SetActive(true);
        if (PetManager.SharedPetManager().GetSelectedPetId() != -1)
        {
            ltuiInterface.mInf.ReloadPet();
        }
        refreshSkillBtns();

        ltuiInterface.ResumeGame();
        PlayTargetAgain();
    }

    #endregion

    #region 玩家伤害
    /// <summary>
    /// 玩家血量逻辑
    /// </summary>
    /// <param name="health"></param>
    public void OnPlayerHurt(int health)
    {
        if (health < 0)
            health = 0;
        curHealth = health;

        
        int ci = health / hpScale;
        int yu = health % hpScale;
        float sliderV = yu * 1f / hpScale;

        if (ltuiInterface.mInf.IsShootMode())
        {

            for (int i = 0; i < RoleHp.Length; i++)
            {
                if (i < ci)
                {
                    RoleHp[i].fillAmount = 1;
                    RoleHp[i].gameObject.SetActive(true);
                }
                if (i == ci)
                {
                    RoleHp[i].fillAmount = sliderV;
                    RoleHp[i].gameObject.SetActive(true);
                }
                if (i > ci)
                {
                    RoleHp[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {

            for (int i = 0; i < RoleHp.Length; i++)
            {
                RoleHp[i].fillAmount = 1;
                RoleHp[i].gameObject.SetActive(i < ci);
            }
        }

    }
    #endregion

    public void ShowDriverButton()
    {

    }

    // 更新金币数

    #region 事件回调  收集金币
    public void OnCoinCollectEvent(object sender, GameEvent evt)
    {
        if (message.levelType == LevelType.Coin)
        {
            currentKillOrCoinNum = GameDataManager.getVali(G_DataType.Coin);
            collectionCoinNumOrKillNum.text = currentKillOrCoinNum + "";
            // The slider is computed before nowStar increases, so it uses the stars lit before
            // this event.
            getSliderValue(currentKillOrCoinNum);
            // Keeps nowStar within the three thresholds and lights at most one star per event; a
            // jump past two thresholds lights the second on a later event.
            if (nowStar <= 2)
            {
                if (currentKillOrCoinNum >= message.starConditions[nowStar])
                {
					ImageUtil.SetSprite(stars[nowStar], liangStar);
                    nowStar++;
                }
            }

        }
        ShowCollectCoinAni();

    }
    /// <summary>
    /// 设置滑动条
    /// </summary>
    void getSliderValue(int point)
    {

        float sliderV;

        if (nowStar == 0)
        {
            if (message.starConditions[0] == 0)
            {
                sliderV = 0.33f;
            }
            else
            {
                float preccent = (float)point / (float)message.starConditions[0];
                sliderV = preccent * 0.33f;
            }
        }
        else
        {
            if (point >= message.starConditions[message.starConditions.Length - 1])
            {
                sliderV = 1;

            }
            else
            {
                sliderV = 0.33f * ((float)nowStar + (float)(point - message.starConditions[nowStar - 1]) / (float)(message.starConditions[nowStar] - message.starConditions[nowStar - 1]));
            }

        }

        if (point >= message.starConditions[message.starConditions.Length - 1])
        {
            sliderV = 1;
        }
        targetSliderValue = sliderV;
    }

    /// <summary>
    /// 刷新金币显示
    /// </summary>
    public void ShowCollectCoinAni()
    {
        CoinNum.text = GameDataManager.getVali(G_DataType.Coin) + "";
    }
    #endregion
    // 更新杀敌数

    #region  事件回调 杀怪
    public void OnKillMonsterEvent(object sender, GameEvent evt)
    {
        if (message.levelType == LevelType.Kill)
        {
            currentKillOrCoinNum = GameDataManager.getVali(G_DataType.KillCount);
            collectionCoinNumOrKillNum.text = currentKillOrCoinNum + "";
            getSliderValue(currentKillOrCoinNum);
            if (nowStar <= 2)
            {
                if (currentKillOrCoinNum >= message.starConditions[nowStar])
                {
	               ImageUtil.SetSprite(stars[nowStar], liangStar);
                    nowStar++;
                }
            }

        }
        KillMosterEvent kme = (KillMosterEvent)evt;
        if (kme.isShoot)
        {
            ShowCombo();
        }
        KillNum.text = GameDataManager.getVali(G_DataType.KillCount) + "";
        
    }
    #endregion

    #region 金币钻石变化
    public void OnItemCountChange(object sender, GameEvent evt)
    {
        // Ignored while the panel is inactive.
        if (!gameObject.activeSelf)
            return;
        ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)evt;
    }

    void RefreshCurrency()
    {

    }
    #endregion

    #region 连击
    /// <summary>
    /// 刷新连击
    /// </summary>
    public void ShowCombo()
    {
        isComboShow = true;
		comboStartTime = Time.time;
        comboCount++;
        comboObject.SetActive(true);
        comboSpriteLabel.ShowContent(comboCount + "");
    }
    #endregion

    /// <summary>
    /// 添加一个世界坐标下随时间移动的ui
    /// </summary>
	public void ShowMonsterWorld(Vector3 worldPosition, string content, float destroyTime, Vector3 scale,int talkType = 0)
    {
		// The item is added as a child of this panel and is given its world position, text,
		// lifetime, scale and talk type.
		GameObject monster = UI_TransformExtension.AddChild(transform, monsterWorldPrefab,1);
		monster.GetComponent<MonsterWorldItem>().Init(worldPosition, content, destroyTime, scale,talkType);
    }


    /// <summary>
    /// The label shows the ceiling of the current health and the truncated maximum, so 12.3 of
    /// 100.9 reads "13 / 100". The percent becomes Update's easing target.
    /// </summary>
    public void UpdateBossHealth(float curHealth, float maxHealth, BossType bType)
    {
        BossHealthObj.SetActive(true);
		ImageUtil.SetSprite(BossHealthIcon, message.iconSpriteName);
        if (curHealth < 0)
            curHealth = 0;
        BossHealthLbl.text = Mathf.CeilToInt(curHealth) + " / " + (int)maxHealth;
        bossHealthPercent = curHealth / maxHealth;
        switch (bType)
        {
            case BossType.Boss1:
                break;
            case BossType.Boss2:
                break;
            case BossType.Boss3:
                break;
        }
    }
    public void ShowBossHurtInfo(BossHurtInfo hurtInfo)
    {
        Vector3 uiPos = Camera.main.WorldToScreenPoint(hurtInfo.ShowWorldPos);
        // Moves the origin to the screen center horizontally and offsets the height by 640. With
        // scale 0.5 on a 1600-wide screen, (1000, 854) becomes (100, -213).
        Vector3 localPos = new Vector3((uiPos.x - Screen.width * 0.5f) * screenXScale, uiPos.y * screenXScale - 640, 0);
        List<BossHurtTipsEls> tips = null;
        GameObject prefab = null;
        switch (hurtInfo.AttackType)
        {
            case AttackBossType.加速攻击:
                tips = HurtTips_speed;
                prefab = HurtTipsPrefab_speed;
                break;
            case AttackBossType.小球攻击:
                tips = HurtTips_ball;
                prefab = HurtTipsPrefab_ball;
                break;
        }
        // The first available tip is reused. Otherwise a new one is instantiated under the
        // container and added to the pool.
        foreach (BossHurtTipsEls t in tips)
        {
            if (t.IsAvailable)
            {
                t.Show(hurtInfo.HurtNum, localPos);
                return;
            }
        }
        GameObject tr = UI_TransformExtension.AddChild(HurtTipsContainer, prefab, 1);
        BossHurtTipsEls ts = tr.GetComponent<BossHurtTipsEls>();
        ts.Show(hurtInfo.HurtNum, localPos);
        tips.Add(ts);
    }
    public void ShowBossWarningAni()
    {
        BossWarningObj.SetActive(true);
        MusicManager.PlayOneShotGame("Boss预警音效", false);
        // Hidden by name after WarningTime seconds; OnEnable also hides it.
        StartCoroutine("hideWarning");
    }
    IEnumerator hideWarning()
    {
        yield return new UnityEngine.WaitForSeconds(WarningTime);
        BossWarningObj.SetActive(false);
    }
    public void ChangeShoot1()
    {       
        // Bullet types 0, 1 and 2 go to ChangeShoot1, ChangeShoot2 and ChangeShoot3 in that order.
        ltuiInterface.mInf.ChangeShootBulletTyoe(0);
    }

    public void ChangeShoot2()
    {        
        ltuiInterface.mInf.ChangeShootBulletTyoe(1);
    }

    public void ChangeShoot3()
    {        
        ltuiInterface.mInf.ChangeShootBulletTyoe(2);
    }

    /// <summary>
    /// Available from the component's context menu in the inspector.
    /// </summary>
    [ContextMenu("重置技能CD")]
    public void ResetSkillCD()
    {
        InitSkillCd();
    }

    public void HideBossHealth()
    {
        BossHealthObj.gameObject.SetActive(false);
    }
		

    /// <summary>
    /// Is 100 until RefreshPage sets it from the role's blood. It is read by the skill guards and
    /// by the pause paths, where 0 blocks pausing.
    /// </summary>
    int curHealth = 100;
    int maxHealth = 100;
    
    public bool Is_ShootLevel = false;
    /// <summary>
    /// Swipe codes are 0 up, 1 down, 2 left, 3 right. Every press reports as handled, even in shoot
    /// levels.
    /// </summary>
    public override bool OnPressedUp()
    {
		if (!Is_ShootLevel)
		{
	        LTUIInterface.instance.mInf.HandleSwipe(0);
		}
        return true;
    }
    public override bool OnPressedDown()
    {
		if (!Is_ShootLevel)
		{
	        LTUIInterface.instance.mInf.HandleSwipe(1);
		}
        return true;
    }
    public override bool OnPressedLeft()
    {
		if (!Is_ShootLevel)
		{
	        LTUIInterface.instance.mInf.HandleSwipe(2);
		}
        return true;
    }
    public override bool OnPressedRight()
    {
		if (!Is_ShootLevel)
		{
	        LTUIInterface.instance.mInf.HandleSwipe(3);
		}
        return true;
    }
    /// <summary>
    /// Unlike UseCallRobotSkill, this returns false without Road items, so a random confirm never
    /// takes the gift or purchase route.
    /// </summary>
    public bool IsCanCallRobot()
    {
        if (curHealth <= 0)
        {
            return false;
        }

        //召唤机器人CD
        if (CallRobotSCItem.IsCd())
        {
            return false;
        }
        
        if (!(ItemManager.instance.GetItem(ItemID.Road).Count > 0))
        {
            return false;
        }

        float cd = 0;
		if (LTUIInterface.instance.mInf.IsCanUseProp(PropType.StartRideShark, ref cd))
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Runs UsePetSkill's checks through the query versions, without using the skill.
    /// </summary>
    public bool IsCanUsePetSkill()
    {
        if (curHealth <= 0)
        {
            return false;
        }

        if (PetSCItem.IsCd())
            return false;
        int petId = PetManager.SharedPetManager().GetSelectedPetId();
        if (petId == -1)
            return false;
        PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute((int)petId);
        PetSkill skill = attribute.GetSkill(0);
        Item petItem = ItemManager.instance.GetItem(petId);
        float cd = attribute.GetSkillCD(petItem.Level, 0);
		if (ltuiInterface.mInf.IsCanUsePetSkill(skill.GetSkillPartisCount(attribute.m_EvoLevel), skill.m_PartisInterval, skill.m_Duration))
		{
			return true;
		}
		
		return false;
    }

    public bool IsCanUseDeviceSkill()
    {
        if (curHealth <= 0)
        {
            return false;
        }

        int deviceId = roleId - 100 + DeviceManager.instance.DeviceStartId;
        // Requires an owned device, so a confirm press never opens the device purchase panel.
        if (ItemManager.instance.GetItem(deviceId).Count <= 0)
        {
			return false;
        }
        //CD
        if (DeviceSCItem.IsCd())
            return false;

        if (ltuiInterface.mInf.IsCanUsePlayerSkill())
        {
            return true;
        }
        return false;
    }

    public bool IsCanUseWeaponSkill()
    {
        if (curHealth <= 0)
        {
            return false;
        }

        // Requires an owned weapon, for the same reason as the device check.
        if (weaponItem.Count <= 0)
        {
            return false;
        }

        if (WeaponSCItem.IsCd())
            return false;

        float cd = EquipManagerV2.instance.GetEquipAttribute(weaponId).GetSkillCD(weaponItem.Level);
		if (ltuiInterface.mInf.IsCanUseWeaponSkill())
        {
            return true;
        }
		return false;
    }
    /// <summary>
    /// Reused on each call and cleared first, so it only holds the current frame's choices.
    /// </summary>
    List<int> m_CanUseSkillList = new List<int>();
    /// <summary>
    /// Collects the usable skills in enum order and picks one uniformly; it returns -1 when none is
    /// usable.
    /// </summary>
    private int GetRandomSkill()
    {
        int radomIndex = 0;
        m_CanUseSkillList.Clear();
        /// 1.机器人
        if (IsCanCallRobot())
        {
            m_CanUseSkillList.Add((int)IptvSkillButtons.召唤机器人坐骑);
        }
        /// 2宠物
        if (IsCanUsePetSkill())
        {
            m_CanUseSkillList.Add((int)IptvSkillButtons.宠物技能);
        }
        /// 3神光棒
        if (IsCanUseDeviceSkill())
        {
            m_CanUseSkillList.Add((int)IptvSkillButtons.神光棒技能);
        }
        /// 4武器
        if (IsCanUseWeaponSkill())
        {
            m_CanUseSkillList.Add((int)IptvSkillButtons.武器技能);
        }

        int maxCount = m_CanUseSkillList.Count;
        if (maxCount <= 0)
            return -1;

        radomIndex = UnityEngine.Random.Range(0, maxCount);
        return m_CanUseSkillList[radomIndex];
    }

    /// <summary>
    /// The confirm button fires one random usable skill and always reports as handled.
    /// </summary>
    public override bool OnPressedConfirm()
    {
        int usedId = GetRandomSkill();
        if (usedId == -1)
            return true;

        switch ((IptvSkillButtons)usedId)
        {
            case IptvSkillButtons.召唤机器人坐骑:
                UseCallRobotSkill(); 
                break;
            case IptvSkillButtons.宠物技能:
                UsePetSkill(); 
                break;
            case IptvSkillButtons.神光棒技能:
                UseDeviceSkill(); 
                break;
            case IptvSkillButtons.武器技能:
                UseWeaponSkill(); 
                break;
        }
        return true;
    }

    /// <summary>
    /// Uses the same guards and pause steps as OnPause, but checks the tutorial first.
    /// </summary>
    void OnApplicationPause(bool _isPause)
    {
        if (ltuiInterface.mInf.isTutorial())
        {
            return;
        }
        if (!ltuiInterface.IsGameRunState())
        {
            return;
        }
        if (curHealth == 0)
        {
            return;
        }
        if (LTUIInterface.instance.PauseGame())
        {
            SDKManager.instance.sdkInstance.OnGamePause();
            PauseTargetAnim();
            PauseUI.Show(EnterPauseType.PauseSuccess, curHealth);
			if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
			{
				IosFreeVideoManager.PlayVideo(2, 0, 0, null);
			}
			else if (Application.platform == RuntimePlatform.Android || !TestIOS.instance.isTestIOS)
			{
				GMGSDKAssist.AndroidPlayVideo(2, 0, 0, null);
			}
        }
    }
}
