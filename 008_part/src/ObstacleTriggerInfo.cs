/*
 * Serializable snapshot of an ObstacleTrigger placed in the editor, built by
 * CreateObstacleTriggerFieldInfo, which first sorts the trigger's execute queue and then calls
 * GetData. GetData records the parent container ID, the local transform, move paths, camera path
 * names and the three execute queues. For each optional part (road chooser, simple monster
 * generator, camera attribute changes, shoot attribute change, monster generator manager) it sets
 * the matching use flag and copies the part's data only when the part is present.
 */
using UnityEngine;
[System.Serializable]
public class ObstacleTriggerInfo
{
    #region 编辑器中.mb组件的数据

    public int containerId;                 //所在墙体的ID
    public int ObstacleID;                  //ObstacleID

    public Vector3 localPosition;           //所在容器的局部坐标
    public Quaternion localRotation;        //...局部旋转
    public Vector3 localScale;              //...局部缩放


    /// <summary>
    /// Each use flag records whether GetData found the matching optional part on the trigger.
    /// </summary>
    public bool useSimpleMonsterGenerator;  
    public bool useChangeCameraAttri;  
    public bool useChangeShootAttri;        
    public bool useMonsterGeneratorManager; 
    public bool useRoadChooser;             //是否做分叉口判断

    /// <summary>
    /// Filled by the simple generator's Serialize and meaningful only when
    /// useSimpleMonsterGenerator is true.
    /// </summary>
    public SimpleMonsterGeneratorInfo[] smgInfos;       

    public ChangeCameraAttriInfo[] changeCameraAttris;  //改变战车相机属性

    public bool changeShootType;            //是否切换射击类型
    public int shootType;                   //射击类型编号
    public int BulletID ;                   //子弹ID
    public bool useTempBullet;              
    public float bulletBombDamage;          
    public float bulletBombRange;           
    public float bulletDamage;              
    public int bulletNumber;                
    public string bulletOffsets;            
    public float cdTime;                    
    public float minCdTime;                 
    public float countChance;               
    public float countDamage;               
    public float critChance;                
    public float moveSpeed;                 
    public float passChance;                
    public float shootRate;                 
    public float slowPercent;               
    public float slowTime;                  
    public float stunChance;                

    /// <summary>
    /// RC fields are written only when useRoadChooser is true.
    /// </summary>
    public Vector3 RC_EndLocalPos;          //当前路的终点局部坐标
    public Vector3 RC_LeftLocalPos;         
    public Vector3 RC_RightLocalPos;        
    public Vector3 RC_LeftLocalRot;        
    public Vector3 RC_RightLocalRot;        
    public string  RC_EndName;
    public string  RC_LeftName;
    public string  RC_RightName;
    public bool useCurRoad;                 //是否可能走当前路
    public bool useLeftRoad;                
    public bool useRightRoad;              

    public bool useFireAfterAll;            //全波前释放器     
    public bool useTankAfterAll;            //全波后銆坦克  
    public float wakeMonsterTime;           //唤醒怪物的时间

    /// <summary>
    /// Filled by the manager's Serialize when useMonsterGeneratorManager is true.
    /// </summary>
    public MonsterGeneratorConfigInfo[] mgCfgs;     //怪物生成队列
    public ExecuteConfig[] executeQuene;              //队列

    public ExecuteConfig[] afterDefenseExecuteQuene;            //墙后执行

    public ExecuteConfig[] afterWaveDefenseExecuteQuene;            //附加 墙后执行
    /// <summary>
    /// Holds the names of the trigger's camera show paths, not references to them.
    /// </summary>
    public string[] camPathNames;
    public BaseMovePathInfo[] movePathInfos;

    public bool DontShowFinishCG;//不播放结束CG

    #endregion


    #region 方法

    /// <summary>
    /// 由一个已有的障碍物触发器创建一个用于存储它的数据的情况
    /// </summary>
    /// <param name="obtrigger"></param>
    /// <returns></returns>
    public static ObstacleTriggerInfo CreateObstacleTriggerFieldInfo(ObstacleTrigger obtrigger)
    {
        // Sorting first means the stored queues come out sorted, because GetData keeps the
        // trigger's own arrays.
        obtrigger.SortExecuteQuene();
        ObstacleTriggerInfo info = new ObstacleTriggerInfo();
        info.GetData(obtrigger);
        return info;
    }

    /// <summary>
    /// 获取一个obstaclesTrigger以及它的子对象和组件的数据，用于序列化存储
    /// </summary>
    /// <param name="obtrigger"></param>
    private void GetData(ObstacleTrigger obtrigger)
    {
        Transform trans = obtrigger.transform;

        //1。保存容器ID信息
        ObstacleContainer oc = trans.parent.GetComponent<ObstacleContainer>();
        
        // The trigger must have a parent transform; a parent without an ObstacleContainer stores
        // container 0.
        containerId = oc == null ? 0 : oc.containerId;

        //2.保存ObstacleTrigger的信息
        ObstacleID = obtrigger.ObstacleID;//Id
  
        // Local values, so the stored pose is relative to the parent container, not the world.
        localPosition = trans.localPosition;
        localRotation = trans.localRotation;
        localScale = trans.localScale;

        // Move path data comes from the trigger's own GetAllMovePathInfos.
        movePathInfos = obtrigger.GetAllMovePathInfos();

        // With no camera paths, an empty array is stored instead of null; otherwise each path is
        // kept by its name.
        if (obtrigger.cameraShowPathes != null && obtrigger.cameraShowPathes.Length > 0)
        {
            camPathNames = new string[obtrigger.cameraShowPathes.Length];
            for (int i = 0; i < obtrigger.cameraShowPathes.Length; i++)
            {
                camPathNames[i] = obtrigger.cameraShowPathes[i].name;
            }
        }
        else
        {
            camPathNames = new string[0];
        }

        // Arrays are reference types, so these fields share the trigger's queue arrays instead of
        // copying them, and later edits to one show in the other.
        executeQuene = obtrigger.executeQuene;

        afterDefenseExecuteQuene = obtrigger.afterDefenseExecuteQuene;

        afterWaveDefenseExecuteQuene = obtrigger.afterWavaExecuteQuene;

        if (obtrigger.roadChooser != null)//路线
        {
            useRoadChooser = true;

            // Road points are stored as local position, Euler angles and object name; the end
            // point keeps no rotation.
            RC_EndLocalPos = obtrigger.roadChooser.curRoadEndTrans.localPosition;
            RC_LeftLocalPos = obtrigger.roadChooser.LeftRoadStartTrans.localPosition;
            RC_RightLocalPos = obtrigger.roadChooser.RightRoadStartTrans.localPosition;

            RC_LeftLocalRot = obtrigger.roadChooser.LeftRoadStartTrans.localEulerAngles;
            RC_RightLocalRot = obtrigger.roadChooser.RightRoadStartTrans.localEulerAngles;
            RC_EndName = obtrigger.roadChooser.curRoadEndTrans.name;
            RC_LeftName = obtrigger.roadChooser.LeftRoadStartTrans.name;
            RC_RightName = obtrigger.roadChooser.RightRoadStartTrans.name;
            useLeftRoad = obtrigger.roadChooser.useLeftRoad;
            useRightRoad = obtrigger.roadChooser.useRightRoad;
            useCurRoad = obtrigger.roadChooser.useCurRoad;
        }
        else
        {
            // When no road chooser exists only the flag is reset, and the RC fields keep whatever
            // values they already had.
            useRoadChooser = false;
        }

        if (obtrigger.simpleCreaterMonster != null)//怪物生成器简化模式
        {
            useSimpleMonsterGenerator = true;
            // Serialize fills smgInfos through the ref parameter; without a simple generator,
            // smgInfos is left as it was.
            obtrigger.simpleCreaterMonster.Serialize(ref smgInfos);
        }
        else
        useSimpleMonsterGenerator = false;

        if (obtrigger.changeCameraAttris != null)
        {
            useChangeCameraAttri = true;
            // The info array matches the source length; null source entries stay null at the same
            // index.
            changeCameraAttris = new ChangeCameraAttriInfo[obtrigger.changeCameraAttris.Length];
            for (int i = 0; i < obtrigger.changeCameraAttris.Length; i++)
            {
                if(obtrigger.changeCameraAttris[i]!=null)
                {
                    changeCameraAttris[i] = new ChangeCameraAttriInfo();
                    changeCameraAttris[i].DeSerialize(obtrigger.changeCameraAttris[i]);
                }
            }
        }
        else
        {
            useChangeCameraAttri = false;
        }

        if (obtrigger.changeShootAttir != null)
        {
            useChangeShootAttri = true;
            // Bullet details are copied only for a temporary bullet and otherwise keep their
            // earlier values. The shoot type enum is stored as its int value.
            useTempBullet = obtrigger.changeShootAttir.useTempBullet;
            changeShootType = obtrigger.changeShootAttir.changeShootType;
            shootType = (int)obtrigger.changeShootAttir.shootType;
            if (obtrigger.changeShootAttir.useTempBullet)
            {
                // The bullet prefab must carry a Bullet component; its ID is stored instead of the
                // prefab.
                BulletID = obtrigger.changeShootAttir.bulletPrefab.GetComponent<Bullet>().BulletID;
                bulletBombDamage = obtrigger.changeShootAttir.rbpcfg.bulletBombDamage;
                bulletBombRange = obtrigger.changeShootAttir.rbpcfg.bulletBombRange;
                bulletDamage = obtrigger.changeShootAttir.rbpcfg.bulletDamage;
                bulletNumber = obtrigger.changeShootAttir.rbpcfg.bulletNumber;
                bulletOffsets = obtrigger.changeShootAttir.rbpcfg.bulletOffsets;
                cdTime = obtrigger.changeShootAttir.rbpcfg.cdTime;
                minCdTime = obtrigger.changeShootAttir.rbpcfg.minCdTime;
                countChance = obtrigger.changeShootAttir.rbpcfg.countChance;
                countDamage = obtrigger.changeShootAttir.rbpcfg.countDamage;
                critChance = obtrigger.changeShootAttir.rbpcfg.critChance;
                moveSpeed = obtrigger.changeShootAttir.rbpcfg.moveSpeed;
                passChance = obtrigger.changeShootAttir.rbpcfg.passChance;
                shootRate = obtrigger.changeShootAttir.rbpcfg.shootRate;
                slowPercent = obtrigger.changeShootAttir.rbpcfg.slowPercent;
                slowTime = obtrigger.changeShootAttir.rbpcfg.slowTime;
                stunChance = obtrigger.changeShootAttir.rbpcfg.stunChance;
            }
        }
        else
        {
            useChangeShootAttri = false;
        }
        if (obtrigger.monsterGeneratorManager != null)//怪物生成队列
        {
            useMonsterGeneratorManager = true;
            // finishDelyTime is written only here, so without a manager it keeps its prior value,
            // which is 0 for a new instance.
            finishDelyTime = obtrigger.monsterGeneratorManager.finishDelyTime;
            obtrigger.monsterGeneratorManager.Serialize(ref mgCfgs);
        }
        else
        {
            useMonsterGeneratorManager = false;
        }

        // These four values are copied whether or not any optional part exists.
        useTankAfterAll = obtrigger.useTankAfterAll;
        wakeMonsterTime = obtrigger.wakeMonsterTime;
        this.useFireAfterAll = obtrigger.useFireAfterAll;
        this.DontShowFinishCG = obtrigger.DontShowFinishCG;
    }
    #endregion
    public float finishDelyTime = 0f;
}
