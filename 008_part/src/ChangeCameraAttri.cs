using System;
using UnityEngine;

/// <summary>
/// 改变战车相机属性: one named camera setting a scripted event switches to — the camera's place
/// behind the player (targetparam), its size and animation speed; with 替换相机参数加自动恢复 the
/// level's camera comes back after keepTime.
/// </summary>
[Serializable]
public class ChangeCameraAttri
{
    public string configName = "";
    public CameraParamType paramType;
    public Vector3 targetparam;
    public float size;
    public float aniSpeed = 1f;
    public float keepTime;

    public ChangeCameraAttri(Vector3 targetparam)
    {
        this.targetparam = targetparam;
    }

    public ChangeCameraAttri(ChangeCameraAttriInfo info)
    {
        DeSerialize(info);
    }

    public void DeSerialize(ChangeCameraAttriInfo info)
    {
        configName = info.configName;
        paramType = (CameraParamType)info.paramType;
        targetparam = info.targetparam;
        size = info.size;
        aniSpeed = info.aniSpeed;
        keepTime = info.keepTime;
    }

    /// <summary>
    /// 切换相机: 主角模型放大时相机按比例拉远
    /// </summary>
    public void StartUpdate(float oriHeroScale)
    {
        CameraFollow follow = CameraFollow.Instance;
        if (follow == null) return;
        ChangeCameraAttri scaled = new ChangeCameraAttri(targetparam * (oriHeroScale > 0f ? oriHeroScale : 1f));
        scaled.size = size;
        scaled.aniSpeed = aniSpeed;
        follow.ChanageCameraAttri(scaled);
        if (paramType == CameraParamType.替换相机参数加自动恢复)
            follow.Invoke("RestoreCameraAttri", keepTime);
    }
}
