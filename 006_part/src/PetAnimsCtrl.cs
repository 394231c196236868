using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宠物模型动画控制: on a pet's model. Plays the pet's UI animations (select, upgrade, evolve,
/// stay), shows the part of its evolution quality, and in the preview fires its skill: the
/// projectiles (ShowSkillMoveCtr, copies of skillPrefab) fly from firePos at the obstacles.
/// Each UI animation dispatches PetUIAnimChangeEvent.
/// </summary>
public class PetAnimsCtrl : MonoBehaviour
{
    public Animator petAnimator;

    [HowinInspectorLabel("选中动画循环间隔")]
    public float LoopSelectInterval = 3f;

    [HowinInspectorLabel("预览一次技能的时间")]
    public float LoopSkillTime = 3f;

    [HowinInspectorLabel("预览障碍物血量")]
    public int HitBlood = 5;

    // B, A, S 三个进化品质的部件
    public GameObject[] evoParts;

    // UI特效
    public GameObject uiEffect;

    // 技能子弹
    public GameObject skillPrefab;

    public Transform firePos;

    private List<ShowSkillMoveCtr> skillCtrs = new List<ShowSkillMoveCtr>();

    public void Init()
    {
        if (petAnimator == null)
            petAnimator = GetComponentInChildren<Animator>();
        HideUIEffect();
        Play(PetAnimState.UIIdle);
    }

    /// <summary>
    /// 选中动画; showEffect also shows the UI effect.
    /// </summary>
    public void PlayUISelect(int petId, bool showEffect = false)
    {
        if (showEffect && uiEffect != null)
            uiEffect.SetActive(true);
        Play(PetAnimState.BeTap1);
    }

    public void PlayUpgrade(int petId)
    {
        Play(PetAnimState.LevelUp);
    }

    public void PlayEvo(int petId)
    {
        Play(PetAnimState.Born);
    }

    public void PlayStay(int petId)
    {
        Play(PetAnimState.UIIdle1);
    }

    public void HideUIEffect()
    {
        if (uiEffect != null)
            uiEffect.SetActive(false);
    }

    /// <summary>
    /// 显示进化品质对应的部件
    /// </summary>
    public void ShowEvoPart(PetEvoQuality quality)
    {
        if (evoParts == null)
            return;
        for (int i = 0; i < evoParts.Length; i++)
        {
            evoParts[i].SetActive(i == (int)quality);
        }
    }

    /// <summary>
    /// 预览技能: skillIndex is the pet's one-based index (pet 31 is 1). Fires the active skill's
    /// projectiles, one every m_PartisInterval.
    /// </summary>
    public void PlaySkill(int skillIndex)
    {
        ResetAllSkillCtr();
        if (petAnimator != null)
            petAnimator.Play("Skill");
        StartCoroutine(FireSkill(skillIndex));
    }

    IEnumerator FireSkill(int skillIndex)
    {
        PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute(skillIndex - 1);
        PetSkill skill = attribute.GetSkill(0);
        int count = skill.GetSkillPartisCount(attribute.m_EvoLevel);
        Transform from = firePos != null ? firePos : transform;
        for (int i = 0; i < count; i++)
        {
            ShowSkillMoveCtr ctr = GetSkillCtr();
            ctr.transform.position = from.position;
            ctr.transform.rotation = from.rotation;
            ctr.Init(i, skill.m_Duration);
            yield return new WaitForSeconds(skill.m_PartisInterval);
        }
    }

    ShowSkillMoveCtr GetSkillCtr()
    {
        foreach (ShowSkillMoveCtr c in skillCtrs)
        {
            if (c != null && c.isAvailable)
                return c;
        }
        GameObject go = Instantiate(skillPrefab) as GameObject;
        // the template is hidden: the copy wakes here (and waits for Init)
        go.SetActive(true);
        ShowSkillMoveCtr ctr = go.GetComponent<ShowSkillMoveCtr>();
        skillCtrs.Add(ctr);
        return ctr;
    }

    /// <summary>
    /// 恢复技能子弹: stops firing and hides the projectiles for the next preview.
    /// </summary>
    public void ResetAllSkillCtr()
    {
        StopAllCoroutines();
        foreach (ShowSkillMoveCtr c in skillCtrs)
        {
            if (c == null)
                continue;
            c.enabled = false;
            c.gameObject.SetActive(false);
            c.isAvailable = true;
        }
    }

    void Play(PetAnimState state)
    {
        if (petAnimator != null)
            petAnimator.Play(state.ToString());
        GameEventDispatcher.dispatcherEvent(PetUIAnimChangeEvent.TAG, new PetUIAnimChangeEvent(state));
    }

    void OnDestroy()
    {
        foreach (ShowSkillMoveCtr c in skillCtrs)
        {
            if (c != null)
                Destroy(c.gameObject);
        }
    }
}
