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

    /// <summary>
    /// 武器: the weapon screen on the weapon of the role shown (role 100's is 850); its close comes
    /// back here with that role.
    /// </summary>
    public void OnWeaponClick()
    {
        Leave();
        DemoWeaponUI.Show(roleId - 100 + 850);
    }

    /// <summary>
    /// 神光棒: the device screen on the device of the role shown.
    /// </summary>
    public void OnDeviceClick()
    {
        Leave();
        DemoDevicePanel.Show(DeviceManager.instance.DeviceStartId + roleId - 100);
    }

    /// <summary>
    /// 宠物: the pet screen on the first pet; its close comes back here with role 100.
    /// </summary>
    public void OnPetClick()
    {
        Leave();
        PetChooseUI.Show((int)ItemID.PetStartId);
    }

    void Leave()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.DemoRolesPanel);
    }

    /// <summary>
    /// 角色礼包: the light-the-hero screen (LightATMPanel) over this one.
    /// </summary>
    public void OnRoleGiftClick()
    {
        MusicManager.instance.PlayBtnClick();
        LightATMPanel.Show();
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
