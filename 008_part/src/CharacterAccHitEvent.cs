/*
 * Game event describing an acceleration hit: whether acceleration applies, the character involved,
 * the duration, the damage and a maximum speed.
 */
using UnityEngine;

public class CharacterAccHitEvent : GameEvent
{
    public const string Name = "CHARACTER_HIT_ACC_EVT";

    public bool isAcc;
    public CharacterControl characterCtrl;
    public float accTime;
    public float damage;
    public float maxSpeed;
    
    public CharacterAccHitEvent(bool isAcc,CharacterControl characterCtrl,float accTime,float _damage,float _maxSpeed)
        : base(Name)
    {
        this.isAcc = isAcc;
        this.characterCtrl = characterCtrl;
        this.accTime = accTime;
        this.damage = _damage;
        this.maxSpeed = _maxSpeed;
    }

    /// <summary>
    /// This short form leaves characterCtrl null and the other fields at zero, so handlers must
    /// check for null before using the character.
    /// </summary>
    public CharacterAccHitEvent(bool isAcc)
        : base(Name)
    {
        this.isAcc = isAcc;
        this.characterCtrl = null;
    }
}
