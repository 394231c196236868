// Stand-in for the billing SDK behind PaymentManager (an outside service): nothing is ever paid,
// every purchase answers failure through the caller's callback on the next frame; only a test may
// set paidForTests, and then purchases answer success (the SDK grants nothing itself). It knows no
// charge points, has no internet and the player is not an operator's user.
// The game registers its listeners at boot, and the SDK asks them as it would: a top-up of the
// game's own currency (diamonds, item 1; coins, item 2) first asks OnCostCurrencyListener.OnCost;
// every purchase asks OnStartPayListener.OnStart (true: the game takes the purchase over and
// answers through its callback), then OnPaymentCallBack.ShowConfirm (cancel: not bought); an
// equipment upgrade tells EquipInf the item (reason UpEquip). The cost listener and EquipInf are
// the game's interfaces (over the game's ItemID, CallBack_Void_B, PayReason), held as objects and
// called by name.
using System;
using System.Reflection;
using UnityEngine;

public delegate void PayResultCallback(bool bResult, int chargeId, int num);

public class PaymentManager
{
    public static readonly PaymentManager instance = new PaymentManager();
    public readonly PaymentSdk paymentSdk = new PaymentSdk();
    public bool paidForTests;

    OnStartPayListener startPayListener;
    OnPaymentCallBack paymentCallBack;
    object costCurrencyListener;
    object equipInf;

    public void SetOnStartPayListener(OnStartPayListener listener) { startPayListener = listener; }
    public void SetOnPaymentCallBack(OnPaymentCallBack listener) { paymentCallBack = listener; }
    public void SetOnCostCurrencyListener(object listener) { costCurrencyListener = listener; }
    public void SetEquipInf(object inf) { equipInf = inf; }

    void Answer(string what, PayResultCallback callback, int chargeId, int num)
    {
        bool paid = paidForTests;
        Debug.Log("[billing] " + what + (paid ? ": paid (test)" : ": not paid"));
        if (callback != null) EngineLoop.Schedule(Time.time, () => callback(paid, chargeId, num));
    }

    void Refuse(string what, PayResultCallback callback, int chargeId, int num)
    {
        Debug.Log("[billing] " + what + ": cancelled");
        if (callback != null) EngineLoop.Schedule(Time.time, () => callback(false, chargeId, num));
    }

    // OnStart, then the confirm, then the (unpaid) answer
    void Pay(int reqCode, string what, PayResultCallback callback, int num)
    {
        Action<bool> confirmed = ok => { if (ok) Answer(what, callback, -1, num); else Refuse(what, callback, -1, num); };
        Action confirm = () =>
        {
            if (paymentCallBack == null) confirmed(true);
            else paymentCallBack.ShowConfirm(reqCode, -1, new ConfirmListener(confirmed));
        };
        if (startPayListener != null && startPayListener.OnStart(-1, (ok, unused) => { if (ok) confirm(); else confirmed(false); })) return;
        confirm();
    }

    // a game's interface method called by name, a bool callback handed over as its delegate type
    static void Call(object target, string method, params object[] args)
    {
        MethodInfo m = target.GetType().GetMethod(method);
        ParameterInfo[] ps = m.GetParameters();
        for (int i = 0; i < args.Length; i++)
        {
            Type t = ps[i].ParameterType;
            if (args[i] is Action<bool> && t != typeof(Action<bool>))
                args[i] = Delegate.CreateDelegate(t, args[i], typeof(Action<bool>).GetMethod("Invoke"));
            else if (t.IsEnum)
                args[i] = args[i] is string ? Enum.Parse(t, (string)args[i]) : Enum.ToObject(t, args[i]);
        }
        m.Invoke(target, args);
    }

    class ConfirmListener : OnConfirmPaymentListener
    {
        readonly Action<bool> done;
        public ConfirmListener(Action<bool> done) { this.done = done; }
        public void OnCancel() { done(false); }
        public void OnConfirm() { done(true); }
    }

    public void StartBuyItem(int reqCode, int itemId, int count, PayResultCallback callback)
    {
        string what = "StartBuyItem item " + itemId + " x" + count;
        if ((itemId == 1 || itemId == 2) && costCurrencyListener != null)
        {
            Action<bool> onCost = ok => { if (ok) Pay(reqCode, what, callback, count); else Refuse(what, callback, -1, count); };
            Call(costCurrencyListener, "OnCost", reqCode, itemId, count, null, onCost);
            return;
        }
        Pay(reqCode, what, callback, count);
    }
    public void StartPayByTag(int reqCode, string tag, int count, PayResultCallback callback)
    {
        Pay(reqCode, "StartPayByTag " + tag + " x" + count, callback, count);
    }
    public void StartUpgrade(int reqCode, int targetLevel, int itemId, PayResultCallback callback)
    {
        if (equipInf != null) Call(equipInf, "SetShowSpecialUserBuyItem", itemId, "UpEquip");
        Pay(reqCode, "StartUpgrade item " + itemId + " to level " + targetLevel, callback, targetLevel);
    }
    public void StartOneUpgrade(int reqCode, int itemId, PayResultCallback callback)
    {
        if (equipInf != null) Call(equipInf, "SetShowSpecialUserBuyItem", itemId, "UpEquip");
        Pay(reqCode, "StartOneUpgrade item " + itemId, callback, -1);
    }

    // The table is empty; only the consumable-currency packs answer an entry (no price known),
    // because the store reads their price without a null check.
    public chargeConfig getChargeConfig(ChargeType type, int itemId, int count)
    {
        if (type != ChargeType.CONSUMABLE_CURRENCY) return null;
        return new chargeConfig { chargeId = -1, money = 0f, desc = "", isGift = false };
    }
    public chargeConfig getChargeItem(int chargeId) { return null; }
    public ChargeItem FindChargeItemByTag(string tag) { return null; }
    public ChargeItem getNearChargeItem() { return null; }
    public ChargeItemContent getNearChargeItemContent() { return null; }
    public float getChargeCount() { return 0f; }
    public float getChargePriceCountForToday() { return 0f; }
    public bool IsNeedShowMonthGiftUI(float money) { return false; }
}

public class PaymentSdk
{
    public bool isHaveInternet { get { return false; } }
    public bool isCUCard() { return false; }
    public void SetMobileNet(bool on) { Debug.Log("[billing] SetMobileNet " + on + ": no network here"); }
    public void InitOperator() { }
    public bool haveMoreGame() { return false; }
    public void startMoreGame() { Debug.Log("[billing] startMoreGame"); }
    public string getHelp() { return ""; }
    public string getAbout() { return ""; }
}
