using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗力界面: the fight preparation screen with the chosen role's fight value; the weapon, device
/// and pet screens opened from it (OpenUIFrom.UIFight) come back to it.
/// </summary>
public class UIFightValuePanel : IptvPanel
{
    public static UIFightValuePanel instance;

    public Text FightValueLbl;//战斗力
    public SimpleTweenAni ShowAni;//入场动画

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示战斗力界面: useAni plays the entry animation; without it the panel is put straight in
    /// place.
    /// </summary>
    public static void Show(int roleId, bool useAni = true)
    {
        UIManager.instance.ShowPanel(PanelNames.UIFightValuePanel, 0);
        instance.FightValueLbl.text = RolePropertyManager.instance.GetRoleProperty(roleId).FightValue + "";
        if (useAni)
            instance.ShowAni.PlayForward();
        else
            instance.ShowAni.transform.localPosition = instance.ShowAni.to;
    }
}
