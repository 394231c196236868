/*
 * Grows a laser beam along its local z from zero to a length matching a given distance. After a
 * delay it kills the target obstacle and spawns a hit effect, and the object destroys itself after
 * DestroyTime.
 */
using UnityEngine;
using System.Collections;

public class UILaserCtr : MonoBehaviour
{
    [HowinInspectorLabel("速度")]
    public float speed = 2f;
    [HowinInspectorLabel("初始长度")]
    public float oriLength = 10;
    [HowinInspectorLabel("击中物体特效")]
    public GameObject HitEffect;
    [HowinInspectorLabel("销毁时间")]
    public float DestroyTime = 2;
    [HowinInspectorLabel("特效生成延迟")]
    public float HitCreateTime = 1;

    private float Timer = 0;
    private bool showFlag = false;

    private float targetscalez;
    private Transform self;

    private Vector3 targetscale;
    private Vector3 effctPos;


    [HideInInspector]
    public GameObject targetObstacle;
    void Awake()
    {
        Timer = 0;
        targetscale = new Vector3(1, 1, 0);
        self = transform;
        self.localScale = targetscale;
        // Destruction is scheduled here, so if HitCreateTime is at or above DestroyTime, the
        // object is gone before the delay ends and no effect spawns.
        Destroy(gameObject, DestroyTime);
    }
    public void init(float dis,Vector3 _effectPos)
    {
        // For example, a distance of 25 with oriLength 10 gives a z scale of 2.5.
        targetscalez = dis / oriLength;
        effctPos = _effectPos;

        showFlag = true;
        StartCoroutine("createEffect");
    }
    public void Update()
    {
        if (showFlag)
        {
            Timer += speed * Time.deltaTime;
            if (Timer > DestroyTime)
            {
                Timer = DestroyTime;
                showFlag = false;
            }
            // With speed 2 and DestroyTime 2, Timer reaches its cap after one second, and the beam
            // then stays at full length.
            targetscale.z = Timer / DestroyTime * targetscalez;
            self.localScale = targetscale;
        }
    }
    IEnumerator createEffect()
    {
        yield return new WaitForSeconds(HitCreateTime);
        if (targetObstacle != null)
        {
            targetObstacle.GetComponentInChildren<UIObstacleCtr>().OnDie();
        }
        GameObject p = GameObject.Instantiate(HitEffect) as GameObject;
        p.transform.position = effctPos;

    }
}
