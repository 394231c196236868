/*
 * Drives a child unit launched by a RobotBossCtrl boss. EnableMove picks a lane and starts motion,
 * and Update then runs Move or Fly2Boss while the game is Running. Move slides the child into its
 * lane and sends it backward along its facing. While it moves it rises and falls by animCurve. The
 * child is removed once it falls 10 units behind the player. On contact with the player, a bomb
 * switches to a Bezier flight back to the boss, which it damages on arrival. A non-bomb child is
 * removed and dispatches a hurt event instead.
 */
using UnityEngine;

//child robotboss控制类
public class ChildRobotCtrl : MonoBehaviour
{
    public RobotBossCtrl robotBossCtrl;
    public Animator animator;
    public Animation animation;
    public GameObject bombHint;

    public float speed;
    public bool isMove;
    public float upTime;
    public AnimationCurve animCurve;
    public float height = 1;
    public bool isWaitingAttack = false;
    public float waitAttackDistance = 5.0f;

    // performance
    private Transform tr;         // transform cache

    private int trackID;
    private Vector3 bornPosition;    // 出生点位置
    private Vector3 tempPosition;
    private float posX;             // x轴偏移
    private float posY;             // y轴偏移
    private float tempY;
    private float tempX = 0;
    private float moveDistance = 0;
    private float waitTime;

    // Bezier
    private float t;
    private Vector3 p0;
    private Vector3 p1;
    private Vector3 targetPos;
    public float flySpeed = 50;

    void Awake()
    {
        tr = transform;
    }

    void Start()
    {
        if (animator != null)
        {
            // The integer Random.Range excludes its maximum, so idleID is 1 or 2.
            animator.SetInteger("idleID", Random.Range(1, 3));
        }

        isDie = false;

        // 如果是燃烧瓶，播放起飞动作，播放待机动作。
        if (isBomb)
        {
            bombHint.SetActive(false);
            animation.Play("bombStart");
            animation.PlayQueued("bombIdle");
        }
    }

    public void EnableMove(int trackID,bool randomTrack)
    {
        if (randomTrack)
        {
            // The offset is -1, 0 or 1, so the lane can shift by one. For example, 1 + 1 = 2 is
            // clamped to 1 below.
            this.trackID = trackID + Random.RandomRange(-1, 2);           // 0表示从轨道0出生，-1表示从轨道-1出生，1表示从轨道1出生
        }
        else
        {
            this.trackID = trackID;
        }

        this.trackID = Mathf.Clamp(this.trackID, -1, 1);

        tempPosition = tr.position;
        // The lane is shifted sideways from the boss by one road width per track step. For
        // example, trackID -1 puts it one width to the boss's left.
        bornPosition = robotBossCtrl.transform.position + robotBossCtrl.transform.right.normalized * PlayerControl.Instance.roadWidth * this.trackID;
        // This ground height is the base that the curve offset is added to in Move.
        posY = GroundManager.Instance.curGround.StartPoint.position.y;
        isMove = true;
        upTime = 0;
        height = 3;
        if (animator != null)
            animator.SetInteger("attackID", 1);

        if (isBomb)
            bombHint.SetActive(true);
    }

    void Update()
    {
        if (isMove && Master.GameState == GameState.Running)
        {
            if (fly2Boss)
            {
                Fly2Boss();
            }
            else
            {
                Move();
            }
        }
    }

    void Move()
    {
        // 不管追踪的时候发射到哪里了。先不判断
        if (robotBossCtrl.state == RobotBossCtrl.RobotBossState.Attack)
        {
            upTime += Time.deltaTime;
            // Each frame covers a deltaTime*3 share of the remaining gap to the lane, so the lane
            // change eases in.
            tempPosition = Vector3.Lerp(tempPosition, bornPosition, Time.deltaTime * 3);
            tempY = animCurve.Evaluate(upTime) * height;
            moveDistance += speed * Time.deltaTime;
            // The distance accumulates, so the child keeps moving against its own forward
            // direction.
            tr.position = tempPosition - tr.forward.normalized * moveDistance;
            // Height is overwritten each frame with the ground height plus the curve value scaled
            // by height, which EnableMove sets to 3.
            tr.position = new Vector3(tr.position.x, posY + tempY, tr.position.z);
            // A negative result means the child is behind the player along the player's forward
            // axis.
            if (AxesDistance(PlayerControl.Instance.trans, tr) < -10)                       // 只要在玩家后面，就销毁
            {
                Destroy(gameObject);
            }
        }
    }

    // 计算A坐标轴上B的坐标点距离
    private float AxesDistance(Transform A, Transform B)
    {
        // Projecting onto A's unit forward gives a signed distance ahead of A. For example, a
        // point 12 units straight behind yields -12.
        return Vector3.Dot(B.position - A.position, A.forward.normalized);                  // 计算在玩家坐标轴上的位置 z为B在玩家坐标轴上的z轴投影
    }

    // 贝塞尔曲线
    void BezierMove()
    {
        targetPos = robotBossCtrl.transform.position;
        transform.position = (1 - t) * (1 - t) * p0 + 2 * (1 - t) * t * p1 + t * t * targetPos;
    }

    public bool isBomb;
    public bool fly2Boss;



    // 起飞
    void Fly2Boss()
    {
        if (robotBossCtrl == null)
        {
            Destroy(gameObject);
            return;
        }
        // With flySpeed 50, t reaches 1 after 0.02 s of accumulated deltaTime, and it is clamped
        // so the child ends on the target.
        t = Mathf.Min(t + Time.deltaTime * flySpeed, 1f);
        // The target is re-read every frame so the arc follows the moving boss, aiming 2 units
        // above it.
        targetPos = robotBossCtrl.transform.position + robotBossCtrl.transform.up * 2;
        // This is a quadratic Bezier; at t = 0.5 it gives 0.25*p0 + 0.5*p1 + 0.25*target.
        transform.position = (1 - t) * (1 - t) * p0 + 2 * (1 - t) * t * p1 + t * t * targetPos;
    }

    public bool isDie;
    float dieDistance;

    public void Die()
    {
        isDie = true;
        dieDistance = transform.position.z - PlayerControl.Instance.trans.position.z;
        // 死亡动画
        if (animator != null)
            animator.SetInteger("hurtID", 2);
    }

    public void DieAnimEnd()
    {
        Destroy(gameObject);
    }

    public AudioClip triggerSound;

    void OnTriggerEnter(Collider col)
    {
        Debug.LogWarning("OnTriggerEnter:" + col.name);

        if (col.CompareTag("Player"))
        {
            // 是否撞击到玩家
            if (col.gameObject.name == "Player")
            {
                // 是否是炸弹
                if (isBomb)
                {
                    // This check means only the first player contact launches the bomb.
                    if (!fly2Boss)
                    {
                        animation.Play("fly");
                        fly2Boss = true;
                        if (isBomb)
                            bombHint.SetActive(false);
                        if (triggerSound != null && MusicManager.instance != null)
                        {
                        }

                        // 计算贝塞尔曲线
                        p0 = tr.position;
                        targetPos = robotBossCtrl.transform.position;
                        // The integer Random.Range(3,6) places the control point 30–50% of the way
                        // to the boss. It is raised 4.0–7.6 units, from 4 * (10..19) / 10.
                        p1 = p0 + (targetPos - p0) * (float)Random.Range(3, 6) / 10 + new Vector3(0, 4 * Random.Range(10, 20) / 10f, 0);
                    }
                }
                else // 是子弹
                {
                    // 扣血
                    Destroy(gameObject);
                    GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1, true));
                }
            }
        }
        else if (col.name == "RobotBoss")
        {
            // 只有是飞向boss状态才可以
            if (fly2Boss && isBomb)
            {
                // Only a bomb already flying back to the boss damages it; the bomb is consumed
                // here.
                robotBossCtrl.GetHurt();
                Destroy(gameObject);
            }
        }
    }
}
