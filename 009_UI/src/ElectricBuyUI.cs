/*
 * Purchase panel for item 1404, with a normal offer and a super offer. Awake registers the panel
 * as the static instance and subscribes to item count changes; OnDestroy removes that listener.
 * The description label refreshes on enable and on every count change while the object is active.
 * A successful purchase hides the panel through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElectricBuyUI : MonoBehaviour
{
    public Text desLabel;
    public static ElectricBuyUI instance;
    void Awake() {
        instance = this;
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        
    }
    void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
    }

    /// <summary>
    /// The event fires even while the panel is hidden, so the activeSelf check limits label updates
    /// to the visible panel.
    /// </summary>
    void OnItemCountChange(object sender, GameEvent evt) { 
        //物品数量改变
        if (this.gameObject.activeSelf) { 
            //刷新label
            RefreshDesLabel();

        }
    }


    void OnEnable()
    {
        RefreshPage();
        RefreshDesLabel();
    }

    public void RefreshPage()
    {
        //刷新可购买物品的显示
        RefreshLackItemSprite();
    }

    void RefreshLackItemSprite()
    { 
        
    }

    void RefreshDesLabel()
    {
        // A positive value means the rewards still lack chips, and the label shows the shortage.
        // Otherwise the label shows the count of item 1404.
        int totalHasLack = ElectricManager.instance.ElectricRewardLackCount();//奖励抽奖缺少的数量

        if (totalHasLack > 0)
        { 
            //有缺少
            desLabel.text = "还缺" + totalHasLack + "个芯片可补齐元件";
        }
        else
        {
            //没缺少
            Item iitem = ItemManager.instance.GetItem(1404);

            desLabel.text = "当前芯片数" + iitem.Count;
        }
    }



    public void OnBuyNormalClick()
    {
        int price = ItemManager.instance.GetItem(1404).price;
        // The unit price is read from item 1404 itself. BuyResult closes the panel only on
        // success, and a failed purchase leaves it open.
        PayTools.BuyItem(1404, price, 60, PayPos.NEXTLEVEL_KEY, BuyResult); 
    }

    public void OnBuySuperClick()
    {
        int price = ItemManager.instance.GetItem(1404).price + 1;//超级礼包的芯片单价比平时多1
        PayTools.BuyItem(1404, price, 160, PayPos.NEXTLEVEL_KEY, BuyResult);
    }

    void BuyResult(bool result)
    {
        if (result)
        {
            //购买成功
            OnClose();
        }
    }


    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.ElectricBuyPanel);
    }

    //到关卡界面
    public void GoToLvelModel()
    {
        OnClose();
    }
}
