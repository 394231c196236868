using UnityEngine;

/// <summary>
/// 选人界面 (DemoRolesPanel): the roles screen over the 3D preview stage. The stage puts the chosen
/// role's model there and hands its animator over (roleAnimCtl, tempPlayTime); while the role is
/// not in its upgrade idle, its select animation replays every LoopSelectInterval seconds.
/// </summary>
public class RolesPanel : IptvPanel
{
    public static RolesPanel instance;

    /// <summary>
    /// 是否显示角色礼包按钮: off once the last video role's reward has been shown (LightATMPanel).
    /// </summary>
    public static bool isShowRoleGift = true;

    public UIAnimatorControl roleAnimCtl;
    public float tempPlayTime = 3f;
    public bool IsInUpgradeIdle = false;

    public GameObject RoleGiftBtn;//角色礼包按钮
    public SimpleTweenAni[] BottBtnAnis;//底部按钮动画

    private int roleId = 100;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示选人界面: roleId is shown on the stage; isNext tells from which side it comes in.
    /// </summary>
    public static void Show(int _roleId, bool isNext)
    {
        UIManager.instance.ShowPanel(PanelNames.DemoRolesPanel, 0);
        instance.roleId = _roleId;
        instance.CheckIsShowRoleGift();
        DemoSceneManager.instance.SetIsNextModel(isNext);
        DemoSceneManager.instance.SetChoiceRole(_roleId);
    }

    void Update()
    {
        if (roleAnimCtl == null || IsInUpgradeIdle)
            return;
        tempPlayTime -= Time.deltaTime;
        if (tempPlayTime <= 0)
        {
            tempPlayTime = roleAnimCtl.LoopSelectInterval;
            roleAnimCtl.PlaySelectNow(roleId - 100);
        }
    }

    public void CheckIsShowRoleGift()
    {
        RoleGiftBtn.SetActive(isShowRoleGift);
    }

    /// <summary>
    /// 底部按钮入场动画: played when the stage's bottom animation ends.
    /// </summary>
    public void PlayBottBtnInitAni()
    {
        foreach (SimpleTweenAni ani in BottBtnAnis)
            ani.PlayForward();
    }
}
