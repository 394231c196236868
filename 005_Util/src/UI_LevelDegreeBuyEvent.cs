/*
 * A game event with a fixed tag that carries the id of the level it concerns.
 */
using UnityEngine;

public class UI_LevelDegreeBuyEvent : GameEvent
{
    public const string Evt_Tag = "UI_LevelDegreeBuyEvent";

    public int levelId;
    public UI_LevelDegreeBuyEvent(int _levelID)
        : base(Evt_Tag)
    {
        this.levelId = _levelID;
    }
}
