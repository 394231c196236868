/*
 * Signals the character growing up, carrying a required duration with no default.
 */
using UnityEngine;

public class CharacterGrowUpEvent : GameEvent
{
    public const string Name = "CHARACTER_GROW_UP_EVT";

    public CharacterGrowUpEvent(float duration) : base(Name)
    {
        this.duration = duration;
    }

    public float duration;
}
