/*
 * Plain record for a special level: position, type, time, entry level.
 */
using UnityEngine;
//特殊关卡的数据
public class ModelLevel_SpecialData
{
    public int levelId;
    public int positionId;
    public int typeId;
    public int time;
    public int enterLevelId;
}
