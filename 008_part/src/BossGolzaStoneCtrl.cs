/*
 * Controls a flying stone that waits, flies to a spot held at an offset from the player, rides
 * along with the player for a while, and then homes in and deals damage on arrival. Update
 * dispatches on a four-state enum that only moves forward: idle, move to screen, hold relative to
 * the player, attack. Bullets can end it early through OnBulletHurt, which fires the Init callback
 * and spawns an explosion. OnEnable resets the state, so Init should follow enabling to supply the
 * offset and callback. AttackPlayer can also be called from outside to skip the hold.
 */
using UnityEngine;
/// <summary>
/// 歌莉娅BOSS 飞石控制器
/// </summary>
public class BossGolzaStoneCtrl : MonoBehaviour
{
    #region 参数
    /// <summary>
    /// 生命值
    /// </summary>
    public float Health = 5f;
    /// <summary>
    /// 飞行速度
    /// </summary>
    public float speed;
    /// <summary>
    /// 侧面显示时间，
    /// </summary>
    public float idleTime = 0f;
    /// <summary>
    /// 停留时间！
    /// </summary>
    public float stayTime = 1.0f;
    /// <summary>
    /// 悬空时间！
    /// </summary>
    public float InAirTime = 3f;
    /// <summary>
    /// 伤害计量
    /// </summary>
    public float damage = 1.0f;
    /// <summary>
    /// 石头处理
    /// </summary>
    public Transform stoneTrans;
    /// <summary>
    /// 必杀显示特效
    /// </summary>
    public Transform apCross;
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public GameObject exploreEffect;
    /// <summary>
    /// 玩家偏移！
    /// </summary>
    public Vector3 offset;

    /// <summary>
    /// 总动画组件！
    /// </summary>
    private Animation aniCom;
    /// <summary>
    /// 飞行动画
    /// </summary>
    public string moveAniName;
    /// <summary>
    /// 角色目标！
    /// </summary>
    [HideInInspector]
    public Transform playerTrans;

    /// <summary>
    /// 石头状态
    /// </summary>
    private enum StoneStats
    {
        待机,
        移动到屏幕,
        相对玩家静止,
        攻击玩家
    }

    public delegate void OnDestroy();
    #endregion

    private OnDestroy callBack;
    StoneStats stats;
    /// <summary>
    /// 飞行时间，秒
    /// </summary>
    float flyTime = 0f;
    Transform self;
    /// <summary>
    /// 飞石碰撞器
    /// </summary>
    public Collider collider;
    /// <summary>
    /// 总的动画
    /// </summary>
    Animation animation;

    float idleTimer = 0f;
    float stayTimer = 0f;

    /// <summary>
    /// Re-arms the stone on every enable: it goes back to idle, the collider is turned off and the
    /// marker is hidden, so it cannot be hit before it starts moving.
    /// </summary>
    public void OnEnable()
    {
        playerTrans = PlayerControl.Instance.transform;
        self = transform;
        stats = StoneStats.待机;
        aniCom = GetComponentInChildren<Animation>();
        collider.enabled = false;
        apCross.gameObject.SetActive(false);
        idleTimer = 0f;
        animation = GetComponentInChildren<Animation>();
    }

    public void Init(Vector3 offset,OnDestroy callback)
    {
        callBack = callback;
        this.offset = offset;
    }

    Vector3 target;
    Vector3 moveDir;

    public void Update()
    {
        switch (stats)
        {
            case StoneStats.待机:
                StayIdle();
                break;
            case StoneStats.移动到屏幕:
                MoveToScreen();
                break;
            case StoneStats.相对玩家静止:
                UpdatePositionByPlayerTrans();
                break;
            case StoneStats.攻击玩家:
                MoveToPlayer();
                break;
        }
    }

    /// <summary>
    /// After idleTime seconds this starts the flight animation, shows the marker and enables the
    /// collider, which makes the stone shootable from then on.
    /// </summary>
    void StayIdle()
    {
        idleTimer += Time.deltaTime;

        if(idleTimer > idleTime)
        {
            stats = StoneStats.移动到屏幕;
            animation.PlayQueued(moveAniName);

            apCross.gameObject.SetActive(true);
            collider.enabled = true;
        }
    }

    void MoveToScreen()
    {
        // The target is the offset expressed in the player's local axes. It is recomputed every
        // frame so it tracks a moving player.
        target = playerTrans.position + playerTrans.right * offset.x + playerTrans.forward * offset.z + playerTrans.up * offset.y;
        moveDir = (target - self.position).normalized * speed * Time.deltaTime;
        // If this frame's step would overshoot, the step is clamped to the remaining distance so
        // the stone lands exactly on the target, and the hold phase starts.
        if (moveDir.sqrMagnitude > (target - self.position).sqrMagnitude)
        {
            stats = StoneStats.相对玩家静止;
            stayTimer = 0f;
            flyTime = 0f;
            moveDir = target - self.position;
        }
        self.Translate(moveDir, Space.World);
    }
    void UpdatePositionByPlayerTrans()
    {
        stayTimer += Time.deltaTime;
        // Once stayTime has passed, AttackPlayer(1) switches to the attack state with full damage.
        // The position is still snapped to the player in this same frame.
        if (stayTimer > stayTime)
        {
            AttackPlayer(1f);
        }
        self.position = playerTrans.position + playerTrans.right * offset.x + playerTrans.forward * offset.z + playerTrans.up * offset.y;

    }

    float totalDamage;

    void MoveToPlayer()
    {
        // The homing target is two units above the player along the player's up axis.
        target = playerTrans.position + playerTrans.up * 2f;
        moveDir = (target - self.position).normalized * speed * Time.deltaTime;
        // On arrival the stored totalDamage is dispatched as a hurt event and the stone is
        // destroyed. The Init callback is not invoked on this path.
        if (moveDir.sqrMagnitude > (target - self.position).sqrMagnitude)
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(totalDamage, true));
            Destroy(gameObject);
        }
        else
        {
            self.Translate(moveDir, Space.World);
        }
    }

    void OnBulletHurt(float damage)
    {
        // The Health > 0 guard makes the death handling run only once. Example: Health 5 hit for 3
        // drops to 2; a second hit for 3 drops it to -1, which fires the callback and the
        // explosion.
        if(Health > 0f)
        {
            Health -= damage;
            if(Health <= 0f)
            {
                if (callBack != null)
                    callBack();
                if (exploreEffect != null)
                    Instantiate(exploreEffect, self.position, self.rotation);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Damage dealt is num times damage, so num 1 with damage 1.0 gives 1.
    /// </summary>
    public void AttackPlayer(float num)
    {
        totalDamage = num * damage;
        stats = StoneStats.攻击玩家;
        apCross.gameObject.SetActive(false);
    }
}
