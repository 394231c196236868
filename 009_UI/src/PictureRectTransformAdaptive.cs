/*
 * On Awake, applies the pad scale and position when the screen's height-to-width ratio lies in
 * [1.3, 1.7).
 */
using UnityEngine;

/// <summary>
/// 在pad屏幕比例下调整缩放和位置
/// </summary>
public class PictureRectTransformAdaptive : MonoBehaviour {
    [HowinInspectorLabel("pad缩放大小")]
    public Vector3 m_IpadSize;
    [HowinInspectorLabel("pad位置")]
    public Vector3 m_IpadPos;
    bool is_Ipad = false;
    void Awake()
    {
        // For example, a 1536×2048 portrait screen gives 1.33 and matches, while 1080×1920 gives
        // 1.78 and keeps the prefab values.
        float mxh = (float)Screen.height / Screen.width;
        
        if (mxh >= 1.3f && mxh < 1.7f)
        {
            transform.localScale = m_IpadSize;
            transform.localPosition = m_IpadPos;
        }
    }
}
