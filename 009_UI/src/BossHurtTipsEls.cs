/*
 * Floating damage number. Show places the label at a randomly jittered spot near a position, grows
 * it, then lifts and fades it. The end of the fade hides the object and sets IsAvailable so a
 * caller can reuse it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossHurtTipsEls : MonoBehaviour
{
    [HowinInspectorLabel("生成位置修正")]
    public Vector3 FixPos = Vector3.zero;
    [HowinInspectorLabel("X轴偏移量")]
    public float OffsetX = 100f;
    [HowinInspectorLabel("Y轴偏移量")]
    public float OffsetY = 50f;

    [HowinInspectorLabel("上移距离")]
    public float AddPosY = 80f;
    [HowinInspectorLabel("缩放倍数")]
    public float ToScale = 2f;
    [HowinInspectorLabel("缩放时间")]
    public float scaleDuration = 0.5f;
    [HowinInspectorLabel("移动时间(即消失时间)")]
    public float moveDuration = 1f;

    public Text TipsLbl;
    [HideInInspector]
    public bool IsAvailable = true;

    public void Show(int hurtNum, Vector3 fromPos)
    {
        IsAvailable = false;
        this.gameObject.SetActive(true);
        TipsLbl.text = hurtNum.ToString();
        float fixX = UnityEngine.Random.Range(-OffsetX, OffsetX);
        float fixY = UnityEngine.Random.Range(-OffsetY, OffsetY);
        // Example: fromPos (0,0,0), a zero FixPos and random offsets 30 and -10 give (30,-10,0),
        // which later moves up to (30,70,0) with AddPosY 80.
        Vector3 targetPos = fromPos + FixPos + new Vector3(fixX, fixY, 0);
        // Scale and alpha are reset because a reused element ends at ToScale and fully
        // transparent.
        transform.localScale = Vector3.one; 
        transform.localPosition = targetPos;
        TipsLbl.color = new Color(TipsLbl.color.r, TipsLbl.color.g, TipsLbl.color.b, 1);

        transform.DOScale(ToScale, scaleDuration);
        var pos = new Vector3(transform.localPosition.x, transform.localPosition.y + AddPosY, transform.localPosition.z);
        transform.DOLocalMove(pos, moveDuration).SetDelay(scaleDuration);
        var color = new Color(TipsLbl.color.r, TipsLbl.color.g, TipsLbl.color.b, 0);
        TipsLbl.DOColor(color, moveDuration).SetDelay(scaleDuration).OnComplete(OnTipsEnd);
    }

    void OnTipsEnd()
    {
        this.gameObject.SetActive(false);
        IsAvailable = true;
    }

}
