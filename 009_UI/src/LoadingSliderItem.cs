/*
 * Animates a loading bar by widening a mask and moving a marker with its right edge. Targets are
 * pixel widths that the bar eases toward each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingSliderItem : MonoBehaviour
{
    [HowinInspectorLabel("进度条值(0-1)")]
    public float value = 0;
    public float speed = 1;
    private float maxWidth;
    public RectTransform ForeParts;
    public RectTransform MaskHide;
    public Transform MoveTras;
    private float moveTrasLeftPos;

    float fromValue;
    float toValue;

    public void Init()
    {
        // -1 differs from the initial target, so the first Update runs and clamps it to 1.
        fromValue = -1;
        maxWidth = GetComponent<RectTransform>().rect.width;
        // At width 0 the marker sits 20 units left of the bar's left edge; with a 400-wide bar it
        // starts at -220 and reaches 180 at full width.
        moveTrasLeftPos = -maxWidth / 2 - 20;
        MaskHide.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maxWidth);
        MoveTras.setLocalX(moveTrasLeftPos + maxWidth);
    }
    public void Update()
    {
        if(fromValue != toValue)
        {
            fromValue = Mathf.Max(1, fromValue);
            toValue = Mathf.Max(1, toValue);
            // Lerp clamps its factor to 0–1, so the gap shrinks by deltaTime*speed of itself each
            // frame. Once within one pixel the value snaps to the target, which ends the
            // animation.
            fromValue = Mathf.Lerp(fromValue, toValue, Time.deltaTime * speed);
            if(Mathf.Abs(fromValue - toValue) < 1)
                fromValue = toValue;
            MaskHide.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fromValue);
            MoveTras.setLocalX(moveTrasLeftPos + fromValue);
        }
    }
    /// <summary>
    /// 设置进度
    /// </summary>
    /// <param name="_value">0-1</param>
    public void SetSliderValue(float _value)
    {
        _value = Mathf.Clamp01(_value);
        // For example, with maxWidth 400, a value of 0.25 gives a 100-pixel target.
        toValue = maxWidth * _value;
    }

    /// <summary>
    /// 初始化滑块
    /// </summary>
    public void InitSlider()
    {
        value = 0;
        setValue();

    }

    [ContextMenu("设置slider")]
    void setValue()
    {
        fromValue = 0;
        value = Mathf.Clamp01(value);
        toValue = maxWidth * value;
        fromValue = Mathf.Max(1, fromValue);
        toValue = Mathf.Max(1, toValue);
    }
    void moveF()
    {
        int curSiblingIndex = ForeParts.GetSiblingIndex();
        ForeParts.SetSiblingIndex(curSiblingIndex + 1);
    }

    void moveB()
    {
        int curSiblingIndex = ForeParts.GetSiblingIndex();
        ForeParts.SetSiblingIndex(curSiblingIndex - 1);
    }
}
