/*
 * Drives one obstacle's legacy Animation through the Hide, Show, Idle, Active and Actived states.
 * Reset picks random clips and sets the starting state: Hide, with the animated object
 * deactivated, when show clips exist, and Idle otherwise. Each UpdateAnimation call then tests the
 * player's position through CheckShow and CheckActive and advances the state. Activation can also
 * come from GetTrigger for ActiveType.主角碰撞, or from OnTriggerEnter with an "Obstacle"-tagged
 * collider for ActiveType.障碍碰撞. Activation plays one clip in a coroutine and then switches to a
 * looping clip chosen by the player's attack ID; Deserialize and Serialized copy the settings to
 * and from an ObstacleComponentFieldInfo.
 */
using System.Collections;

#region Opponent Attribute
using UnityEngine;

public class ObstacleAnimComponent : MonoBehaviour 
{
    /// <summary>
    /// Static, so all instances share one player transform; each Awake reassigns it from
    /// PlayerControl.Instance, which must already exist by then.
    /// </summary>
    public static Transform playerTrans;

    public Transform self;

    public ObstacleAnimType animType;
	/// <summary>
	/// With ActiveType.无, UpdateAnimation stops after the Hide and Show handling, so the obstacle
	/// never leaves Idle.
	/// </summary>
	public ActiveType activeType = ActiveType.无;
    public Animation anim;

    public ObstacleAnimClip[] showAnimClips;                // 出现动画组
    /// <summary>
    /// Random pick from showAnimClips made by ResetShowAnim; showAnimName caches its clip name for
    /// the normalizedTime check in UpdateAnimation.
    /// </summary>
    ObstacleAnimClip showAnim { get; set; }
    string showAnimName;
    /// <summary>
    /// The sign selects the test in CheckShow. A positive value means within this distance in
    /// forward mode. Zero or negative means beyond its absolute value once the obstacle is behind
    /// the player. Reverse mode changes both tests.
    /// </summary>
    public float showAnimDis;                               //出现动画触发距离

    public ObstacleAnimClip[] idleAnimClips;                // 待机动画组
    /// <summary>
    /// Null when no idle clip could be picked; PlayActiveAnim then uses Play instead of CrossFade.
    /// </summary>
    ObstacleAnimClip animClip { get; set; }                
    string animClipName;

    public ObstacleAnimClip[] activeAnimClips;             // 被激活动画组
    /// <summary>
    /// AfterShow leaves this null whenever an idle clip exists; the Active case then picks one on
    /// demand.
    /// </summary>
    ObstacleAnimClip activeAnim { get; set; }
    public ObstacleAnimClip[] activedAnimClips;             // 激活动画组
    ObstacleAnimClip activedAnim { get; set; }
    /// <summary>
    /// Follows the same sign rule as showAnimDis and is read by CheckActive only for
    /// ActiveType.主角距离.
    /// </summary>
    public float activeAnimDis;                             //被激活动画触发距离

    public bool isCanbeTap;                                 //点击激活 替代 isCanbeHit
    public bool isTriggered;                                //本次动画是否被激活
    float dis2Player;

    string activeAnimName;
    /// <summary>
    /// Index of the last activeAnimClips pick, reused to read that entry's wrapMode.
    /// </summary>
    int index;
    string activedAnimName;

    /// <summary>
    /// The normal order is Hide, Show, Idle, Active, Actived; Actived has no exit until Reset runs
    /// again.
    /// </summary>
    public enum AnimState
    {
        Hide,
        Show,
        Idle,
        Active,
        Actived,
    }

    public AnimState animState = AnimState.Idle;
    bool isPlayActiveAnim = false;
    void Awake()
    {
        playerTrans = PlayerControl.Instance.transform;
        self = transform;
    }

    /// <summary>
    /// Uses the first Animation on this object or its children when none is assigned; without one
    /// it returns early and leaves animState unchanged. Clip picks are cleared so every reset draws
    /// new random clips.
    /// </summary>
    public void Reset()
    {
        if (anim == null)
        {
            anim =transform.GetComponentInChildren<Animation>();
        }

        if (anim == null) return;

        isPlayActiveAnim = false;
        
        activedAnim=activeAnim = animClip = null;

        if (showAnimClips != null && showAnimClips.Length > 0)
        {
            animState = AnimState.Hide;
            ResetShowAnim();
        }
        else
        {
            AfterShow();
        }
    }

    /// <summary>
    /// Enters Idle and starts the looping idle clip. An obstacle that can activate but has no idle
    /// clip is instead parked on the first frame of an activation clip.
    /// </summary>
    void AfterShow()
    {
        animState = AnimState.Idle;
        if (activeType == ActiveType.无)
        {
            if (ResetIdleAnim())
            {
                anim.Play(animClipName);
            }
        }
        else
        {
            if (ResetIdleAnim())
            {
                anim.Play(animClipName);
            }else if (ResetActiveAnim())
            {
                anim.Play(activeAnimName);
                // Sample applies the pose at time 0 set by ResetActiveAnim, and Stop keeps it
                // frozen there until activation replays the clip.
                anim.Sample();
                anim.Stop();
            }
        }
    }

    void ResetShowAnim()
    {
        if (showAnimClips != null && showAnimClips.Length > 0)
        {
            showAnim = showAnimClips[UnityEngine.Random.Range(0, showAnimClips.Length)];
            showAnimName = showAnim.clip;
            // The animated object stays inactive until CheckShow turns it on.
            anim.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true only when an idle entry with a clip name was picked. The entry's own speed and
    /// wrapMode are replaced by 1 and Loop, and playback starts at a random point, e.g. anywhere
    /// from 0 to 2 s into a 2 s clip.
    /// </summary>
    bool ResetIdleAnim()
    {
        if (idleAnimClips != null && idleAnimClips.Length > 0)
        {
            animClip = idleAnimClips[UnityEngine.Random.Range(0, idleAnimClips.Length)];
            if(animClip.clip == null)
            {
                animClip = null;
                return false;
            }
            animClipName = animClip.clip;
            if (animClip != null)
            {
                anim[animClipName].speed = 1;
                anim[animClipName].time = UnityEngine.Random.RandomRange(0f, 1f) * anim[animClipName].length;
                anim[animClipName].wrapMode = WrapMode.Loop;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the idle clip, the activation clip starts at time 0 and keeps its entry's wrapMode.
    /// Returns false when the pick has no name or the Animation has no state by that name.
    /// </summary>
    bool ResetActiveAnim()
    {
        if (activeAnimClips != null && activeAnimClips.Length > 0)
        {
            index = UnityEngine.Random.Range(0, activeAnimClips.Length);
            activeAnim = activeAnimClips[index];
            if(activeAnim.clip == null)
            {
                activeAnim = null;
                return false;
            }
            activeAnimName = activeAnim.clip;
            if (activeAnim != null && activeAnimName != null && anim[activeAnimName]!=null)
            {
                anim[activeAnimName].speed = 1;
                anim[activeAnimName].time = 0;
                anim[activeAnimName].wrapMode = activeAnimClips[index].wrapMode;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// AttackAnimID is 1-based here, so ID 2 selects activedAnimClips[1]; zero, negative or
    /// too-large IDs fall back to a random entry. The chosen clip loops at speed 1.
    /// </summary>
    void PlayActivedAnim()
    {
        if (activedAnimClips != null && activedAnimClips.Length > 0)
        {
            if(PlayerAttackCtrl.Instance.AttackAnimID>0 && PlayerAttackCtrl.Instance.AttackAnimID <= activedAnimClips.Length)
            {
                activedAnim = activedAnimClips[PlayerAttackCtrl.Instance.AttackAnimID - 1];
            }
            else
            {
                activedAnim = activedAnimClips[UnityEngine.Random.Range(0, activedAnimClips.Length)];
            }
            activedAnimName = activedAnim.clip;
            if (activedAnim != null)
            {
                anim[activedAnimName].speed = 1;
                anim[activedAnimName].time = UnityEngine.Random.RandomRange(0, 1) * anim[activedAnimName].length;
                anim[activedAnimName].wrapMode = WrapMode.Loop;
                anim.Play(activedAnimName);
            }
        }
    }

    /// <summary>
    /// Cross-fades from the idle clip when one was set up, and plays outright otherwise. It then
    /// waits the clip's length in scaled seconds before starting the looping actived clip.
    /// </summary>
    IEnumerator PlayActiveAnim()
    {
        if (animClip != null)
        {
            anim.CrossFade(activeAnimName);
        }
        else
        {
            anim.Play(activeAnimName);
        }
        yield return new WaitForSeconds(anim[activeAnimName].length);
        PlayActivedAnim();
    }
    
    /// <summary>
    /// The Hide and Show checks run for every obstacle. The other states run only for obstacles
    /// with an activation type.
    /// </summary>
    public void UpdateAnimation()
    {
        if (animState == AnimState.Hide)
        {
            // CheckShow can switch to Show or Idle within this call, so the switch below already
            // sees the new state.
            CheckShow();
        }
        
        // Show must still be processed for ActiveType.无 so that the show clip can hand over to
        // idle.
        if (activeType == ActiveType.无 && animState != AnimState.Show) return;

        switch (animState)
        {
            case AnimState.Show:
                // The show clip counts as finished at 95% of its length; e.g. normalizedTime 0.96
                // hands over to AfterShow.
                if (anim[showAnimName].normalizedTime > 0.95f)
                {
                    AfterShow();
                }
                break;
            case AnimState.Idle:
                CheckActive();
                break;
            case AnimState.Active:
                // Moving to Actived first makes this case run only once per activation.
                animState = AnimState.Actived;

                if (activeAnim == null) 
                {
                    ResetActiveAnim();
                }
                if (activeAnim != null)
                {
                    StartCoroutine("PlayActiveAnim");
                }
                else
                {
                    // Without a usable activation clip, the obstacle goes straight to its looping
                    // actived clip.
                    PlayActivedAnim();
                }
                break;
            case AnimState.Actived:
                break;
        }
    }

    /// <summary>
    /// Shared scratch value: positive when the obstacle lies ahead of the player along the player's
    /// forward axis, negative when it lies behind.
    /// </summary>
    float tempDot;
    /// <summary>
    /// Runs only while hidden. In forward mode, showAnimDis 10 shows the obstacle once the squared
    /// distance drops below 100, and -10 shows it once it is behind the player and more than 10
    /// away. In reverse mode, 10 needs the obstacle ahead and more than 10 away, and -10 needs it
    /// behind and within 10. If only the direction test passes, the animated object is kept hidden;
    /// if that test fails, nothing changes.
    /// </summary>
    void CheckShow()
    {
        if (GroundManager.Instance.isReverse)
        {
            //反向
            if (showAnimDis > 0)
            {
                tempDot = Vector3.Dot(self.position - playerTrans.position, playerTrans.forward);
                if (tempDot > 0)
                {
                    dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                    // Squaring drops the sign, so a negative distance setting acts as its absolute
                    // value.
                    if (dis2Player > showAnimDis * showAnimDis)
                    {
                        anim.gameObject.SetActive(true);
                        // Without a show clip, the obstacle goes straight to idle within this
                        // call.
                        if (showAnim != null && showAnim.clip != null)
                        {
                            anim.Play(showAnimName);
                            animState = AnimState.Show;
                        }
                        else
                        {
                            AfterShow();
                        }
                    }
                    else if (anim.gameObject.activeSelf)
                    {
                        anim.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                tempDot = Vector3.Dot(self.position - playerTrans.position, playerTrans.forward);
                if (tempDot < 0)
                {
                    dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                    if (dis2Player < showAnimDis * showAnimDis)
                    {
                        anim.gameObject.SetActive(true);
                        if (showAnim != null && showAnim.clip != null)
                        {
                            anim.Play(showAnimName);
                            animState = AnimState.Show;
                        }
                        else
                        {
                            AfterShow();
                        }
                    }
                    else if (anim.gameObject.activeSelf)
                    {
                        anim.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            //正向
            if (showAnimDis > 0)
            {
                dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                if (dis2Player < showAnimDis * showAnimDis)
                {
                    anim.gameObject.SetActive(true);
                    if (showAnim != null && showAnim.clip != null)
                    {
                        anim.Play(showAnimName);
                        animState = AnimState.Show;
                    }
                    else
                    {
                        AfterShow();
                    }
                }
                else if (anim.gameObject.activeSelf)
                {
                    anim.gameObject.SetActive(false);
                }
            }
            else
            {
                tempDot = Vector3.Dot(self.position - playerTrans.position, playerTrans.forward);
                if (tempDot < 0)
                {
                    dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                    if (dis2Player > showAnimDis * showAnimDis)
                    {
                        anim.gameObject.SetActive(true);
                        if (showAnim != null && showAnim.clip != null)
                        {
                            anim.Play(showAnimName);
                            animState = AnimState.Show;
                        }
                        else
                        {
                            AfterShow();
                        }
                    }
                    else if (anim.gameObject.activeSelf)
                    {
                        anim.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only ActiveType.主角距离 is tested here. It uses the same distance and direction rules as
    /// CheckShow with activeAnimDis, but it only moves Idle to Active and never hides anything.
    /// </summary>
    void CheckActive()
    {
        switch (activeType)
        {
            case ActiveType.主角距离:
                if (GroundManager.Instance.isReverse)
                {
                    if (activeAnimDis > 0)
                    {
                        tempDot = Vector3.Dot(self.position - playerTrans.position, playerTrans.forward);
                        if (tempDot > 0)
                        {
                            dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                            if (dis2Player > activeAnimDis * activeAnimDis)
                            {
                                animState = AnimState.Active;
                            }
                        }
                    }
                    else
                    {
                        tempDot = Vector3.Dot(self.position - playerTrans.position, playerTrans.forward);
                        if (tempDot < 0)
                        {
                            dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                            if (dis2Player < activeAnimDis * activeAnimDis)
                            {
                                animState = AnimState.Active;
                            }
                        }
                    }
                }
                else
                {
                    if (activeAnimDis > 0)
                    {
                        dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                        if (dis2Player < activeAnimDis * activeAnimDis)
                        {
                            animState = AnimState.Active;
                        }
                    }
                    else
                    {
                        tempDot = Vector3.Dot(self.position - playerTrans.position, playerTrans.forward);
                        if (tempDot < 0)
                        {
                            dis2Player = (playerTrans.position - self.position).sqrMagnitude;
                            if (dis2Player > activeAnimDis * activeAnimDis)
                            {
                                animState = AnimState.Active;
                            }
                        }
                    }
                }
                break;
        }
    }
    //trigger active
    public void GetTrigger()
    {
        if (animState == AnimState.Idle)
        {
            if (activeType == ActiveType.主角碰撞)
            {
                animState = AnimState.Active;
            }
        }
    }

    /// <summary>
    /// Unity calls this when another collider enters this object's trigger; only colliders tagged
    /// "Obstacle" can activate an Idle obstacle of ActiveType.障碍碰撞.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Obstacle"))
        {
            HowinLog.Log(" OnTriggerEnter ");
            if (animState == AnimState.Idle)
            {
                if (activeType == ActiveType.障碍碰撞)
                {
                    animState = AnimState.Active;
                }
            }
        }
    }

    //序列化
	public void Deserialize(ObstacleComponentFieldInfo fieldInfo)
	{
		// New settings take effect on the next Reset, which picks the clips and sets the state;
		// activeType is stored as an int.
		activeType = (ActiveType)fieldInfo.activeType;
        showAnimClips = fieldInfo.showAnimClips;
        showAnimDis = fieldInfo.showAnimDis;
		idleAnimClips = fieldInfo.idleAnimClips ;
		activedAnimClips = fieldInfo.activedAnimClips;
        activeAnimClips = fieldInfo.activeAnimClips;
        activeAnimDis = fieldInfo.activeAnimDis;
	}
	
	public void Serialized(ObstacleComponentFieldInfo fieldInfo)
	{
		// Writes back the same fields that Deserialize reads, with activeType as its int value.
		fieldInfo.activeType = (int)activeType;
        fieldInfo.showAnimClips = showAnimClips;
        fieldInfo.showAnimDis = showAnimDis;
		fieldInfo.idleAnimClips = idleAnimClips;
		fieldInfo.activedAnimClips = activedAnimClips;
        fieldInfo.activeAnimClips = activeAnimClips;
        fieldInfo.activeAnimDis = activeAnimDis;
    }
}
#endregion
