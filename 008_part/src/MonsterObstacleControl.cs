using UnityEngine;

/// <summary>
/// 形变障碍物 / 纹理人: an obstacle that behaves as a small monster. It has health and dies to
/// bullets (OnBulletHurt, the way MonsterControl is hit); it either flies at the player, or holds
/// one of the player's fly stay points (MO_StayPosID, 1-based), or follows the obstacle's own move.
/// ObstacleComponent runs it: Init on spawn, UpdateAI every running frame.
/// </summary>
public class MonsterObstacleControl : MonoBehaviour
{
    public float health = 1f;
    public bool flyToPlayer;
    public float flySpeed = 10f;
    public int stayPosID;

    ObstacleComponent obstacle;
    float curHealth;

    public void Init()
    {
        obstacle = GetComponent<ObstacleComponent>();
        curHealth = health;
    }

    public void UpdateAI()
    {
        if (obstacle == null) Init();
        Transform target = null;
        if (PlayerControl.Instance != null)
        {
            if (flyToPlayer)
                target = PlayerControl.Instance.transform;
            else if (stayPosID > 0 && PlayerControl.Instance.FlyMonsterStayPoses != null && stayPosID <= PlayerControl.Instance.FlyMonsterStayPoses.Length)
                target = PlayerControl.Instance.FlyMonsterStayPoses[stayPosID - 1];
        }
        if (target == null)
        {
            obstacle.UpdateMove();
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target.position, flySpeed * Time.deltaTime);
    }

    public void OnBulletHurt(float damage)
    {
        if (curHealth <= 0) return;
        curHealth -= damage;
        if (curHealth <= 0)
        {
            if (obstacle == null) Init();
            obstacle.OnHitBySkill();
        }
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.MO_health = health;
        info.MO_flyToPlayer = flyToPlayer;
        info.MO_flySpeed = flySpeed;
        info.MO_StayPosID = stayPosID;
    }

    public void Deserialize(ObstacleComponentFieldInfo info)
    {
        health = info.MO_health;
        flyToPlayer = info.MO_flyToPlayer;
        flySpeed = info.MO_flySpeed;
        stayPosID = info.MO_StayPosID;
    }
}
