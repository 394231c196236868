// Stand-in for the billing SDK's listener interfaces (an outside service) that the game's
// *Impl classes implement; LoadingGameUI.Start registers them with PaymentManager, which asks
// them before a purchase (see PaymentManager.cs).
using System;

public interface OnConfirmPaymentListener
{
    void OnCancel();
    void OnConfirm();
}

public interface OnPaymentCallBack
{
    void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null);
}

public interface OnStartPayListener
{
    bool OnShowGift(int chargeId, string title, string message, Action<bool> callback);
    void ShowLittleChargeGift();
    bool OnStart(int chargeId, Action<bool, bool> callback);
}
