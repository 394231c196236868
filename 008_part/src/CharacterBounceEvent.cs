/*
 * Carries the data for a character bounce toward a target: start position, horizontal speed,
 * gravity, the controller and a camera recorder, under the Name constant.
 */
using UnityEngine;

public class CharacterBounceEvent : GameEvent
{
    public const string Name = "CHARACTER_BOUNCE_EVT";

	public CharacterBounceEvent (Vector3 target, Vector3 startPos, 
        float speedX, float gravity, CharacterControl playerControl, 
        CameraParameterRecorder recorder ) : base (Name)
    {
		this.target = target;
        this.startPos = startPos;
        this.speedX = speedX;
        this.gravity = gravity;
        this.playerControl = playerControl;
        this.recorder = recorder;
    }

    public Vector3 target;
    public Vector3 startPos;
    /// <summary>
    /// Fields are assigned by name, so declaring gravity before speedX does not clash with the
    /// constructor's speedX, gravity order.
    /// </summary>
    public float gravity;
    public float speedX;
    public CharacterControl playerControl;
    public CameraParameterRecorder recorder;
}
