/*
 * Serializable data holders: BuffPropInfo carries a pickup's transform, collider size and buff
 * settings as written by BaseBuffProp.Serialize and read back by DeSerialize, and BuffPropConfig
 * holds per-type buff timing and a sprite name.
 */
using UnityEngine;

[System.Serializable]
public class BuffPropInfo
{
    public BuffPropType type;

    public Vector3 localPosition;

    public Quaternion localRotation;

    public Vector3 localScale;

    public int spawnID;

    /// <summary>
    /// buff 持续时间
    /// </summary>
    public float buffKeepDuration;

    public CharacterControl buffCatser;

    public CharacterControl buffReciever;

    public float showRate = 1;

    public Vector3 colliderSize = Vector3.one;
    
    public bool isShow = true;
}

[System.Serializable]
public class BuffPropConfig
{
    public int type;

    public float buffKeepDuration;
    
    public float autoDestroyTime = 0;
    
    public string UI_Sprite_Name="";
}
