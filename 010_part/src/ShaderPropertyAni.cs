/*
 * Animates one shader property on this object's own material. Init builds a DOTween tween that
 * runs a value from 0 to 1 over Duration, after DelayTime. Each step maps that value onto the int,
 * float or color range chosen by SType and writes it by PropertyName. Init runs on enable when
 * IsAuto is set, or from the context menu, and FinishEvent fires when the tween completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Shader属性动画, 整数，小数，颜色
/// </summary>
public class ShaderPropertyAni : MonoBehaviour {

    public int IFrom;
    public int ITo;
    public float FFrom;
    public float FTo;
    public Color CFrom;
    public Color CTo;

    public string PropertyName;
    public ShaderPropertyType SType;
    public float DelayTime;
    public float Duration = 1f;
    public bool IsAuto = false;
    public AnimationCurve Curve;
    public UnityEvent FinishEvent;

    private Tweener shaderTween;
    private Material curMaterial;

    private void OnEnable()
    {
        if (IsAuto) {
            Init();
        }
    }

    public Tweener Init()
    {
        // A tween from an earlier Init is paused first, so the old one stops writing the same
        // property.
        DOTween.Pause(shaderTween);
        if (curMaterial == null)
        {
            // Renderer.material gives this renderer its own material instance; it is cached so
            // every later Init writes to that same instance.
            curMaterial = this.gameObject.GetComponent<Renderer>().material;
        }

        switch (SType) {
            
            case ShaderPropertyType.整数变化:
                shaderTween = DOTween.To((float v) =>
                {
                    // The cast truncates toward zero: IFrom 0 and ITo 10 at v 0.55 give 0 +
                    // (int)5.5 = 5.
                    int result = IFrom + (int)((ITo - IFrom) * v);
                    SetInt(result);
                }, 0, 1, Duration).SetDelay(DelayTime).OnComplete(OnAniOver);
                break;

            case ShaderPropertyType.小数变化:
                shaderTween = DOTween.To((float v) =>
                {
                    float result = FFrom + (FTo - FFrom) * v;
                    SetFloat(result);
                }, 0, 1, Duration).SetDelay(DelayTime).OnComplete(OnAniOver);
                break;

            case ShaderPropertyType.颜色变化:
                shaderTween = DOTween.To((float v) =>
                {
                    Color result = CFrom + (CTo - CFrom) * v;
                    SetColor(result);
                }, 0, 1, Duration).SetDelay(DelayTime).OnComplete(OnAniOver);
                break;
        }

        // The ease shapes v, so Curve decides how progress from 0 to 1, and with it the property,
        // changes over time; with no curve, progress is linear.
        if (Curve != null)
        {
            shaderTween.SetEase(Curve);
        }
        else {
            shaderTween.SetEase(Ease.Linear);
        }

        return shaderTween;
    }

    private void SetInt(int iValue) {
        curMaterial.SetInt(PropertyName, iValue);
    }

    private void SetFloat(float fValue) {
        curMaterial.SetFloat(PropertyName, fValue);
    }

    private void SetColor(Color cValue) {

        curMaterial.SetColor(PropertyName, cValue);

    }

    private void OnAniOver() { 
        //动画播放结束的回掉
        if (FinishEvent != null) {
            FinishEvent.Invoke();
        }
    }


    [ContextMenu("播放")]
    void Play() {

        Init();

    }
}
