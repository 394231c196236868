/*
 * Armor upgrade panel. Show stores the armor id, caches the level, evolution and skill configs
 * through RefreshPage, then fills the stats and builds the model. Damage and crit bars show
 * current and next-level values as fractions of the top-level value, with an upgrade-progress bar
 * beside them. The action button switches between upgrade, evolve and maxed by comparing the level
 * with the cap of the current evolution stage and the cap of stage 3. Upgrade and item-upgrade
 * events redraw the page with animated bars.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ArmorUpgradePanel : MonoBehaviour
{
    public static ArmorUpgradePanel instance;
    private UIArmorConfig armorConfig;
    private UIArmorLevelConfig levelConfig;
    private UIArmorLevelConfig maxLevelConfig;
    private UIArmorLevelConfig nextLevelConfig;
    private UISkillConfig skillConfig;
    /// <summary>
    /// Set in RefreshPage. OnKeyEvoWeapon dereferences it, so Show must have run first.
    /// </summary>
    private UIArmorManager armorManager;
    private int armorId = 1100;
    private int evoLevel;
    private int upgradeCount;
    private int level;

    GameObject armorModel;
    public Transform armorPos;

    public Text damageText;
    public Text nextDmage;
    public Text critText;
    public Text nextCrit;
    public Text penerationText;
    public Text upgradeText;
    //数据条
    public SliderAniItem damageAniItem;
    public SliderAniItem critAniItem;
    public SliderAniItem upgradeAniItem;

    public Image skillImage;
    public Text skillNameText;
    public Text skillDesText;
    public Text btnText;
    public GameObject maxObj;
    public GameObject upgradeObj;
    public GameObject normalUpgradeObj;
    public GameObject evoUpgradeObj;

    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnDriverUpgrade);
        GameEventDispatcher.addListener("OnEquipmentUpgradeEvent", OnUpgradeCountAdd);

    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnDriverUpgrade);
        GameEventDispatcher.removeListener("OnEquipmentUpgradeEvent", OnUpgradeCountAdd);
    }

    void OnDriverUpgrade(object sender, GameEvent evt)
    {
        // Refreshes on any item upgrade, whatever its id, unlike the id-checked handler below.
        RefreshPage(false);
    }
    void OnUpgradeCountAdd(object sender, GameEvent evt)
    {
        OnArmorUpgradeEvent e = (OnArmorUpgradeEvent)evt;
        if (e.EquipId == this.armorId)
        {
            RefreshPage(false);
        }
    }

    void OnEnable()
    {

    }

    public static void Show(int _armorId)
    {
        UIManager.instance.ShowPanel(PanelNames.ArmorUpgradePanel);
        instance.armorId = _armorId;
        // isFirst true draws the bars without animation; later refreshes pass false so changes
        // animate.
        instance.RefreshPage(true);
        instance.CreateArmor();
    }

    void RefreshPage(bool isFirst)
    {
        armorManager = UIArmorManager.instance;
        armorConfig = armorManager.GetArmorConfig(armorId);
        skillConfig = UISkillManager.instance.GetSkillConfig(armorConfig.mainSkillId);
        level = armorManager.GetArmorLevel(armorId);
        evoLevel = armorManager.GetEvoLevel(armorId);
        int curArmorMaxLevel = armorManager.GetArmorMaxLevel(3);
        // Clamps the next level to the stage-3 cap, so at the cap the next-level stats equal the
        // current ones. For example, with a cap of 30, level 30 gives next level 30.
        int nextLevel = level + 1 > curArmorMaxLevel ? curArmorMaxLevel : level + 1;
        upgradeCount = armorManager.GetUpgradeCount(armorId);
        levelConfig = armorManager.GetLevelConfig(armorId, level);
        maxLevelConfig = armorManager.GetLevelConfig(armorId, armorManager.GetArmorMaxLevel(3));
        nextLevelConfig = armorManager.GetLevelConfig(armorId, nextLevel);

        RefreshAttr(isFirst);
    }

    void RefreshAttr(bool isFirst)
    {
        damageText.text = "" + levelConfig.demage;
        nextDmage.text = "" + nextLevelConfig.demage;
        // Example: current damage 50, next 60 and max 200 give bar values 0.25 and 0.3.
        damageAniItem.SetValue((float)levelConfig.demage / (float)maxLevelConfig.demage, (float)nextLevelConfig.demage / (float)maxLevelConfig.demage, !isFirst);

        critAniItem.SetValue((float)levelConfig.crit / (float)maxLevelConfig.crit, (float)nextLevelConfig.crit / (float)maxLevelConfig.crit, !isFirst);

        critText.text = "" + levelConfig.crit;
        nextCrit.text = "" + nextLevelConfig.crit;
        // Progress toward the next level: 3 of 10 upgrades gives 0.3 and the text 3/10.
        upgradeAniItem.SetValue((float)upgradeCount / (float)levelConfig.upgradeCount, 0, !isFirst);
        upgradeText.text = "" + upgradeCount + "/" + levelConfig.upgradeCount;

        ImageUtil.SetSprite(skillImage, skillConfig.spriteName);
        skillNameText.text = skillConfig.skillName;
        // Below the unlock level, the localized unlocks-after-upgrade note is appended to the
        // description.
        if (level >= skillConfig.skillUnlockLevel)
        {
            skillDesText.text = skillConfig.skillDes;
        }
        else
        {
            skillDesText.text = skillConfig.skillDes + LanguageManager.GetString("升级后解锁");
        }

        // Stage 3's cap is the absolute maximum. The stage-specific cap from evoLevel decides
        // whether the next step is an evolution or an ordinary upgrade.
        if (level >= armorManager.GetArmorMaxLevel(3))
        {
            btnText.text = LanguageManager.GetString("已满级");

            maxObj.SetActive(true);
            upgradeObj.SetActive(false);

        }
        else
        {
            maxObj.SetActive(false);
            upgradeObj.SetActive(true);
            if (level >= armorManager.GetArmorMaxLevel(evoLevel))
            {
                evoUpgradeObj.SetActive(true);
                btnText.text = LanguageManager.GetString("进化");
                normalUpgradeObj.SetActive(false);
            }
            else
            {
                btnText.text = LanguageManager.GetString("升级");
                evoUpgradeObj.SetActive(false);
                normalUpgradeObj.SetActive(true);
            }
        }



    }

    public void BuyUpgradeCount()
    {
        MusicManager.instance.PlayBtnClick();
        // Mirrors RefreshAttr's branches so the purchase matches the label: nothing at the top
        // cap, evolution at the stage cap, otherwise a bought upgrade.
        if (level >= armorManager.GetArmorMaxLevel(3))
        {
            return;
        }
        if (level >= armorManager.GetArmorMaxLevel(evoLevel))
        {

            UIArmorManager.instance.OnBuyEvoLevel(armorId, PayPos.MechinaPanel);
        }
        else
        {
            UIArmorManager.instance.OnBuyUpgradeCount(armorId, PayPos.MechinaPanel);
        }
    }

    public void OnKeyEvoWeapon()
    {
        LogSender.SaveIntentPayInfo(PayReason.mechinaEvole, armorId, armorManager.GetArmorMaxEvoLevel((int)ItemID.Item1100), -1, PayPos.MechinaPanel);
        armorManager.OnBuyOneKeyEvole(armorId);

    }

    void ShowPreview()
    {
        // Opens the info panel for the same armor.
        ArmorInfoPanel.Show(armorId);
    }

    void CreateArmor()
    {
        if (armorModel != null)
        {
            GameObject.Destroy(armorModel);
        }
        // The model for the item's current level is reparented under armorPos and put on layer 5,
        // the UI layer.
        armorModel = UIArmorManager.instance.GetLevelModel(armorId, ItemManager.instance.GetItem(armorId).Level);
        armorModel.transform.SetParentAndInit(armorPos);
        armorModel.SetRecursivelyLayer(5);
    }

    public void BuyEvoLevel()
    {
        UIArmorManager.instance.OnBuyOneKeyEvole(armorId);
    }

    public void ShowStoreUI()
    {
        StoreUI.Show(100);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.ArmorUpgradePanel);
    }
}
