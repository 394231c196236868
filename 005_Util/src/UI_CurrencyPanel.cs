/*
 * Currency panel that forwards purchase clicks to ModelLevelUIController.ModelLevelImpl and
 * refreshes when a count change for diamonds or coins is dispatched.
 */
using UnityEngine;

public class UI_CurrencyPanel : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        RefreshCurrency();

        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    void OnDestroy()
    {
        // Removing the listener added in Awake stops the dispatcher from calling back into a
        // destroyed panel.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void OnClickPurchaseDiamond()
    {
        ModelLevelUIController.ModelLevelImpl.PurchaseDiamond();
    }

    public void OnClickPurchaseCoin()
    {
        ModelLevelUIController.ModelLevelImpl.PurchaseCoin();
    }

    void RefreshCurrency()
    {
        
    }

    public void OnItemCountChangeEvent(System.Object sender, GameEvent evet)
    {
        // The cast expects an ItemCountChangeEvent; any other GameEvent type throws here.
        ItemCountChangeEvent ev = (ItemCountChangeEvent)evet;
        if(ev.itemId==ItemID.ITEM_DIAMOND || ev.itemId==ItemID.ITEM_COIN)
        {
            RefreshCurrency();
        }
    }

}
