using UnityEngine;

/// <summary>
/// 界面人物动画控制: on a role's model in the menus (roles, weapons, devices, previews, VIP). Plays
/// the role's UI animations on its Animator: idle, select (the role index picks the clip),
/// wings, upgrade, and in the preview the weapon and device skills; shows or hides the weapon and
/// the effects. The preview's obstacles take HitBlood_weapon / HitBlood_device hits.
/// </summary>
public class UIAnimatorControl : MonoBehaviour
{
    public Animator animator;

    [HowinInspectorLabel("选中动画循环间隔")]
    public float LoopSelectInterval = 5f;

    [HowinInspectorLabel("预览一次武器技能的时间")]
    public float WeaponLoopTime = 4f;

    [HowinInspectorLabel("预览一次神光棒技能的时间")]
    public float DeviceLoopTime = 4f;

    [HowinInspectorLabel("武器预览障碍物血量")]
    public int HitBlood_weapon = 3;

    [HowinInspectorLabel("神光棒预览障碍物血量")]
    public int HitBlood_device = 5;

    // 武器模型、武器特效、人物特效、出场特效
    public GameObject[] weapons;
    public GameObject[] weaponParticles;
    public GameObject[] roleParticles;
    public GameObject[] openParticles;

    void Awake()
    {
        if (animator == null)
            animator = GetComponentInChildren<Animator>();
    }

    public void PlayIdle(int roleIndex)
    {
        Play("UIRolesIdle" + (roleIndex + 1));
    }

    /// <summary>
    /// 选中动画: isNext tells from which side the role came in; showParticle shows the role's
    /// effects.
    /// </summary>
    public void PlaySelect(int roleIndex, bool isNext = true, bool playSound = true, bool showParticle = true)
    {
        SetActive(roleParticles, showParticle);
        Play("UISelect" + (roleIndex + 1));
    }

    public void PlaySelectNow(int roleIndex)
    {
        PlaySelect(roleIndex, true, false, false);
    }

    public void PlayWingSelect(int roleIndex, bool isNext, bool showParticle)
    {
        SetActive(roleParticles, showParticle);
        Play("UIWingSelect" + (roleIndex + 1));
    }

    public void PlayUpgrade(int roleId)
    {
        Play("UIUpgrade");
    }

    public void ShowEffect()
    {
        SetActive(openParticles, true);
    }

    /// <summary>
    /// 拿出或收起武器
    /// </summary>
    public void EquipWeapon(bool isEquip)
    {
        SetActive(weapons, isEquip);
        if (animator != null)
            animator.SetBool("EquipWeapon", isEquip);
    }

    public void PlayPlayerWeaponSkillAni()
    {
        Play("UIWeaponSkill");
    }

    public void PlayDeviceSkill(int deviceId)
    {
        Play("UIDeviceSkill" + (deviceId % 100 + 1));
    }

    public void ResetWeaponSkillCtr()
    {
        HideWeaponParticle();
        PlayIdle(0);
    }

    public void ResetDeviceSkillCtr()
    {
        PlayIdle(0);
    }

    public void HideWeaponParticle()
    {
        SetActive(weaponParticles, false);
    }

    public void HideRoleParticle()
    {
        SetActive(roleParticles, false);
    }

    public void HideOpenParticle()
    {
        SetActive(openParticles, false);
    }

    void Play(string state)
    {
        if (animator != null)
            animator.Play(state);
    }

    static void SetActive(GameObject[] objs, bool isActive)
    {
        if (objs == null)
            return;
        foreach (GameObject obj in objs)
            obj.SetActive(isActive);
    }
}
