/*
 * Plays the current role's skill cutscene. OnEnable fires SkillTrigger, sets RoleID on mainAnim
 * and the optional camera animator, optionally plays the legacy camera clip, and resets part2Step.
 * Each frame spent in a Skill-tagged state, Update spawns any particles that are due; once
 * normalizedTime passes endTime, it calls OnCGEnd and destroys this object.
 */
using UnityEngine;

public class PlayerSkillCGCtrl : LevelCGCtrl
{
    //移动镜头动画
    public Animation camAnim;
    public Animator camAnimator;
    public AnimationClip camAnimClip;

    //粒子列表:包含了粒子特效，生成时间，所在parent容器
    public ATMParticleConfig[] ATMParticleConfigs;

    public float endTime;

    //动画第二部分当前索引
    int part2Step;
    public void OnEnable()
    {
        mainAnim.SetTrigger("SkillTrigger");
        int roleId = GameDataManager.getCurrentRoleIndex();
        // The Animator parameter is the role index plus one, so role index 0 becomes RoleID 1.
        mainAnim.SetInteger("RoleID", roleId+1);
        if(camAnim!=null)
            camAnim.Play(camAnimClip.name);
        if (camAnimator != null)
            camAnimator.SetInteger("RoleID", roleId + 1);
        part2Step = 0;
    }
    
    public void Update()
    {
        if (mainAnim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
        {
            if(mainAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > endTime)
            {
                if (OnCGEnd != null)
                    OnCGEnd();
                Destroy(gameObject);
            }
            // Destroy takes effect at the end of the frame, so particles still spawn in the frame
            // the cutscene ends.
            UpdateATMPart2();
        }
    }

    /// <summary>
    /// Spawns at most one config per frame, in array order, once normalizedTime passes that
    /// config's time.
    /// </summary>
    void UpdateATMPart2()
    {
            if (part2Step < ATMParticleConfigs.Length)
            {
                if (mainAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > ATMParticleConfigs[part2Step].time)
                {
                    CreateParticle(ATMParticleConfigs[part2Step]);
                    part2Step++;
                }
            }
        
    }

    void CreateParticle(Vector3 pos, GameObject prefab)
    {
        Instantiate(prefab, pos, prefab.transform.rotation);
    }

    void CreateParticle(ATMParticleConfig particleConfig)
    {
        GameObject newob = (GameObject)Instantiate(particleConfig.effect_p, particleConfig.parent_t.position, particleConfig.effect_p.transform.rotation);
        if (particleConfig.isFollow)
        {
            newob.transform.parent = particleConfig.parent_t;
        }
    }
}
