/// <summary>
/// Asked to spend the player's currency for a purchase; answers through onResult.
/// </summary>
public interface OnCostCurrencyListener
{
    void OnCost(int reqCode, ItemID itemId, int requestCount, string message, CallBack_Void_B onResult);
}
