/*
 * Drives a weapon selection panel that steps through a contiguous range of weapon item ids. For
 * the selected weapon it shows a purchase view, an upgrade/evolution view or an imbue view, and
 * for the ids one below or one above the range it shows a gift page instead. Static Show records
 * the weapon, entry source and close callback, then initPage resets the flags, snaps the sliding
 * sections into place and calls RefreshPage. RefreshPage caches the manager, attribute and item
 * for weaponId and then calls the info, model and node refreshers, which read the shared flags.
 * Item-count, upgrade and imbue events update the page, and the upgrade and imbue handlers may
 * first play a star animation; while isStarAni is set the action buttons do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择武器界面
/// </summary>
public class DemoWeaponUI : IptvPanel
{
    /// <summary>
    /// Assigned only in Awake; the static Show and other code reach the panel through it, so the
    /// panel object must have woken before Show writes to it.
    /// </summary>
    public static DemoWeaponUI instance;
    /// <summary>
    /// Item for weaponId, cached by RefreshPage; its Count tells whether the weapon is owned and
    /// its Level drives the upgrade stars.
    /// </summary>
    private Item weaponItem;

    public Text nameText;
    public Text TargetRoleName; //指定角色名字
    public Text desText;
    public Image WeaponQualityIcon;

    public Text diamondText;
    public Text coinText;
    public GameObject UpInfo;
    public GameObject EvoInfo;
    public GameObject MaxInfo;
    public GameObject UpInfoImbue;
    public GameObject MaxInfoImbue;
    public PriceItem BuyPrice;
    public PriceItem UpgradePrice; //升级价格
    public PriceItem OneKeyEvoPriceTop; //Top一键突破价格
    public PriceItem OneKeyEvoPriceBott; //Bott一键突破价格
    public PriceItem EvoPrice; //突破价格
    public PriceItem ImbuePrice;
    public PriceItem OneKeyImbuePriceBott; //一键附魔价格
    public PriceItem OneKeyImbuePriceTop; //一键附魔价格
    public GameObject BtnBuy;
    public GameObject UpgradeBtns;
    public GameObject BtnUp; //升级按钮
    public GameObject BtnEvo; //突破按钮
    public GameObject BtnImbue; //附魔按钮
    public Text ImbueBtnLbl;
    public GameObject BtnOneKeyEvoTop; //顶部一键突破
    public GameObject BtnOneKeyEvoBott; //底部一键突破

    public Text SkillName;
    public Image SkillIcon;
    public Hearts LevelStarts;
    public Hearts LevelStartsImbue;
    public Image CurQuality; //升级星级图片
    public Image NextQuality;
    public Image CurQualityImbue;
    public Image NextQualityImbue;
    public GameObject ModelUp;
    public GameObject ModelImbue;
    public GameObject ModelImbueButtom;
    public GameObject MaxAttribute;
    public GameObject MaxAttributeImbue;
    public GameObject MaxIcon;
    public Transform MaxStatePos;
    public Transform MaxStatePosImbue;
    public Image MaxImbueQuality;

    /// <summary>
    /// Star flight paths indexed 0 to 3 by the upgrade handler, so each of these arrays and
    /// TargetPos needs at least four entries.
    /// </summary>
    public SplineMoveAni[] StarPaths;
    public SplineMoveAni[] StarPathsImbue;
    public GameObject MoveStarUp;
    public GameObject MoveStarImbue;
    public GameObject MoveEndEffect;
    public Vector3[] TargetPos;
    /// <summary>
    /// One node per weapon, indexed by the offset from EquipStartId, so its length must be at least
    /// GetEquipCount().
    /// </summary>
    public Image[] Nodes;

    public SimpleTweenAni BuyInfoAni;
    public SimpleTweenAni ModelUpAni; //武器模型
    public SimpleTweenAni ModelImbueAni;
    public SimpleTweenAni MovePartUpgrade;
    public SimpleTweenAni MovePartImbue;
    public SimpleTweenAni SkillIconAni;

    public GameObject BuyAttribute;
    public GameObject UpAttribute;
    public Text CurCD; //当前cd
    public Text NextCD;
    public Text MaxCD;
    public Text CurDamage; //当前buff伤害
    public Text NextDamage;
    public Text MaxDamage;
    //gift
    public GameObject WeaponGift; //武器礼包
    public GameObject GiftPref; //礼包预设
    public PriceItem GiftPrice; //礼包价格
    /// <summary>
    /// Current weapon item id; Show overwrites it, and next/previous wrap it within 850 to 850 +
    /// GetEquipCount() - 1.
    /// </summary>
    private int weaponId = 850; //默认选中的武器
    /// <summary>
    /// Replaced by the weapon config's targetRoleId on every non-gift RefreshPage; StartGame and
    /// UnlockArmorResult read it.
    /// </summary>
    private int roleId = 100; //武器进去跳转到的人物默认值
    /// <summary>
    /// Weapon whose model was last built: initPage sets it to -1 and RefreshModel sets it to
    /// weaponId, so changeLayout can compare the old weapon with the new one.
    /// </summary>
    private int preWeaonId = 0; //上一次选中的武器

    public GameObject CenterPart;
    public GameObject ModelPart;
    public GameObject BottomPart;

    public GameObject getFreeDiamondBtn;
    public Text textBuyBtn;

    private int GiftPriceId = 67; //武器大礼包id

    /// <summary>
    /// Both cached by RefreshPage; the click and navigation handlers read them, so a non-gift
    /// RefreshPage must have run before those handlers are used.
    /// </summary>
    private EquipAttribute equipAttr; //装备属性
    private EquipManagerV2 equipMgrV2; //装备管理类
    private OpenUIFrom enterFrom = OpenUIFrom.UISelectRole; //从哪里跳进来
    /// <summary>
    /// Set when a star animation starts and cleared in OnStarMoveEnd; while true, upgrade, evolve,
    /// one-key and imbue clicks return early and no new star animation starts.
    /// </summary>
    private bool isStarAni = false; //是否播放动画
    /// <summary>
    /// True while the imbue section is slid in; RefreshWeaponInfo, RefreshModel and RefreshPage
    /// choose imbue content and animation from it.
    /// </summary>
    private bool isShowImbueInfo = false; //显示附魔信息
    /// <summary>
    /// Set by OneKeyImbue before it calls the manager, so OnEquipImbueUp can skip the star
    /// animation for that result and then clear the flag.
    /// </summary>
    private bool isOneKeyImbue = false; //是否单次一键附魔
    private bool isShowGift = false; //是否显示礼包
    /// <summary>
    /// Set by the upgrade and imbue event handlers and consumed once by RefreshMaxAttribute /
    /// RefreshMaxImbue, so the max-level panel pops only on the refresh right after reaching max.
    /// </summary>
    private bool isFirstUpToMax = false; //是否第一次升级到满级
    private bool isFirstImbueMax = false; //是否第一次附魔到满级

    private CallBack_Void closeCallback; //查看界面关闭回调

    /// <summary>
    /// Sliding sections of the page that moveAttrPart shows or hides.
    /// </summary>
    private enum attrType
    {
        buy,
        upgrade,
        imbue,
        skill
    }

    /// <summary>
    /// Listeners added here must be removed with the same names and handlers in OnDestroy, or the
    /// dispatcher keeps calling a destroyed panel.
    /// </summary>
    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("UISliderEvent", OnSliderListener);
        GameEventDispatcher.addListener("EquipUpgradeEvent", OnEquipUpCountChange);
        GameEventDispatcher.addListener("EquipImbueUpEvent", OnEquipImbueUp);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.removeListener("UISliderEvent", OnSliderListener);
        GameEventDispatcher.removeListener("EquipUpgradeEvent", OnEquipUpCountChange);
        GameEventDispatcher.removeListener("EquipImbueUpEvent", OnEquipImbueUp);
    }


    public void OpenStore()
    {
        MusicManager.instance.PlayBtnClick();
        StoreUI.Show(UIManager.instance.GetTopPanelZ() + 500);
    }

    /// <summary>
    /// Ignored while the panel is inactive; currency changes refresh the counters, and a count
    /// change of the shown weapon is treated as a purchase.
    /// </summary>
    void OnItemCountChange(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        if (e.itemId == ItemID.DIAMOND || e.itemId == ItemID.COIN)
        {
            RefreshCurrency();
        }

        // On gaining the shown weapon, the page refreshes and the buy section slides out while the
        // upgrade section slides in; imbue and skill are snapped without animation.
        if ((int)e.itemId == weaponId)
        {
            Item sword = ItemManager.instance.GetItem(e.itemId);
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得") + sword.name);
            RefreshPage();
            MusicManager.instance.PlayBuyWeapon(weaponId);
            moveAttrPart(attrType.buy, false, true);
            moveAttrPart(attrType.upgrade, true, true);
            moveAttrPart(attrType.imbue, false, false);
            moveAttrPart(attrType.skill, true, false);
        }
    }

    /// <summary>
    /// Swipes only page the weapons when this panel is on top, so a popup above it does not change
    /// the selection.
    /// </summary>
    public void OnSliderListener(object sender, GameEvent evt)
    {
        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            return;
        }

        UISliderEvent e = evt as UISliderEvent;
        if (e.isRight)
        {
            OnNextClick();
        }
        else
        {
            OnPreClick();
        }
    }

    /// <summary>
    /// The counts are turned into text by concatenating with an empty string.
    /// </summary>
    void RefreshCurrency()
    {
        coinText.text = "" + ItemManager.instance.GetItem(ItemID.COIN).Count;

        diamondText.text = "" + ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
    }

    public static void Show(int _weaponId, OpenUIFrom from = OpenUIFrom.UISelectRole, int depth = 0,
        CallBack_Void callback = null)
    {
        // The panel is shown before the static instance is used; initPage then resets state and
        // redraws for the new weaponId.
        UIManager.instance.ShowPanel(PanelNames.DemoWeaponPanel, depth);
        instance.weaponId = _weaponId;
        instance.closeCallback = callback;
        instance.enterFrom = from;
        // The scene weapon is set with animation id 0 first; RefreshPage then sets it again with
        // the id fitting the weapon's state.
        DemoSceneManager.instance.SetChoiceWeapon(_weaponId, 0);
        instance.initPage();
    }

    public void OnBuyClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "购买按钮", "武器ID" + weaponId);
        MusicManager.instance.PlayBtnClick();
        // Purchase goes through the weapon config's payConfigId; ownership changes reach the page
        // through OnItemCountChange.
        PayTools.BuyItem(weaponId, equipAttr.m_Config.payConfigId, 1, PayPos.G_WeaponPanel);
    }

    //升级
    public void OnUpgradeClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "升级按钮", "武器ID" + weaponId);
        MusicManager.instance.PlayBtnClick();
        if (isStarAni)
        {
            return;
        }

        // Records the intended upgrade from the current level to the next before the attribute
        // handles the purchase.
        LogSender.SaveIntentPayInfo(PayReason.OPEN_BUY_WEAPON, weaponId, weaponItem.Level + 1, weaponItem.Level, (PayPos)LogPageManager.Instance.TopPageId);
        equipAttr.OnBuyUpgradeCount();
    }

    /// <summary>
    /// Wraps from the last weapon back to 850. Example with 5 weapons: the ids run 850 to 854, so
    /// 854 goes to 850 and 852 goes to 853.
    /// </summary>
    public void OnNextClick()
    {
        MusicManager.instance.PlayBtnClick();
        if (weaponId >= 850 + equipMgrV2.GetEquipCount() - 1)
        {
            weaponId = 850;
        }
        else
        {
            weaponId += 1;
        }
        // changeLayout must run before RefreshPage, because RefreshPage calls RefreshModel, which
        // overwrites preWeaonId with the new id.
        changeLayout();
        RefreshPage();
    }

    public void OnPreClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Wraps from 850 to the last id, 850 + GetEquipCount() - 1.
        if (weaponId <= 850)
        {
            weaponId = 850 + equipMgrV2.GetEquipCount() - 1;
        }
        else
        {
            weaponId -= 1;
        }
        changeLayout();
        RefreshPage();
    }

    /// <summary>
    /// Slides sections by ownership when moving from the previous weapon (preWeaonId) to the new
    /// one, only for ids inside the equipment range. Moving from owned to unowned shows buy and
    /// hides upgrade or, from the imbue view, hides imbue and restores skill. Moving from unowned
    /// to owned hides buy and shows upgrade. Moving between owned weapons only leaves the imbue
    /// view. No movement happens when both are unowned.
    /// </summary>
    private void changeLayout()
    {
        if (weaponId >= equipMgrV2.EquipStartId && weaponId < equipMgrV2.EquipStartId + equipMgrV2.GetEquipCount())
        {
            // Despite the local names, preWeapon holds the newly selected weapon and weapon holds
            // the previously shown one.
            Item preWeapon = ItemManager.instance.GetItem(weaponId);
            Item weapon = ItemManager.instance.GetItem(preWeaonId);
            if (preWeapon.Count <= 0)
            {
                if (weapon.Count >0)
                {
                    if (isShowImbueInfo)
                    {
                        moveAttrPart(attrType.imbue, false, true);
                        moveAttrPart(attrType.skill, true, true);
                        isShowImbueInfo = false;
                    }
                    else
                    {
                        moveAttrPart(attrType.upgrade, false, true);
                    }
                    moveAttrPart(attrType.buy, true, true);
                }
            }
            else
            {
                if (weapon.Count >0)
                {
                    if (isShowImbueInfo)
                    {
                        moveAttrPart(attrType.imbue, false, true);
                        moveAttrPart(attrType.upgrade, true, true);
                        moveAttrPart(attrType.skill, true, true);
                        isShowImbueInfo = false;
                    }
                }
                else
                {
                    moveAttrPart(attrType.buy, false, true);
                    moveAttrPart(attrType.upgrade, true, true);
                }
            }
        }
    }

    void OnRole()
    {
        MusicManager.instance.PlayBtnClick();
        HidePanel();
    }

    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        // In the imbue view Close only slides back to the upgrade view; the panel itself closes
        // only from the normal view.
        if (isShowImbueInfo)
        {
            moveAttrPart(attrType.skill, true, true);
            moveAttrPart(attrType.upgrade, true, true);
            moveAttrPart(attrType.imbue, false, true);
            isShowImbueInfo = false;
            RefreshPage();
            if (equipMgrV2.IsImbueMax(weaponId))
            {
                ModelImbue.SetActive(false);
                ModelImbueButtom.SetActive(false);
            }
        }
        else
        {
            // Leaving clears the scene weapon, then returns to where the panel was opened from.
            HidePanel();

            DemoSceneManager.instance.weaponPos.transform.DeleteAllChild();
            if (enterFrom == OpenUIFrom.UIFight)
            {
                DemoSceneManager.instance.ClearPos();
                UIFightValuePanel.Show((int) GameDataManager.getCurrentRoleId());
                DemoSceneManager.instance.SetChoiceRole((int) GameDataManager.getCurrentRoleId());
                DemoSceneManager.instance.ToggleCameraAni(true, false);
            }
            else if (enterFrom == OpenUIFrom.UISelectRole)
            {
                // Ids outside the equipment range fall back to role 100; otherwise the role is
                // found by offset, e.g. weapon 852 gives role 102.
                if (weaponId < equipMgrV2.EquipStartId || weaponId >=
                    equipMgrV2.EquipStartId + equipMgrV2.GetEquipCount())
                {
                    RolesPanel.Show(100, true);
                }
                else
                {
                    RolesPanel.Show(weaponId - 850 + 100, true);
                }
            }
            else if (enterFrom == OpenUIFrom.GameRun)
            {
                if (closeCallback != null)
                    closeCallback.Invoke();
            }
        }
    }

    public void OnBack()
    {
        DemoSceneManager.instance.CameraMoveLeft();
    }

    private void HidePanel()
    {
        UIManager.instance.HidePanel(PanelNames.DemoWeaponPanel);
    }

    /// <summary>
    /// Starting requires both the weapon and its target role to be owned; the missing one is
    /// offered through the unlock dialog, whose result goes to UnlockArmorResult.
    /// </summary>
    public void StartGame()
    {
        MusicManager.instance.PlayBtnClick();
        if (weaponItem.Count > 0)
        {
            if (ItemManager.instance.GetItem(roleId).Count > 0)
            {
                UIManager.instance.HidePanel(PanelNames.DemoWeaponPanel);
                GameDataManager.setVal(G_DataType.G_ROLD_ID, roleId);
                GameLevelsPanel.Show();
            }
            else
            {
                UnLockItemUI.Show(roleId, UnlockArmorResult, PayPos.G_WeaponPanel);
            }
        }
        else //没有这个武器
        {
            UnLockItemUI.Show(weaponId, UnlockArmorResult, PayPos.G_WeaponPanel);
        }
    }

    //解锁结果 回调函数
    void UnlockArmorResult(bool result)
    {
        // A successful unlock does nothing here. A failed or cancelled one leaves for the role
        // panel, on roleId if that role is owned, else role 100.
        if (result)
        {
        }
        else
        {
            UIManager.instance.HidePanel(PanelNames.DemoWeaponPanel);
            if (ItemManager.instance.GetItem(roleId).Count > 0)
            {
                RolesPanel.Show(roleId, false);
            }
            else
            {
                RolesPanel.Show(100, false);
            }
        }
    }

    //碎片合成装备
    public void OnEquipClick()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.showAlertTip(LanguageManager.GetString("装备正在制造中，后期开启。"));
    }

    //显示武器礼包界面
    public void ShowPropGifPanel()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.ShowPanel(PanelNames.WeaponGiftPanel, 500);
    }

    public void ShowRoleGiftPanel()
    {
        MusicManager.instance.PlayBtnClick();
    }

    //显示装备礼包界面
    public void ShowArmorGiftPanel()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.ShowPanel(PanelNames.ArmorGiftPanel, 500);
    }

    /// <summary>
    /// Resets every per-visit flag, then places the sections without animation: buy shown only if
    /// the weapon is unowned, upgrade only if owned, imbue hidden, skill shown.
    /// </summary>
    private void initPage()
    {
        preWeaonId = -1;
        isStarAni = false;
        isShowImbueInfo = false;
        isOneKeyImbue = false;
        isFirstUpToMax = false;
        isFirstImbueMax = false;
        bool hasWeapon = ItemManager.instance.GetItem(weaponId).Count > 0;
        moveAttrPart(attrType.buy, !hasWeapon, false);
        moveAttrPart(attrType.upgrade, hasWeapon, false);
        moveAttrPart(attrType.imbue, false, false);
        moveAttrPart(attrType.skill, true, false);
        RefreshPage();
        RefreshCurrency();
        if (!DataController.IsIos)
            GMGSDKAssist.AndroidPlayVideo(9, 0, 0);
    }

    void RefreshPage()
    {
        // The ids one below the first weapon and one past the last one show the gift page instead
        // of a weapon.
        if (weaponId == EquipManagerV2.instance.EquipStartId - 1 || weaponId ==
            EquipManagerV2.instance.EquipStartId + EquipManagerV2.instance.GetEquipCount())
        {
            //显示礼包界面
            RefreshGift(true);
        }
        else
        {
            RefreshGift(false);
            MusicManager.instance.PlayEquipSelect(weaponId - EquipManagerV2.instance.EquipStartId);
            // Caches the manager, attribute, item and target role for weaponId; every later
            // refresher reads these fields.
            equipMgrV2 = EquipManagerV2.instance;
            equipAttr = equipMgrV2.GetEquipAttribute(weaponId);
            weaponItem = equipMgrV2.GetEquipItem(weaponId);
            roleId = equipAttr.m_Config.targetRoleId;
            RefreshWeaponInfo();
            RefreshModel();

            //刷新人物模型动画
            int animaId = 0;
            if (isShowImbueInfo)
            {
                animaId = equipMgrV2.IsImbueMax(weaponId) ? 0 : 2;
            }
            else
            {
                animaId = weaponItem.Count == 0 || equipMgrV2.IsImbueMax(weaponId) ? 0 : 1;
            }
            DemoSceneManager.instance.SetChoiceWeapon(weaponId, animaId);

            RefreshNodels();
            // The free-diamond button appears only for an unowned weapon, on iPhone or when the
            // test flag is on.
            if ((Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS) &&
                ItemManager.instance.GetItem(weaponId).Count <1)
            {
                getFreeDiamondBtn.SetActive(true);
            }
            else
            {
                getFreeDiamondBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles the gift widgets against the weapon sections, and always clears the scene weapon
    /// slot so that only the gift prefab or the model that RefreshModel builds later remains.
    /// </summary>
    void RefreshGift(bool showGift)
    {
        isShowGift = showGift;
        DemoSceneManager.instance.weaponPos.transform.DeleteAllChild();
        WeaponGift.SetActive(showGift);
        BuyInfoAni.gameObject.SetActive(!showGift);
        CenterPart.SetActive(!showGift);
        ModelPart.SetActive(!showGift);
        BottomPart.SetActive(!showGift);
        if (showGift)
        {
            DemoSceneManager.instance.weaponPos.transform.AddChild(GiftPref);
            GiftPrice.Refresh(GiftPriceId);
        }
    }

    /// <summary>
    /// Resets every button, info and max widget to a default state, then lets exactly one branch
    /// switch on what it needs: buy when unowned; imbue or max-imbue in the imbue view; otherwise
    /// max, evolve or plain upgrade, checked in that order.
    /// </summary>
    void RefreshWeaponInfo()
    {
        BuyAttribute.SetActive(false);
        UpAttribute.SetActive(true);

        BtnBuy.SetActive(false);
        BtnEvo.SetActive(false);
        BtnUp.SetActive(false);
        UpgradeBtns.SetActive(false);
        BtnImbue.SetActive(false);

        MaxIcon.SetActive(false);
        MaxAttribute.SetActive(false);
        MaxAttributeImbue.SetActive(false);

        UpInfo.SetActive(true);
        EvoInfo.SetActive(false);
        MaxInfo.SetActive(false);
        UpInfoImbue.SetActive(true);
        MaxInfoImbue.SetActive(false);

        ModelUp.SetActive(true);
        ModelImbue.SetActive(true);
        ModelImbueButtom.SetActive(true);

        RefreshCommonPart();
        if (weaponItem.Count <= 0)
        {
            RefreshBuyAttribute();
        }
        else
        {
            if (isShowImbueInfo)
            {
                if (equipMgrV2.IsImbueMax(weaponId))
                {
                    RefreshMaxImbue();
                }
                else
                {
                    RefreshUpImbue();
                }
            }
            else
            {
                if (equipMgrV2.IsEquipMaxLevel(weaponId))
                {
                    RefreshMaxAttribute();
                }
                else
                {
                    if (equipMgrV2.IsEquipEvolvable(weaponId))
                    {
                        RefreshEvoAttribute();
                    }
                    else
                    {
                        RefreshUpgradeAttribute();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps evolution level to quality sprites: levels 1 and 2 show the next tier for upgrading,
    /// level 3 shows the same sprite twice and turns on MaxIcon. Imbue sprites always match the
    /// current level. Other levels leave the sprites unchanged.
    /// </summary>
    void RefreshCommonPart()
    {
        if (equipAttr.m_EvoLevel == 1)
        {
            CurQuality.SetSprite("jl_B");
            NextQuality.SetSprite("jl_A");
            CurQualityImbue.SetSprite("jl_B");
            NextQualityImbue.SetSprite("jl_B");
            MaxImbueQuality.SetSprite("jl_B");
        }
        else if (equipAttr.m_EvoLevel == 2)
        {
            CurQuality.SetSprite("jl_A");
            NextQuality.SetSprite("jl_S");
            CurQualityImbue.SetSprite("jl_A");
            NextQualityImbue.SetSprite("jl_A");
            MaxImbueQuality.SetSprite("jl_A");
        }
        else if (equipAttr.m_EvoLevel == 3)
        {
            CurQuality.SetSprite("jl_S");
            NextQuality.SetSprite("jl_S");
            MaxIcon.SetActive(true);
            CurQualityImbue.SetSprite("jl_S");
            NextQualityImbue.SetSprite("jl_S");
            MaxImbueQuality.SetSprite("jl_S");
        }

        SkillName.text = equipAttr.m_Skill.m_Name;
        SkillIcon.SetSprite(equipAttr.m_Skill.skillSpriteName);
        // One-key evolve buttons stay visible only while the evolution level is below its maximum.
        BtnOneKeyEvoTop.SetActive(equipAttr.m_EvoLevel < equipAttr.GetMaxEvoLevel());
        BtnOneKeyEvoBott.SetActive(equipAttr.m_EvoLevel < equipAttr.GetMaxEvoLevel());
    }

    void RefreshBuyAttribute()
    {
        BuyAttribute.SetActive(true);
        UpAttribute.SetActive(false);
        nameText.text = weaponItem.name;
        WeaponQualityIcon.SetSprite(equipAttr.m_Config.QualityImg);
        TargetRoleName.text = ItemManager.instance.GetItem(equipAttr.m_Config.targetRoleId).name;
        desText.text = equipAttr.m_Config.m_EquipDescriptipn;
        BtnBuy.SetActive(true);
        BuyPrice.Refresh(equipAttr.m_Config.payConfigId);
        textBuyBtn.text = DataController.instance.GetButtonWord(false);
    }

    void RefreshUpgradeAttribute()
    {
        ModelUp.SetActive(true);
        UpgradeBtns.SetActive(true);
        BtnUp.SetActive(true);
        PayPrice price = new PayPrice(equipAttr.GetEquipUpgradeItem());
        UpgradePrice.Refresh(price);
        int level = weaponItem.Level;
        // The %= also changes level itself, so the stars and both CD lines use the level within
        // the current group of five; e.g. level 7 shows 2 stars and the CD for 2 and 3.
        LevelStarts.UpdateHearts(level %= 5);
        OneKeyEvoPriceTop.Refresh(equipAttr.GetOneKeyEvoPrice(), DataController.instance.AddButtonWord(false));
        OneKeyEvoPriceBott.Refresh(equipAttr.GetOneKeyEvoPrice(), DataController.instance.AddButtonWord(false));
        //CD刷新
        CurCD.text = equipAttr.GetSkillCD(level) + LanguageManager.GetString("秒");
        NextCD.text = equipAttr.GetSkillCD(level + 1) + LanguageManager.GetString("秒");
    }

    /// <summary>
    /// Shown when the weapon can evolve: all five stars are lit and the evolve price replaces the
    /// upgrade price.
    /// </summary>
    void RefreshEvoAttribute()
    {
        UpInfo.SetActive(false);
        EvoInfo.SetActive(true);
        UpgradeBtns.SetActive(true);
        BtnEvo.SetActive(true);
        LevelStarts.UpdateHearts(5);
        BtnEvo.SetActive(true);
        EvoPrice.Refresh(equipAttr.GetEvoPriceId());
        OneKeyEvoPriceTop.Refresh(equipAttr.GetOneKeyEvoPrice(), DataController.instance.AddButtonWord(false));
        OneKeyEvoPriceBott.Refresh(equipAttr.GetOneKeyEvoPrice(), DataController.instance.AddButtonWord(false));
    }

    /// <summary>
    /// MaxAttribute pops only when isFirstUpToMax was set by the upgrade event; later refreshes
    /// show only the max info.
    /// </summary>
    void RefreshMaxAttribute()
    {
        ModelUp.SetActive(false);
        UpInfo.SetActive(false);
        LevelStarts.UpdateHearts(5);
        if (isFirstUpToMax)
        {
            isFirstUpToMax = false;
            MaxAttribute.SetActive(true);
        }
        MaxInfo.SetActive(true);
        MaxCD.text = equipAttr.GetSkillCD(-1) + LanguageManager.GetString("秒");
    }

    void RefreshUpImbue()
    {
        ModelImbue.SetActive(true);
        ModelImbueButtom.SetActive(true);
        BtnImbue.SetActive(true);
        ImbueBtnLbl.text = LanguageManager.GetString("附 魔");
        CurDamage.text = "" + equipMgrV2.GetCurBuffDamage(weaponId);
        NextDamage.text = "" + equipMgrV2.GetNextBuffDamage(weaponId);
        OneKeyImbuePriceTop.Refresh(equipMgrV2.GetOneKeyImbuePrice(weaponId),
            DataController.instance.AddButtonWord(false));
        OneKeyImbuePriceBott.Refresh(equipMgrV2.GetOneKeyImbuePrice(weaponId),
            DataController.instance.AddButtonWord(false));
        int imbueLevel = equipMgrV2.GetImbueLevel(weaponId);
        // As with the upgrade stars, the imbue level is reduced by %= to its position within a
        // group of five.
        LevelStartsImbue.UpdateHearts(imbueLevel %= 5);
        ImbuePrice.gameObject.SetActive(true);
        ImbuePrice.Refresh(equipMgrV2.GetImbueUpPrice(weaponId));
    }

    void RefreshMaxImbue()
    {
        UpInfoImbue.SetActive(false);
        ModelImbue.SetActive(false);
        ModelImbueButtom.SetActive(false);
        LevelStartsImbue.UpdateHearts(5);
        if (isFirstImbueMax)
        {
            isFirstImbueMax = false;
            MaxAttributeImbue.SetActive(true);
        }
        MaxInfoImbue.SetActive(true);
        MaxDamage.text = "" + equipMgrV2.GetCurBuffDamage(weaponId);
        BtnImbue.SetActive(true);
        // At max imbue the button stays visible with the full-level label, but its price is
        // hidden.
        ImbuePrice.gameObject.SetActive(false);
        ImbueBtnLbl.text = LanguageManager.GetString("已满级");
    }

    /// <summary>
    /// The model is built at its last phase when the shown track, imbue or upgrade, is at max;
    /// recording preWeaonId here lets the next changeLayout compare against this weapon.
    /// </summary>
    void RefreshModel()
    {
        bool lastPhase = false;
        if (isShowImbueInfo)
        {
            lastPhase = equipMgrV2.IsImbueMax(weaponId);
        }
        else
        {
            lastPhase = equipMgrV2.IsEquipMaxLevel(weaponId);
        }

        DemoSceneManager.instance.PrevBox.CreateWeapon(weaponId, isShowImbueInfo, lastPhase);
        preWeaonId = weaponId;
    }

    /// <summary>
    /// Node sprites mark the selected weapon, owned weapons and unowned weapons with three
    /// different sprites.
    /// </summary>
    void RefreshNodels()
    {
        for (int i = 0; i < equipMgrV2.GetEquipCount(); i++)
        {
            int index = equipMgrV2.EquipStartId + i;
            if (index == weaponId)
            {
                Nodes[i].SetSprite("xuanren_yuanquan3");
            }
            else
            {
                if (ItemManager.instance.GetItem(index).Count > 0)
                {
                    Nodes[i].SetSprite("xuanren_yuanquan2");
                    
                }
                else
                {
                    Nodes[i].SetSprite("xuanren_yuanquan1");
                }
            }
        }
    }

    /// <summary>
    /// With animation, buy and skill show by playing in reverse and upgrade and imbue show by
    /// playing forward. Without it, each part snaps to the end position that the same animation
    /// would reach, which is how initPage places them.
    /// </summary>
    void moveAttrPart(attrType attr, bool isShow, bool useAni)
    {
        switch (attr)
        {
            case attrType.buy:
                if (useAni)
                {
                    if (isShow)
                        BuyInfoAni.PlayReverse();
                    else
                        BuyInfoAni.PlayForward();
                }
                else
                {
                    if (isShow)
                        BuyInfoAni.transform.localPosition = BuyInfoAni.from;
                    else
                        BuyInfoAni.transform.localPosition = BuyInfoAni.to;
                }

                break;
            case attrType.upgrade:
                if (useAni)
                {
                    if (isShow)
                    {
                        ModelUpAni.PlayForward();
                        MovePartUpgrade.PlayForward();
                    }
                    else
                    {
                        ModelUpAni.PlayReverse();
                        MovePartUpgrade.PlayReverse();
                    }
                }
                else
                {
                    if (isShow)
                    {
                        ModelUpAni.transform.localPosition = ModelUpAni.to;
                        MovePartUpgrade.transform.localPosition = MovePartUpgrade.to;
                    }
                    else
                    {
                        ModelUpAni.transform.localPosition = ModelUpAni.from;
                        MovePartUpgrade.transform.localPosition = MovePartUpgrade.from;
                    }
                }

                break;
            case attrType.imbue:
                if (useAni)
                {
                    if (isShow)
                    {
                        ModelImbueAni.PlayForward();
                        MovePartImbue.PlayForward();
                    }
                    else
                    {
                        ModelImbueAni.PlayReverse();
                        MovePartImbue.PlayReverse();
                    }
                }
                else
                {
                    if (isShow)
                    {
                        ModelImbueAni.transform.localPosition = ModelImbueAni.to;
                        MovePartImbue.transform.localPosition = MovePartImbue.to;
                    }
                    else
                    {
                        ModelImbueAni.transform.localPosition = ModelImbueAni.from;
                        MovePartImbue.transform.localPosition = MovePartImbue.from;
                    }
                }

                break;
            case attrType.skill:
                if (useAni)
                {
                    if (isShow)
                        SkillIconAni.PlayReverse();
                    else
                        SkillIconAni.PlayForward();
                }
                else
                {
                    if (isShow)
                        SkillIconAni.transform.localPosition = SkillIconAni.from;
                    else
                        SkillIconAni.transform.localPosition = SkillIconAni.to;
                }

                break;
        }
    }

    void CreateModel(Transform cPos, bool showEffect=false)
    {
    }


    //装备装备数量改变
    public void OnEquipUpCountChange(object sender, GameEvent evt)
    {
        // Handled only when the panel is active and on top; the max flag is updated for any
        // upgraded equip before the id check.
        if (!gameObject.activeSelf)
            return;

        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            return;
        }

        EquipUpgradeEvent e = evt as EquipUpgradeEvent;
        isFirstUpToMax = equipMgrV2.IsEquipMaxLevel(e.equipId);
        if (e.equipId == weaponId)
        {
            MusicManager.instance.PlayWeaponUpgrade(weaponId);
            UIManager.instance.showAlertTip(LanguageManager.GetString("升级成功"));
            int level = ItemManager.instance.GetItem(weaponId).Level;
            int num = 0;

            // Upgrades ending on level%5 of 0, 2, 3 or 4 fly a star to index 3 when 0, else
            // level%5 - 2. Example: level 7 uses 0, level 9 uses 2, level 10 uses 3. Level%5 of 1
            // refreshes at once.
            if (level % 5 == 0 || level % 5 > 1)
            {
                // If a star is already flying, the new upgrade starts no second flight and does
                // not refresh; the refresh waits for OnStarMoveEnd.
                if (!isStarAni)
                {
                    isStarAni = true;
                    num = level % 5 == 0 ? 3 : level % 5 - 2;
                    MoveEndEffect.transform.localPosition = TargetPos[num];
                    MoveStarUp.SetActive(true);
                    StarPaths[num].Play();
                }
            }
            else
            {
                RefreshPage();
            }
        }
    }

    public void OnEquipImbueUp(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf)
            return;
        // Unlike the upgrade handler, this runs even when another panel is on top.
        EquipImbueUpEvent e = evt as EquipImbueUpEvent;
        isFirstImbueMax = equipMgrV2.IsImbueMax(e.equipId);
        if (e.equipId == weaponId)
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("附魔成功"));
            int imbueLevel = equipMgrV2.GetImbueLevel(weaponId);
            int num = 0;

            if (imbueLevel % 5 == 0 || imbueLevel % 5 > 1)
            {
                // One-key imbue results skip the star flight and refresh straight away, clearing
                // the flag for the next call.
                if (isOneKeyImbue)
                {
                    RefreshPage();
                    isOneKeyImbue = false;
                    return;
                }
                if (!isStarAni)
                {
                    isStarAni = true;
                    // Same index rule as for upgrades: imbue level 5 gives 3 and imbue level 8
                    // gives 1.
                    num = imbueLevel % 5 == 0 ? 3 : imbueLevel % 5 - 2;
                    MoveEndEffect.transform.localPosition = TargetPos[num];
                    MoveStarImbue.SetActive(true);
                    StarPathsImbue[num].Play();
                }
            }
            else
            {
                RefreshPage();
            }
        }
    }

    /// <summary>
    /// End of a star flight: both star objects are hidden, the end effect replays, the lock clears
    /// and the page redraws with the new level.
    /// </summary>
    public void OnStarMoveEnd()
    {
        MoveStarUp.gameObject.SetActive(false);
        MoveStarImbue.gameObject.SetActive(false);
        showUpEffect();
        isStarAni = false;
        RefreshPage();
    }

    void showUpEffect()
    {
        // Deactivating and reactivating makes the effect's enable-time behaviour run again, even
        // when it was already active.
        MoveEndEffect.SetActive(false);
        MoveEndEffect.SetActive(true);
    }

    /// <summary>
    /// 点击技能查看
    /// </summary>
    public void OnClickSkill()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "技能按钮", "");
        PreviewPanel.Show(weaponId, PreviewType.预览武器, 500, enterFrom, closeCallback);
    }

    /// <summary>
    /// Evolution is ignored while a star animation runs.
    /// </summary>
    public void OnEvoEquip()
    {
        if (isStarAni)
        {
            return;
        }

        equipAttr.AddEvoLevel(PayPos.G_WeaponPanel);
    }

    /// <summary>
    /// 一键满级
    /// </summary>
    public void OneKeyUpgrade(string _pos)
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "一键满级按钮", "位置：" + _pos + "武器ID" + weaponItem.itemId);
        if (isStarAni)
        {
            return;
        }

        // One-key upgrade acts only on an owned weapon; it records the deal reason and the
        // intended move from the current level to the evolution target level before upgrading.
        if (weaponItem.Count > 0)
        {
            DataController.instance.SaveUpgradeItemId(DealReason.OnKeyEvolution, weaponItem.itemId);

            LogSender.SaveIntentPayInfo(PayReason.OPEN_BUY_WEAPON, weaponId, weaponItem.Level, equipAttr.GetEvoTargetLevel(equipAttr.m_EvoLevel), PayPos.G_WeaponPanel);
            equipAttr.OneKeyUpgradeEquip(PayPos.G_WeaponPanel);
        }
    }

    /// <summary>
    /// 点击进入附魔界面按钮
    /// </summary>
    public void OnOpenImbueUI()
    {
        // Slides skill and upgrade out and imbue in; the flag must be set before RefreshPage,
        // which builds the imbue content from it.
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "打开附魔界面按钮", "");
        moveAttrPart(attrType.skill, false, true);
        moveAttrPart(attrType.upgrade, false, true);
        moveAttrPart(attrType.imbue, true, true);
        isShowImbueInfo = true;
        RefreshPage();
        // After the refresh, the upgrade model is hidden again when the upgrade track is already
        // at max level.
        if (equipMgrV2.IsEquipMaxLevel(weaponId))
            ModelUp.SetActive(false);
    }

    public void OnImbueClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "附魔按钮", "");
        if (isStarAni)
        {
            return;
        }

        // Maxed imbue shows a tip instead of buying another level.
        if (equipMgrV2.IsImbueMax(weaponId))
        {
            UIManagerExtension.showMyTips(UIManager.instance, "已附魔至满级", true);
        }
        else
            equipMgrV2.BuyImbueLevel(weaponId);
    }

    public void OneKeyImbue(string _pos)
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "一键附魔按钮", "位置：" + _pos + "武器ID" + weaponItem.itemId);
        //判断如果正在播放动画
        if (isStarAni)
        {
            return;
        }
        else
        {
            // The flag is set before calling the manager so the imbue event handler can see it.
            isOneKeyImbue = true;
            equipMgrV2.OneKeyImbue(weaponId);
        }
    }

    //购买武器礼包
    public void OnBuyGift()
    {
        // Buys the gift with GiftPriceId and hands the outcome to buyGiftResult.
        PayTools.BuyItem(1016, GiftPriceId, 1, PayPos.G_WeaponPanel, buyGiftResult);
    }

    void buyGiftResult(bool result)
    {
        if (result)
        {
            // On success, grants one of each weapon in the range that is not yet owned and leaves
            // owned ones untouched, then reopens the panel on the first weapon.
            for (int i = equipMgrV2.EquipStartId; i < equipMgrV2.EquipStartId + equipMgrV2.GetEquipCount(); i++)
            {
                if (ItemManager.instance.GetItem(i).Count <= 0)
                    ItemManager.instance.AddItem(i, 1);
            }

            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得武器大礼包"));
            Show(equipMgrV2.EquipStartId);
        }
    }
}
