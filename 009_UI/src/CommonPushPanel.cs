/*
 * Shows one stage push offer for the left or right slot, with a preview model, a price, a buy
 * button and an optional difficulty-reduction card. Init fetches the PushMessage for the current
 * level and slot. ShowPushItemUI then resolves the item, builds a preview by pushType, queues a
 * delayed sound and calls RefreshPrice and RefreshBtnAndLabel. RefreshPrice stores GetPriceID's
 * result in pushPricericeId, which OnPushBuyClick uses. Global upgrade, unlock and evolution
 * events update tips and the button while the GameObject is active; Awake adds the listeners and
 * OnDestroy removes them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonPushPanel : MonoBehaviour
{
    public Transform rolePos;
    public Transform armorPos;
    public Transform weaponPos;
    /// <summary>
    /// Parent for the card instantiated by ShowCard.
    /// </summary>
    public Transform cardPos;

    private GameObject pushModel;
    /// <summary>
    /// Card instance created by ShowCard; it is destroyed and replaced on each call, so only one
    /// card sits under cardPos.
    /// </summary>
    private GameObject pushCard;

    /// <summary>
    /// Price widget that RefreshPrice fills with the price for pushPricericeId.
    /// </summary>
    public PriceItem pushPrce;
    /// <summary>
    /// Taken from pushMessage.itemIdOrDegree; the event handlers compare against it, and
    /// ShowPushItemUI subtracts each type's base id from it to index the wait-time arrays.
    /// </summary>
    private int pushItemId;
    /// <summary>
    /// Item record for pushItemId; its tag, name and Level drive the tips and the max-level checks.
    /// </summary>
    private Item pushItem;
    private int roleId;
    /// <summary>
    /// Price id from GetPriceID, used by OnPushBuyClick; -1 means no price was found.
    /// </summary>
    private int pushPricericeId;

    /// <summary>
    /// Slot passed to Init: 0 is the left push and any other value the right; it is also part of
    /// the click log string.
    /// </summary>
    private int _pushPos;
    /// <summary>
    /// Offer for the current level and slot; when it is null, Init shows the empty placeholder
    /// instead.
    /// </summary>
    private PushMessage pushMessage;

    public GameObject buyButton;
    public Text btnText;
    public Text PushDesText;
    public Image nowQuality;
    public Image nextQuality;
    public GameObject upgradeRoleTip;
    public GameObject weaponQuality;
    public Text upgradeEquipText;
    public GameObject pushObj;
    public GameObject emptyObj;
    public GameObject prevWindow;
    public GameObject VIPShowObj;
    public Text VIPName;
    public Text[] vipAttributes;

    /// <summary>
    /// Page source handed to every purchase and pay-intent call from this panel; it is set once per
    /// Init.
    /// </summary>
    private PayPos mPagePos;

    /// <summary>
    /// Indexed by pushItemId minus 300, so device 302 waits shenggaungbangWaitTime[2] seconds.
    /// </summary>
    public float[] shenggaungbangWaitTime;//神光棒特殊角色音效等模型显示完成后的等待时间
    /// <summary>
    /// Indexed by pushItemId minus 31.
    /// </summary>
    public float[] petWaitTime;//宠物特殊角色音效等模型显示完成后的等待时间
    /// <summary>
    /// Indexed by pushItemId minus 850.
    /// </summary>
    public float[] weaponWaitTime;//武器特殊角色音效等模型显示完成后的等待时间
    /// <summary>
    /// Indexed by pushItemId minus 100; the role cases skip the sound when that index falls outside
    /// this array.
    /// </summary>
    public float[] roleWaitTime;//角色特殊音效等模型显示完成后的等待时间
    /// <summary>
    /// Indexed by pushItemId minus 803, so the VIP item 803 reads element 0.
    /// </summary>
    public float[] vipWaitTime;//VIP等升级特殊音效等模型显示完成后的等待时间

    /// <summary>
    /// In operator modes RefreshBtnAndLabel moves this and nameMessage to x = 0, keeping y and z.
    /// </summary>
    public Transform nameBg;
    public Transform nameMessage;

    /// <summary>
    /// Subscribes once for the object's lifetime rather than per enable, so a hidden panel still
    /// receives events; each handler returns early unless gameObject.activeSelf.
    /// </summary>
    void Awake()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);              //物品升级事件
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemUnlockEvent);           //物品解锁事件
        GameEventDispatcher.addListener("PetUpgradeChangeEventTag", PetUpgradeCountChangeEvent);
        GameEventDispatcher.addListener("EquipUpgradeEvent", OnEquipUpCountChange);
    }

    /// <summary>
    /// Removes the same four name and handler pairs added in Awake, so none stay registered after
    /// destruction.
    /// </summary>
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);              //物品升级事件
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemUnlockEvent);           //物品解锁事件
        GameEventDispatcher.removeListener("PetUpgradeChangeEventTag", PetUpgradeCountChangeEvent);
        GameEventDispatcher.removeListener("EquipUpgradeEvent", OnEquipUpCountChange);
    }

    /// <summary>
    /// Acts only when the upgraded item is the pushed one. VIP refreshes the attribute list to the
    /// new level and hides buy when no next level exists; a role hides buy and its tip at the role
    /// max level; a device hides buy and the upgrade text at level 5.
    /// </summary>
    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf) return;
        ItemUpgradeEvent rEvt = (ItemUpgradeEvent)evt;
        int itemId = (int)(rEvt.itemId);
        if (itemId == pushItemId)
        {
            // 803 is the VIP item id, the same base used to index vipWaitTime.
            if (pushItemId == 803)
            {
                int vipLevel = VipManager.instance.getVipLevel();
                string newName = VipManager.instance.getVIPNameByLevel(vipLevel);
                // Shows the level just reached, whereas CreateVIPModel previews the next level.
                refreshVIPMsg(vipLevel);
                UIManager.instance.showAlertTip(LanguageManager.GetString("已升级为") + newName);
                if (!VipManager.instance.hasNextLevel())
                {
                    buyButton.SetActive(false);
                }
            }
            else if (pushItem.tag == "role")
            {
                UIManager.instance.showAlertTip(pushItem.name + LanguageManager.GetString("变得更强大了"));
                // Role level is read from RoleManager and compared with its global max level.
                if (RoleManager.instance.GetRoleLevel(pushItemId) >= RoleManager.instance.GetRoleMaxLevel())
                {
                    buyButton.SetActive(false);
                    upgradeRoleTip.SetActive(false);
                }
            }
            else if (pushItem.tag == "device")
            {
                UIManager.instance.showAlertTip(pushItem.name + LanguageManager.GetString("已满级"));
                // Level 5 is the device cap used here and by the one-key upgrade in
                // OnPushBuyClick.
                if (ItemManager.instance.GetItem(pushItemId).Level >= 5)
                {
                    buyButton.SetActive(false);
                    upgradeEquipText.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// When the pushed pet evolves, this either hides buy because no further evolution exists, or
    /// resets the preview box and rebuilds the whole offer so the model, price and label match the
    /// next step.
    /// </summary>
    public void PetUpgradeCountChangeEvent(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf) return;
        PetUpgradeChangeEvent rEvt = (PetUpgradeChangeEvent)evt;
        int petId = (int)(rEvt.petId);
        if (petId == pushItemId)
        {
            UIManager.instance.showAlertTip(pushItem.name + LanguageManager.GetString("已进化"));

            if (!PetManager.SharedPetManager().IsPetEvolvable(pushItemId))
            {
                buyButton.SetActive(false);
            }
            else
            {
                // Reset runs before ShowPushItemUI so the next ShowPet call starts from a reset
                // preview box.
                DemoSceneManager.instance.PrevBox.Reset();
                ShowPushItemUI();
            }
        }
    }

    /// <summary>
    /// Same flow as the pet handler, for weapons checked through EquipManagerV2.
    /// </summary>
    public void OnEquipUpCountChange(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf) return;
        EquipUpgradeEvent rEvt = (EquipUpgradeEvent)evt;
        int equipId = (int)(rEvt.equipId);
        if (equipId == pushItemId)
        {
            UIManager.instance.showAlertTip(pushItem.name + LanguageManager.GetString("已进化"));

            if (!EquipManagerV2.instance.IsEquipEvolvable(pushItemId))
            {
                buyButton.SetActive(false);
            }
            else
            {
                DemoSceneManager.instance.PrevBox.Reset();
                ShowPushItemUI();
            }
        }
    }

    /// <summary>
    /// Any count change of the pushed item counts as obtaining it: buy is hidden, and a
    /// congratulation tip is shown except for the VIP_LV, PUSH_COUNT and FIRST_PAY_COUNT entries.
    /// </summary>
    public void OnItemUnlockEvent(object sender, GameEvent evt)
    {
        if (!gameObject.activeSelf) return;
        ItemCountChangeEvent rEvt = (ItemCountChangeEvent)evt;
        ItemID itemCid = rEvt.itemId;
        Item item = ItemManager.instance.GetItem(itemCid);
        if (item.itemId == pushItemId)
        {
            buyButton.SetActive(false);
            switch (itemCid)
            {
                case ItemID.VIP_LV:
                case ItemID.PUSH_COUNT:
                case ItemID.FIRST_PAY_COUNT:
                    break;
                default:
                    UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得") + item.name);
                    break;
            }
        }
    }

    /// <summary>
    /// Entry point that must run before ShowPushItemUI, RefreshPrice or OnPushBuyClick, since all
    /// of them read pushMessage. With no offer only the empty object is shown, and pushItemId keeps
    /// its earlier value.
    /// </summary>
    public void Init(int pushPos)
    {
        _pushPos = pushPos;
        var levelId = ModelLevelManager.instance.CurLevelID;
        // One message is looked up per current level id and slot.
        pushMessage = ModelLevelUIController.ModelLevelImpl.GetPushMessage(levelId, pushPos);

        //记录页面来源
        if (pushPos == 0) mPagePos = PayPos.礼包推送左;
        else mPagePos = PayPos.礼包推送右;

        // VIPShowObj is hidden here; CreateVIPModel turns it back on for VIP offers.
        if (pushMessage != null)
        {
            pushObj.SetActive(true);
            VIPShowObj.SetActive(false);
            emptyObj.SetActive(false);
            ShowPushItemUI();
            // The card is built after the item UI and reads the same pushMessage.
            ShowCard();
        }
        else
        {
            pushObj.SetActive(false);
            emptyObj.SetActive(true);
        }
    }

    /// <summary>
    /// Types pair up as 1-2 role, 3-4 device, 5-6 weapon and 7-8 pet, plus the VIP type; GetPriceID
    /// shows which member of each pair buys and which upgrades. This method is also called again by
    /// the evolution handlers to rebuild the offer.
    /// </summary>
    public void ShowPushItemUI()
    {
        pushItemId = (int)pushMessage.itemIdOrDegree;
        roleId = GameDataManager.getCurrentRoleId();
        pushItem = ItemManager.instance.GetItem(pushItemId);

        if (pushModel != null)
        {
            Destroy(pushModel);
        }
        if (pushMessage == null) return;
        // Example: type 3 with item 302 calls CreateEquipModel and plays clip 2 of the device
        // sound group after shenggaungbangWaitTime[2] seconds.
        switch ((int)pushMessage.pushType)
        {
            case 1:
                CreateRoleModel();
                // Only the role cases guard the index; a role id outside roleWaitTime simply plays
                // no sound.
                if (pushItemId - 100 >= 0 && pushItemId - 100 < roleWaitTime.Length)
                    StartCoroutine(PlayAudio("选人音效组", pushItemId - 100, roleWaitTime[pushItemId-100]));
                break;
            case 2:
                CreateRoleModel();
                if (pushItemId - 100 >= 0 && pushItemId - 100 < roleWaitTime.Length)
                    StartCoroutine(PlayAudio("选人音效组", pushItemId - 100, roleWaitTime[pushItemId - 100]));
                break;
            case 3:
                CreateEquipModel();
                StartCoroutine(PlayAudio("神光棒技能音效组", pushItemId - 300, shenggaungbangWaitTime[pushItemId - 300]));
                break;
            case 4:
                CreateEquipModel();
                StartCoroutine(PlayAudio("神光棒技能音效组", pushItemId - 300, shenggaungbangWaitTime[pushItemId - 300]));
                break;
            case 5:
                CreateWeaponModel();
                StartCoroutine(PlayAudio("武器音效组", pushItemId - 850, weaponWaitTime[pushItemId - 850]));
                break;
            case 6:
                CreateWeaponModel();
                StartCoroutine(PlayAudio("武器音效组", pushItemId - 850, weaponWaitTime[pushItemId - 850]));
                break;
            // PUSH_TYPE_VIP must differ from 1 to 8, since duplicate constant case labels do not
            // compile.
            case (int)PushMessageType.PUSH_TYPE_VIP:
                CreateVIPModel();
                StartCoroutine(PlayAudio("VIP推送音效", pushItemId - 803, vipWaitTime[pushItemId - 803]));
                break;
            case 7:
                CreatePetModel();
                StartCoroutine(PlayAudio("宠物技能音效组", pushItemId - 31, petWaitTime[pushItemId - 31]));
                break;
            case 8:
                CreatePetModel();
                StartCoroutine(PlayAudio("宠物技能音效组", pushItemId - 31, petWaitTime[pushItemId - 31]));
                break;
        }

        // RefreshPrice sets pushPricericeId before the button is configured, so a click uses the
        // current offer's price.
        RefreshPrice();
        RefreshBtnAndLabel();
    }
    /// <summary>
    /// 关卡难度降低: the stage's offer may carry a card (cardDes, priceId, levelDegree) at cardPos;
    /// tapping it buys the lower degree, which ModelLevelManager keeps only when the purchase is paid.
    /// </summary>
    private void ShowCard()
    {
        if (pushCard != null) Destroy(pushCard);
        // An empty description means no card; any previous card was already destroyed above.
        if (string.IsNullOrEmpty(pushMessage.cardDes)) return;
        // The label and click handler go to the first Text and the first Button found under the
        // prefab instance.
        pushCard = Instantiate(ModelLevelManager.instance.GetCardPrefab(), cardPos);
        pushCard.GetComponentInChildren<Text>().text = LanguageManager.GetString(pushMessage.cardDes);
        pushCard.GetComponentInChildren<Button>().onClick.AddListener(OnCardBuyClick);
    }

    public void OnCardBuyClick()
    {
        // The degree is copied before paying so the callback applies the value seen at click time,
        // even if Init replaces pushMessage in the meantime.
        int degree = pushMessage.levelDegree;
        PayTools.BuyItem((int)SpecialItemID.关卡难度降低, pushMessage.priceId, 1, mPagePos, result =>
        {
            // The lower degree is applied only when the purchase succeeds.
            if (result) ModelLevelManager.instance.BuyCurLvelDegree(degree);
        });
    }

    /// <summary>
    /// Runs on this component, so Unity stops it if the GameObject is deactivated or destroyed
    /// before the wait ends; calling ShowPushItemUI again does not cancel an earlier pending sound.
    /// </summary>
    private IEnumerator PlayAudio(string voice, int index, float time)
    {
        yield return new WaitForSeconds(time);
        MusicManager.PlayOneShotUI(voice, false, index);
    }

    /// <summary>
    /// Ids from 100 up to 100 plus the role count are roles, so 3 roles cover 100 to 102; any other
    /// id goes to checkModel, which tries every range.
    /// </summary>
    private void CreateRoleModel()
    {
        prevWindow.SetActive(true);
        int roleMin = 100;
        int roleMax = roleMin + RoleManager.instance.GetRoleCount();
        if (pushItemId >= roleMin && pushItemId < roleMax)
            DemoSceneManager.instance.PrevBox.ShowRole(pushItemId);
        else
            checkModel();
    }

    /// <summary>
    /// Device range is 300 up to 300 plus DeviceCount.
    /// </summary>
    private void CreateEquipModel()
    {
        prevWindow.SetActive(true);

        int EquipMin = 300;
        int EquipMax = EquipMin + DeviceManager.instance.DeviceCount;
        if (pushItemId >= EquipMin && pushItemId < EquipMax)
        {
            DemoSceneManager.instance.PrevBox.ShowDevice(pushItemId);
        }
        else
        {
            checkModel();
        }
    }

    /// <summary>
    /// Weapon range is 850 up to 850 plus the equip count.
    /// </summary>
    private void CreateWeaponModel()
    {
        prevWindow.SetActive(true);
        int weaMin = 850;
        int weaMax = weaMin + EquipManagerV2.instance.GetEquipCount();
        if (pushItemId >= weaMin && pushItemId < weaMax)
            DemoSceneManager.instance.PrevBox.ShowWeapon(pushItemId);
        else
            checkModel();
    }

    /// <summary>
    /// Pet range is 31 up to 31 plus the pet count.
    /// </summary>
    private void CreatePetModel()
    {
        prevWindow.SetActive(true);
        int petMin = 31;
        int petMax = petMin + PetManager.SharedPetManager().GetPetCount();
        if (pushItemId >= petMin && pushItemId < petMax)
            DemoSceneManager.instance.PrevBox.ShowPet(pushItemId);
        else
            checkModel();
    }

    /// <summary>
    /// VIP has no 3D preview: it hides the preview window, shows the VIP panel and previews the
    /// next level capped at 3, so level 0 shows 1 and level 3 shows 3.
    /// </summary>
    private void CreateVIPModel()
    {
        prevWindow.SetActive(false);
        VIPShowObj.SetActive(true);

        int index = VipManager.instance.getVipLevel() + 1;
        if (index > 3) index = 3;

        refreshVIPMsg(index);
    }

    /// <summary>
    /// Fills vipAttributes in order from message.showMessages and hides the rest; with 4 slots and
    /// 2 lines, slots 2 and 3 are hidden.
    /// </summary>
    private void refreshVIPMsg(int vLevel)
    {
        VIPPanelShowMessage message = VipManager.instance.getVIPShowMessage(vLevel);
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
        VIPName.text = message.levelName;
    }

    /// <summary>
    /// Fallback for an id outside its pushType's range: tries the role, weapon, pet and device
    /// ranges in that order, and logs an error if none match.
    /// </summary>
    private void checkModel()
    {
        int roleMin = 100;
        int roleMax = roleMin + RoleManager.instance.GetRoleCount();
        int weaMin = 850;
        int weaMax = weaMin + EquipManagerV2.instance.GetEquipCount();
        int petMin = 31;
        int petMax = petMin + PetManager.SharedPetManager().GetPetCount();
        int EquipMin = 300;
        int EquipMax = EquipMin + DeviceManager.instance.DeviceCount;
        if (pushItemId >= roleMin && pushItemId < roleMax)
        {
            DemoSceneManager.instance.PrevBox.ShowRole(pushItemId);
        }
        else if (pushItemId >= weaMin && pushItemId < weaMax)
        {
            DemoSceneManager.instance.PrevBox.ShowWeapon(pushItemId);
        }
        else if (pushItemId >= petMin && pushItemId < petMax)
        {
            DemoSceneManager.instance.PrevBox.ShowPet(pushItemId);
        }
        else if (pushItemId >= EquipMin && pushItemId < EquipMax)
        {
            DemoSceneManager.instance.PrevBox.ShowDevice(pushItemId);
        }
        else
        {
            HowinLog.Error("没有[pushItemId = " + pushItemId + "]对应的模型!");
        }
    }


    /// <summary>
    /// The price widget is shown even when the lookup fails; in that case the method only logs, and
    /// whatever price text was there stays.
    /// </summary>
    public void RefreshPrice()
    {
        pushPricericeId = GetPriceID();
        pushPrce.gameObject.SetActive(true);
        if (pushPricericeId > -1)
        {
            var price = PayTools.GetPrice(pushPricericeId);
            pushPrce.Refresh(price, "");
        }
        else
        {
            HowinLog.Log("没有找到对应价格");
        }
    }

    /// <summary>
    /// Maps pushType to that offer's price id; an unknown type returns 0, which RefreshPrice
    /// accepts because it rejects only values below 0.
    /// </summary>
    public int GetPriceID()
    {
        switch ((int)pushMessage.pushType)
        {
            case 1: //role
                return RoleManager.instance.getRoleAttr(pushItemId).unlockPayConfigId;
            case 2:
                return RoleManager.instance.getRoleAttr(pushItemId).oneKeyUpgradePrice;
            case 3: //device
                return DeviceManager.instance.GetDeviceConfig(pushItemId).payConfigId;
            case 4:
                return DeviceManager.instance.GetDeviceConfig(pushItemId).OneKeyPriceID;
            case 5: //weapon
                return EquipManagerV2.instance.GetEquipAttribute(pushItemId).GetEvoPriceId();
            case 6:
                return EquipManagerV2.instance.GetEquipConfig(pushItemId).payConfigId;
            case (int)PushMessageType.PUSH_TYPE_VIP:
                return VipManager.instance.GetVipUpgradePrice();
            case 7: //pet
                return PetManager.SharedPetManager().GetPetAttribute(pushItemId).m_Config.payConfigId;
            case 8:
                return PetManager.SharedPetManager().GetPetAttribute(pushItemId).GetOneKeyEvoPrice();
        }
        return 0;
    }

    /// <summary>
    /// Both operator branches center the name at x = 0, and buy is hidden in either mode. Then all
    /// tips are reset, the item name is set, and each type picks its button text or hides buy at
    /// its cap. Later branches can only hide the button, except the VIP case.
    /// </summary>
    private void RefreshBtnAndLabel()
    {
        if (DataController.instance.IsOperator())
        {
            nameBg.localPosition = new Vector3(0, nameBg.localPosition.y, nameBg.localPosition.z);
            nameMessage.localPosition = new Vector3(0, nameMessage.localPosition.y, nameMessage.localPosition.z);
        }
        else if (DataController.instance.OperatorParamBool())
        {
            nameBg.localPosition = new Vector3(0, nameBg.localPosition.y, nameBg.localPosition.z);
            nameMessage.localPosition = new Vector3(0, nameMessage.localPosition.y, nameMessage.localPosition.z);
        }

        buyButton.SetActive(!DataController.instance.IsOperator() && !DataController.instance.OperatorParamBool());

        upgradeRoleTip.SetActive(false);
        upgradeEquipText.gameObject.SetActive(false);
        weaponQuality.SetActive(false);

        PushDesText.text = ItemManager.instance.GetItem(pushItemId).name;

        switch ((int)pushMessage.pushType)
        {
            case 1:
                btnText.text = LanguageManager.GetString(ButtonText.buyButtonText);
                break;
            case 2:
                if (pushItem.Level < RoleManager.instance.GetRoleMaxLevel())
                {
                    upgradeRoleTip.SetActive(false);
                    btnText.text = LanguageManager.GetString(ButtonText.OneKeyUpgradeRole);
                }
                else
                {
                    buyButton.SetActive(false);
                }
                break;
            case 3:
                btnText.text = LanguageManager.GetString(ButtonText.buyButtonText);
                break;
            case 4:
                if (!DeviceManager.instance.IsDeviceMaxLevel(pushItemId))
                {
                    upgradeEquipText.gameObject.SetActive(false);
                    btnText.text = LanguageManager.GetString(ButtonText.OneKeyUpgradeEquipMent);
                }
                else
                {
                    buyButton.SetActive(false);
                }
                break;
            case 5:
                if (EquipManagerV2.instance.IsEquipEvolvable(pushItemId))
                {
                    weaponQuality.SetActive(false);
                    // Both quality sprites are cleared with an empty name, and weaponQuality stays
                    // hidden.
                    ImageUtil.SetSprite(nowQuality, "");
                    ImageUtil.SetSprite(nextQuality, "");
                    btnText.text = LanguageManager.GetString(ButtonText.OneKeyUpgradeWeapon);
                }
                else
                {
                    buyButton.SetActive(false);
                }
                break;
            case 6:
                btnText.text = LanguageManager.GetString(ButtonText.buyButtonText);
                break;
            case 7:
                btnText.text = LanguageManager.GetString(ButtonText.buyButtonText);
                break;
            case 8:
                PetAttribute petAtt = PetManager.SharedPetManager().GetPetAttribute(pushItemId);
                // A pet already at its maximum evolution level leaves nothing to sell, so buy is
                // hidden.
                if (petAtt.m_EvoLevel >= petAtt.GetMaxEvoLevel())
                {
                    buyButton.SetActive(false);
                }
                else
                {
                    btnText.text = LanguageManager.GetString(ButtonText.OneKeyUpgradePet);
                }
                break;
            case (int)PushMessageType.PUSH_TYPE_VIP:
                btnText.text = LanguageManager.GetString(ButtonText.buyButtonText);
                // VIP re-enables buy only outside operator modes and only while a next VIP level
                // exists.
                if (!DataController.instance.IsOperator() && !DataController.instance.OperatorParamBool())
                {
                    buyButton.SetActive(VipManager.instance.hasNextLevel());
                }
                break;
        }
    }

    /// <summary>
    /// Logs a slot_type_item string such as 0_3_302, plays a click, then acts by pushType. Types 1,
    /// 3, 6 and 7 buy with the stored price; 2 and 4 upgrade to level 5; 5 and 8 hand one-key
    /// evolution to the attribute objects; VIP calls VipManager. Panel updates afterwards come
    /// through the event handlers.
    /// </summary>
    public void OnPushBuyClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "推送界面", _pushPos + "_" + (int)pushMessage.pushType + "_" + pushItemId, "");
        MusicManager.instance.PlayBtnClick();
        switch ((int)pushMessage.pushType)
        {
            case 1:
                PayTools.BuyItem(pushItemId, pushPricericeId, 1, mPagePos, OnBuyRoleResult);
                break;
            case 3:
                PayTools.BuyItem(pushItemId, pushPricericeId, 1, mPagePos, null);
                break;
            case 2:
                // Level 5 is the one-key target; at or above it only a tip is shown.
                if (pushItem.Level >= 5)
                {
                    UIManager.instance.showAlertTip(LanguageManager.GetString("已满级"));
                }
                else
                {
                    // Pay intent is recorded before the purchase starts.
                    LogSender.SaveIntentPayInfo(PayReason.ROLE_UPGRADE_ONEKEY, pushItemId, 5, -1, mPagePos);
                    PayTools.UpgradeMaxLevel(pushItemId, 5, pushPricericeId, mPagePos, UpgradeMaxResult);
                }
                break;
            case 4:
                if (pushItem.Level >= 5)
                {
                    UIManager.instance.showAlertTip(LanguageManager.GetString("已满级"));
                }
                else
                {
                    LogSender.SaveIntentPayInfo(PayReason.ROLE_UPGRADE_ONEKEY, pushItemId, 5, -1, mPagePos);
                    // Unlike case 2, no result callback is passed.
                    PayTools.UpgradeMaxLevel(pushItemId, 5, pushPricericeId, mPagePos);
                }
                break;
            case 5:
                EquipAttribute attribute = EquipManagerV2.instance.GetEquipAttribute(pushItemId);
                // The intent records the current item level and the evolution target computed from
                // the current evo level.
                LogSender.SaveIntentPayInfo(PayReason.EQUIP_UPGRADE_ONEKEY, pushItemId, ItemManager.instance.GetItem(pushItemId).Level,
                    attribute.GetEvoTargetLevel(attribute.m_EvoLevel), mPagePos);
                EquipManagerV2.instance.GetEquipAttribute(pushItemId).OneKeyUpgradeEquip(mPagePos);
                break;
            case 6:
                PayTools.BuyItem(pushItemId, pushPricericeId, 1, mPagePos, null);
                break;
            case 7:
                PayTools.BuyItem(pushItemId, pushPricericeId, 1, mPagePos, null);
                break;
            case 8:
                PetAttribute att = PetManager.SharedPetManager().GetPetAttribute(pushItemId);
                Item p = ItemManager.instance.GetItem(pushItemId);
                LogSender.SaveIntentPayInfo(PayReason.ROLE_UPGRADE_ONEKEY, pushItemId, p.Level, att.GetEvoTargetLevel(att.m_EvoLevel), mPagePos);
                att.OneKeyUpgradePet(mPagePos);
                break;
            case (int)PushMessageType.PUSH_TYPE_VIP:
                if (!VipManager.instance.hasNextLevel())
                {
                    UIManager.instance.showAlertTip(LanguageManager.GetString("已满级"));
                }
                else
                {
                    LogSender.SaveIntentPayInfo(PayReason.ROLE_UPGRADE_ONEKEY, pushItemId, VipManager.instance.getVipLevel(), VipManager.instance.getVipLevel() + 1, mPagePos);
                    VipManager.instance.OnUpgradeVip();
                }
                break;
        }
    }

    /// <summary>
    /// On success it repeats the whole click, including the log and the click sound; failure does
    /// nothing.
    /// </summary>
    public void LessCurrencyResult(bool result, int num, int cid)
    {
        if (result == true)
        {
            OnPushBuyClick();
        }
    }

    /// <summary>
    /// Success and failure are both ignored; any panel change comes from the event handlers.
    /// </summary>
    private void OnBuyRoleResult(bool result)
    {
        if (result)
        {
        }
    }

    /// <summary>
    /// Like OnBuyRoleResult, it ignores both outcomes.
    /// </summary>
    private void UpgradeMaxResult(bool result)
    {
        if (result)
        {
        }
    }
}
