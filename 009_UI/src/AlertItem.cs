/*
 * Animates one floating tip label. It fades in while moving from FromPos to StayPos, holds, then
 * moves to ToPos while fading out, and finally destroys its own GameObject. The three positions
 * come from inspector defaults unless setCustomPos supplied a valid set. TipState exposes the
 * current phase so UIManagerExtension can push older tips upward, and ChangeMoveTo retargets a
 * move that is already running.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;

public class AlertItem : MonoBehaviour
{
    [HowinInspectorLabel("默认起始位置")]
    public Vector3 FromPosDefault = new Vector3(0, 100, -1000);
    [HowinInspectorLabel("默认停留位置")]
    public Vector3 StayPosDefault = new Vector3(0, 250, -1000);
    [HowinInspectorLabel("默认结束位置")]
    public Vector3 ToPosDefault = new Vector3(0, 400, -1000);
    /// <summary>
    /// Reads and writes go to the custom fields or the default fields depending on useCustomPos.
    /// Writing ToPos while defaults are active therefore changes this instance's ToPosDefault.
    /// </summary>
    public Vector3 FromPos
    {
        get { return useCustomPos ? _from : FromPosDefault; }
        set { if (useCustomPos) _from = value; else FromPosDefault = value; }
    }
    public Vector3 StayPos
    {
        get { return useCustomPos ? _stay : StayPosDefault; }
        set { if (useCustomPos) _stay = value; else StayPosDefault = value; }
    }
    public Vector3 ToPos
    {
        get { return useCustomPos ? _to : ToPosDefault; }
        set { if (useCustomPos) _to = value; else ToPosDefault = value; }
    }

    //使用自定义位置
    private bool useCustomPos = false;

    private Vector3 _from;
    private Vector3 _stay;
    private Vector3 _to;

    [HideInInspector]
    public TipMoveState TipState;
    private float appearTime = 0.5F;
    private float stayTime = 1.5F;
    private float disappearTime = .5F;

    private string tipStr = "";

    private Text tipLabel;
    // Use this for initialization
    public void Awake()
    {
        tipLabel = gameObject.GetComponent<Text>();
    }

    /// <summary>
    /// Expects exactly three entries in the order from, stay, to. Any other count switches back to
    /// the defaults and logs an error.
    /// </summary>
    public void setCustomPos(List<Vector3> positons)
    {
        if (positons.Count == 3)
        {
            useCustomPos = true;
            _from = positons[0];
            _stay = positons[1];
            _to = positons[2];
        }
        else
        {
            useCustomPos = false;
            HowinLog.Error("位置配置错误");
        }
    }
    /// <summary>
    /// The coroutine is started by its name string, so renaming startAnim breaks this call.
    /// tipLabel must already be set by Awake.
    /// </summary>
    public void showTip(string tips)
    {
        tipStr = tips;
        TipState = TipMoveState.None;
        StartCoroutine("startAnim");
    }

    private IEnumerator startAnim()
    {
        TipState = TipMoveState.Appear;
        tipLabel.text = tipStr;

        // The original color is kept as the fade-in target, and tmp is that same color with alpha
        // 0.
        Color oriC = tipLabel.color;
        Color tmp = new Color(oriC.r, oriC.g, oriC.b, 0);
        tipLabel.color = tmp;
        tipLabel.transform.localPosition = FromPos;
         
        // Show is set only when this move completes. If ChangeMoveTo kills the tween first, the
        // completion callback does not run and the state stays Appear.
        tipLabel.transform.DOLocalMove(StayPos, appearTime).OnComplete(() =>
        {
            TipState = TipMoveState.Show;
        });
        tipLabel.DOColor(oriC, appearTime);

        // The hold starts right after the fade-in tweens begin, so the 1.5 seconds include the
        // 0.5-second appear time.
        yield return new WaitForSeconds(stayTime);
        TipState = TipMoveState.Disappera;
        //如果提示飞出了屏幕则直接删除 
        if (tipLabel.transform.localPosition.y > ToPos.y)
        {
            Destroy(gameObject);
            yield break;
        }
        // ToPos is read here, so any changes other tips made to it during the hold decide where
        // this tip exits.
        tipLabel.transform.DOLocalMove(ToPos, disappearTime);
        tipLabel.DOColor(tmp, disappearTime);
        yield return new WaitForSeconds(disappearTime);
        Destroy(gameObject);
    }

    public void ChangeMoveTo(Vector3 newPos)
    {
        // Kills only tweens targeting the transform. The color tween targets the Text, so it keeps
        // running.
        DOTween.Kill(tipLabel.transform);
        tipLabel.transform.DOLocalMove(newPos, appearTime); 
    }
}
