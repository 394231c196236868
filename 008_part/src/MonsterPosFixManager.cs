using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物位置修正: monsters that close in on the player (their FSM registers them, AddMonsterPosFix)
/// get each a place of its own in a row ahead of the player, spacing apart, so they don't stand in
/// one another; every frame each is told its place ("修正目标位置").
/// </summary>
public class MonsterPosFixManager : MonoBehaviour
{
    public static MonsterPosFixManager instance;

    public float forwardDistance = 8f;
    public float spacing = 2.5f;

    List<MonsterControl> monsters = new List<MonsterControl>();
    List<CallBack_Vector3> callbacks = new List<CallBack_Vector3>();

    void Awake()
    {
        instance = this;
    }

    public void AddMonsterPosFixInfo(MonsterControl monster, CallBack_Vector3 onSetPos)
    {
        if (monsters.Contains(monster)) return;
        monsters.Add(monster);
        callbacks.Add(onSetPos);
    }

    public void RemoveMonsterPosFixInfo(MonsterControl monster)
    {
        int index = monsters.IndexOf(monster);
        if (index < 0) return;
        monsters.RemoveAt(index);
        callbacks.RemoveAt(index);
    }

    void Update()
    {
        if (PlayerControl.Instance == null || monsters.Count == 0) return;
        Transform player = PlayerControl.Instance.transform;
        // Places are centred on the player's line: with 3 monsters the offsets are -1, 0, +1 spacing.
        for (int i = 0; i < monsters.Count; i++)
        {
            float offset = (i - (monsters.Count - 1) * 0.5f) * spacing;
            callbacks[i](player.position + player.forward * forwardDistance + player.right * offset);
        }
    }
}
