/*
 * Each instance is one store tile that either sells a quantity of a currency item, sells a
 * tag-identified gift, or opens the role or pet gift panels. Init fills the price and content
 * texts from payment and item config. The click handlers start a purchase and pass one of the
 * private callbacks, which show a tip and grant items. buyCount, ItemId and the gift fields are
 * shared between Init, the click handlers and those callbacks, so they must be set before Init or
 * a click. Drag events are passed on to the enclosing ScrollRect so the list still scrolls when a
 * drag starts on a tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Text priceText;
    public Text contentTex;

    public int ItemId = 0;
    public bool Is_Gift = false;

    public string m_GiftTag = "superPrivilegeGift";
    public int m_GiftID = 1021;

    public int buyCount = 0;
    public bool m_isSpecialGift = false;
    public string m_GiftReward = "";

    private ScrollRect scrollRect;

    public void OnEnable()
    {
        // GetComponentInParent also checks this object itself; the drag handlers below assume a
        // ScrollRect was found here.
        scrollRect = GetComponentInParent<ScrollRect>();

    }

    /// <summary>
    /// Special gifts are skipped entirely, so their texts keep whatever the prefab holds.
    /// </summary>
    public void Init() {
        if (!m_isSpecialGift)
        {
            if (!Is_Gift)
            {
                // The price is looked up by item and quantity, so the same ItemId can show
                // different prices for different buyCount values.
                chargeConfig chargeCfg = PaymentManager.instance.getChargeConfig(ChargeType.CONSUMABLE_CURRENCY, ItemId, buyCount);
                priceText.text = chargeCfg.money + LanguageManager.GetString("元");
                // Produces quantity followed by item name, for example buyCount 60 gives "60" plus
                // the name with no separator.
                contentTex.text = buyCount + ItemManager.instance.GetItem(ItemId).name;
            }
            else
            {
                // If no charge item has m_GiftTag, both texts keep their prefab values.
                ChargeItem gift = PaymentManager.instance.FindChargeItemByTag(m_GiftTag);
                if (gift != null)
                {
                    // Only the first content entry's chargeId sets the displayed price.
                    chargeConfig chargeCfg = PaymentManager.instance.getChargeItem(gift.content[0].chargeId);
                    priceText.text = chargeCfg.money + LanguageManager.GetString("元");
                    contentTex.text = ItemManager.instance.GetItem(m_GiftID).name;
                }
            }

        }
    }

    public void OnClick()
    {


        MusicManager.instance.PlayBtnClick();

        if (!Is_Gift)
        {
            AldeniaManager.instance.logSender.SendPageLog(false,"商店界面", "购买按钮", "ItemId = " + ItemId + "buyCount = " + buyCount);
            LogSender.SaveIntentPayInfo(PayReason.SHOP, ItemId, 1, buyCount, PayPos.SHOP, "");
            // BuyCurrencyResult reads ItemId and buyCount again when the result arrives, so
            // changing them mid-purchase changes the tip.
            PaymentManager.instance.StartBuyItem(100, ItemId, buyCount, BuyCurrencyResult);
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.SHOP, m_GiftID, -1, -1, PayPos.SHOP, "");
            // The gift is bought by tag, not by id; m_GiftID is only used for logging and display.
            PaymentManager.instance.StartPayByTag(-1, m_GiftTag, 1, BuyGiftResult);
        }
    }

    public void OnRoleGift()
    {
        if (!RoleManager.instance.IsAllRoleUnlock())
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "角色礼包按钮", "");
            // The gift panel opens 500 above the current top panel; the result is ignored.
            jueselibao.Show(UIManager.instance.GetTopPanelZ() + 500, (bool result) =>
            {
                if (result)
                {

                }
            });
        }
        else
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("已获得奥特家族!"));
        }
    }

    public void OnPetGift()
    {
        if (!PetManager.SharedPetManager().IsAllPetGot())
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "宠物礼包按钮", "");
            chongwulibao.Show(UIManager.instance.GetTopPanelZ() + 1000, (bool result) =>
            {
                if (result)
                {

                }
            });
        }
        else
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("宠物已全部解锁"));
        }
    }

    /// <summary>
    /// Only shows a tip; nothing in this method adds the item.
    /// </summary>
    private void BuyCurrencyResult(bool result, int cid, int num)
    {
        if (result)
        {
            UIManager.instance.showAlertTip(ItemManager.instance.GetItem(ItemId).name + " + " + buyCount);
        }
    }

    private void BuyGiftResult(bool result, int cid, int num)
    {
        if (result)
        {
            // A non-empty reward string takes precedence: each parsed reward is added and listed
            // on its own line. Otherwise the gift name is shown and ItemId is granted buyCount
            // times.
            if (!string.IsNullOrEmpty(m_GiftReward))
            {
                List<Item> rewards = ConfigAnalyse.ChangeStringToItems(m_GiftReward);
                string message = "恭喜获得";
                if (rewards != null && rewards.Count > 0)
                {
                    for (int i = 0; i < rewards.Count; i++)
                    {
                        ItemManager.instance.AddItem(rewards[i].itemId, rewards[i].Count);
                        message += "\n" + ItemManager.instance.GetItem(rewards[i].itemId).name + " + " + rewards[i].Count;
                    }                    
                }
                UIManager.instance.showAlertTip(message);

            }
            else
            { 
                UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜获得") + ItemManager.instance.GetItem(m_GiftID).name + "\n" + ItemManager.instance.GetItem(ItemId).name + " + " + buyCount);
                ItemManager.instance.AddItem(ItemId, buyCount);
            }
            // On success the tile hides itself.
            gameObject.SetActive(false);
        }
    }

    public void OnGiftClick()
    {
        // Compares against the field's default id; any other gift lists its parsed reward string
        // instead, one "name + count" per line.
        if (m_GiftID == 1021)
            UIManager.instance.showAlertTip(ItemManager.instance.GetItem(ItemId).name + " + " + buyCount);
        else
        {
            List<Item> rewards = ConfigAnalyse.ChangeStringToItems(m_GiftReward);
            string message = "";
            if (rewards != null && rewards.Count > 0)
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    message += ItemManager.instance.GetItem(rewards[i].itemId).name + " + " + rewards[i].Count + "\n";
                }                
            }

            UIManager.instance.showAlertTip(message);
        }
    }

    public void OnPropClick()
    {
        MusicManager.instance.PlayBtnClick();

        // Sets buyCount before buying so OnBuyResult's tip reports the same quantity of 4.
        buyCount = 4;
        AldeniaManager.instance.logSender.SendPageLog(false, "商店界面", "购买" + ItemManager.instance.GetItem(ItemId).name + "按钮", "");
        PayTools.BuyItem(ItemId, ItemManager.instance.GetItem(ItemId).price, 4, PayPos.SHOP, OnBuyResult);
    }

    public void OnFirstGift()
    {
       
    }

    /// <summary>
    /// 购买道具的回调
    /// </summary>
    /// <param name="result"></param>
    private void OnBuyResult(bool result)
    {
        if (result)
        {
            UIManager.instance.showAlertTip(ItemManager.instance.GetItem(ItemId).name + " + " + buyCount);
        }
    }

    #region 拖动ScrollView
    bool isClick = false;

    public void OnDrag(PointerEventData eventData)
    {
        scrollRect.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        scrollRect.OnEndDrag(eventData);
        // After the ScrollRect's own end-of-drag handling, the store view is told to reposition
        // its grid.
        StoreUI.instance.MoveGrid();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        scrollRect.OnBeginDrag(eventData);
    }
    #endregion
}
