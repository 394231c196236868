/*
 * Runs a boss skill in which several items circle the boss and then each one drops onto the next
 * ground segment at its own time, followed by a warning effect, a landing sound and a camera
 * shake. Init resets the shared Timer and sets the transform to follow. From then on Update drives
 * everything from that one Timer, and it pauses whenever the game state is not Running. Each
 * CircleSkillItem carries its own timings and effect references. Its isOut flag makes the drop
 * setup run only once per item.
 */
using System;
using UnityEngine;
[Serializable]
public class CircleSkillItem
{
    public Animator fallAnimator;
    public GameObject pars;
    public GameObject par2;
    public Transform cirTr;
    public float ciecleSpeed = 120f;
    public float verticleRnage = 3f;
    public float verticleSpeed = 3f;
    /// <summary>
    /// 是否已经播放动画
    /// </summary>
    public bool hasPlayAnim = false;
    public float fallSpeed = 10f;
    public float fallTime = 2f;
    /// <summary>
    /// Offset along world X from the skill's position to where this item is placed when it drops.
    /// </summary>
    public float targetX = 0f;
    public GameObject warnPar;
    public bool isOut = false;
    //预警出现的时间！
    public float warnShowTime = 0f;
}

public class BossCircleSkill : MonoBehaviour
{
    public Transform followTr;
    public GameObject pars;
    public CircleSkillItem[] cirItems;
    public float lifeTime;
    private float Timer = 0f;
    private bool isOut = false;
    public float offset = 1f;
    //陨石出现时产生的震屏效果！
    public float shakeInten = 0.3f;
    public float shakeLength = 0.8f;

    public void Init(Transform _followTr)
    {
        Timer = 0f;
        followTr = _followTr;
        isOut = false;
    }

    void Update()
    {
        if (Master.GameState != GameState.Running)
            return;

        Timer += Time.deltaTime;

        // When the lifetime is reached, the skill reparents itself onto the next ground so it
        // stops following, and notifies the boss once (isOut keeps it to once). It then skips this
        // frame's item update.
        if (Timer >= lifeTime && !isOut)
        {
            isOut = true;
            transform.parent = GroundManager.Instance.curGround.nextGround.transform;
            if(PetBossCtrl.Instance != null)
            {
                PetBossCtrl.Instance.SkillAnimOver();
            }
            return;
        }
        else if(isOut && Timer >= lifeTime + 5f)
        {
            foreach (CircleSkillItem cirItem in cirItems)
            {
                Destroy(cirItem.cirTr.gameObject);
            }
            Destroy(this);
        }
       
        if(followTr != null)
        {
            transform.position = followTr.position + followTr.right * 0f;
        }

        foreach(CircleSkillItem cirItem in cirItems)
        {
            // Example with fallTime 2 and warnShowTime 0.5: at Timer 2 the item is placed and its
            // fall animation is triggered. From Timer 2.5 the warning is hidden and the impact
            // sound and shake play once, because warnPar is inactive afterwards.
            if (Timer >= cirItem.fallTime)
            {
                if(!cirItem.isOut)
                {
                    // Reparenting to the next ground detaches the item from the orbit, so it stays
                    // where it was dropped.
                    cirItem.cirTr.parent = GroundManager.Instance.curGround.nextGround.transform;  
                    cirItem.cirTr.position = transform.position + Vector3.right * cirItem.targetX;
                    cirItem.cirTr.localRotation = Quaternion.identity;
                    cirItem.fallAnimator.enabled = true;
                    //发射时直接播放动画即可！
                    cirItem.fallAnimator.SetTrigger("FallAnimTrigger");
                    cirItem.pars.SetActive(true);
                    cirItem.par2.SetActive(true);
                    cirItem.isOut = true;
                }
                else
                {
                    if (Timer >= cirItem.fallTime + cirItem.warnShowTime)
                    {
                        if(cirItem.warnPar != null && cirItem.warnPar.activeSelf)
                        {
                            cirItem.warnPar.SetActive(false);
                            if(MusicManager.instance != null) 
                            {
                                MusicManager.PlayOneShotGame("Boss杰顿技能石头落地音",false);
                            }
                            CameraFollow.Instance.ShakeCamera(shakeInten, shakeLength);
                        }
                    }
                        
                }
            }
            else
            {
                // Before its fall time, each item orbits the boss's monster transform around world
                // up at ciecleSpeed degrees per second. PetBossCtrl.Instance must exist for this.
                // Zeroing the animator's local X and Z and resetting the rotation leaves the orbit
                // as the only thing moving the item.
                cirItem.fallAnimator.transform.localPosition = new Vector3(0f, cirItem.fallAnimator.transform.localPosition.y, 0f);
                cirItem.cirTr.RotateAround(PetBossCtrl.Instance.monsterTrans.position, Vector3.up, cirItem.ciecleSpeed * Time.deltaTime);
                cirItem.cirTr.localRotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Hides every item without destroying it; the Timer keeps running.
    /// </summary>
    public void OnCleanObstacle()
    {
        foreach(CircleSkillItem cirItem in cirItems)
        {
            cirItem.cirTr.gameObject.SetActive(false);
        }
    }
}
