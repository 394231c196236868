using System;
using UnityEngine;

/// <summary>
/// The saved form of a ChangeCameraAttri in an obstacle trigger's data.
/// </summary>
[Serializable]
public class ChangeCameraAttriInfo
{
    public string configName;
    public int paramType;
    public Vector3 targetparam;
    public float size;
    public float aniSpeed = 1f;
    public float keepTime;

    public void DeSerialize(ChangeCameraAttri attri)
    {
        configName = attri.configName;
        paramType = (int)attri.paramType;
        targetparam = attri.targetparam;
        size = attri.size;
        aniSpeed = attri.aniSpeed;
        keepTime = attri.keepTime;
    }
}
