/*
 * Saves a monster's track progress as last reached point index plus distance toward the next;
 * Clone copies both.
 */
using UnityEngine;

[System.Serializable]//记录每个怪物的行动，走到第几个点，下一个点还要移动多少单位的距离  用于保存和还原状态
public class TrackIndexAndOffset
{
    //地面某点的位置=curIndex+deltaDistance;

    public int curIndex = 0;//到达了某点
    public float deltaDistance = 0;//从当前点继续往下一个点前进的距离

    public void Clone(TrackIndexAndOffset data)
    { 
        curIndex = data.curIndex;
        deltaDistance = data.deltaDistance;
    }
}
