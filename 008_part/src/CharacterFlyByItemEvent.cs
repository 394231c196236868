/*
 * Parameterless signal that the character flies by using an item.
 */
using UnityEngine;

public class CharacterFlyByItemEvent : GameEvent
{
    public const string Name = "CHARACTER_USE_FLY_EVT"; 

	public CharacterFlyByItemEvent (  ) : 
        base (Name)
    {
        
    }
}
