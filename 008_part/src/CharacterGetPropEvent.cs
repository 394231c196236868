/*
 * Event named CHARACTER_GET_PROP_EVT reporting which character picked up which prop type.
 */
using UnityEngine;

public class CharacterGetPropEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_PROP_EVT";

    public CharacterControl characterCtrl;

    public PropSpawnType propType;

    /// <summary>
    /// Defaults to 0 when the constructor is given no duration.
    /// </summary>
    public float duration;

    public CharacterGetPropEvent(CharacterControl characterCtrl, PropSpawnType propType, float duration = 0) : base(Name)
    {
        this.characterCtrl = characterCtrl;
        this.propType = propType;
        this.duration = duration;
    }
}
