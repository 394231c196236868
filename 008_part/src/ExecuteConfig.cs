/*
 * Serializable data for one entry of an execute queue: when it runs (waveId, startTime), its
 * ExecuteType, and grouped parameters for animation, time scale, paths, camera moves and shake,
 * walls, colour and tutorial prompts.
 */
using System;
using UnityEngine;

/// <summary>
/// 执行事件 
/// 失败/成功后 执行事件队列
/// </summary>
/// 

 [Serializable]
public class ExecuteConfig
{
    public int ExecuteId;

    public int waveId;//执行什么波数以后运行
    public string cameraName;//目标镜头
    public float startTime;//执行时间

    public ExecuteType executeType;

    public AnimatorEventType aniType;//动作类型
    public int aniparam;//动作参数Id
    /// <summary>
    /// New instances start with a 5 s secondary time, a speed of 1 and a 2 s scale time.
    /// </summary>
    public float aniSecondParam = 5f;//动作副参数 时间
    public float timeScale = 1f; //运行速度
    public float timeScaleTime = 2f;

    public int ID;
    public string aniname;

    public string TargetIDs;//动作配置
    public int TargetNum;


    #region 路线
    public int pathId;//路径ID
    public float fixPlayerSpeed;//强制设置的移动速度
    #endregion

    #region 摄像机路径

    public float durationTime; //摄像机位置


    #endregion

    #region 摄像机震屏

    public float shakeIntensity;//振动强度
    public float shakeTime;//振动时间

    #endregion

    #region 墙体相关


    public int obstacleID;//墙体ID

    #endregion


    #region 颜色
    public Color color;
    #endregion

    #region 教学相关
    public Gesture gesture = Gesture.swipeLeft;
    public ShootTutorialStep shootTutorialStep = ShootTutorialStep.点击屏幕射击;
    public string tutorialTextString;
    public float tutorialShowTime = 2f;


    #endregion

}
