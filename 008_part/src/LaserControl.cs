/*
 * Scales a beam along local z, where z scale 1 stands for oriLength units. init(float) sets a
 * length that Update grows into; init(List) instead sweeps the beam end across targets in the
 * ScanTarget coroutine, and Update stays idle once targets is set. Awake starts the beam at zero
 * length and schedules destruction after DestroyTime in both modes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserControl : MonoBehaviour
{
    [HowinInspectorLabel("初始长度")]
    public float oriLength = 10f;
    [HowinInspectorLabel("销毁时间")]

    public float DestroyTime=2f;
    private float Timer = 0f;
    private float targetscalez = 0f;
    private Transform self;

    [HowinInspectorLabel("速度")]
    public float speed = 2f;
    private Vector3 targetscale;

    void Awake()
    {
        Timer = 0;
        targetscale = new Vector3(1, 1 , 0);
        self = transform;
        self.localScale = targetscale;
        mainCamera = Camera.main;

        Destroy(gameObject,DestroyTime);
    }

    public void init(float dis)
    {
        targetscalez = dis/oriLength;  
    }
	
    public void Update()
    {
        if (targets != null) return;
        // Timer reaches DestroyTime after DestroyTime/speed seconds, e.g. 2 and 2 give full length
        // after one second, and is held there.
        Timer += speed*Time.deltaTime;
        if (Timer > DestroyTime) Timer = DestroyTime;
        targetscale.z = (Timer / DestroyTime) * targetscalez;
        self.localScale = targetscale;
    }

    private Camera mainCamera;
    
    private List<Transform> targets;
    private Vector3 targetPos;
    private Vector3 nexttargetPos;
     [HowinInspectorLabel("扫到怪物滞留时间")]
    public float waitTime = 0.2f;

     [HowinInspectorLabel("扫每个怪物时间")]
    public float scanTime = 0.2f;
    private int curIndex = 0;
    private float moveSpeed;

    public float init(List<Transform> targets)
    {
        this.targets = targets;
        // Needs at least one target. Each target is projected to screen space and placed 10 units
        // past the first emitter's launch port depth, so beam ends share one depth plane.
        targetPos = targets[0].position;
        targetPos = mainCamera.WorldToScreenPoint(targetPos);
        targetPos.z = mainCamera.WorldToScreenPoint(PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position).z + 10;
        targetPos = mainCamera.ScreenToWorldPoint(targetPos);
        self.LookAt(targetPos);

        curIndex = 1;
        targetscale.z = Vector3.Distance(targetPos, self.position) / oriLength;
        self.localScale = targetscale;
          if (targets.Count > 1)
        {
            nexttargetPos = targets[curIndex].position;
            nexttargetPos = mainCamera.WorldToScreenPoint(nexttargetPos);
            nexttargetPos.z = mainCamera.WorldToScreenPoint(PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position).z + 10;
            nexttargetPos = mainCamera.ScreenToWorldPoint(nexttargetPos);
            // Chosen so each sweep lasts scanTime; with one target it is unused and the scan loop
            // is skipped.
            moveSpeed = Vector3.Distance(nexttargetPos, targetPos) / scanTime;
        }
        StartCoroutine("ScanTarget");
        // Total scan time, e.g. 3 targets with waitTime 0.2 and scanTime 0.2 give 2*0.4 + 0.2 =
        // 1.0 seconds.
        return (targets.Count - 1) * (waitTime + scanTime) + waitTime;
    }

    private IEnumerator ScanTarget()
    {
        
        targetscale.z = Vector3.Distance(targetPos, self.position) / oriLength;
        self.localScale = targetscale;
        self.LookAt(targetPos);
        yield return new WaitForSeconds(waitTime);
        // Timer is shared with Update's growth, which stays idle while the scan runs.
        while (targets.Count > curIndex)
        {
            Timer += Time.deltaTime;
            
            // MoveTowards stops at nexttargetPos, so the end rests there if Timer has not yet
            // reached scanTime.
            targetPos = Vector3.MoveTowards(targetPos, nexttargetPos, moveSpeed * Time.deltaTime);

            targetscale.z = Vector3.Distance(targetPos, self.position) / oriLength;
            self.localScale = targetscale;
            self.LookAt(targetPos);
            // After scanTime the next target becomes the goal and the beam pauses for waitTime;
            // otherwise it waits one frame.
            if (Timer >= scanTime)
            {
                Timer = 0;
                curIndex++;
                if (targets.Count > curIndex)
                {
                    nexttargetPos = targets[curIndex].position;
                    nexttargetPos = mainCamera.WorldToScreenPoint(nexttargetPos);
                    nexttargetPos.z = mainCamera.WorldToScreenPoint(PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position).z + 10;
                    nexttargetPos = mainCamera.ScreenToWorldPoint(nexttargetPos);
                    moveSpeed = Vector3.Distance(nexttargetPos, targetPos) / scanTime;
                }

                yield return new WaitForSeconds(waitTime); ;
            
           
            }
            else
            {
                yield return 1;
            }
            
               

        }
        yield return 0;
        Destroy(gameObject);
    }
}
