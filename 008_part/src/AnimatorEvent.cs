/*
 * Carries an animation-play request with a type and two optional numeric arguments, which default
 * to 0, under the Name constant passed to GameEvent.
 */
using UnityEngine;

public class AnimatorEvent : GameEvent
{
    public const string Name = "Player_Animator_Evt";

    //小动画播放事件
	public AnimatorEvent (AnimatorEventType type,int _param=0,float _secondParam=0f) : base (Name)
    {
        eventType = type;
        param = _param;
        secondParam = _secondParam;
    }

    public AnimatorEventType eventType;
    public int param=0;
    public float secondParam=0f;
}
