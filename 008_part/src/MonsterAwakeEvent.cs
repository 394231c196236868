/*
 * Payload-free event whose name, MONSTER_AWAKE_EVENT, is its only content.
 */
using UnityEngine;

class MonsterAwakeEvent : GameEvent
{
    public const string name = "MONSTER_AWAKE_EVENT";
    public MonsterAwakeEvent() : base(name) { }
}
