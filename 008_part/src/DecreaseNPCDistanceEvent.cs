/// <summary>
/// Event named DECREASE_NPC_DISTANCE_EVT carrying the amount by which to reduce the NPC distance.
/// </summary>
public class DecreaseNPCDistanceEvent : GameEvent
{
    public const string Name = "DECREASE_NPC_DISTANCE_EVT";

    public float descreaseDis;
    public DecreaseNPCDistanceEvent(float descreaseDis) : base(Name)
    {
        this.descreaseDis = descreaseDis;
    }

}
