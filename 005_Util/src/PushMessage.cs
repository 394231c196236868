/*
 * Plain data passed to the new-player guide describing one push message.
 */
using UnityEngine;
//传递给新手引导的推送消息
public class PushMessage
{
    public int itemIdOrDegree;
    public int priceId;
    public PushMessageType pushType;
    public string positionDes;
    public string cardDes;
    public int levelDegree;
}
