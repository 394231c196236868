using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物管理: the monsters alive in the level (registered by MonsterControl.Init), the monster
/// objects standing on the ground (spawned by ObstacleGroup) and the counts the level reads: killed
/// monsters (BossSpawn) and monsters gone without being killed (path end, wave end).
/// </summary>
public class MonsterManager : MonoBehaviour
{
    static MonsterManager instance;
    public static MonsterManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<MonsterManager>();
            if (instance == null) instance = new GameObject("MonsterManager").AddComponent<MonsterManager>();
            return instance;
        }
    }

    public List<MonsterControl> monsters = new List<MonsterControl>();
    public int monsterKilledNum;
    public int monsterRemovedNum;
    List<Transform> monstersInGround = new List<Transform>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 注册怪物: a monster (re)spawned joins the living ones once.
    /// </summary>
    public void RegMonster(MonsterControl monster)
    {
        if (!monsters.Contains(monster)) monsters.Add(monster);
    }

    /// <summary>
    /// 怪物死亡: it leaves the living ones and counts as killed, in the level's kill counts too
    /// (the game panel hears of it through KillMosterEvent).
    /// </summary>
    public void RemoveMonster(MonsterControl monster)
    {
        if (!monsters.Remove(monster)) return;
        monsterKilledNum++;
        GameDataManager.addVal(G_DataType.KillCount, 1);
        GameDataManager.addVal(G_DataType.KillMonsterNum, 1);
        GameEventDispatcher.dispatcherEvent(this, new KillMosterEvent(PlayerControl.Instance != null && PlayerControl.Instance.isShootMode));
    }

    public void AddMonsterInGround(Transform monster)
    {
        if (!monstersInGround.Contains(monster)) monstersInGround.Add(monster);
    }

    /// <summary>
    /// 回收怪物: the monster object goes back to SpawnManager's pool, after delay seconds when given
    /// (a self-destroying attack lets its blast play out).
    /// </summary>
    public void RemoveMonsterOutGround(Transform monster, float delay = 0)
    {
        if (monster == null) return;
        monstersInGround.Remove(monster);
        MonsterControl ctrl = monster.GetComponent<MonsterControl>();
        if (ctrl != null) monsters.Remove(ctrl);
        if (delay > 0) StartCoroutine(PutbackLater(monster.gameObject, delay));
        else Putback(monster.gameObject);
    }

    IEnumerator PutbackLater(GameObject monster, float delay)
    {
        yield return new WaitForSeconds(delay);
        Putback(monster);
    }

    void Putback(GameObject monster)
    {
        if (SpawnManager.Instance != null) SpawnManager.Instance.PutbackSpawnObject(monster);
        else Destroy(monster);
    }

    /// <summary>
    /// 清除人物身后怪物: monsters farther than distance behind the player are recycled.
    /// </summary>
    public void ClearMonsterBehindRole(float distance)
    {
        if (PlayerControl.Instance == null) return;
        Transform player = PlayerControl.Instance.transform;
        for (int i = monstersInGround.Count - 1; i >= 0; i--)
        {
            Transform monster = monstersInGround[i];
            if (monster == null) { monstersInGround.RemoveAt(i); continue; }
            if (Vector3.Dot(monster.position - player.position, player.forward) < -distance)
                RemoveMonsterOutGround(monster);
        }
    }
}
