using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物生成队列 (复杂出怪): the trigger's monster waves, one after another. A wave's generators
/// put their monsters out through SpawnManager's pools; the wave ends when all of them are out and
/// none is alive any more, then the trigger hears of it (waveFinish; false = its events are still
/// busy, asked again next frame). After the last wave the trigger gets finishDelyTime (finish); a
/// defence stand (no trigger) ends the level.
/// </summary>
public class MonsterGeneratorManager : MonoBehaviour
{
    public float finishDelyTime = 0f;
    public MonsterGenerator[] generators = new MonsterGenerator[0];

    Action<float> finishCallback;
    Func<int, bool> waveFinishCallback;
    List<int> waveIds = new List<int>();
    int curWave = -1;
    float waveTimer;
    int[] createdNums;
    List<MonsterControl> waveMonsters = new List<MonsterControl>();
    bool isRunning;
    bool isHolding;

    public void Init(Action<float> finish, Func<int, bool> waveFinish)
    {
        finishCallback = finish;
        waveFinishCallback = waveFinish;
        waveIds.Clear();
        foreach (MonsterGenerator g in generators)
        {
            if (!waveIds.Contains(g.waveId)) waveIds.Add(g.waveId);
        }
        waveIds.Sort();
        createdNums = new int[generators.Length];
        curWave = -1;
        isRunning = true;
        isHolding = false;
        NextWave();
    }

    void NextWave()
    {
        curWave++;
        waveTimer = 0;
        waveMonsters.Clear();
        if (curWave >= waveIds.Count)
        {
            isRunning = false;
            if (finishCallback != null) finishCallback(finishDelyTime);
            else isHolding = true;
        }
    }

    /// <summary>
    /// 防守 (StartSingleManBattle, no callback): the stand is held once the waves are over and
    /// Golza is gone; the hostage's rescue (its HP left, in %) or the level's end follows.
    /// </summary>
    void EndStand()
    {
        if (Master.GameState != GameState.Running || FindObjectOfType<BossGolzaCtrl>() != null)
            return;
        isHolding = false;
        if (DefenseProtectObj.instance != null)
            DefenseProtectObj.instance.PlaySaveGuoBaoCG(DefenseProtectObj.instance.GetHPPercent() * 100);
        else
            LevelModelManager.Instance.OnLevelEnd(false);
    }

    void Update()
    {
        if (isHolding)
            EndStand();
        if (!isRunning || Master.GameState != GameState.Running)
            return;
        waveTimer += Time.deltaTime;
        int waveId = waveIds[curWave];
        bool allOut = true;
        for (int i = 0; i < generators.Length; i++)
        {
            MonsterGenerator g = generators[i];
            if (g.waveId != waveId || createdNums[i] >= g.count) continue;
            allOut = false;
            if (waveTimer >= g.delay + createdNums[i] * g.interval)
            {
                createdNums[i]++;
                Create(g);
            }
        }
        if (!allOut) return;
        for (int i = 0; i < waveMonsters.Count; i++)
        {
            if (MonsterManager.Instance.monsters.Contains(waveMonsters[i])) return;
        }
        if (waveFinishCallback == null || waveFinishCallback(waveId))
            NextWave();
    }

    void Create(MonsterGenerator g)
    {
        GameObject obj = SpawnManager.Instance.GetSpawnObject(SpawnType.怪物, g.monsterID);
        if (obj == null) return;
        Transform point = string.IsNullOrEmpty(g.createPointName) ? null : transform.Find(g.createPointName);
        if (point == null) point = transform;
        obj.transform.parent = transform.parent;
        obj.transform.position = point.position;
        obj.transform.rotation = point.rotation;
        obj.SetActive(true);
        MonsterControl monster = obj.GetComponent<MonsterControl>();
        if (monster == null) return;
        // a defence stand's monsters go for the hostage it guards
        monster.Init(g, finishCallback == null && DefenseProtectObj.instance != null ? DefenseProtectObj.instance.transform : null, 0);
        monster.SetWaveBorn();
        Transform path = string.IsNullOrEmpty(g.pathName) ? null : transform.Find(g.pathName);
        if (path != null && path.GetComponent<MonsterMovePathConfig>() != null)
            monster.SetMoveConfig(path.GetComponent<MonsterMovePathConfig>(), g);
        MonsterManager.Instance.AddMonsterInGround(obj.transform);
        waveMonsters.Add(monster);
    }

    public void Serialize(ref MonsterGeneratorConfigInfo[] infos)
    {
        infos = new MonsterGeneratorConfigInfo[generators.Length];
        for (int i = 0; i < generators.Length; i++)
        {
            MonsterGenerator g = generators[i];
            infos[i] = new MonsterGeneratorConfigInfo { waveId = g.waveId, monsterID = g.monsterID, count = g.count, delay = g.delay, interval = g.interval, createPointName = g.createPointName, pathName = g.pathName, health = g.health, attackforce = g.attackforce, speed = g.speed };
        }
    }

    public void DeSerialize(MonsterGeneratorConfigInfo[] infos)
    {
        List<MonsterGenerator> list = new List<MonsterGenerator>();
        if (infos != null)
        {
            foreach (MonsterGeneratorConfigInfo info in infos)
                list.Add(new MonsterGenerator { waveId = info.waveId, monsterID = info.monsterID, count = info.count, delay = info.delay, interval = info.interval, createPointName = info.createPointName, pathName = info.pathName, health = info.health, attackforce = info.attackforce, speed = info.speed });
        }
        generators = list.ToArray();
    }
}
