/*
 * Holds a static, shared player Transform reference and a Task enum.
 */
using UnityEngine;

public class GameData
{
    //玩家tranform
    public static Transform playerTrans;
    //存档键名
    public enum Task { UIDailyRewardIndex }
}
