/*
 * Handles a request to spend gold or diamonds: OnCost stores the caller's result callback, then
 * either confirms straight away, opens the store, or shows a notice dialog. OnConfirm and
 * OnCancel, the OnConfirmPaymentListener side, report true or false through whichever callback
 * OnCost stored last.
 */
using UnityEngine;

public class OnCostCurrencyListenerImpl : OnCostCurrencyListener, OnConfirmPaymentListener
{
    private CallBack_Void_B mCostCallback;

    #region interface OnCostCurrencyListener

    public void OnCost(int reqCode, ItemID itemId, int requestCount,
        string message, CallBack_Void_B onResult)
    {
        // Stored before any branch so OnConfirm and OnCancel, including calls from the dialogs
        // below, reach this request's callback; a later OnCost replaces it.
        mCostCallback = onResult;
        // Request code 100 skips every prompt and reports success at once.
        if (reqCode == 100)
        {
            OnConfirm();
        }
        else
        {
            // A default prompt is picked only when none was passed: gold gets the gold text, and
            // every other item id gets the diamond text.
            if (string.IsNullOrEmpty(message))
            {
                if (itemId == ItemID.GOLD)
                {
                    message =  "金币不足，是否立即购买?";
                }
                else
                {
                    message =  "钻石不足，是否立即购买?";
                }
            }
            // Server parameter isShowCostConfirm defaults to 1; a value of 0 turns the prompt off
            // and confirms immediately.
            if (ServerData.GetIntParam("isShowCostConfirm", 1) == 0)
            {
                OnConfirm();
                return;
            }

            // For this channel id only the store opens, and the stored callback is not called on
            // this path.
            if (AldeniaManager.instance.aldeniaSDK.chanelId == "2000000")
            {
                StoreUI.Show(100);
            }
            else
            {
                // On iPhone, or when test-iOS mode is on, accepting opens the store instead of
                // confirming, so the callback fires only when the player declines.
                if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
                {
                    // The dialog's Z is set 2500 above the current top panel so it draws in front,
                    // and the item id is passed as an int.
                    NoticeUI.Show(message, LanguageManager.GetString("前往商城"), delegate(bool result)
                    {
                        if (result)
                        {
                            MusicManager.instance.PlayBtnClick();
                            StoreUI.Show(1000);
                        }
                        else
                        {
                            OnCancel();
                        }
                    }, null, true, (UIManager.instance.GetTopPanelZ() + 2500), ((int) itemId));
                }
                else
                {
                    // On other platforms, accepting the notice confirms the spend directly.
                    NoticeUI.Show(message, LanguageManager.GetString("购买"), delegate(bool result)
                    {
                        if (result)
                        {
                            OnConfirm();
                        }
                        else
                        {
                            OnCancel();
                        }
                    }, null, true, (UIManager.instance.GetTopPanelZ() + 2500), ((int) itemId));
                }
            }
        }
    }

    #endregion

    #region interface OnConfirmPaymentListener

    public void OnCancel()
    {
        // Null guard for calls that arrive before any OnCost has stored a callback.
        if (mCostCallback != null)
        {
            mCostCallback(false);
        }
    }

    public void OnConfirm()
    {
        if (mCostCallback != null)
        {
            mCostCallback(true);
        }
    }

    #endregion
}
