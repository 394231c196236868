using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动切换Image图片
/// </summary>
[RequireComponent(typeof(Image))]
public class ImageAnimation : MonoBehaviour
{
    /// <summary>
    /// 切换间隔
    /// </summary>
    public float inTime = 0.5f;

    /// <summary>
    /// 延时切换时间
    /// </summary>
    public float delyTime = 0f;

    /// <summary>
    /// 图片名字数组，可一可多
    /// </summary>
    public string[] ImageNames;

    private Image image;

    private int curIndex = 0;

    /// <summary>
    /// 循环次数
    /// loopTime==1 只循环一次后停止
    /// loopTimes=n(n>1) 循环n次后停止
    /// </summary>
    public int loopTime = 1;

    void OnEnable()
    {
        curIndex = 0;
        // Cancels any pending change left from a previous enable so two chains never run at once.
        CancelInvoke();
        image = GetComponent<Image>();
        Invoke("ChangeImage", delyTime);
    }

    void ChangeImage()
    {
        // The first change shows index 1, so the frame at index 0 is skipped until it wraps
        // around.
        curIndex++;
        ImageUtil.SetSprite(image,ImageNames[curIndex % ImageNames.Length]);
        // Stops once loopTime full cycles through ImageNames have been shown;
        // a negative loopTime keeps changing forever.
        if (curIndex >= loopTime * ImageNames.Length && loopTime >= 0)
        {
        }
        else
        {
            Invoke("ChangeImage", inTime);
        }
    }
}
