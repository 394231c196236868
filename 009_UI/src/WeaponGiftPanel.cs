/*
 * Weapon gift popup: OnEnable sets the shown price and plays a sound, and OnBuyClick buys the gift
 * by its tag with a short click lockout. A successful purchase grants one of each id in a range
 * sized by the role count, skipping owned ones. On close, a server parameter picks the button
 * label and whether the price shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponGiftPanel:MonoBehaviour
{
    public PriceItem priceItem;
    public Text btnText;
    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.WeaponGiftPanel, false);

        // 1 and 2 share a label but only 1 shows the price; any other value, including the default
        // 0, uses the buy label with the price shown.
        int gift = ServerData.GetIntParam("packagePayConfig", 0);
        if (gift == 1)
        {
            btnText.text = "立即领取";
            priceItem.gameObject.SetActive(true);
        }
        else if(gift == 2)
        {
            btnText.text = "立即领取";
            priceItem.gameObject.SetActive(false);
        }
        else
        {
            btnText.text = "立即购买";
            priceItem.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        priceItem.Refresh(67);
        MusicManager.instance.PlayWeaponGiftSound();
    }

    bool isClick = false;

    public void OnBuyClick()
    {
        // Repeat clicks within 0.2 seconds are dropped; InitClick clears the flag through Invoke
        // by name.
        if (isClick) return;
        isClick = true;
        Invoke("InitClick", 0.2f);

        AldeniaManager.instance.logSender.SendPageLog(false,"武器礼包界面", "购买武器礼包按钮", "");
        MusicManager.instance.PlayBtnClick();
        LogSender.SaveIntentPayInfo(PayReason.SHOP, 1016, -1, -1, PayPos.WEAPON_GIFT, "");
        PaymentManager.instance.StartPayByTag(-1, "weaponGift", 1, OnBuyResult);

    }

    void InitClick()
    {
        isClick = false;
    }

    /// <summary>
    /// 购买武器礼包的回调方法
    /// </summary>
    private void OnBuyResult(bool result, int cid, int num)
    {
        if (result)
        {
            for (int i = 0; i < RoleManager.instance.GetRoleCount(); i++)
            {
                // Ids run from 850 upward, one per role counted; owned ids are skipped so nothing
                // is granted twice.
                int roleid = i + 850;
                Item role = ItemManager.instance.GetItem(roleid);
                if (role.Count > 0)
                    continue;

                ItemManager.instance.AddItem(roleid, 1);                
            }
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得武器大礼包"));
            UIManager.instance.HidePanel(PanelNames.WeaponGiftPanel, false);
        }
    }
}
