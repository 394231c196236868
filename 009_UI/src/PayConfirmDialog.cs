/// <summary>
/// Shows a modal payment confirmation for one item and reports the user's choice through a
/// listener. The static Show opens the panel 1500 above the current top depth. It then passes the
/// item, count, message and listener to the instance recorded in Awake, so that instance must exist
/// before Show is called. Both buttons close the panel with a click sound through ClosePage.
/// Confirm then calls the listener's OnConfirm, while close calls its OnCancel.
/// </summary>
public class PayConfirmDialog : IptvPanel {

	private OnConfirmPaymentListener callback;

	public UnityEngine.UI.Image spLogo;
	public UnityEngine.UI.Text labMessage;
	private static PayConfirmDialog instance;
	private ItemID itemId;
	private int nums;

	public static void Show (ItemID itemId, string msg, int nums, OnConfirmPaymentListener callback)
	{
		UIManager.instance.ShowPanel (PanelNames.PayConfirmDialog, LTUIInterface.instance.GetTopDepth () + 1500);
		instance.ShowPage (itemId, nums, msg, callback);
	}

	void Awake ()
	{
		instance = this;
	}

	void ShowPage (ItemID itemId,int nums,string msg, OnConfirmPaymentListener callback)
	{
        this.itemId = itemId;
        this.nums = nums;
		this.callback = callback;
        labMessage.text = msg;
    }

    void Refresh()
    {
        ImageUtil.SetSprite(spLogo, ItemManager.instance.GetItem(itemId).spriteName);
        if (itemId == ItemID.Diamond)
        {
            labMessage.text = "钻石不足，是否立即购买?";
        }
        else
        {
            labMessage.text = "金币不足，是否立即购买?";
        }
    }

	public void OnConfirm ()
	{
		ClosePage (true);
		if (callback != null) {
			callback.OnConfirm ();
		}
	}

	public void OnClose ()
	{
		ClosePage (false);
	}

	void ClosePage (bool result)
	{
		MusicManager.instance.PlayBtnClick ();
		UIManager.instance.HidePanel (PanelNames.PayConfirmDialog, false);

		if (!result && callback != null) {
			callback.OnCancel ();
		}
	}
}
