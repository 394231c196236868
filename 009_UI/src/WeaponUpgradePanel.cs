/*
 * Weapon upgrade panel that shows the star level of one weapon item and starts its upgrade
 * purchase. Show opens the panel, stores the weapon id and calls RefreshPage, which reloads the
 * item and redraws. The static instance is set in Awake, and an ItemUpgradeEvent subscription
 * redraws the page on any item upgrade until the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponUpgradePanel : MonoBehaviour
{
    public static WeaponUpgradePanel instance;

    public Text nameText;                       //武器名字
    public List<Image> stars;                   // 武器星星
    public Text damageText;                     // 攻击力
    public SliderAniItem damageSlider;          // 攻击力滑竿
    public SliderAniItem upgradeSlidr;          // 升级滑竿1
    public Text upgradeText;                    // 升级文字
    public Image skillImage;                    //技能图片
    public Text skillDes;                       //技能描述
    public Transform weaponPos;                 // 武器模型放置位
    public Transform nowWeaponPos;
    public Transform nextWeaponPos;
    GameObject nowWeaponModel;                  // 当前武器模型
    GameObject nextWeaponModel;
    GameObject weaponModel;                     // 武器模型
    public GameObject maxObj;                   // 武器满级
    public GameObject upgradeObj;               //武器未满级显示
    int weaponId = 0;
    Item weaponItem;

    void Awake()
    {
        instance = this;
        // Paired with the removal in OnDestroy so a destroyed panel is not called by the
        // dispatcher.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemLevelChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemLevelChange);
    }

    public void OnItemLevelChange(object sender, GameEvent evt)
    {
        RefreshPage(false);
    }

    void OnEnable()
    {

    }

    public static void Show(int _weaponId)
    {
        UIManager.instance.ShowPanel(PanelNames.WeaponUpgradePanel, 200);
        instance.weaponId = _weaponId;
        instance.RefreshPage(true);
    }

    #region 刷新
    void RefreshPage(bool isFirst)
    {
        // The item is fetched again on every refresh so the stars reflect the latest level after
        // an upgrade event.
        weaponItem = ItemManager.instance.GetItem(weaponId);
        RefreshAttribute(isFirst);
        CreateWeaponModel();
        
    }

    /// <summary>
    /// 显示武器星级
    /// </summary>
    /// <param name="isFirst"></param>
    void RefreshAttribute(bool isFirst)
    {
        for (int i = 0; i < stars.Count; i++)
        {
            // Stars below the level are white and the rest gray; Level 3 with five stars gives
            // three white and two gray.
            if (i < weaponItem.Level)
            {
                stars[i].color = Color.white;
            }
            else
            {
                stars[i].color = Color.gray;
            }
        }
    }

    void CreateWeaponModel()
    {
        // The layer change runs only when all three models exist; any null model returns early.
        if (weaponModel == null)
        {
            return;
        }

        if (nowWeaponModel == null)
        {
            return;
        }

        if (nextWeaponModel == null)
        {
            return;
        }

        // Layer 5 is Unity's built-in UI layer.
        weaponModel.SetRecursivelyLayer(5);
        nowWeaponModel.SetRecursivelyLayer(5);
        nextWeaponModel.SetRecursivelyLayer(5);
    }
    #endregion

    public void OnUpgradeClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Logs the next level and current level against the top page id before the purchase
        // starts.
        LogSender.SaveIntentPayInfo(PayReason.OPEN_BUY_WEAPON, weaponId, weaponItem.Level + 1, weaponItem.Level, (PayPos)LogPageManager.Instance.TopPageId);
        // The upgrade purchase is handled by the weapon's equip attribute; the page redraws
        // through the upgrade event or OnUpgradeMax.
        EquipManagerV2.instance.GetEquipAttribute(weaponId).OnBuyUpgradeCount();
    }

    public void OnUpgradeMax()
    {
        RefreshPage(false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.WeaponUpgradePanel, false);
    }
}
