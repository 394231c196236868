/*
 * Spawns an obstacle's award prefabs, each at most once per Reset, which must run first because it
 * allocates the created flags. UpdateAward creates every entry whose createTime the given trigger
 * time has reached. 物体位置 entries appear at the obstacle's pose. Other entries spawn at the
 * obstacle's position with createTrans's rotation and are sent a "MoveTo" message with
 * createTrans's position. CreateAwardAfterCleanWithSkill marks all remaining entries as created
 * but spawns only the 手动摆放 ones. Serialized and Deserialize exchange creation times and 手动摆放 local
 * positions with an ObstacleComponentFieldInfo by index.
 */
using UnityEngine;

#region ObstacleAwardComponent
[System.Serializable]
public class ObstacleAwardClass
{
    public GameObject prefab;
    public ObstacleAwardType type;
    public float createTime;
    public Transform createTrans;
    /// <summary>
    /// When set, the spawned award is parented to the obstacle for 物体位置, or to createTrans
    /// otherwise.
    /// </summary>
    public bool isChild;

}

public class ObstacleAwardComponent : MonoBehaviour
{
    public ObstacleAwardClass[] awardClasses;
    /// <summary>
    /// Parallel to awardClasses; true once that entry has been spawned or skipped.
    /// </summary>
    private bool[] isCreated;
    private Transform obstacleTrans;
    public void Reset(Transform trans)
    {
        obstacleTrans = trans;
        // Allocated only on the first Reset, with the array length at that time; later resets just
        // clear the flags.
        if(isCreated == null)isCreated = new bool[awardClasses.Length];
        for (int i = 0; i < isCreated.Length; i++)
        {
            isCreated[i] = false;
        }
    }

    public void UpdateAward(float triggerTime)
    {
        for (int i = 0; i < awardClasses.Length; i++)
        {
            if (!isCreated[i])
            {
                ObstacleAwardClass awardClass = awardClasses[i];

                // E.g. with createTime 0.5, a triggerTime of 0.3 waits and 0.6 spawns the award.
                if (triggerTime >= awardClass.createTime)
                {
                    isCreated[i] = true;
                    GameObject award;
                    if (awardClass.type == ObstacleAwardType.物体位置)
                    {
                        //创建物品
                        award =
                            (GameObject) Instantiate(awardClass.prefab, obstacleTrans.position, obstacleTrans.rotation);
                        //设置物品属性
                        if (awardClass.isChild) award.transform.parent = obstacleTrans;
                    }
                    else
                    {
                        award =
                            (GameObject) Instantiate(awardClass.prefab, obstacleTrans.position,
                                awardClass.createTrans.rotation);
                        // DontRequireReceiver lets prefabs without a MoveTo handler be spawned
                        // without an error.
                        award.SendMessage("MoveTo", awardClass.createTrans.position, SendMessageOptions.DontRequireReceiver);
                        if (awardClass.isChild) award.transform.parent = awardClass.createTrans;
                    }
                }
            }
        }
    }

    public void CreateAwardAfterCleanWithSkill()
    {
        for (int i = 0; i < awardClasses.Length; i++)
        {
            if (!isCreated[i])
            {
                ObstacleAwardClass awardClass = awardClasses[i];
                // Marked even when not 手动摆放, so later UpdateAward calls will not spawn these
                // entries.
                isCreated[i] = true;
                if (awardClass.type == ObstacleAwardType.手动摆放)
                {
                    Instantiate(awardClass.prefab, awardClass.createTrans.position,
                        awardClass.createTrans.rotation);
                }
            }
        }
    }

    //序列化
    public void Serialized(ObstacleComponentFieldInfo fieldInfo)
    {
        // Both arrays cover every entry; slots for entries other than 手动摆放 keep the Vector3.zero
        // default position.
        int num = awardClasses.Length;
        fieldInfo.awardPoses = new Vector3[num];
        fieldInfo.awardTimes = new float[num];

        for (int i = 0; i < num; i++)
        {
            ObstacleAwardClass awardClass = awardClasses[i];
            //手动摆放
            if (awardClass.type == ObstacleAwardType.手动摆放)
            {
                fieldInfo.awardPoses[i] = awardClass.createTrans.localPosition;
            }
            //出现时间
            fieldInfo.awardTimes[i] = awardClass.createTime;
        }
    }

    public void Deserialize(ObstacleComponentFieldInfo fieldInfo)
    {
        for (int i = 0,num = awardClasses.Length; i < num; i++)
        {
            ObstacleAwardClass awardClass = awardClasses[i];
            //手动摆放
            if (awardClass.type == ObstacleAwardType.手动摆放)
            {
                // The bounds checks let shorter saved arrays load; entries beyond them keep their
                // current values.
                if (i < fieldInfo.awardPoses.Length)  awardClass.createTrans.localPosition = fieldInfo.awardPoses[i];
            }
            //出现时间
            if (i < fieldInfo.awardTimes.Length) awardClass.createTime = fieldInfo.awardTimes[i];
        }
    }
}
#endregion
