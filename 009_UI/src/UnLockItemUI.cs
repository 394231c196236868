/*
 * Confirmation dialog for buying one item. Show opens the panel, fills the avatar, price and name
 * for the given id, and stores the caller's callback and pay position. Confirm buys through
 * PayTools. Success passes true to the callback, while failure or closing passes false, and both
 * hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class UnLockItemUI :IptvPanel {
	static UnLockItemUI instance;
	public Text priceLabel;
	public Text roleName;
	public Image roleAvatar;
	int itemID = -1;
	int priceId = 1;
	PayPos paypos;
	CallBack_Void_B callback;
	public static void Show(int roleId, CallBack_Void_B _callBack, PayPos payId) {
		UIManager.instance.ShowPanel(PanelNames.UnlockItemPanel, 300);
		instance.ShowPage(roleId);
		instance.callback = _callBack;
		instance.paypos = payId;
	}
	void ShowPage(int roleId) {
        // The price id comes from a different config for each item tag. If the tag is none of
        // role, equip or armor, priceId keeps its last value: 1 at first, or the previous item's.
        itemID = roleId;
		Item item = ItemManager.instance.GetItem(roleId);
		if(item.tag == "role") {
			priceId = RoleManager.instance.getRoleAttr(roleId).unlockPayConfigId;
		}else if (item.tag == "equip") {
			priceId = EquipManagerV2.instance.GetEquipAttribute(roleId-100).m_Config.payConfigId;
		} else if (item.tag == "armor"){
			priceId = UIArmorManager.instance.GetArmorConfig(roleId).buyPrice;
		}
		if (roleAvatar!=null)
		{
			ImageUtil.SetSprite(roleAvatar,item.spriteName);
			roleAvatar.SetSizeByScale (350);
		}
		PayPrice priceData = PayTools.GetPrice(priceId);
		// Item prices show the count and the cost item's name; any other pay type shows the count
		// with the localized currency word.
		if (priceData.payType == PayType.Item) {
			Item priceItem = ItemManager.instance.GetItem(priceData.itemId);
			priceLabel.text = LanguageManager.GetString("是否花费") + priceData.payNum + priceItem.name;
		} else {
			priceLabel.text = LanguageManager.GetString("是否花费") + priceData.payNum + LanguageManager.GetString("元");
		}
		roleName.text = (LanguageManager.GetString("购买") +item.name + "?");
		
	}
	
	void Awake() {
		instance = this;
	}
	
	public void OnClose() {
		if (callback != null) {
			callback(false);
		}
		UIManager.instance.HidePanel(PanelNames.UnlockItemPanel, true);
	}
	
	public void HidePanel() {
		if (callback != null) {
			callback(true);
		}
		UIManager.instance.HidePanel(PanelNames.UnlockItemPanel, true);
	}
	
	public void OnConfirm() {
		PayTools.BuyItem(itemID,priceId,1,paypos,BuyResult);
	}
	/// <summary>
	/// Success goes through HidePanel and failure through OnClose, so the callback hears exactly
	/// one result for each purchase.
	/// </summary>
	public void BuyResult(bool result) {
		if (result) {
			HidePanel();
		}else {
			OnClose();
		}
	}
	public void OnButtonClick() {
		
	}
}
