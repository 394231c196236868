/*
 * Event named Other_Ani_Evt that picks a receiver by id and names the animation clip to play,
 * along with a distance limit for playing it.
 */
using UnityEngine;

public class OtherAniEvent : GameEvent
{
    public const string Name = "Other_Ani_Evt";

    public int id = 0;

    public float limitDis = 0;

    public string name = "";

    public OtherAniEvent(int id, string name, float dis) : base(Name)
    {
        this.id = id;
        this.name = name;
        this.limitDis = dis;
    }
}
