// Stand-in for the billing SDK behind PaymentManager (an outside service): nothing is ever paid,
// every purchase answers failure through the caller's callback on the next frame; only a test may
// set paidForTests, and then purchases answer success (the SDK grants nothing itself). It knows no
// charge points, has no internet and the player is not an operator's user.
using UnityEngine;

public delegate void PayResultCallback(bool bResult, int chargeId, int num);

public class PaymentManager
{
    public static readonly PaymentManager instance = new PaymentManager();
    public readonly PaymentSdk paymentSdk = new PaymentSdk();
    public bool paidForTests;

    void Answer(string what, PayResultCallback callback, int chargeId, int num)
    {
        bool paid = paidForTests;
        Debug.Log("[billing] " + what + (paid ? ": paid (test)" : ": not paid"));
        if (callback != null) EngineLoop.Schedule(Time.time, () => callback(paid, chargeId, num));
    }

    public void StartBuyItem(int reqCode, int itemId, int count, PayResultCallback callback)
    {
        Answer("StartBuyItem item " + itemId + " x" + count, callback, -1, count);
    }
    public void StartPayByTag(int reqCode, string tag, int count, PayResultCallback callback)
    {
        Answer("StartPayByTag " + tag + " x" + count, callback, -1, count);
    }
    public void StartUpgrade(int reqCode, int targetLevel, int itemId, PayResultCallback callback)
    {
        Answer("StartUpgrade item " + itemId + " to level " + targetLevel, callback, -1, targetLevel);
    }
    public void StartOneUpgrade(int reqCode, int itemId, PayResultCallback callback)
    {
        Answer("StartOneUpgrade item " + itemId, callback, -1, -1);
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
