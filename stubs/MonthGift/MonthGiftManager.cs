// Stand-in for the carriers' monthly-gift SDK behind MonthGiftManager (an outside service): the
// player is on no carrier's monthly plan (MonthGiftType None), has no monthly gift and bought none;
// a buy click answers through the prize callback, on the next frame, that nothing was bought.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum MonthGiftTypeEnum { None, CMMonthly, CUMonthly }

public class MonthGiftCallbackParam
{
    public string title;
    public int chargeId;
    public int reqCode;
    public bool isGiftCharge;
    public Action<bool> OnPlayerCallback;
}

public static class MonthGiftManager
{
    static readonly Dictionary<MonthGiftTypeEnum, int> chargeIds = new Dictionary<MonthGiftTypeEnum, int>();
    static readonly List<Text> texts = new List<Text>();
    static readonly List<GameObject> buttons = new List<GameObject>();
    static Action<bool, bool> onPrize;
    static Action<MonthGiftCallbackParam> onRequestPay;

    public static MonthGiftTypeEnum MonthGiftType { get { return MonthGiftTypeEnum.None; } }

    public static void Initialize(Action<bool, bool> prizeCallback, Action<MonthGiftCallbackParam> requestPayCallback)
    {
        onPrize = prizeCallback;
        onRequestPay = requestPayCallback;
    }

    public static void SetMonthGiftChargeId(MonthGiftTypeEnum type, int chargeId) { chargeIds[type] = chargeId; }
    public static int GetMonthGiftChargeId(MonthGiftTypeEnum type, int defaultValue)
    {
        int id;
        return chargeIds.TryGetValue(type, out id) ? id : defaultValue;
    }

    public static bool GetHasMonthGift() { return false; }
    public static bool GetIsMonthGiftHasBuy() { return false; }

    public static void AddMonthGiftUIText(Text text) { texts.Add(text); }
    public static void RemoveMonthGiftUIText(Text text) { texts.Remove(text); }
    public static void AddMonthGiftUIButton(GameObject button) { buttons.Add(button); }
    public static void RemoveMonthGiftUIButton(GameObject button) { buttons.Remove(button); }

    public static void OnBuyMonthGiftButtonClick()
    {
        Debug.Log("[monthly gift] buy: no monthly plan, not bought");
        Action<bool, bool> prize = onPrize;
        if (prize != null) EngineLoop.Schedule(Time.time, () => prize(false, true));
    }
}
