/*
 * Runs a monster's attack cycle through UpdateAttack, which is called from outside and uses
 * Time.deltaTime per call. In the ranged branch the idle phase turns the animated model toward the
 * player and counts shootTimer; past attackCDTime it plays the attack clip, fires one bullet once
 * the clip passes attackFrame, and returns to idle past 90 percent. The melee branch hits through
 * DoAttack at the same clip point. Reset rewinds and clears the cycle.
 */
using UnityEngine;

public class MonsterAttack : MonoBehaviour
{
    [HowinInspectorLabel("子弹移动速度/远程")]
    public float bulletSpeed = 25;
    [HowinInspectorLabel("子弹预测偏移距离/远程")]
    public float bulletOffset = 4;
    [HowinInspectorLabel("发射冷却时间/远程")]
    public float attackCDTime = 1;
    [HowinInspectorLabel("伤害距离/近战")]
    public float damage = 1;

    [HowinInspectorLabel("间隔守约时间")]
    public float hitRate = 0.2F;
    [HowinInspectorLabel("攻击帧")]
    public float attackFrame = 0.3f;

    public Animation monsterAnim;
    public AnimationClip attackAnim;
    public AnimationClip idleAnim;
    public GameObject bulletPrefab;
    public GameObject fireParticle;

    public MonsterAttakType attackType;
    public BulletType bulletType;

    private float shootTimer = 0;
    private Transform playerTrans;
    private MonsterControl monsterCtrl;

    private bool attacked = false;
    private bool startAttack = false;
    private Transform self;
    public Transform firePoint;
    private Transform monsterTrans;
    public MonsterWeaponPart mWeaponPart;
    void Awake()
    {
        self = transform;
        // Rotation and muzzle effects use the animated model's transform, not this object's.
        monsterTrans = monsterAnim.transform;
    }

   void OnEnable()
    {
          monsterCtrl = GetComponent<MonsterControl>();
    }

    
    public void Reset()
    {
        // Rewinds the attack clip only when an attack was under way and the clip is still playing.
        if (startAttack)
        {
            if (monsterAnim.IsPlaying(attackAnim.name))
            {
                monsterAnim[attackAnim.name].time = 0;
            }
        }

        startAttack = false;
        attacked = false;
        shootTimer = 0;
    }
    
    public void UpdateAttack()
    {
        switch (attackType)
        {
            case MonsterAttakType.近战:
                if (startAttack)
                {
                    // attacked limits each clip play to one hit; attackFrame is a 0–1 clip
                    // fraction, e.g. 0.3 hits 30 percent in.
                    if (monsterAnim[attackAnim.name].normalizedTime > attackFrame && !attacked)
                    {
                        if (damage > 0)
                        {
                            DoAttack();
                            attacked = true;
                        }
                    }

                    if (monsterAnim[attackAnim.name].normalizedTime > 0.9F)
                    {
                        startAttack = false;
                        attacked = false;
                        monsterAnim[attackAnim.name].time = 0;
                        monsterAnim.Play(idleAnim.name);
                    }
                }
                else
                {
                    shootTimer += Time.deltaTime;
                    if(shootTimer>attackCDTime)
                    {

                    }
                }
                break;

            case MonsterAttakType.远程:
                if (startAttack)
                {
                    if (monsterAnim[attackAnim.name].normalizedTime > attackFrame && !attacked)
                    {
                        CreateBullet();
                        attacked = true;
                    }

                    if (monsterAnim[attackAnim.name].normalizedTime > 0.9F)
                    {                      
                        startAttack = false;
                        attacked = false;
                        monsterAnim[attackAnim.name].time = 0;
                        monsterAnim.Play(idleAnim.name);
                        if (mWeaponPart != null)
                            mWeaponPart.PlayIdleAni();
                    }
                }
                else
                {
                    if (playerTrans == null) playerTrans = PlayerControl.Instance.transform;
                    // Eases the model toward the player at three times the frame time per call.
                    monsterTrans.rotation = Quaternion.Lerp(monsterTrans.rotation, Quaternion.LookRotation(playerTrans.position - monsterTrans.position), Time.deltaTime * 3);
                    shootTimer += Time.deltaTime;
                    // Counts only while idle, so an attack starts attackCDTime seconds after the
                    // previous one ends.
                    if (shootTimer > attackCDTime)
                    {
                        startAttack = true;
                        PlayAttackAnim();
                        shootTimer = 0;
                        attacked = false;
                    }
                }
                break;
        }
    }

    private Vector3 targetPos;
    private Vector3 TempFireTargetPos;

    /// <summary>
    /// 创建子弹
    /// </summary>
    private void CreateBullet()
    {
        GameObject particle;
        if (fireParticle != null)
        {
            particle = Instantiate(fireParticle, monsterTrans.position, monsterTrans.rotation) as GameObject;
            particle.transform.parent = monsterTrans;
            Destroy(particle, 0.3f);
        }

        if (playerTrans == null) playerTrans = PlayerControl.Instance.transform;

        //调整预瞄点的方式，原来是通过以分车方向为基础坐标轴预估目标点的方式，
        //为了结果显示更准确，改成通过以怪物的fire_point_01为基础坐标轴预估目标点的方式。
        targetPos = playerTrans.position;

        //目标点转换到fire_point_01的相对坐标，调整fire_point_01前方向预估偏移。
        TempFireTargetPos = firePoint.parent.InverseTransformPoint(targetPos);
        // The aim point is the player's position in firePoint's parent space with firePoint's
        // height, so the target sits at firing height.
        TempFireTargetPos.y = firePoint.localPosition.y;

        //调整后，在转换回世界坐标
        targetPos = firePoint.parent.TransformPoint(TempFireTargetPos);
       
        // Initial facing aims 4 units along the player's up axis above it, while range uses the
        // flattened aim point before any miss offset.
        GameObject tempGo = Instantiate(bulletPrefab, firePoint.position, Quaternion.LookRotation(playerTrans.position + playerTrans.up * 4 - firePoint.position)) as GameObject;

        Bullet b = tempGo.GetComponent<Bullet>();
        b.type = bulletType;
        b.owner = BulletOwner.怪物;
        b.speed = bulletSpeed;
        b.range = Vector3.Distance(targetPos, firePoint.position);
        b.secondMoveDir = Vector3.zero;
        b.damage = damage;

        // Misses when the roll exceeds hitRate, e.g. hitRate 0.2 misses about 80 percent of shots,
        // shifting the target 4 to 6 units left or right with bulletOffset 4.
        if (Random.Range(0f, 1f) > hitRate)
        {
            Vector3 errPos = (Random.Range(0f, 1f) < 0.5f ? 1f : -1f) * playerTrans.right * Random.Range(bulletOffset, bulletOffset * 1.5f);
            targetPos += errPos;

            // Curving bullets get the miss offset as a second movement direction and distance.
            if (bulletType == BulletType.水平曲线)
            {
                b.secondDirDistance = errPos.magnitude;
                b.secondMoveDir = errPos.normalized;
            }
        }

        b.Init(targetPos, 0f, null);
    }

    private void PlayAttackAnim()
    {
        monsterAnim.Play(attackAnim.name);
        if (mWeaponPart != null)
        {
            mWeaponPart.PlayAttackAni();
        }
    }

    private void DoAttack()
    {
        // A shielded player takes no hit; other targets get OnHurt by message, ignored if
        // unhandled.
        if (monsterCtrl.targetTrans == PlayerControl.Instance.trans)
        {
            if(PlayerControl.Instance.attackCtrl.isShield){
                return;
            }

            GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage, true));
        }
        else monsterCtrl.targetTrans.SendMessage("OnHurt", damage, SendMessageOptions.DontRequireReceiver);
    }

    void RecycleMonster()
    {
        GameEventDispatcher.dispatcherEvent(this,new MonsterDieEvent(monsterCtrl));

        MonsterManager.Instance.RemoveMonsterOutGround(self,1);
    }
}
