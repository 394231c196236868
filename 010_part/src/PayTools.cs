/*
 * Routes in-game purchases and upgrades. GetPrice turns a pay-config entry into a PayPrice.
 * BuyItem, UpgradeItem, UpgradeMaxLevel and UpgradeMaxItem then pay with fragments, an in-game
 * currency item or real money through PaymentManager, and apply the result through ItemManager.
 * The pending request lives in static fields that the result handlers read, so a new call
 * overwrites the state of one still waiting. When currency runs short, a currency purchase is
 * started and, on success, the original request is repeated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    public class PayTools
    {
        /// <summary>
        /// buyNum holds a count for purchases and a target level for upgrades. UpgradeMaxLevel sets
        /// only buyItemid and buyNum, leaving priceId and curPosPos from the previous call.
        /// </summary>
        static int buyItemid;
        static int buyNum;
        static int priceId;
        static PayPos curPosPos;

        private CallBack_Void_B costCallBack;

        /// <summary>
        /// Set when currency runs short so that other code can offer a special-user purchase for
        /// this item and reason.
        /// </summary>
        public static int SpecialUser_BuyItemID = 0;

        public static PayReason SpecialUser_PayReason = PayReason.NormalBuyItem;

        public static bool Is_ShowSpecialUserBuyItem = false;

        /// <summary>
        /// 获取计费点的价格
        /// </summary>
        /// <param name="priceId">计费点id</param>
        public static PayPrice GetPrice(int priceId)
        {
            PayPrice priceData = new PayPrice();
            PayConfigItem payData = PayConfigManager.getPayConfig(priceId);

            // Fragment payment is decided separately from the currency branch below, so one price
            // can offer both.
            if (payData.priceInFragment > 0)
            {
                priceData.canUseFrag = true;
                priceData.fragId = payData.buyInFragmentId;
                priceData.fragCount = payData.priceInFragment;
            }
            else
            {
                priceData.canUseFrag = false;
            }

            // Prices are checked in the order coin, diamond, money, and the first positive one
            // wins; a config with coin 50 and diamond 10 charges 50 of item 2.
            if (payData.priceInCoin > 0)
            {
                priceData.payType = PayType.Currency;
                priceData.itemId = 2;
                priceData.payNum = payData.priceInCoin;
                priceData.lessBuyNum = payData.priceInLess;
            }
            else if (payData.priceInDiamond > 0)
            {
                priceData.payType = PayType.Currency;
                priceData.itemId = 1;
                priceData.payNum = payData.priceInDiamond;
                priceData.lessBuyNum = payData.priceInLess;
            }
            else if (payData.priceInMoney > 0)
            {
                priceData.payType = PayType.Money;
                // Money prices leave itemId and lessBuyNum at their default of 0.
                priceData.payNum = payData.priceInMoney;
            }
            else
            {
                // With no positive price the type is none, which BuyItem grants without charging.
                priceData.payType = PayType.none;
            }
         

            return priceData;
        }
        //购买商品
        public static void BuyItem(int _buyItemid, int _priceId, int _num, PayPos pos, CallBack_Void_B _callBack = null)
        {
            //设置数据
            LogSender.SaveIntentPayInfo(PayReason.NormalBuyItem, _buyItemid, _num, -1, pos, "");
            // The request is stored before any payment starts because the result handlers take the
            // item and count from these fields, not from their own arguments.
            buyItemCallBack = _callBack;
            buyItemid = _buyItemid;
            buyNum = _num;
            priceId = _priceId;
            curPosPos = pos;
            //获取数据
            PayPrice priceData = GetPrice(_priceId);

            if (priceData.canUseFrag)
            {
                // Fragments are tried first; if UseItem succeeds, the purchase completes without
                // touching currency.
                if (ItemManager.instance.UseItem(priceData.fragId, priceData.fragCount))
                {
                    BuyItemReslt(true, -1, _num);
                    return;
                }
                // If fragments are short and there is no other price, the flow ends with an alert
                // and the callback is not called.
                if (priceData.payType == PayType.none)
                {
                    UIManager.instance.showAlertTip(LanguageManager.GetString("碎片不足"));
                    return;
                }
            }

            //当价格是money时
            if (priceData.payType == PayType.Money)
            {
                // Real-money results go to MoneyBuyItemReslt, which only reports to the callback
                // and does not add the item itself.
                PaymentManager.instance.StartBuyItem(-1, _buyItemid, _num, MoneyBuyItemReslt);
            }
            //当价格是其它数字货币时
            else if (priceData.payType == PayType.none)
            {
                BuyItemReslt(true, -1, _num);
            }
            else
            {
                // The float price is cast to int here, dropping any fraction.
                if (ItemManager.instance.UseItem(priceData.itemId, (int)priceData.payNum))
                {
                    BuyItemReslt(true, -1, _num);
                }
                else
                {
                    //缺少货币时，若货币不足弹出购买货币面板，否则按照特惠用户购买
                    SetShowSpecialUserBuyItem(buyItemid, PayReason.NormalBuyItem);
                    // Buys lessBuyNum of the missing currency. LackOfCurrency then reruns BuyItem
                    // with the stored request, repeating every check, fragments included.
                    PaymentManager.instance.StartBuyItem(-1, priceData.itemId, priceData.lessBuyNum, LackOfCurrency);
                }

            }
        }

        static CallBack_Void_B buyItemCallBack;
        public static void MoneyBuyItemReslt(bool result, int cid, int num)
        {
            Debug.Log("result is " + result + "  cid is " + cid + "  num is " + num);
            if (result)
            {
                if (buyItemCallBack != null)
                {
                    buyItemCallBack(true);
                }
            }
            else
            {
                if (buyItemCallBack != null)
                {
                    buyItemCallBack(false);
                }
            }
        }
        public static void BuyItemReslt(bool result, int cid, int num)
        {
            Debug.Log("result is " + result + "  cid is " + cid + "  num is " + num);
            if (result)
            {
                // The granted count comes from buyNum; the num argument is only logged.
                ItemManager.instance.AddItem(buyItemid, buyNum);
                if (buyItemCallBack != null)
                {
                    buyItemCallBack(true);
                }
            }
            else
            {
                if (buyItemCallBack != null)
                {
                    buyItemCallBack(false);
                }
            }
        }
        public static void LackOfCurrency(bool result,int cid,int num)
        {
            if (result)
            {
                // The retry passes the saved callback along, so the caller still hears the final
                // outcome.
                BuyItem(buyItemid, priceId, buyNum, curPosPos, buyItemCallBack);
            }
            else
            {
                if (buyItemCallBack != null)
                {
                    buyItemCallBack(false);
                }
            }
        }

        static CallBack_Void_B upgradeCallBack;
        //来购买物品升级
        public static void UpgradeItem(int _upgradeItemID, int _priceID, int _targetLevel, PayPos pos, CallBack_Void_B _callBack = null)
        {
            buyItemid = _upgradeItemID;
            priceId = _priceID;
            buyNum = _targetLevel;
            curPosPos = pos;
            upgradeCallBack = _callBack;
            LogSender.SaveIntentPayInfo(PayReason.UpGradeItem, _upgradeItemID, _targetLevel, -1, pos, "");
            PayPrice priceData = GetPrice(_priceID);

            // Item 100 with target level 2 is upgraded straight away, with no payment or price
            // check.
            if (buyItemid == 100 && _targetLevel == 2)
            {
                UpgradeItenResult(true, -1, -1);
            }
            else if(priceData.payType == PayType.Money)
                PaymentManager.instance.StartUpgrade(-1, _targetLevel, _upgradeItemID, UpgradeItenResult);
            else
            {
                if (ItemManager.instance.UseItem(priceData.itemId, (int)priceData.payNum))
                {
                    // When GetItem reports a count of 0, one copy is added before the level is
                    // applied.
                    if (ItemManager.instance.GetItem(buyItemid).Count == 0)
                    {
                        ItemManager.instance.AddItem(buyItemid, 1);
                    }
                    UpgradeItenResult(true, -1, -1);
                }
                else
                {
                    //缺少货币时，若货币不足弹出购买货币面板，否则按照特惠用户购买
                    SetShowSpecialUserBuyItem(buyItemid, PayReason.UpGradeItem);
                    // Unlike BuyItem, this buys exactly payNum of the currency rather than
                    // lessBuyNum before retrying.
                    PaymentManager.instance.StartBuyItem(-1, priceData.itemId, (int)priceData.payNum, UpgradeLackOfCurrency);
                }
            }
        }
        public static void UpgradeLackOfCurrency(bool result, int cid, int num)
        {
            // A failed currency purchase calls neither the retry nor upgradeCallBack.
            if (result)
            {
                UpgradeItem(buyItemid, priceId, buyNum, curPosPos, upgradeCallBack);
            }
        }
        public static void UpgradeItenResult(bool result,int cid, int level)
        {
            Debug.Log("result is " + result + "  cid is " + cid + "  num is " + level);
            if (result)
            {
                // The applied level comes from buyNum; the level argument is only logged.
                ItemManager.instance.UpgradeItemTo(buyItemid, buyNum);
                if (upgradeCallBack != null)
                {
                    upgradeCallBack(true);
                }
            }
        }


        //一键升级最大等级
        static CallBack_Void_B maxLevelCallBack;
        /// <summary>
        /// Uses its own maxLevelCallBack, so it does not disturb the callback of a pending
        /// UpgradeItem or BuyItem.
        /// </summary>
        public static void UpgradeMaxLevel(int itemid, int maxLevel, int _priceId, PayPos pos, CallBack_Void_B _callBack = null)
        {
            buyItemid = itemid;
            buyNum = maxLevel;
            maxLevelCallBack = _callBack;
            //获取数据
            PayPrice priceData = GetPrice(_priceId);
            LogSender.SaveIntentPayInfo(PayReason.UpGradeItem, itemid, maxLevel, -1, pos, "");
            if (priceData.payType == PayType.Money)
                PaymentManager.instance.StartOneUpgrade(-1, itemid, OnUpgradeMaxResult);
            else
            {
                if (ItemManager.instance.UseItem(priceData.itemId, (int)priceData.payNum))
                {
                    OnUpgradeMaxResult(true, -1, -1);
                }
                else
                {
                    // The retry closure captures itemid, maxLevel, _priceId and pos, so only the
                    // callback is re-read from the shared field.
                    PaymentManager.instance.StartBuyItem(-1, priceData.itemId, priceData.lessBuyNum,
                        (result, cid, num) =>
                        {
                            if(result)
                                UpgradeMaxLevel(itemid, maxLevel, _priceId,pos, maxLevelCallBack);
                        });
                }
            }
        }

        public static void UpgradeMaxItem(int _upgradeItemID, int _priceID, int _targetLevel, PayPos pos, CallBack_Void_B _callBack = null)
        {
            buyItemid = _upgradeItemID;

            priceId = _priceID;

            buyNum = _targetLevel;

            curPosPos = pos;

            upgradeCallBack = _callBack;
            // For ids 1100 to 1106 the logged intent records targetLevel + 1, while the level
            // actually applied is still _targetLevel.
            if ((buyItemid < 1107) && (buyItemid >= 1100))
            {
                LogSender.SaveIntentPayInfo(PayReason.UpGradeItem, _upgradeItemID, _targetLevel + 1, -1, pos, "");
            }
            else
            {
                LogSender.SaveIntentPayInfo(PayReason.UpGradeItem, _upgradeItemID, _targetLevel, -1, pos, "");
            }
            PayPrice priceData = GetPrice(_priceID);
            // Money upgrades report to UpgradeItenResult, sharing upgradeCallBack and buyNum with
            // UpgradeItem.
            if (priceData.payType == PayType.Money)
                PaymentManager.instance.StartOneUpgrade(-1, _upgradeItemID, UpgradeItenResult);
            else
            {
                if (ItemManager.instance.UseItem(priceData.itemId, (int)priceData.payNum))
                {
                    if (ItemManager.instance.GetItem(buyItemid).Count == 0)
                    {
                        ItemManager.instance.AddItem(buyItemid, 1);
                    }
                    UpgradeItenResult(true, -1, -1);
                }
                else
                {
                    // On a successful currency purchase, the closure repeats the call with its own
                    // captured arguments, including the original callback.
                    PaymentManager.instance.StartBuyItem(-1, priceData.itemId, (int)priceData.payNum,
                        (result, cid, num) => 
                             {   
                                 if(result)
                                     PayTools.UpgradeMaxItem(_upgradeItemID, _priceID, _targetLevel, pos, _callBack);
                             }
                        );
                }
            }
        }

        private void UpgradeMaxItemLackOfCurrency(bool result, int cid, int num)
        {
        }

        public static void OnUpgradeMaxResult(bool result,int cid,int level)
        {
            if (result)
            {
                // Sets the item to buyNum as the maximum level, regardless of the level argument.
                ItemManager.instance.UpgradeItemTo(buyItemid, buyNum);
                if (maxLevelCallBack != null)
                {
                    maxLevelCallBack(result);
                }
            }
        }

        /// <summary>
        /// 直接向玩家背包里添加物品
        /// </summary>
        /// <param name="items">物品的列表</param>
        public static void AddItems(List<Item> items)
        {
            // Builds one alert line per item as name+count; a Sword with count 3 gives "Sword+3".
            // An empty list still shows an alert with empty text.
            string str = "";
            foreach (Item cell in items)
            {
                ItemManager.instance.AddItem(cell.itemId, cell.Count);
                str += cell.name + "+" + cell.Count + "\n";
            }
            UIManager.instance.showAlertTip(str);
        }

        //支付(用于计费点)
        public void CostPrice(int _priceID, CallBack_Void_B _callBack)
        {

        }

        private void CostPriceResult(bool result)
        {

        }


        /// <summary>
        /// 设置显示特惠用户购买
        /// </summary>
        /// <param name="_itemId">购买的物品ID</param>
        /// <param name="_reason">购买的理由</param>
        public static void SetShowSpecialUserBuyItem(int _itemId, PayReason _reason)
        {
            // Records the item and reason for a special-user offer.
            Is_ShowSpecialUserBuyItem = true;
            SpecialUser_BuyItemID = _itemId;
            SpecialUser_PayReason = _reason;
        }

        /// <summary>
        /// 初始化特惠用户购买信息
        /// </summary>
        public static void InitShowSpecialUserBuyItem()
        {
            // Only the flag is reset; SpecialUser_BuyItemID and SpecialUser_PayReason keep their
            // last values.
            Is_ShowSpecialUserBuyItem = false;
        }
    }

    /// <summary>
    /// 价格类型
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// 货币
        /// </summary>
        Currency,

        /// <summary>
        /// 米
        /// </summary>
        Money,

        /// <summary>
        /// 无价格
        /// </summary>
        none,

        /// <summary>
        /// Jewel and Item share Currency's value, so they compare equal to it and to each other.
        /// </summary>
        Jewel = Currency,
        Item = Currency
    }

    /// <summary>
    /// 价格数据体
    /// </summary>
    public class PayPrice
    {
        public PayType payType;

        public int itemId;

        /// <summary>
        /// Stored as float but cast to int wherever it is charged.
        /// </summary>
        public float payNum;

        public bool canUseFrag;

        public int fragId;

        public int fragCount;

        /// <summary>
        /// This is the amount of currency bought when the player is short in BuyItem and
        /// UpgradeMaxLevel.
        /// </summary>
        public int lessBuyNum;

        public string payTag;

        /// <summary>
        /// Builds a single-currency price from an item: its id is the currency, and its count is
        /// both the price and the top-up amount.
        /// </summary>
        public PayPrice(Item item)
        {
            this.payType = PayType.Currency;
            this.itemId = item.itemId;
            this.payNum = item.Count;
            this.lessBuyNum = item.Count;
            this.canUseFrag = false;
        }

        public PayPrice()
        {

        }
    }
