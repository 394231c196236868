/*
 * Drives a pet model that follows a character. It mirrors that character's animator events into an
 * AnimatorControl, switches between a normal and a skill trail, enlarges its parent during a
 * skill, and shows the dress matching the pet's evolution level. Use_Skill sets isSkilling, which
 * blocks movement animations and acceleration until onSkillEnd. While isPetSkilling is set, Update
 * follows the "PetSkill" animator state, reveals configured effects at normalized-time thresholds,
 * and near its end spawns a clearing object, ends the skill and calls the stored callback.
 * PlayPetSkillAni spawns a timed series of clearing objects through a coroutine and reports
 * through the same callback.
 */
using UnityEngine;
using System.Collections;

/* 宠物控制器
 */
public class PetModelController : MonoBehaviour 
{
	#region Public Variables
    public CharacterControl charactorCtrl;
	public GameObject normalParticle;
	public GameObject skillParticle;
    public GameObject[] petDress;
    public AudioClip skillAudio;
    /// <summary>
    /// Awake assigns this, so with several pets in a scene it points to whichever woke last.
    /// </summary>
    [HideInInspector]
    public static PetModelController instance;

    [HowinInspectorLabel("宠物技能摄像机动画")]
    public Animation PetSkillCamAni;
    [HowinInspectorLabel("宠物技能摄像机")]
    public Camera PetSkillCloseUpCamera;

    Animator cameraAnimator;
    /// <summary>
    /// Each entry names a child effect found by AutoFit; time is the animator normalized-time
    /// threshold at which Update shows it.
    /// </summary>
    [System.Serializable]
    public class PetParticleConfig
    {
        [HowinInspectorLabel("技能特效名称")]
        public string skilleffectName;
        [HideInInspector]
        public GameObject skilleffect;
        public float time;
        public bool isFollow;
    }
    public PetParticleConfig[] PetParticleConfigs;    
    /// <summary>
    /// Index of the next config Update will reveal; it advances by at most one per frame.
    /// </summary>
    int particleStep = 0;
    [HowinInspectorLabel("打出去的特效预制体")]
    public GameObject CleanObstaclePrefab;
    /// <summary>
    /// Resolves every config's effect by name anywhere under this transform and hides it; a name
    /// that isn't found keeps whatever reference was already set. aniControl.Init runs last, so
    /// Awake must have run first.
    /// </summary>
    public void AutoFit()
    {
        for(int i= 0;i< PetParticleConfigs.Length;i++)
        {
            Transform skilleffecttr = FindChildByName(transform, PetParticleConfigs[i].skilleffectName);
            if (skilleffecttr != null)
                PetParticleConfigs[i].skilleffect = skilleffecttr.gameObject;
            if (PetParticleConfigs[i].skilleffect != null)
                PetParticleConfigs[i].skilleffect.SetActive(false);
        }

        aniControl.Init();
    }

    public delegate void OnLevelCGEnd();
    #endregion
    //路人甲的动画控制器
    private AnimatorControl aniControl = null;
    //开始跑步3秒后就随机时间改变跑步动作
    public float changeRunAniTime = 3.0f;
    public int changeRunAniProb = 60;
    private Vector3 originalPos = Vector3.zero;
    //宠物飞起来的位置偏移
    private Vector3 flyOffsetPos = new Vector3(0, 0, 0);
    //粒子动画的名称
    private string normalParticleName= "lizi_pettrail";
    private string skillParticleName = "trail_pet2";

    private int id = -1;
    [HowinInspectorLabel("宠物模型大小缩放")]
    public float scale_fix = 1f;
    /// <summary>
    /// Parent scale before any skill enlargement; Vector3.zero marks it as not yet captured.
    /// </summary>
    private Vector3 petOriginalVec = Vector3.zero;

    //是否在使用大招过程中
    private bool isSkilling = false;
    private float tempT = 0;

    //宠物技能的特效要在角色技能的动画出现一段时间后出现
    bool isPetSkilling = false;
    int petSkillCount;
    float petSkillInterval;
    float petSkillDuration;
    OnLevelCGEnd OnCGEnd;
    float timer;

    public void SetFireInfo()
    {
    }

    public void playIdleAni()
    {
    }
    /// <summary>
    /// 技能开始动画播放前
    /// </summary>
    public void onSkillStartAniStart()
    {
        //播放大招粒子特效
        HowinLog.Log("onSkillStartAniStart");
        // Captured before scaling so onSkillEnd can undo it; e.g. a parent at (1,1,1) becomes
        // (1.5,1.5,1.5) for the skill.
        if(petOriginalVec == Vector3.zero)
            petOriginalVec = gameObject.transform.parent.localScale;
        gameObject.transform.parent.localScale = petOriginalVec * 1.5f;
        playSkillParticle();

        // Requires init to have bound a character whose character and skillCtrl are set, otherwise
        // this throws.
        charactorCtrl.character.skillCtrl.onSkillStartAniStart();
        if (skillAudio != null && MusicManager.instance != null)
        {
        }
    }
    /// <summary>
    /// 切换动画播放完成后
    /// </summary>
    public void onSkillStartAniOver()
    {
        //关闭大招粒子特效
        HowinLog.Log("onSkillStartAniOver");
        // Switching back to the normal trail also hides the skill trail.
        playNormalParticle();

        charactorCtrl.character.skillCtrl.onSkillStartAniOver();
    }    
	/// <summary>
	/// 技能结束
	/// </summary>
	public void onSkillEnd()
	{
		//停止所有动画
		aniControl.stopSkill();
		isSkilling = false;
		// Undoes the 1.5x enlargement applied in onSkillStartAniStart.
		gameObject.transform.parent.localScale = petOriginalVec;
    }
    /// <summary>
    /// 离场动画播放之前
    /// </summary>
    public void onSkillEndAniStart()
    {
        Debug.Log("onSkillEndAniStart");
    }
    /// <summary>
    /// 离场动画播放之后
    /// </summary>
    public void onSkillEndAniOver()
    {
        HowinLog.Log("onSkillEndAniOver");
    }

    public void stopAllParticle()
    {
        HowinLog.Log("stopAllParticle");
        if (normalParticle) normalParticle.SetActive(false);
        if (skillParticle) skillParticle.SetActive(false);
    }

    /// <summary>
    /// The normal and skill trails are kept mutually exclusive; each is skipped if unassigned.
    /// </summary>
    public void playNormalParticle()
    {
        if (normalParticle) normalParticle.SetActive(true);
        if (skillParticle) skillParticle.SetActive(false);
    }

    public void playSkillParticle()
    {
        if (skillParticle) skillParticle.SetActive(true);
        if (normalParticle) normalParticle.SetActive(false);
    }
    

    public void setPetId(int _id)
    {
        id = _id;
    }

    /// <summary>
    /// With PetManager available, a pet id of -1 is replaced by the current pet index and kept for
    /// later calls. Only the dress at index m_EvoLevel - 1 stays active: level 1 shows petDress[0];
    /// a level of 0 or above the array length hides all of them.
    /// </summary>
    public void updatePetDress()
    {
        if(PetManager.SharedPetManager() != null)
        {
        	if(id == -1)
        		id = GameDataManager.getCurrentPetIndex();
            PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(id);

            if (pet == null)
                return;

            for (int i = 0; i < petDress.Length; i++)
            {
                petDress[i].SetActive(i == pet.m_EvoLevel - 1);
            }
        }
    }

    void Awake()
    {
        if(aniControl == null)
        {
            aniControl = gameObject.AddComponent<AnimatorControl>();
        }

        if (PetSkillCloseUpCamera != null)
        {
            cameraAnimator = PetSkillCloseUpCamera.GetComponent<Animator>();
        }

		originalPos = transform.localPosition;
        // Listeners are registered here rather than in Start, so events sent before this pet's
        // first frame still reach it.
        instance = this;

        if (PetSkillCloseUpCamera != null)
            PetSkillCloseUpCamera.enabled = false;

        GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", onAccEvent);
    }

    /// <summary>
    /// Binds the character (null means the player), starts the normal trail, captures the parent
    /// scale if not yet captured, and resets the animator using this GameObject's name.
    /// </summary>
    public void init(CharacterControl _charactorCtrl = null)
    {
        charactorCtrl = _charactorCtrl;

        if (charactorCtrl == null)
            charactorCtrl = PlayerControl.Instance;

        playNormalParticle();
        if (petOriginalVec == Vector3.zero)
            petOriginalVec = gameObject.transform.parent.localScale;
        aniControl.ResetAnimator(name);
    }


    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
		GameEventDispatcher.removeListener("CHARACTER_ACC_EVT",onAccEvent);
    }
		
	/// <summary>
	/// 加速事件
	/// </summary>
	public void onAccEvent(object obj,GameEvent evt)
	{
        // Acceleration animations are suppressed for the whole skill.
        if (isSkilling)
            return;
		if((evt as CharacterAccEvent).characterCtrl != charactorCtrl)
			return;
		if((evt as CharacterAccEvent).isAcc)
		{
			aniControl.playAcc();
        }
	}
		
	/// <summary>
	/// 动画事件处理
	/// </summary>
	public void onAnimatorEvent(object obj,GameEvent evt)
	{
        // A Pet_Idle event with a null sender is handled by every pet regardless of its bound
        // character, and it also stops both trails; other null-sender events continue to the
        // character check.
        if (obj == null)
        {
            if ((evt as AnimatorEvent).eventType == AnimatorEventType.Pet_Idle)
            {
                stopAllParticle();
                aniControl.playIdle((evt as AnimatorEvent).param);
                return;
            }
        }
		if(obj != charactorCtrl)
			return;
		AnimatorEvent aniEvent = evt as AnimatorEvent;
        if (aniEvent == null)
        {
            return;
        }
        if (aniControl == null)
			return;
        // Movement animations return early while isSkilling is set, but Resurrection, Use_Skill
        // and Pet_Idle still play.
        switch(aniEvent.eventType)
        {
		case AnimatorEventType.HighJump:
			//飞行状态播跳起动画
            if (isSkilling)
                return;
            aniControl.playHighJump();
			break;
		case AnimatorEventType.Fall_To_Ground:
            //播刹车动画
            if (isSkilling)
                return;
            aniControl.playFallToGround();
			transform.localPosition = originalPos;
			break;
		case AnimatorEventType.Rise_To_Air:
            //播起飞动画
            if (isSkilling)
                return;
            aniControl.playRiseToAir();
			break;
		case AnimatorEventType.Jump:
            //播跳跃动画
            if (isSkilling)
                return;
            aniControl.playJump();
			break;
		case AnimatorEventType.Roll:
            //播翻滚动画
            if (isSkilling)
                return;
            aniControl.playRoll();
			break;
		case AnimatorEventType.Turn_Left:
            //播左转动画
            if (isSkilling)
                return;
            aniControl.playTurnLeft();
			break;
		case AnimatorEventType.Turn_Right:
            //播右转动画
            if (isSkilling)
                return;
            aniControl.playTurnRight();
			break;
		case AnimatorEventType.Hurt:
			break;
		case AnimatorEventType.Resurrection:
			//播复活动画
			aniControl.playResurrection(aniEvent.param);
			break;
		case AnimatorEventType.Use_Skill:
			//播放技能动画
			isSkilling = true;
			aniControl.playSkillAni(aniEvent.param);
			break;

        case AnimatorEventType.Pet_Idle:
            aniControl.playIdle(aniEvent.param);
            break;
        }
	}

    public void playPetRollAroundPlayer()
    {
        // Started by name, so StopCoroutine with the same string can cancel it.
        StartCoroutine("doPlayPetAroundPlayerAni");
    }

    IEnumerator doPlayPetAroundPlayerAni()
    {
        // After a 0.3 second delay the run animation switches to variant 1.
        yield return new WaitForSeconds(0.3f);
        aniControl.changeRunAni(1);
    }
    void Update () 
    {
		if (charactorCtrl == null)
			return;

        if (isPetSkilling)
        {
            // Nothing here runs until layer 0 of the animator is in a state tagged "PetSkill".
            if (aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("PetSkill"))
            {
                if (PetSkillCloseUpCamera != null && PetSkillCloseUpCamera.enabled)
                {
                    //永远看向宠物
                    PetSkillCloseUpCamera.transform.LookAt(aniControl.animator.transform);
                }
                // A normalized time of 0.95 or more counts as the end of the skill state, and this
                // block runs once because isPetSkilling is cleared first.
                if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                {
                    isPetSkilling = false;
                    if (PetSkillCloseUpCamera != null)
                    {
                        //播放镜头特写动画
                        cameraAnimator.SetTrigger("PlayPetSkill2");
                        // The close-up camera stays on for one more second so the second camera
                        // animation can play.
                        Invoke("HideSkillCamera", 1f);
                    }
					HideSkillParticles();

                    if (CleanObstaclePrefab != null)
                    {
                        GameObject go = Instantiate(CleanObstaclePrefab);
                        go.transform.position = PlayerControl.Instance.trans.position;
                        go.transform.rotation = PlayerControl.Instance.trans.rotation;
                        CleanObstacleItem mChar = go.GetComponent<CleanObstacleItem>();
                        if(mChar !=null)
                        {
                            // The spawned object is initialised with index 0 and a 2.5 second
                            // value.
                            mChar.Init(0, 2.5f);
                        }
                    }

                    onSkillEnd();
                    if (OnCGEnd != null)
                        OnCGEnd();
                }
                else
                {
                    //出现粒子特效
                    if (particleStep < PetParticleConfigs.Length)
                    {
                        // Only the config at particleStep is tested, so configs must be ordered by
                        // ascending time. For example, with times 0.2 and 0.5, the first effect
                        // appears on the first frame past 0.2 and the second on the first frame
                        // past 0.5.
                        if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > PetParticleConfigs[particleStep].time)

                        {
                            ShowSkillParticle(PetParticleConfigs[particleStep]);
                            particleStep++;
                        }

                    }


                }
            }
        }

       
    }

    void HideSkillCamera()
    {
        // Called through Invoke one second after the skill animation ends.
        PetSkillCloseUpCamera.enabled = false;
    }

    void HideSkillParticles()
    {
        for (int i = 0; i < PetParticleConfigs.Length; i++)
        {
			if(PetParticleConfigs[i].skilleffect != null)
				PetParticleConfigs[i].skilleffect.SetActive(false);
        }
    }

    void ShowSkillParticle(PetParticleConfig petParticleConfig)
    {
        if (petParticleConfig.skilleffect != null)
            petParticleConfig.skilleffect.SetActive(true);
           
    }


    /// <summary>    
    /// 递归查找子物体  
    /// </summary>    
    /// <param name="tr">父物体</param>    
    /// <param name="childName">子物体名字</param>    
    /// <returns></returns>    
    Transform FindChildByName(Transform tr, string childName)
    {
        if (tr.name == childName)
            return tr;
        else
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                Transform child = FindChildByName(tr.GetChild(i), childName);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }
    }


    /// <summary>
    /// The values are stored in fields that CreateSkill reads. The callback goes into OnCGEnd, the
    /// same field Update calls when the skill ends.
    /// </summary>
    public void PlayPetSkillAni(int count,float interval,float duration, OnLevelCGEnd callback)
    {
        int petIndex = GameDataManager.getCurrentPetIndex();

        petSkillCount = count;
        petSkillInterval = interval;
        petSkillDuration = duration;

        OnCGEnd = callback;

        StartCoroutine("CreateSkill");
    }

    IEnumerator CreateSkill()
    {
        // Without a prefab the loop is skipped and the callback runs at once.
        if (CleanObstaclePrefab != null)
        {
            for (int i = 0; i < petSkillCount; i++)
            {

                GameObject go = Instantiate(CleanObstaclePrefab);
                go.transform.position = PlayerControl.Instance.trans.position;
                go.transform.rotation = PlayerControl.Instance.playerModelCtrl.trans.rotation;
                ShowSkillMoveCtr temp = go.GetComponent<ShowSkillMoveCtr>();
                if (temp != null)
                {
                    // DestroyImmediate removes the component from the copy before Init runs,
                    // instead of at the end of the frame.
                    DestroyImmediate(temp);
                }
                CleanObstacleItem mChar = go.GetComponent<CleanObstacleItem>();
                if (mChar != null)
                {
                    // Each object receives its spawn index and the shared duration.
                    mChar.Init(i, petSkillDuration);
                }

                timer = 0;

                // Only frames in GameState.Running count toward the interval, so pauses stretch
                // it. Example: count 3 and interval 0.5 spawn objects at 0, 0.5 and 1.0 seconds of
                // running time, and the callback follows after a further 0.5 seconds.
                while (timer < petSkillInterval)
                {
                    if (Master.GameState == GameState.Running)
                    {
                        timer += Time.deltaTime;
                    }
                    yield return 1;
                }
            }
        }
        if (OnCGEnd != null)
            OnCGEnd();
    }
}
