/*
 * Drives a monster's attack as a PlayMaker action. On entering, it resolves the owner and the
 * target, then cross-fades the attack clip on the owner's Animation component. On each update it
 * turns the owner toward the target and advances a timer that follows clip playback. At the
 * attackTime fraction of the clip it lands one hit: damage for melee, or a spawned bullet for
 * ranged. Near the clip's end it rewinds the clip, and attackCount, which survives re-entry,
 * decides between AfterAttackEvent and AfterAllAttackEvent. Optional slow motion lowers a
 * LocalClock time scale around a window of the clip.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// 怪物的攻击逻辑
    /// </summary>
    [Tooltip("攻击逻辑")]
    public class AttackLogic : ComponentAction<Animation>
    {
        [RequiredField]
        [CheckForComponent(typeof(Animation))]
        [Title("动画对象")]
        [Tooltip("动画对象")]
        public FsmOwnerDefault gameObject;

        [Tooltip("攻击目标对象")]
        public FsmGameObject targetObject;

        [Title("攻击动画名")]
        [UIHint(UIHint.Animation)]
        public FsmString attackAnimName;

        [Tooltip("攻击类型")]
        public MonsterAttakType attackType;

        [Title("子弹速度")]
        public FsmFloat bulletSpeed = 25f;

        [Title("子弹预制体")]
        public FsmGameObject bulletPrefab;

        [Tooltip("开火特效预制体")]
        [Title("开火特效预制体")]
        public FsmGameObject fireParticle;

        [Tooltip("子弹类型")]
        public BulletType bulletType;

        [Title("曲线偏移角度范围")]
        public FsmVector2 curveAngleRange;

        [Title("抛物线子弹Up朝向初速度")]
        public FsmFloat paracurveUpSpeed;

        [Title("子弹生成挂载点")]
        public FsmGameObject bulletParent;

        [Title("生成的子弹存在此对象中")]
        public FsmGameObject bulletInstanceObj;

        [Title("子弹发射点")]
        public FsmGameObject firePos;

        /// <summary>
        /// Base sideways miss distance. A missed shot is pushed left or right by a random amount
        /// between this value and 1.5 times it, so 4 to 6 units with the default.
        /// </summary>
        [Title("子弹偏移")]
        public FsmFloat bulletOffset = 4.0f;

        [Title("子弹能被攻击")]
        public bool bulletCanBeAttacked;

        [Title("子弹血量")]
        public float bulletHP;

        /// <summary>
        /// Multiplies the MonsterControl's local scale to give the bullet's scale. With 2 here and
        /// a monster scaled 1.5, the bullet gets scale 3.
        /// </summary>
        [Title("子弹大小是怪物大小的倍率")]
        public FsmFloat fixBulletScale = 1;

        [Title("攻击伤害")]
        public FsmFloat damage = 1f;

        /// <summary>
        /// Fraction of the clip length at which the hit or shot happens. With 0.3 and a 2 second
        /// clip, it fires once the timer passes 0.6.
        /// </summary>
        [Title("执行攻击逻辑的时间点")]
        public FsmFloat attackTime = 0.3f;

        [Title("攻击抓痕预制体")]
        public FsmGameObject clawObj;

        [Title("攻击抓痕参考位置（骨骼点比较好）")]
        public FsmGameObject clawShowPos;


        [Title("攻击抓痕大小")]
        public FsmFloat clawSize = 1;

        [Title("攻击抓痕角度")]
        public FsmFloat clawAngle = 0;

        /// <summary>
        /// Counted against attackCount in OnUpdate. With 3, AfterAttackEvent follows the first and
        /// second attacks, and AfterAllAttackEvent is sent on the update after the third.
        /// </summary>
        [Title("攻击次数，0表示无限次")]
        public FsmInt attackTimes = 1;

        [Title("做完一次攻击后过渡")]
        public FsmEvent AfterAttackEvent;

        [Title("做完所有攻击后过渡")]
        public FsmEvent AfterAllAttackEvent;

        /// <summary>
        /// Playback time of the current attack in seconds, scaled by the clip speed. It returns to
        /// zero in OnEnter and when the clip is rewound.
        /// </summary>
        private float timer;

        private Transform self;
        private Transform firePoint;
        private Transform targetTrans;

        /// <summary>
        /// Not cleared in OnEnter, so it carries across re-entries of this state. It goes back to
        /// zero only when AfterAllAttackEvent is sent.
        /// </summary>
        private int attackCount;
        private AnimationState anim;

        /// <summary>
        /// Set once the hit or shot of the current cycle has happened, so each clip cycle delivers
        /// it at most once.
        /// </summary>
        private bool attacked = false;

        private MonsterControl mc;

        [TitleAttribute("使用慢动作")]
        public bool UseSlowMotion;

        /// <summary>
        /// Both slow-motion points are fractions of the clip length and expect slowStart below
        /// slowEnd.
        /// </summary>
        [TitleAttribute("慢动作开始时刻点(0-1)")]
        public float slowStart;

        [TitleAttribute("慢动作结束时刻点（0-1）")]
        public float slowEnd;

        [TitleAttribute("慢动作时速度")]
        public float slowSpeed;

        private LocalClock localClock;
        /// <summary>
        /// Slow-motion phase: 0 before the time scale is lowered, 1 while it is lowered, 2 after it
        /// has been restored.
        /// </summary>
        private int slowStep = 0;
        /// <summary>
        /// Clip speed captured when slow motion starts, and written back to the LocalClock when it
        /// ends.
        /// </summary>
        private float preAniSpeed = 0;

        [TitleAttribute("攻击时不朝向目标")]
        public bool dontRot;

        /// <summary>
        /// Chance from 0 to 1 that a shot aims at the target itself. A random draw above this value
        /// moves the aim point sideways, so 0.2 misses about 80 percent of the time.
        /// </summary>
        [Title("命中率（远程攻击有效）")]
        public FsmFloat hitRate = 0.2f;

        private Vector3 targetPos;

        /// <summary>
        /// Target position in the fire point's parent space, used to bring the aim point to the
        /// fire point's height.
        /// </summary>
        private Vector3 TempFireTargetPos;

        private Vector3 screenPos;

        /// <summary>
        /// Drops the cached owner transform and MonsterControl so that both are looked up again on
        /// the next use.
        /// </summary>
        public override void Reset()
        {
            mc = null;
            self = null;
        }

        public override void OnEnter()
        {
            slowStep = 0;
            timer = 0;
            // The fire point is only needed by CreateBullet, so it is resolved for ranged attacks
            // alone.
            if (attackType == MonsterAttakType.远程攻击)
            {
                firePoint = firePos.Value.transform;
            }
            attacked = false;
            if (self == null)
            {
                self = Fsm.GetOwnerDefaultTarget(gameObject).transform;
            }

            // An unset target falls back to the player's transform.
            if (targetObject.Value == null)
            {
                targetTrans = PlayerControl.Instance.transform;
            }
            else
            {
                targetTrans = targetObject.Value.transform;
            }
            DoPlayAnimation();
        }

        /// <summary>
        /// UpdateCache caches the owner's Animation component. The action finishes instead of
        /// attacking when the component, the clip name or the clip is missing, which leaves anim
        /// unset for that entry.
        /// </summary>
        private void DoPlayAnimation()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (!UpdateCache(go))
            {
                Finish();
                return;
            }

            if (string.IsNullOrEmpty(attackAnimName.Value))
            {
                LogWarning("Missing animName!");
                Finish();
                return;
            }

            anim = animation[attackAnimName.Value];
            if (anim == null)
            {
                LogWarning("Missing animation: " + attackAnimName.Value);
                Finish();
                return;
            }

            // Blends into the attack clip over 0.1 seconds and stops every other clip on the
            // component.
            animation.CrossFade(attackAnimName.Value, 0.1f, PlayMode.StopAll);
        }



        /// <summary>
        /// An attackTimes of 0 repeats without limit. Otherwise, the update after the last attack
        /// resets the counter and sends AfterAllAttackEvent instead of attacking.
        /// </summary>
        public override void OnUpdate()
        {
            //无限次攻击
            if (attackTimes.Value == 0)
            {
                DoAttack();
            }
            else
            {
                //攻击次数已到
                if (attackCount == attackTimes.Value)
                {
                    attackCount = 0;
                    this.Fsm.Event(AfterAllAttackEvent);
                }
                else
                {
                    DoAttack();
                }
            }

        }

        private void DoAttack()
        {
            if (!dontRot)
            {
                // Moves a share of the remaining turn toward the target each frame, with a factor
                // of three times the frame time, so the owner turns gradually rather than
                // snapping.
                self.rotation = Quaternion.Lerp(self.rotation, Quaternion.LookRotation(targetTrans.position - self.position), Time.deltaTime * 3f);
            }


            switch (attackType)
            {
                case MonsterAttakType.近战攻击:

                    // Scaling by the clip speed keeps the timer in step with the clip, so it can
                    // be compared with fractions of anim.length.
                    timer += Time.deltaTime * anim.speed;
                    if (UseSlowMotion)
                    {
                        // Slow motion starts early by the window's own width. With slowStart 0.5,
                        // slowEnd 0.7 and a 2 second clip, it starts after 0.6 and lerps over 0.4
                        // seconds. Phase 1 then restores the scale once the timer passes 1.4.
                        if (timer > (slowStart - (slowEnd - slowStart)) * anim.length && slowStep == 0)
                        {
                            localClock = self.GetComponentInChildren<LocalClock>();
                            if (localClock != null)
                            {
                                preAniSpeed = anim.speed;
                                localClock.LerpTimeScale(slowSpeed, (slowEnd - slowStart) * anim.length, false);
                            }
                            slowStep = 1;
                        }
                        if (timer > (slowEnd * anim.length) && slowStep == 1)
                        {
                            if (localClock != null)
                            {
                                localClock.localTimeScale = preAniSpeed;
                            }
                            slowStep = 2;
                        }
                    }


                    // Once past the attack point, the hit lands on the first update on which
                    // attacked is still false.
                    if (timer > attackTime.Value * anim.length && !attacked)
                    {

                        //攻击到玩家
                        if (targetTrans.tag.Equals("Player"))
                        {
                            // While the player's shield is up, the method returns without setting
                            // attacked, so the check repeats on the next frame while the timer
                            // keeps advancing.
                            if (PlayerControl.Instance.attackCtrl.isShield)
                            {
                                return;
                            }
                            else
                            {
                                ShowClawEffect();
                                // Player damage goes out as a game event rather than a direct
                                // call. Other targets receive an OnHurt message sent up their
                                // hierarchy.
                                GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage.Value, true));
                            }
                        }
                        else
                        {
                            //攻击到机关等
                            targetTrans.SendMessageUpwards("OnHurt", damage.Value);
                        }
                        attacked = true;

                    }
                    else
                    {
                        //把动画重置
                        if (timer > anim.length * 0.9f)
                        {
                            // At 90 percent of the clip, the clip is rewound and the timer and hit
                            // flag are cleared, so the next cycle can hit again. With a 2 second
                            // clip this happens after 1.8.
                            animation[attackAnimName.Value].time = 0;
                            timer = 0;
                            attacked = false;

                            attackCount++;

                            // AfterAttackEvent is sent after every attack when the count is
                            // unlimited. Otherwise it is sent only while attacks remain, so the
                            // last attack leaves the completion to OnUpdate.
                            if (attackTimes.Value == 0)
                            {
                                //一直重复的时候，攻击次数为0
                                if (AfterAttackEvent != null)
                                {
                                    this.Fsm.Event(AfterAttackEvent);
                                }

                            }
                            else
                            {
                                if (attackCount < attackTimes.Value)
                                {
                                    if (AfterAttackEvent != null)
                                    {
                                        this.Fsm.Event(AfterAttackEvent);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case MonsterAttakType.远程攻击:
                    timer += Time.deltaTime * anim.speed;

                    if (UseSlowMotion)
                    {
                        if (timer > (slowStart - (slowEnd - slowStart)) * anim.length && slowStep == 0)
                        {
                            localClock = self.GetComponentInChildren<LocalClock>();
                            if (localClock != null)
                            {
                                preAniSpeed = anim.speed;
                                localClock.LerpTimeScale(slowSpeed, (slowEnd - slowStart) * anim.length, false);
                            }
                            slowStep = 1;
                        }
                        if (timer > (slowEnd * anim.length) && slowStep == 1)
                        {
                            if (localClock != null)
                            {
                                localClock.localTimeScale = preAniSpeed;
                            }
                            slowStep = 2;
                        }
                    }


                    //发射子弹
                    if (timer > attackTime.Value * anim.length && !attacked)
                    {
                        // Ranged attacks follow the same timing as melee, but spawn a bullet
                        // instead of dealing damage directly.
                        CreateBullet();
                        attacked = true;
                    }
                    else
                    {
                        //反复用
                        if (timer > anim.length * 0.9f)
                        {
                            animation[attackAnimName.Value].time = 0;
                            timer = 0;
                            attacked = false;
                            attackCount++;

                            if (attackTimes.Value == 0)
                            {
                                //一直重复的时候，攻击次数为0
                                if (AfterAttackEvent != null)
                                {
                                    this.Fsm.Event(AfterAttackEvent);
                                }
                            }
                            else
                            {
                                if (attackCount < attackTimes.Value)
                                {
                                    if (AfterAttackEvent != null)
                                    {
                                        this.Fsm.Event(AfterAttackEvent);
                                    }
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Spawns and configures one enemy bullet. It picks an aim point, sizes and parents the
        /// bullet, copies the bullet settings, and then, depending on hitRate, aims the bullet at
        /// the target or beside it.
        /// </summary>
        private void CreateBullet()
        {

            if (fireParticle.Value != null)
            {
                GameObject firefx = (GameObject)GameObject.Instantiate(fireParticle.Value, firePos.Value.transform.position, firePos.Value.transform.rotation);
                firefx.transform.parent = firePos.Value.transform;
                // The muzzle effect follows the fire point and is destroyed after 0.3 seconds.
                GameObject.Destroy(firefx, 0.3f);
            }


            if (targetTrans == PlayerControl.Instance.trans)
            {
                // The player is aimed at 2 units along its up axis above its origin.
                targetPos = targetTrans.position + targetTrans.up * 2f;

            }
            else
            {
                targetPos = targetTrans.position;
                // Other targets are moved to the fire point's height in its parent's space, so the
                // shot travels level with the fire point there.
                TempFireTargetPos = firePoint.parent.InverseTransformPoint(targetPos);
                TempFireTargetPos.y = firePoint.localPosition.y;
                targetPos = firePoint.parent.TransformPoint(TempFireTargetPos);
            }

            // The bullet spawns at the fire point, facing the unshifted aim point.
            GameObject eb = GameObject.Instantiate(bulletPrefab.Value, firePoint.position, Quaternion.LookRotation(targetPos - firePoint.position)) as GameObject;

            if (!bulletInstanceObj.IsNone)
            {
                bulletInstanceObj.Value = eb;
            }

            if (mc == null)
            {
                mc = self.GetComponentInParent<MonsterControl>();
            }
            if (mc != null)
            {
                // The MonsterControl is found once from the owner's parents and kept until Reset.
                eb.transform.localScale = mc.transform.localScale * fixBulletScale.Value;
            }


            //子弹生成后的挂载点
            if (bulletParent != null)
            {
                if (bulletParent.Value != null)
                {
                    eb.transform.parent = bulletParent.Value.transform;
                }
            }

            Bullet bullet = eb.GetComponent<Bullet>();
            bullet.type = bulletType;
            bullet.owner = BulletOwner.Enemy;
            bullet.speed = bulletSpeed.Value;

            // The range is the distance to the aim point before any miss offset is added.
            bullet.range = Vector3.Distance(targetPos, firePoint.position);
            bullet.secondMoveDir = Vector3.zero;
            bullet.damage = damage.Value;

            // Shootable bullets take bulletHP and an enabled box collider. Otherwise the collider,
            // when present, is disabled.
            if (bulletCanBeAttacked)
            {
                bullet.hp = bulletHP;
                if (bullet.boxCollider != null)
                {
                    bullet.boxCollider.enabled = true;
                }
            }
            else
            {
                if (bullet.boxCollider != null)
                {
                    bullet.boxCollider.enabled = false;
                }
            }

            if (bulletType == BulletType.紫色直接扔)
            {
                bullet.curveAngleRange = curveAngleRange.Value;
            }
            if (bulletType == BulletType.直线抛物线)
            {
                bullet.paraMoveStartUpSpeed = paracurveUpSpeed.Value;
            }


            //子弹加误差是命中机率
            if (Random.Range(0f, 1) > hitRate.Value)
            {
                //混淆子弹目标点 - 左边或者右边的一个随机位置
                var offset = (Random.Range(0f, 1f) < 0.5 ? 1 : -1) * Random.Range(bulletOffset.Value, bulletOffset.Value * 1.5f);
                // A missed shot uses the random sideways offset computed just above. Monsters
                // whose parent object is named Player pass the offset to InitLocal; the rest shift
                // the aim point along the target's right axis.
                if (mc != null && mc.transform.parent != null && mc.transform.parent.name.Equals("Player"))
                {
                    bullet.InitLocal(offset);
                }
                else
                {
                    // The shift follows the target's own right axis, so a positive offset lands on
                    // the target's right.
                    var rightDir = targetTrans.right * offset;
                    targetPos += rightDir;

                    // These two bullet types also store the sideways shift as a second direction
                    // and distance. The white type is also re-aimed at the shifted point.
                    if (bulletType == BulletType.绿色直线左右)
                    {
                        bullet.secondDirDistance = rightDir.magnitude;
                        bullet.secondMoveDir = rightDir.normalized;
                    }
                    else if (bulletType == BulletType.白色直线)
                    {
                        bullet.secondDirDistance = rightDir.magnitude;
                        bullet.secondMoveDir = rightDir.normalized;
                        eb.transform.rotation = Quaternion.LookRotation(targetPos - firePoint.position);
                    }
                    bullet.Init(targetPos, 0f, null);
                }

            }
            else
            {
                // A hit uses no offset: InitLocal with 0, or Init straight at the aim point.
                if (mc != null && mc.transform.parent != null && mc.transform.parent.name.Equals("Player"))
                {
                    bullet.InitLocal(0);
                }
                else
                {
                    bullet.Init(targetPos, 0f, null);
                }
            }
        }

        /// <summary>
        /// Shows a claw mark on screen at the reference point's projected position, but only when a
        /// prefab is set and the point falls inside the screen.
        /// </summary>
        private void ShowClawEffect()
        {
            if (clawObj != null)
            {
                if (clawObj.Value != null)
                {
                    screenPos = CameraFollow.Instance.cam.WorldToScreenPoint(clawShowPos.Value.transform.position);
                    // The depth is fixed at 1 so the effect sits just in front of the camera. Only
                    // x and y are tested against the screen bounds.
                    screenPos.z = 1.0f;
                    if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
                    {
                        //看不到则不出现特效
                    }
                    else
                    {
                        // The object from the spawn pool is deactivated before it is set up. It is
                        // then scaled, initialised with the screen position and angle, and
                        // parented to the camera so that it follows the view.
                        GameObject claw = SpawnManager.Instance.GetSpawnObjectByPrefab(clawObj.Value, false);
                        claw.SetActive(false);
                        claw.transform.localScale = Vector3.one * clawSize.Value;
                        claw.GetComponent<ClawEffect>().Init(screenPos, clawAngle.Value);
                        claw.transform.parent = CameraFollow.Instance.cam.transform;
                    }
                }
            }
        }
    }
}
