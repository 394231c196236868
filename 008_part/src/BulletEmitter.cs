using UnityEngine;

/// <summary>
/// 子弹发射器: in shoot mode fires the weapon's bullets from the fire points of the first config at
/// the nearest living monster ahead (自由方向弹幕 / 单粒子弹; with none, a boss's attack point), or
/// straight ahead (水平旋转弹幕). A temporary bullet (ChangeShootAttri) replaces the prefab and its
/// level values until taken back.
/// </summary>
public class BulletEmitter : MonoBehaviour
{
    public BulletEmitterType type = BulletEmitterType.自由方向弹幕;
    [HideInInspector]
    public BulletEmitterType pretype = BulletEmitterType.自由方向弹幕;
    public BulletEmitterConfig[] emitterConfigs = new BulletEmitterConfig[] { new BulletEmitterConfig() };
    /// <summary>
    /// 瞄准线 (hidden by the player model when shooting stops) and 枪口 (shown while firing).
    /// </summary>
    public LineRenderer firerayLine;
    public Transform launchportTrans;
    public GameObject[] fireParticles;

    BulletLevelPropertyConfig tempConfig;
    GameObject tempBulletPrefab;
    bool isPreView;
    float fireTimer;

    void Awake()
    {
        // The muzzle is shown and hidden on its own, so it is never the emitter's own object.
        if (launchportTrans == null)
        {
            launchportTrans = new GameObject("launchport").transform;
            launchportTrans.parent = transform;
            launchportTrans.localPosition = Vector3.zero;
        }
    }

    public void HideAllFireParticles()
    {
        if (fireParticles == null) return;
        for (int i = 0; i < fireParticles.Length; i++)
        {
            if (fireParticles[i] != null) fireParticles[i].SetActive(false);
        }
    }

    public void UseTempBullet(BulletLevelPropertyConfig rbpcfg, GameObject bulletPrefab, bool useTempBullet)
    {
        tempConfig = useTempBullet ? rbpcfg : null;
        tempBulletPrefab = useTempBullet ? bulletPrefab : null;
    }

    /// <summary>
    /// 切换弹幕: the game panel's bullet buttons (0 单粒子弹, 1 自由方向弹幕, 2 水平旋转弹幕).
    /// </summary>
    public void ChangeShootBulletType(int bulletType)
    {
        type = (BulletEmitterType)bulletType;
    }

    /// <summary>
    /// 重置射击节奏: the next shot waits a full interval.
    /// </summary>
    public void ResetFireWave()
    {
        fireTimer = 0;
    }

    /// <summary>
    /// 机甲预览: the preview model fires straight ahead without a level running.
    /// </summary>
    public void StartMechPreView(int mechIndex, int level)
    {
        isPreView = true;
        enabled = true;
        fireTimer = 0;
    }

    void Update()
    {
        if (!isPreView && (Master.GameState != GameState.Running || PlayerControl.Instance == null || !PlayerControl.Instance.isShootMode))
            return;
        BulletEmitterConfig cfg = emitterConfigs[0];
        GameObject prefab = tempBulletPrefab != null ? tempBulletPrefab : cfg.bulletPrefab;
        // A temporary bullet fires at its own rate (shots per second) when it has one.
        float rate = tempConfig != null && tempConfig.shootRate > 0 ? tempConfig.shootRate : cfg.shootRate;
        if (prefab == null || rate <= 0)
            return;
        fireTimer += Time.deltaTime;
        if (fireTimer < 1f / rate)
            return;
        fireTimer = 0;

        MonsterControl target = null;
        Transform aimPoint = null;
        Vector3 targetPos = launchportTrans.position + transform.forward * cfg.range;
        if (!isPreView && type != BulletEmitterType.水平旋转弹幕)
        {
            target = FindTarget(cfg.range);
            if (target == null)
                aimPoint = FindAttackPoint(cfg.range);
            if (target == null && aimPoint == null)
            {
                launchportTrans.gameObject.SetActive(false);
                return;
            }
            targetPos = target != null ? target.monsterTrans.position : aimPoint.position;
        }
        launchportTrans.gameObject.SetActive(true);
        for (int i = 0; i < cfg.firePoint.Length; i++)
        {
            Transform point = cfg.firePoint[i];
            GameObject go = (GameObject)Instantiate(prefab, point.position, Quaternion.LookRotation(targetPos - point.position));
            Bullet bullet = go.GetComponent<Bullet>();
            if (bullet == null) continue;
            bullet.owner = BulletOwner.玩家;
            bullet.isPreView = isPreView;
            if (tempConfig != null) bullet.SetAddAttri(tempConfig);
            bullet.Init(targetPos, 0, target);
            if (aimPoint != null) bullet.SetTarget(aimPoint);
        }
    }

    /// <summary>
    /// The nearest boss attack point (AttackPointCtrl) in front of the player within range.
    /// </summary>
    Transform FindAttackPoint(float range)
    {
        Transform best = null;
        float bestDis = range;
        Vector3 pos = launchportTrans.position;
        foreach (AttackPointCtrl p in FindObjectsOfType<AttackPointCtrl>())
        {
            Vector3 dir = p.transform.position - pos;
            if (dir.magnitude < bestDis && Vector3.Dot(dir, PlayerControl.Instance.transform.forward) > 0)
            {
                bestDis = dir.magnitude;
                best = p.transform;
            }
        }
        return best;
    }

    /// <summary>
    /// The nearest living monster in front of the player within range.
    /// </summary>
    MonsterControl FindTarget(float range)
    {
        MonsterControl best = null;
        float bestDis = range;
        Vector3 pos = launchportTrans.position;
        Vector3 forward = PlayerControl.Instance.transform.forward;
        for (int i = 0; i < MonsterManager.Instance.monsters.Count; i++)
        {
            MonsterControl monster = MonsterManager.Instance.monsters[i];
            if (monster == null || !monster.gameObject.activeInHierarchy) continue;
            Vector3 dir = monster.monsterTrans.position - pos;
            float dis = dir.magnitude;
            if (dis < bestDis && Vector3.Dot(dir, forward) > 0)
            {
                bestDis = dis;
                best = monster;
            }
        }
        return best;
    }
}
