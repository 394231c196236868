/*
 * Reports the Ground that was entered; the constructor leaves playerControl null until it is
 * assigned.
 */
using UnityEngine;

public class CharacterEnterGroundEvent : GameEvent 
{
	public const string Name = "CHARACTER_ENTER_GROUND_EVT";

	public CharacterEnterGroundEvent(Ground ground) : base(Name)
	{
		this.ground = ground;
	}

	public Ground ground;
	public CharacterControl playerControl;
}
