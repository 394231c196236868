/*
 * Defines two game events keyed by constant tags: one carries a slider length, the other whether
 * the direction is right.
 */
using UnityEngine;

public class UILittleSliderEvent : GameEvent
{
    public const string EvtTag = "UILittleSliderEvent";
    public float sliderLength;

    public UILittleSliderEvent(float _length) : base(EvtTag)
    {
        sliderLength = _length;
    }
}
public class UISliderEvent : GameEvent
{
    public const string EvtTag = "UISliderEvent";
    public bool isRight;

    public UISliderEvent(bool _isRight) : base(EvtTag)
    {
        isRight = _isRight;
    }
}
