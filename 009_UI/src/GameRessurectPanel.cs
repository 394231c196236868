using System;
using UnityEngine;

/// <summary>
/// 复活界面: offered when the player dies in a level. Each time it shows (and when the VIP panel
/// opened over it closes, a VIP level may have been bought) it shows the free VIP revive if one is
/// left today, otherwise the paid one; giving up ends the run as a failed result.
/// </summary>
public class GameRessurectPanel : MonoBehaviour
{
    public static GameRessurectPanel instance;

    public GameObject FreeResurrectBtn;//VIP免费复活
    public GameObject PayResurrectBtn;//付费复活

    void Awake()
    {
        instance = this;
    }

    public void OnEnable()
    {
        bool free = VipManager.instance.CanVipResurrectToday();
        FreeResurrectBtn.SetActive(free);
        PayResurrectBtn.SetActive(!free);
    }

    /// <summary>
    /// VIP免费复活: today's count goes up (a new day starts it again at 1) and the time is kept.
    /// </summary>
    public void OnFreeResurrect()
    {
        VipManager vip = VipManager.instance;
        DateTime now = DateTime.Now;
        vip.TodayFreeResurrectCount = (vip.LastFreeResurrectTime.Date == now.Date ? vip.TodayFreeResurrectCount : 0) + 1;
        vip.LastFreeResurrectTime = now;
        Resurrect();
    }

    /// <summary>
    /// 付费复活: paid through the price table; unpaid, the player stays dead and is told so.
    /// </summary>
    public void OnPayResurrect()
    {
        PayTools.BuyItem(PayCodes.PAY_RESURRECT, PayCodes.PAY_RESURRECT, 1, PayPos.BattleUseProp, OnPayResult);
    }

    void OnPayResult(bool result)
    {
        if (result)
            Resurrect();
        else
            UIManager.instance.showAlertTip(LanguageManager.GetString("复活失败！"));
    }

    void Resurrect()
    {
        UIManager.instance.HidePanel(PanelNames.GameResurrectPanel);
        LTUIInterface.instance.mInf.Resurrection();
    }

    /// <summary>
    /// 放弃: the run ends as a failed result (negative points).
    /// </summary>
    public void OnGiveUp()
    {
        UIManager.instance.HidePanel(PanelNames.GameResurrectPanel);
        ModelLevelManager.instance.GameFinish(-1);
    }
}
