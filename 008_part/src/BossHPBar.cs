/*
 * Billboarded boss health bar. Its shader fill eases toward the value given by SetValue, and the
 * bar keeps turning to face the main camera.
 */
using UnityEngine;

public class BossHPBar : MonoBehaviour
{

    public new Renderer renderer;

    public Vector3 offSet;


    public Transform bar;

    Transform self;

    Transform camTrans;

    public float hideTime = 1f;

    public float curValue;

    float targetValue;

    public float showTime;

    public void Awake()
    {
        self = transform;
    }

    public void Update()
    {
        // This lerp depends on frame rate: each frame closes deltaTime × 5 of the remaining gap.
        curValue = Mathf.Lerp(curValue, targetValue, Time.deltaTime * 5f);
        renderer.material.SetFloat("_FillAmount", curValue);
  
        showTime += Time.deltaTime;

        if(camTrans == null)
        {
            // The camera is looked up lazily, so facing the camera begins on the following frame.
            camTrans = Camera.main.transform;
        }
        else
        {
            self.LookAt(camTrans.position, camTrans.up);
        }
    }

    public void SetValue(float value)
    {
        targetValue = value;

        showTime = 0f;
        // Setting a value reactivates the bar if it was inactive.
        if (!gameObject.active)
            gameObject.SetActive(true);
    }
}
