/*
 * Item purchase popup. Show stores the item id and refreshes the page. A positive id shows the
 * price, the description and a 3D model chosen by the item's tag, while zero or less shows the
 * maxed view. Buying passes the looked-up price id to PayTools, and a successful result closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuyItemPanel : MonoBehaviour
{

    public static BuyItemPanel instance;
    int itemid = 0;
    public PriceItem priceItem;

    /// <summary>
    /// Price id from LTUIInterface for the current item, passed to PayTools.BuyItem on purchase.
    /// </summary>
    int priceId = 0;

    public Transform rolePos;
    public Transform armorPos;
    public Transform weaponPos;

    public GameObject maxObj;
    public GameObject buyObj;

    GameObject buyModel;
    /// <summary>
    /// Item id of the latest refresh, set after either view is drawn.
    /// </summary>
    public int lastBuyId;

    public Text desText;



    void Awake()
    {
        instance = this;
    }

    public static void Show(int _itemId)
    {
        UIManager.instance.ShowPanel(PanelNames.BuyItemPanel);
        instance.itemid = _itemId;
        instance.RefreshPage();
    }


    void RefreshPage()
    {
        HowinLog.Log(new object[] { "itemid is" + itemid });
        // Zero or a negative id selects the maxed view, with no price or model.
        if (itemid > 0)
        {
            RefreshBuyPage();
        }
        else
        {
            RefreshMaxPage();
        }
        lastBuyId = itemid;
    }

    void RefreshBuyPage()
    {
        maxObj.SetActive(false);
        buyObj.SetActive(true);
        priceId = LTUIInterface.instance.GetBuyItemPrice(itemid);
        priceItem.gameObject.SetActive(true);
        priceItem.Refresh(priceId, "");
        Item item = ItemManager.instance.GetItem(itemid);
        desText.text = item.description;
        // Destroys the previous model before a new one is placed.
        if (buyModel != null)
        {
            GameObject.Destroy(buyModel);
        }

        HowinLog.Log(new object[] { "ItemTag is " + item.tag });

        // Tags role, equip and armor pick the role, weapon or armor anchor; any other tag leaves
        // no model.
        if (item.tag == "role")
        {
            CreateRoleModel();
        }
        else if (item.tag == "equip")
        {
            CreateWeaponModel();
        }
        else if (item.tag == "armor")
        {
            CreateArmorModel();
        }

    }

    public void OnBuyClick()
    {
        MusicManager.instance.PlayBtnClick();
        PayTools.BuyItem(itemid, priceId, 1, PayPos.PackageBuy, BuyResult);
    }

    public void BuyResult(bool result)
    {
        // A false result leaves the panel open.
        if (result)
        {
            OnClose();
        }
    }


    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.BuyItemPanel);
    }

    void RefreshMaxPage()
    {
        maxObj.SetActive(true);
        buyObj.SetActive(false);
    }

    void CreateRoleModel()
    {
        GameObject modelPrefab = LTUIInterface.instance.GetItemPrefab(itemid);
        buyModel = UI_TransformExtension.AddChild(rolePos, modelPrefab, 1f);
        // Layer 5 is Unity's built-in UI layer.
        buyModel.SetRecursivelyLayer(5);
    }

    void DeleteLastModel()
    {
        Item item = ItemManager.instance.GetItem(lastBuyId);
    }

    void CreateArmorModel()
    {
        GameObject modelPrefab = LTUIInterface.instance.GetItemPrefab(itemid);
        buyModel = UI_TransformExtension.AddChild(armorPos, modelPrefab, 1f);
        buyModel.SetRecursivelyLayer(5);
    }
    void CreateWeaponModel()
    {
        GameObject modelPrefab = LTUIInterface.instance.GetItemPrefab(itemid);
        buyModel = UI_TransformExtension.AddChild(weaponPos, modelPrefab, 1f);
        buyModel.SetRecursivelyLayer(5);
    }
}
