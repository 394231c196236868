/*
 * Game event that reports which character hit the pet boss, under a fixed event name.
 */
using UnityEngine;

public class CharacterHitPetBossEvent : GameEvent
{
	public CharacterControl characterCtrl;
	public const string Name = "CharacterHitPetBossEvent";
	public CharacterHitPetBossEvent(CharacterControl _characterCtrl)
		: base(Name)
	{
		this.characterCtrl = _characterCtrl;
	}
}
