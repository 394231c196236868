/*
 * Camera-change event that carries follow distance, height, shift angles, look height, Z offset,
 * field of view, far clip plane, projection mode, orthographic size and animation speed, published
 * under the name CHANGE_CAMERA_ATTRI_EVT.
 */
using UnityEngine;

public class ChangeCameraAttriEvent : GameEvent
{
    public const string Name = "CHANGE_CAMERA_ATTRI_EVT";

    /// <summary>
    /// The initial values here never survive construction, because the only constructor assigns
    /// every field from its parameters. Note that xshiftAngle comes eleventh, after the camera
    /// defaults (60, 1000, false, 5, 5).
    /// </summary>
    public float distance = 10;

    public float height = 5;

    public float shiftAngle = 0;

    public float XShiftAngle = 0;

    public float lookHeight = 0;

    public float followTargetFix_Z = 0;

    public float fieldOfView;
    public float farClipPlane;
    public bool useOrthographic;
    public float size;
    public float aniSpeed;

    public ChangeCameraAttriEvent(float distance, float height, float shiftAngle, 
                                  float lookHeight = 0, float followTargetFix_Z = 0,
                                  float fieldOfView =60 ,float farClipPlane =1000 ,bool useOrthographic = false, float size =5,float aniSpeed =5,float xshiftAngle = 0,float shiftDis=0) : base(Name)
    {
        this.distance = distance;
        this.height = height;
        this.shiftAngle = shiftAngle;
        this. XShiftAngle = xshiftAngle;
        this.lookHeight = lookHeight;
        this.followTargetFix_Z = followTargetFix_Z;
        this.fieldOfView = fieldOfView;
        this.farClipPlane = farClipPlane;
        this.useOrthographic = useOrthographic;
        this.size = size;
        this.aniSpeed = aniSpeed;
    }
}
