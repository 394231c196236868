/*
 * StartUpdate resets the per-generator counters and starts a clock. Each Update while the game is
 * running checks every generator's schedule and spawns at most one monster per generator per
 * frame. It stops once all have reached their counts. Serialize and DeSerialize copy generators to
 * and from their saved form field by field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 简单出怪: on the trigger's event (StartUpdate) each generator puts its obstacle monsters out at
/// its point, one by one, through SpawnManager's pools; they move at the generator's speed.
/// </summary>
public class SimpleCreateMonster : MonoBehaviour
{
    public SimpleMonsterGenerator[] generators = new SimpleMonsterGenerator[0];

    bool isUpdating;
    float timer;
    int[] createdNums;

    public void Init()
    {
        isUpdating = false;
        timer = 0;
        // createdNums is indexed like generators, so Init must run again after DeSerialize
        // replaces them; StartUpdate does this.
        createdNums = new int[generators.Length];
    }

    public void StartUpdate()
    {
        Init();
        isUpdating = true;
    }

    void Update()
    {
        // The clock only advances while the game is Running, so pauses delay every schedule.
        if (!isUpdating || Master.GameState != GameState.Running)
            return;
        timer += Time.deltaTime;
        bool allDone = true;
        for (int i = 0; i < generators.Length; i++)
        {
            SimpleMonsterGenerator smg = generators[i];
            if (createdNums[i] >= smg.count) continue;
            allDone = false;
            // The next one is due delay + n * interval seconds after the start.
            if (timer >= smg.delay + createdNums[i] * smg.interval)
            {
                // The counter goes up before the spawn. With delay 2 and interval 0.5, monsters
                // are due at 2, 2.5 and 3 seconds.
                createdNums[i]++;
                Create(smg);
            }
        }
        // allDone reflects counts from before this frame's spawns, so updating stops one frame
        // after the last monster.
        if (allDone) isUpdating = false;
    }

    void Create(SimpleMonsterGenerator smg)
    {
        GameObject obj = SpawnManager.Instance.GetSpawnObject(SpawnType.障碍物, smg.obstacleID);
        // With no pooled object the counter has already advanced, so this monster is skipped, not
        // retried.
        if (obj == null) return;
        Transform point = string.IsNullOrEmpty(smg.createPointName) ? null : transform.Find(smg.createPointName);
        // A missing or unnamed point falls back to the trigger's own transform.
        if (point == null) point = transform;
        // The monster goes under the trigger's parent, not the trigger itself.
        obj.transform.parent = transform.parent;
        obj.transform.position = point.position;
        obj.transform.rotation = point.rotation;
        obj.SetActive(true);
        ObstacleComponent obstacle = obj.GetComponent<ObstacleComponent>();
        if (obstacle != null) obstacle.Init(smg);
    }

    public void Serialize(ref SimpleMonsterGeneratorInfo[] infos)
    {
        // Builds a new array, replacing whatever infos held.
        infos = new SimpleMonsterGeneratorInfo[generators.Length];
        for (int i = 0; i < generators.Length; i++)
        {
            SimpleMonsterGenerator g = generators[i];
            infos[i] = new SimpleMonsterGeneratorInfo { obstacleID = g.obstacleID, count = g.count, delay = g.delay, interval = g.interval, createPointName = g.createPointName, health = g.health, speed = g.speed };
        }
    }

    public void DeSerialize(SimpleMonsterGeneratorInfo[] infos)
    {
        List<SimpleMonsterGenerator> list = new List<SimpleMonsterGenerator>();
        // Null infos leave the trigger with no generators.
        if (infos != null)
        {
            foreach (SimpleMonsterGeneratorInfo info in infos)
                list.Add(new SimpleMonsterGenerator { obstacleID = info.obstacleID, count = info.count, delay = info.delay, interval = info.interval, createPointName = info.createPointName, health = info.health, speed = info.speed });
        }
        generators = list.ToArray();
    }
}
