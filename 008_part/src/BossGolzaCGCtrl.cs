/*
 * Drives a boss-defeat cutscene by checking Animator progress each frame and spawning particles at
 * set moments. Update is a step machine. Step 1 waits for the hero animator's part1 state to pass
 * landingTime, and step 2 waits for the monster animator to pass golzaSmokeTime. Step 3 spawns
 * ATMParticleConfigs in order during the part2-tagged state. Step 5 spawns the hurt particle and
 * zeroes the boss health UI, and steps 6 and 7 wait on the End-tagged state before calling OnCGEnd
 * and destroying this object; no case handles 4.
 */
using UnityEngine;

public class BossGolzaCGCtrl : LevelCGCtrl
{
    public GameObject ATMLandingParticle;
    public Transform ATMLandingParticleTR;

    public GameObject GolzaSmokeParticle;
    public Transform GolzaSmokeTR;

    /// <summary>
    /// Consumed in array order, so the entries need ascending time values.
    /// </summary>
    public ATMParticleConfig[] ATMParticleConfigs;

    public GameObject GolzaHurtParticle;
    public Transform GolzaHurtParticleTR;

    //角色id
    public int roleID = 1;
    public Animator atmAnim;
    //单个奥特曼着陆粒子
    public float landingTime = 0.5f;
    public Animator golzaAnim;
    //怪兽烟雾粒子
    public float golzaSmokeTime = 0.5f;
    public float golzaHurtTime = 0.9f;
    //阶段 当前进行哪步
    public int step = 1;
    public Animator camAnim;

    public float winSoundTime = 0.9f;

    public void OnEnable()
    {
        // Both animators receive the same roleID, which defaults to 1.
        atmAnim.SetInteger("RoleID", roleID);
        camAnim.SetInteger("RoleID", roleID);
    }

    // Update is called once per frame
    void Update()
    {
        switch (step)
        {
            case 1:                 //播放单个奥特曼着陆
                // A missing landing prefab moves straight on to step 2 without waiting.
                if (ATMLandingParticle == null)
                {
                    step = 2;
                }
                else
                {
                    if (atmAnim.GetCurrentAnimatorStateInfo(0).IsName("part1"))
                    { 
                        // normalizedTime is the state's progress, where 0.5 means halfway, so the
                        // default landingTime spawns the particle halfway through part1. Advancing
                        // step right away makes it spawn only once.
                        if (atmAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > landingTime)
                        {
                            CreateParticle(ATMLandingParticleTR.position, ATMLandingParticle);
                            step = 2;
                        }
                    }
                }
            break;
            case 2:                     //播放怪兽烟雾受伤
                if (GolzaSmokeParticle == null)
                {
                    step = 3;
                    // Resetting part2Step here makes step 3 begin from the first config.
                    part2Step = 0;
                }
                else
                {
                    if (golzaAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > golzaSmokeTime)
                    {
                        CreateParticle(GolzaSmokeTR.position, GolzaSmokeParticle);
                        step = 3;
                        part2Step = 0;
                    }
                }
            break;
            case 3:                     //逐个播放奥特曼左右手
                UpdateATMPart2();

            break;
            case 5:                     //怪兽死亡
                if (golzaAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > golzaHurtTime)
                {
                    CreateParticle(GolzaHurtParticleTR.position, GolzaHurtParticle);
                    step = 6;
                    //关闭UI
                    if (LTUIInterface.instance != null)
                        LTUIInterface.instance.UpdateBossBlood(0, 0);
                }
                break;
            case 6:
                if (atmAnim.GetCurrentAnimatorStateInfo(0).IsTag("End"))
                {
                    if (atmAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > winSoundTime)
                    {
                        step = 7;
                    }
                }
                break;
            case 7:            //结束状态
                if (atmAnim.GetCurrentAnimatorStateInfo(0).IsTag("End"))
                {
                    // A value above 1.0 means the End-tagged state has played through one full
                    // length.
                    if (atmAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
                    {
                        if (OnCGEnd != null)
                            OnCGEnd();
                        enabled = false;
                        Destroy(gameObject);
                    }
                }
            break;
        }
    }

    //动画第二部分当前索引
    int part2Step;
    /// <summary>
    /// Spawns at most one config per frame. With times 0.2 and 0.4 and a frame at 0.45, only the
    /// 0.2 entry spawns, and the 0.4 entry follows on the next frame. Once all are spawned, a later
    /// part2 frame sets step to 5.
    /// </summary>
    void UpdateATMPart2()
    {
        if (atmAnim.GetCurrentAnimatorStateInfo(0).IsTag("part2"))
        {
            if (part2Step < ATMParticleConfigs.Length)
            {
                if (atmAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > ATMParticleConfigs[part2Step].time)
                {
                    CreateParticle(ATMParticleConfigs[part2Step]);
                    part2Step++;
                }
            }
            else
            {
                step = 5;
            }
        }
    }

    void CreateParticle(Vector3 pos,GameObject prefab)
    {
        // Uses the prefab's own rotation and leaves the instance unparented.
        Instantiate(prefab, pos, prefab.transform.rotation);
    }

    void CreateParticle(ATMParticleConfig particleConfig)
    {
        GameObject newob =(GameObject) Instantiate(particleConfig.effect_p, particleConfig.parent_t.position, particleConfig.effect_p.transform.rotation);
        // Parenting under parent_t only when isFollow makes the effect move with that transform;
        // otherwise it stays where it was spawned.
        if (particleConfig.isFollow)
        {
            newob.transform.parent = particleConfig.parent_t;
        }
    }
}
