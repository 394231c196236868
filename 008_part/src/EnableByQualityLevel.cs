/*
 * On enable, sets the object active by its flag for the current quality level.
 */
using UnityEngine;

/// <summary>
/// 根据画质等级控制物体是否显示
/// </summary>
public class EnableByQualityLevel : MonoBehaviour
{

    public bool[] enableLevels;

    public void OnEnable()
    {
        gameObject.SetActive(enableLevels[QualitySettings.GetQualityLevel()]);
    }

}
