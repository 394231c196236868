/*
 * Shows one armor's evolution preview. Show opens the panel, stores the armor id on the singleton
 * and rebuilds the page. The rebuild toggles the one-key evolve button, spawns a preview object,
 * prices the one-key evolution and places 3D models. Level 3 is treated as the top stage and gets
 * one model in the middle; below it, the current and next stage sit left and right. While the
 * panel is active, an item-upgrade event for the shown armor rebuilds the page.
 */
using UnityEngine;
using UnityEngine.UI;
public class ArmorInfoPanel : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. Static Show reaches the panel through it, so the panel must have been awakened
    /// before Show is called.
    /// </summary>
    public static ArmorInfoPanel instance;
    private int armorId;
    public PriceItem oneKeyPrice;
    public Transform leftPos;
    public Transform rightPos;
    public Transform middlePos;

    GameObject leftArmor;
    GameObject rightArmor;
    GameObject middleArmor;

    public GameObject viePrefab;

    GameObject viewObj;
    Item armorItem;

    public GameObject oneKeyBtn;

    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnDriverUpgrade);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnDriverUpgrade);
    }

    void OnDriverUpgrade(object sender, GameEvent evt)
    {
        if (!this.gameObject.activeSelf)
            return;
        ItemUpgradeEvent upgradeEvent = (ItemUpgradeEvent)evt;
        int _weaponId = (int)upgradeEvent.itemId;
        if (_weaponId == armorId)
        {
            RefeshPage();
        }
    }

    public static void Show(int _armorId)
    {
        UIManager.instance.ShowPanel(PanelNames.ArmorInfoPanel);
        // armorId is assigned before RefeshPage, which reads it to fetch the item.
        instance.armorId = _armorId;
        instance.RefeshPage();
    }

    void RefeshPage()
    {
        armorItem = ItemManager.instance.GetItem(armorId);
        if (armorItem.Level == 3)
        {
            oneKeyBtn.SetActive(false);
        }
        else
        {
            oneKeyBtn.SetActive(true);
        }

        CreateCg();

        oneKeyPrice.Refresh(UIArmorManager.instance.GetWeaponOneKeyEvoPrice(armorId, armorItem.Level), "");
        CreateModel();


    }


    void CreateCg()
    {
        // Destroys any previous preview object so repeated refreshes keep only one.
        if (viewObj != null)
        {
            GameObject.Destroy(viewObj);
        }
        viewObj = GameObject.Instantiate(viePrefab) as GameObject;

        // The preview takes a 1-based armor index: ItemID.Item1100 maps to 1 and the next id to 2.
        LTUIInterface.instance.mInf.PreViewMechWeapon(armorItem.Level, armorId - (int)ItemID.Item1100 + 1);
    }

    void CreateModel()
    {
        if (leftArmor != null)
        {
            GameObject.Destroy(leftArmor);
        }
        if (rightArmor != null)
        {
            GameObject.Destroy(rightArmor);
        }
        if (middleArmor != null)
        {
            GameObject.Destroy(middleArmor);
        }

        // Example: at level 1 the left model is the level-1 prefab with its weapon hidden, and the
        // right is level 2 with the weapon shown. At level 3 only the middle model is built.
        if (armorItem.Level < 3)
        {
            leftArmor = UI_TransformExtension.AddChild(leftPos, UIArmorManager.instance.GetLevelPrefab(armorId, armorItem.Level), 1f);
            UIArmorModelController leftController = leftArmor.GetComponent<UIArmorModelController>();
            if (armorItem.Level > 1)
            {
                leftController.ShowWeapon(true);
            }
            else
            {
                leftController.ShowWeapon(false);
            }
            // PlaySelect gets the 0-based index from ItemID.Item1100, unlike the 1-based index
            // used by the preview.
            leftController.PlaySelect(armorId - (int)ItemID.Item1100, true, true);
            // Moves the model and its children onto layer 5, Unity's built-in UI layer.
            leftArmor.SetRecursivelyLayer(5);

            rightArmor = UI_TransformExtension.AddChild(rightPos, UIArmorManager.instance.GetLevelPrefab(armorId, armorItem.Level + 1), 1f);
            UIArmorModelController rightController = rightArmor.GetComponent<UIArmorModelController>();
            rightController.ShowWeapon(true);
            rightController.PlaySelect(armorId - (int)ItemID.Item1100, true, true);
            rightArmor.SetRecursivelyLayer(5);
        }
        else
        {
            middleArmor = UI_TransformExtension.AddChild(middlePos, UIArmorManager.instance.GetLevelPrefab(armorId, armorItem.Level), 1f);
            UIArmorModelController middleController = middleArmor.GetComponent<UIArmorModelController>();
            middleController.ShowWeapon(true);
            middleController.PlaySelect(armorId - (int)ItemID.Item1100, true, true);
            middleArmor.SetRecursivelyLayer(5);
        }


    }

    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        // Removes the preview object spawned by CreateCg before the panel hides.
        GameObject.Destroy(viewObj);
        UIManager.instance.HidePanel(PanelNames.ArmorInfoPanel);
    }

    public void OneKeyUpgrade()
    {
        // Records the pay intent before starting the one-key evolution purchase.
        LogSender.SaveIntentPayInfo(PayReason.mechinaEvole, armorId, UIArmorManager.instance.GetArmorMaxEvoLevel((int)ItemID.Item1100), -1, PayPos.MechinaPanel);
        UIArmorManager.instance.OnBuyOneKeyEvole(armorId);
    }
}
