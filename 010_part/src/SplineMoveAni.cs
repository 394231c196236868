/*
 * Moves MoveTrans along a path through the waypoints in mTransforms. Play hands their local
 * positions, with evenly spaced key times across Duration, to the SplineInterpolator on this
 * object. Update then samples GetHermiteAtTime each frame to place MoveTrans. At Duration the run
 * wraps if isLoop is set, or else stops and raises FinalEvent. Outside play mode, the same
 * interpolator is fed world positions to draw the path as green gizmo lines. Context-menu helpers
 * rename, sort and reverse the waypoints.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 路点移动用的动画,可以根据路点的顺序进行移动，数量由transform决定
/// 需挂载SplineInterpolator脚本，路点数组需要从编辑器拖进去
/// </summary>
[RequireComponent(typeof(SplineInterpolator))]
public class SplineMoveAni : MonoBehaviour
{
    /// <summary>
    /// 移动的速度
    /// </summary>
    public float speed = 1;
    /// <summary>
    /// 移动的目标
    /// </summary>
    public Transform MoveTrans;
    /// <summary>
    /// 移动的插值机
    /// </summary>
    private SplineInterpolator mSplineInterp;
    /// <summary>
    /// 移动节点数组
    /// </summary>
    public Transform[] mTransforms;
    /// <summary>
    /// 播放时长
    /// </summary>
    public float Duration = 10;
    /// <summary>
    /// 循环模式
    /// </summary>
    public SplineWrapMode WrapMode = SplineWrapMode.ONCE;
    /// <summary>
    /// 是否循环播放
    /// </summary>
    public bool isLoop = false;
    /// <summary>
    /// 尾部是否自动闭合
    /// </summary>
    public bool AutoClose = false;
    /// <summary>
    /// 是否画出线路图
    /// </summary>
    public bool drawGizmos = true;
    /// <summary>
    /// 动画完成的时候触发
    /// </summary>
    public UnityEvent FinalEvent;

    void OnEnable()
    {
        // Enabling only fetches the interpolator; movement starts with Play.
        Init();
    }

    [ContextMenu("Play")]
    public void Play()
    {
        if (mSplineInterp == null)
            Init();
        Reset();
    }
    private float updateTime;
    private bool moveFlag;

    private void Init()
    {
        mSplineInterp = this.GetComponent(typeof(SplineInterpolator)) as SplineInterpolator;
    }

    private void Reset()
    {
        // Nothing starts without MoveTrans, since Update writes its position.
        if (MoveTrans != null)
        {
            updateTime = 0;
            SetupSplineInterpolator(mSplineInterp, mTransforms, false);
            mSplineInterp.StartInterpolation(true, WrapMode);
            moveFlag = true;
        }
    }

    void Update()
    {
        if (!moveFlag) return;
        if (mSplineInterp == null) return;

        // The position is sampled before time advances, so the last sample of a run falls just
        // below Duration.
        MoveTrans.localPosition = getPointAtTime(this.updateTime);
        // speed scales playback: with speed 2 and Duration 10, a run takes 5 seconds.
        this.updateTime += Time.deltaTime * speed;
        if (this.updateTime >= Duration)
        {
            if (this.isLoop)
            {
                // Subtracting Duration keeps the overshoot, so the loop stays in step with elapsed
                // time.
                this.updateTime -= Duration;
            }
            else
            {
                moveFlag = false;
                if (FinalEvent != null)
                    FinalEvent.Invoke();
            }
        }
    }

    //画出移动路线
    void DrawGizmos(Transform tr)
    {
        // Drawing needs at least two waypoints, and stops at the first empty slot, so nothing is
        // drawn while any slot is empty.
        if (!drawGizmos || mTransforms == null || mTransforms.Length < 2)
            return;
        for (int i = 0; i < mTransforms.Length; i++)
        {
            if (mTransforms[i] == null)
            {
                return;
            }
        }
        SplineInterpolator interp = ((tr.GetComponent(typeof(SplineInterpolator))) as SplineInterpolator);

        SetupSplineInterpolator(interp, mTransforms, true);
        interp.StartInterpolation(false, WrapMode);

        Vector3 oldPos = mTransforms[0].position;
        float t = 0;
        // Samples every 0.01 time units starting from the first waypoint, so Duration 10 draws
        // about 1000 segments.
        while (t < Duration)
        {
            t += 0.01f;
            Vector3 pos = interp.GetHermiteAtTime(t);

            Gizmos.color = Color.green;
            Gizmos.DrawLine(oldPos, pos);
            oldPos = pos;
        }
    }

    private void SetupSplineInterpolator(SplineInterpolator interp, Transform[] trans, bool WorldPos)
    {
        interp.Reset();

        // Open paths put the last point at Duration; closed paths keep one interval for the way
        // back. Duration 10 with 5 points gives keys 0, 2.5, 5, 7.5 and 10 when open, or 0, 2, 4,
        // 6 and 8 with the close at 10.
        float timePerPoint = AutoClose ? Duration / (float)trans.Length : Duration / (float)(trans.Length - 1);
        int i;
        for (i = 0; i < trans.Length; i++)
        {
            Quaternion rot = Quaternion.identity;
            if (WorldPos)
            {
                interp.AddPoint(trans[i].position, rot, timePerPoint * (float)i, new Vector2(0f, 1f));
            }
            else
            {
                interp.AddPoint(trans[i].localPosition, rot, timePerPoint * (float)i, new Vector2(0f, 1f));
            }

        }
        if (AutoClose)
            interp.SetAutoCloseMode(timePerPoint * (float)i);
    }

    private Vector3 getPointAtTime(float time)
    {
        return mSplineInterp.GetHermiteAtTime(time);
    }

    private Quaternion GetQuaternionAtTime(float time)
    {
        return mSplineInterp.GetQuaternionAtTime(time);
    }

    ///编辑器辅助功能，重命名路点节点
    [ContextMenu("rename children")]
    void RenameChildren()
    {
        for (int i = 0; i < mTransforms.Length; ++i)
        {
            // D2 pads to two digits: the first waypoint becomes pivot01 and the twelfth pivot12.
            mTransforms[i].name = "pivot" + string.Format("{0:D2}", (i + 1));
        }
    }
    //编辑器辅助功能，排序路点节点
    [ContextMenu("Sort children")]
    void Sort()
    {
        string[] strName = new string[mTransforms.Length];
        int[] strNameI = new int[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; ++i)
        {
            string strA = mTransforms[i].name;
            int id = 0;
            // Each waypoint's new index is the number of others whose number is smaller.
            for (int j = 0; j < mTransforms.Length; j++)
            {
                if (CompareString(strA, mTransforms[j].name) > 0)
                {
                    id++;
                }

            }
            strNameI[i] = id;
            Debug.Log("id:" + id);
        }
        Transform[] tempTrans = new Transform[mTransforms.Length];
        for (int k = 0; k < mTransforms.Length; k++)
            tempTrans[strNameI[k]] = mTransforms[k];
        mTransforms = null;
        this.mTransforms = tempTrans;

    }

    private int CompareString(string strA, string strB)
    {
        // Skips as many characters as the ScenePoint__ prefix has, without checking them, and
        // parses the rest as an integer; int.Parse throws if that tail is not a number.
        // ScenePoint__3 against ScenePoint__10 compares 3 with 10 and returns -1.
        if (int.Parse(strA.Substring("ScenePoint__".Length)) > int.Parse(strB.Substring("ScenePoint__".Length)))
            return 1;
        else
            return -1;
    }

    //编辑器辅助功能，反转路点节点
    [ContextMenu("Inverse")]
    void Inverse()
    {
        Transform[] tempTrans = new Transform[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; ++i)
        {
            // Waypoint i moves to Length - 1 - i, which reverses the order.
            tempTrans[(mTransforms.Length - i - 1)] = mTransforms[i];
        }
        mTransforms = null;
        this.mTransforms = tempTrans;

    }

    void OnDrawGizmos()
    {
        // Gizmos are drawn only outside play mode, so the drawing code's reset of the interpolator
        // does not happen during a run.
        if (UnityEngine.Application.isPlaying)
            return;
        DrawGizmos(this.transform);
    }
}
