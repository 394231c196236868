/// <summary>
/// Stores the listener, then confirms at once when no near charge item or content exists, when
/// requestCode is 100, or when server parameter isShowCostConfirm is 0; otherwise it opens
/// PayConfirmDialog with diamonds, money type 0, the given message and the same listener.
/// </summary>
public class OnPaymentCallBackImpl : OnPaymentCallBack
{
    private OnConfirmPaymentListener mListener;

    public static bool BuyType = false;

    public void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null)
    {
        mListener = listener;
        ChargeItemContent item = PaymentManager.instance.getNearChargeItemContent();
        ChargeItem chargeItem = PaymentManager.instance.getNearChargeItem();
        int moneyType = 0;
        ItemID itemID = ItemID.DIAMOND;
        if (item == null || chargeItem == null || requestCode == 100)
        {
            listener.OnConfirm();
            return;
        }
        if (ServerData.GetIntParam("isShowCostConfirm", 1) == 0)
        {
            listener.OnConfirm();
        }
        else
            PayConfirmDialog.Show(itemID, msg, moneyType, listener);
    }
}
