/*
 * Payload-free event named FirePoint_Update_EVT; listeners act only on its arrival.
 */
using UnityEngine;

public class FirePointUpdateEvent : GameEvent {

    public const string  Name = "FirePoint_Update_EVT";

    public FirePointUpdateEvent() : base(Name)
    {
        
    }
}
