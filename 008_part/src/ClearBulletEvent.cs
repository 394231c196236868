/*
 * Payload-free event named ClearBulletEvent; only its name reaches listeners.
 */
using UnityEngine;

public class ClearBulletEvent : GameEvent
{
    public const string Name = "ClearBulletEvent";
    public ClearBulletEvent():base(Name)
    {
        
    }
}
