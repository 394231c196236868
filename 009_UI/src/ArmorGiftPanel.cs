/*
 * Panel offering the armor gift package. On enable it fills the price and picks the button text
 * and price visibility from the server's packagePayConfig value. A buy click starts a tagged
 * payment, and its success callback grants the armor items and closes the panel.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
public class ArmorGiftPanel : MonoBehaviour
{

    public PriceItem priceItem;
    bool isClick = false;
    public Text btnText;
    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.ArmorGiftPanel);
    }


    void OnEnable()
    {

        priceItem.Refresh(66, "");
        int tag = ServerData.GetIntParam("packagePayConfig", 0);
        //1：元宝 2：添加元宝按钮隐藏 0：关闭
        if (tag == 1)
        {
            btnText.text = LanguageManager.GetString("立即领取");
            priceItem.gameObject.SetActive(true);
        }
        else if(tag == 2)
        {
            btnText.text = LanguageManager.GetString("立即领取");
            priceItem.gameObject.SetActive(false);
        }
        else
        {
            btnText.text = LanguageManager.GetString("立即购买");
            priceItem.gameObject.SetActive(true);
        }
    }

    public void OnBuyClick()
    {
        // Debounce: further clicks are ignored until InitClick runs 0.2 s later. Invoke finds that
        // method by name, so renaming InitClick breaks the reset.
        if (isClick)
            return;
        isClick = true;
        Invoke("InitClick", 0.2f);
        AldeniaManager.instance.logSender.SendPageLog(false, "机甲礼包界面", "购买机甲礼包按钮", "");
        MusicManager.instance.PlayBtnClick();
        LogSender.SaveIntentPayInfo((PayReason)1, 1018, -1, -1, (PayPos)56, "");
        PaymentManager.instance.StartPayByTag(-1, "armorGift", 1, OnBuyResult);
     }
    
    void InitClick()
    {
        isClick = false;
    }

    void OnBuyResult(bool result, int cid, int num)
    {
        if (result)
        {
            // Grants one armor per role, ItemID.Item1100 plus the role index, and skips any
            // already owned. With three roles and the second owned, only the first and third are
            // added.
            for (int i = 0; i < RoleManager.instance.GetRoleCount(); i++)
            {
                int itemid = (int)ItemID.Item1100 + i;
                if (ItemManager.instance.GetItem(itemid).Count > 0)
                    continue;
                else
                    ItemManager.instance.AddItem(itemid, 1);
            }
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得机甲礼包"));
            UIManager.instance.HidePanel(PanelNames.ArmorGiftPanel);
        }
    }
}
