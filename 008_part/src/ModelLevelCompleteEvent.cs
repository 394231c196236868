public class ModelLevelCompleteEvent : GameEvent
{
    public const string Name = "MODEL_LEVEL_COMPLETE_EVT";

    /// <summary>
    /// No payload; the Name alone signals that the level is finished.
    /// </summary>
    public ModelLevelCompleteEvent() : base(Name)
    {

    }
}
