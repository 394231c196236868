using UnityEngine;

/// <summary>
/// 通用Canvas管理
/// </summary>
public class CanvasRectManager : MonoBehaviour {

    /// <summary>
    /// Canvas Rect工具单例
    /// </summary>
    public static CanvasRectManager instance;

    /// <summary>
    /// Canvas对象
    /// </summary>
    public Canvas canvas;

    /// <summary>
    /// Canvas的rect
    /// </summary>
    public RectTransform canvasRect;

	// Use this for initialization
    void Awake()
    {
	    // The last instance to wake wins; any earlier one is silently replaced.
	    instance = this;
    }

    void OnEnable()
    {
        // Read on enable, so Awake alone leaves canvasRect unset until the object is first
        // enabled.
        canvasRect = canvas.GetComponent<RectTransform>();
    }
	
}
