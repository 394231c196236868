/*
 * Event named CHARACTER_GET_OBSTACLE_EVT that pairs the obstacle that was touched with the
 * character control that touched it, so listeners receive both.
 */
using UnityEngine;

public class CharacterGetObstacleEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_OBSTACLE_EVT";

	public ObstacleComponent obstacleComp;

    public CharacterControl playerControl;

    public CharacterGetObstacleEvent(ObstacleComponent obstacleComp, CharacterControl playerControl) : base(Name)
    {
        this.obstacleComp = obstacleComp;
        this.playerControl = playerControl;
    }
}
