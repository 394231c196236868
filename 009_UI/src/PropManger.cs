/*
 * Keeps the in-run item buttons registered at game start, in a static map by prop type and a
 * parallel list. UseProp routes to the matching PropItem, whose Use checks the game state,
 * cooldown and stock. With stock, it asks the game to apply the prop, which also supplies the
 * cooldown length, then spends one item and starts the cooldown. Without stock, it pauses, offers
 * a purchase, and after a successful purchase resumes and calls Use again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

public class PropManger  {

    /// <summary>
    /// Keyed by prop type, so AddPropItem throws on a second item of the same type until Clear
    /// runs.
    /// </summary>
    private static Dictionary<PropType , PropItem > propItems = new Dictionary<PropType, PropItem>();

    public static List<PropItem> items = new List<PropItem>();

    //清理
    public static void Clear()
    {
        propItems.Clear();
        items.Clear();
    }

    //游戏开始时
    public static void AddPropItem(PropItem item)
    {

        propItems.Add(item.type,item);
        items.Add(item);
    }

    //使用道具
    public static void UseProp(PropType type)
    {
        // Types that were never registered are ignored.
        if (propItems.ContainsKey(type))
        {
            propItems[type].Use();
        }
    }

    //碰到怪后需要让防护罩失效
    public static void DestroyShield()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if(items[i].itemId == ItemID.shield)
            { 
            }
        }
    }

    public static void Reset()
    {
        for (int i = 0, iMax = items.Count; i < iMax; i++)
            items[i].Reset();

    }
}

/// <summary>
/// State for one prop button: the cooldown length and the remaining time drive the cdIcon fill, and
/// labPropNum shows the owned count.
/// </summary>
public class PropItem
{
    //道具cd
    public float cdTime;
    public float timeRemain;
    //是否在冷却中
    public bool isCDing;

    //道具类型
    public PropType type;

    //道具ID
    public ItemID itemId;

    //CD图
    public Image cdIcon;
    public Text labPropNum;
  

    
    /// <summary>
    /// Takes the elapsed time since the last call. With cdTime 10, after 4 seconds timeRemain is 6
    /// and the fill is 0.6. timeRemain keeps falling below zero, which Image clamps to an empty
    /// fill.
    /// </summary>
    public void Update(float timeDelay)
    {
        
        timeRemain -= timeDelay;
        
        if (timeRemain <= 0)
        {
             isCDing = false ;
        }

        cdIcon.fillAmount = timeRemain / cdTime;
    
    }

    //使用道具
    public void Use()
    {
        // Use does nothing outside the running state, during the super-wall state, or while
        // cooling down.
        if (!LTUIInterface.instance.mInf.IsGameRunState())
        {
            return;
        }

        //怪兽来袭状态不能使用道具
        if (GameDataManager.getVali(G_DataType.IS_SUPER_WALL) == 1)
        {
            return;
        }
            
        if (isCDing)
        {
            return;
        }

        //检测道具数量
        if (ItemManager.instance.GetItem(itemId).Count > 0)
        {
            //使用道具
            if (LTUIInterface.instance.mInf.UseProp(type, ref cdTime))
            {
                // Reached only when the game accepted the prop. It also wrote the cooldown length
                // into cdTime by ref, which timeRemain copies below.
                ItemManager.instance.UseItem((int)type, 1);
                //游戏内消耗统计
                GameDataManager.addCostItem(itemId, 1);
                timeRemain = cdTime;
                isCDing = true;
                Refresh();
            }

        }
        else
        {
            // Out of stock: magnets are offered in packs of 4, and every other prop in packs of 2.
            int nums = 0;
            if (type == PropType.Magnet)
                nums = 4;
            else
                nums = 2;

            Item buyItem = ItemManager.instance.GetItem(itemId);
            int priceID = buyItem.price;



            //记录玩家意图购买信息
            LogSender.SaveIntentPayInfo(PayReason.PackItemBuy, (int)itemId, -1, -1, PayPos.BattleUseProp, "");


            // The game stays paused through the dialog and purchase chain; each path shown here
            // resumes it before any retry of Use.
            LTUIInterface.instance.PauseGame();
            PayConfigItem priceConfig = PayConfigManager.getPayConfig(priceID);
            PayPrice price = PayTools.GetPrice(priceID);
            NoticeUI.Show("是否立即购买" + nums + LanguageManager.GetString("个") + buyItem.name + "?", delegate(bool result)
            {
                if (result)
                {
                    BuyProp((int)itemId, price, nums);
                }
                else
                {
                    LTUIInterface.instance.ResumeGame();
                }
            }, priceConfig);
        }
    }
    /// <summary>
    /// Money prices go straight to the payment flow. Other prices are paid in another item; when
    /// that item is short, price.lessBuyNum of it is bought first and the whole purchase is retried
    /// on success.
    /// </summary>
    private void BuyProp(int buyItemId, PayPrice price, int nums)
    {
        if (price.payType == PayType.Money)
        {
            PaymentManager.instance.StartBuyItem(-1, buyItemId, nums, BuyPropResult);
        }
        else
        {
            if (ItemManager.instance.UseItem(price.itemId, (int)price.payNum))
            {
                //扣费成功
                ItemManager.instance.AddItem(buyItemId, nums);

                BuyPropResult(true, -1, -1);
            }
            else
            {
                //物品不足,仍然走支付
                PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum,
                    delegate(bool result, int cid, int num)
                    {
                        if (result)
                        {
                            //支付宝支付成功
                            UnityEngine.Debug.Log("支付宝支付成功,开始购买道具");

                            //执行原来的购买
                            BuyProp(buyItemId, price, nums);
                        }
                        else
                        {
                            UnityEngine.Debug.Log("支付宝支付失败");

                            LTUIInterface.instance.ResumeGame();

                        }
                    });

            }
        }
    }
    /// <summary>
    /// On success, Use runs again, now with stock, so a bought prop is applied at once if the state
    /// and cooldown still allow it.
    /// </summary>
    void BuyPropResult(bool result, int cid, int num)
    {
        if (result)
        {
            LTUIInterface.instance.ResumeGame();
            //继续使用道具
            Use();
        }
        else
        {

            LTUIInterface.instance.ResumeGame();
        }

    }

    public void Refresh()
    {
       labPropNum.text = ItemManager.instance.GetItem(itemId).Count.ToString();
    }

    /// <summary>
    /// Clears the cooldown and fill and reloads the count; PropManger.Reset calls it for every
    /// registered item.
    /// </summary>
    public void Reset()
    {
        cdIcon.fillAmount = 0;
        isCDing = false;
        timeRemain = 0;
        Refresh();
    }
}
