/*
 * Modal notice dialog that the static Show overloads open through UIManager and then fill through
 * the instance set in Awake. The shorter overload picks a buy or confirm label depending on
 * whether a pay item is given. The longer one takes the label directly and, on iOS or test-iOS
 * builds, sets up a free video button. The stored callback gets true from OnConfirm and false from
 * Close or from a plain OnClose. The flag makes sure that only one result is reported per show.
 * When OpenWithAni is set, closing plays the open tweens in reverse and waits DelayTime before
 * hiding.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class NoticeUI : IptvPanel
{
    /// <summary>
    /// Both Show overloads use this right after ShowPanel, so Awake must have run by then.
    /// </summary>
    public static NoticeUI instance;
    public Text labMessage;
    [HowinInspectorLabel("动画时间")]
    public float DelayTime = 0f;
    private float tempDelayTime = 0f;
    /// <summary>
    /// True once a result has been sent to the callback; closeDelay checks it so it does not send a
    /// second false.
    /// </summary>
    private bool flag = false;

    private CallBack_Void_B callback;
    public PriceItem priceItem;
    public Text btnText;
    [HowinInspectorLabel("使用动画")]
    public bool OpenWithAni;
    public SimpleTweenAni[] OpenAnis;
	public PlayFreeVideoButton getFreeItemBtn;
    public Text getFreeBtnText;
    public override void OnEnable()
    {
        base.OnEnable();
        Debug.LogError("NoticeUI");
    }
    public static void Show(string message, CallBack_Void_B callback = null, PayConfigItem payItem = null, bool showCurrency = true,int depth = 0)
    {
        // The panel is shown first so the instance is active before ShowPage fills it.
        UIManager.instance.ShowPanel(PanelNames.NoticeUI, depth);
        instance.ShowPage(message, callback, payItem, showCurrency);
    }
    void Awake()
    {
        instance = this;
    }

    void ShowPage(string message, CallBack_Void_B callback, PayConfigItem payItem, bool showCurrency)
    {
        // Cleared on each show so a new dialog can report its close result.
        flag = false;
        labMessage.text = message;
        this.callback = callback;
        // A pay item shows the price widget and the buy label; without one, the price is hidden
        // and the label is confirm.
        if (payItem != null)
        {
            priceItem.gameObject.SetActive(true);
            btnText.text = LanguageManager.GetString("购买");
            priceItem.Refresh(payItem.id);
        }
        else
        {
            priceItem.gameObject.SetActive(false);
            btnText.text = LanguageManager.GetString("确定");
        }
        if (OpenWithAni)
        {
            foreach (var ani in OpenAnis)
            {
                ani.PlayForward();
            }
        }
    }

    public void OnConfirm()
    {
        // The flag is set before hiding so a pending closeDelay will not also report false.
        flag = true;
        UIManager.instance.HidePanel(PanelNames.NoticeUI, false);
        if (callback != null)
        {
            callback(true);
        }
    }
    public void OnShowStoreUI()
    {
        // On iOS the store opens and the notice hides without calling the callback or setting the
        // flag; on other platforms it behaves exactly like OnConfirm.
        if (DataController.IsIos)
        {
            MusicManager.instance.PlayBtnClick();
            StoreUI.Show(1000);
            UIManager.instance.HidePanel(PanelNames.NoticeUI, false);
        }
        else
        {
            OnConfirm();
        }
    }

    public void Close()
    {
        MusicManager.instance.PlayBtnClick();
        // Close reports false right away and sets the flag, so the delayed close that follows does
        // not report it again.
        flag = true;
        if (callback != null)
        {
            callback(false);
        }
        OnClose();
    }

    public void OnClose()
    {
        // For example, with animation on and DelayTime 0.3 the panel hides 0.3 seconds after the
        // reverse tweens start; without animation the delay is 0.
        tempDelayTime = OpenWithAni ? DelayTime : 0f;
        if (OpenWithAni)
        {
            foreach (var ani in OpenAnis)
            {
                ani.PlayReverse();
            }
        }
        // Started by string name, so the string must keep matching closeDelay.
        StartCoroutine("closeDelay");
    }
    IEnumerator closeDelay()
    {
        yield return new WaitForSeconds(tempDelayTime);

        // Reached without a result only when OnClose was called directly, and then the callback
        // gets false once.
        if (!flag)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
        UIManager.instance.HidePanel(PanelNames.NoticeUI, false);
    }

    /// <summary>
    /// 显示修改
    /// </summary>
    /// <param name="message"></param>
    /// <param name="_btnLabel"></param>
    /// <param name="callback"></param>
    /// <param name="payItem"></param>
    /// <param name="showCurrency"></param>
    public static void Show(string message, string _btnLabel, CallBack_Void_B callback, PayConfigItem payItem, bool showCurrency, int depth = 0,int itemId = -1)
    {
        // Same flow as the short Show, with a caller-given label and an item id for the free video
        // button.
        UIManager.instance.ShowPanel(PanelNames.NoticeUI, depth);
        instance.ShowPage(message, _btnLabel, callback, payItem, showCurrency,itemId);
    }

    /// <summary>
    /// 显示页面
    /// </summary>
    /// <param name="message"></param>
    /// <param name="_btnLabel"></param>
    /// <param name="callback"></param>
    /// <param name="payItem"></param>
    /// <param name="showCurrency"></param>
    void ShowPage(string message, string _btnLabel, CallBack_Void_B callback, PayConfigItem payItem, bool showCurrency,int itemId)
    {
        flag = false;
        labMessage.text = message;
        this.callback = callback;
        if (payItem != null)
        {
            priceItem.gameObject.SetActive(true);
            // The given label is used whether or not a pay item is present; only the price
            // widget's visibility changes.
            btnText.text = _btnLabel;
            priceItem.Refresh(payItem.id);
        }
        else
        {
            priceItem.gameObject.SetActive(false);
            btnText.text = _btnLabel;
        }
		// On iOS or test-iOS the free button is always shown. An itemId of 2 sets 5000 coins and 1
		// sets 10 diamonds, and any other id, including the default -1, leaves the amounts and
		// text from an earlier call.
		if (Application.platform == RuntimePlatform.IPhonePlayer
			|| TestIOS.instance.isTestIOS)
        {

			getFreeItemBtn.gameObject.SetActive (true);
            if (itemId == 2)
            {
				getFreeItemBtn.giveCoinNum = 5000;
                getFreeBtnText.text = LanguageManager.GetString("免费金币");
            }
			if (itemId == 1)
			{
				getFreeItemBtn.giveDiamondNum = 10;
                getFreeBtnText.text = LanguageManager.GetString("免费钻石");
			}
        }
        else
        {

			getFreeItemBtn.gameObject.SetActive (false);
        }
        if (OpenWithAni)
        {
            foreach (var ani in OpenAnis)
            {
                ani.PlayForward();
            }
        }
    }

  
}
