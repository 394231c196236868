/*
 * Cycles an Image through the sprites named in ImageName at a fixed period. With IgnoreTimeScale
 * set it uses real time, so it keeps animating while the game is paused or slowed. loopTime counts
 * the remaining full cycles and is restored from its Awake value on re-enable once it reaches
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 自动切换Image图片
/// 时间尺度会被忽略此组件不受影响
/// </summary>
public class ImageAnimIgnoreTimeScale : MonoBehaviour
{
    /// <summary>
    /// 时间尺度是否被忽略
    /// ignore 则为true 
    /// </summary>
    public bool IgnoreTimeScale = false;

    /// <summary>
    /// 切换间隔
    /// </summary>
    public float period = 0.5f;

    /// <summary>
    /// 图片名字数组，可一可多
    /// </summary>
    public string[] ImageName;

    private Image image;

    private int curIndex = 0;

    /// <summary>
    /// 循环次数
    /// 为零或负数表示无穷次
    /// 循环次数大于0则为有限次
    /// </summary>
    public int loopTime = 1; 

    private float LastTime;

    private float CurTime;

    private int initLoopTime;

    void Awake()
    {
        // The inspector value is saved so that OnEnable can restart a finished animation.
        initLoopTime = loopTime;
    }


    void OnEnable()
    {
        //播放动画初始化播放动画
        curIndex = 0;
        // With loopTime 0, Update never advances. A negative value is never decremented, so it
        // cycles indefinitely.
        if (loopTime == 0)
        {
            loopTime = initLoopTime;
        }
        image = GetComponent<Image>();
        ImageUtil.SetSprite(image, ImageName[curIndex % ImageName.Length]);
        LastTime = CurTime =IgnoreTimeScale? Time.realtimeSinceStartup:Time.time;
    }


    void Update()
    {
        if (loopTime != 0)
        {
            if (CurTime - LastTime >= period)
            {
                curIndex++;
                // A cycle ends when the index wraps to a multiple of the array length. With 3
                // names and loopTime 1, frames 0, 1 and 2 show, then index 3 shows frame 0 and
                // drops loopTime to 0, which stops any further changes.
                if (curIndex % ImageName.Length == 0 && loopTime > 0)
                {
                    loopTime--;
                }
                ImageUtil.SetSprite(image, ImageName[curIndex % ImageName.Length]);
                // LastTime takes the sampled time rather than adding the period, so leftover time
                // beyond the period is discarded.
                LastTime = CurTime;
            }

            // CurTime is sampled after the check, so a change is seen one frame after the period
            // elapses.
            CurTime = IgnoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        }
        
    }
}
