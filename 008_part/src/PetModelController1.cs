/*
 * Drives a pet model that follows a character. Awake adds or reuses an AnimatorControl and
 * subscribes to global animator and acceleration events, and OnDestroy unsubscribes. Each event is
 * checked against the owning charactorCtrl set by init, then passed to the animator. While
 * isSkilling is set, movement animations are suppressed, the parent is scaled up, and the skill
 * trail replaces the normal trail. Update also switches the run animation at random on a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PetModelController1 : MonoBehaviour
{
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


    public delegate void OnLevelCGEnd();
	public CharacterControl charactorCtrl;

    public GameObject normalParticle;
    public GameObject skillParticle;


    public GameObject[] petDress;

    public AudioClip skillAudio;

    [HideInInspector]
    public static PetModelController instance;

    [HowinInspectorLabel("宠物技能摄像机动画")]
    public Animation PetSkillCamAni;

    [HowinInspectorLabel("宠物技能摄像机")]
    public Camera PetSkillCloseUpCamera;

	/// <summary>
	/// Searches the first child's whole subtree for the two trail objects by name, so the model
	/// must have a child and both names must exist under it.
	/// </summary>
	public void AutoFit()
	{
		Transform model = transform.GetChild(0);
		normalParticle = FindChildByName(model, normalParticleName).gameObject;
		skillParticle = FindChildByName(model, skillParticleName).gameObject;

		aniControl.Init();
	}

    public PetParticleConfig[] PetParticleConfigs;
    private int particleStep;
    public void playIdleAni()
    {
    }

    public void onSkillStartAniStart()
    {
        HowinLog.Log("onSkillStartAniStart");

        // The parent scale is recorded only while petOriginalVec is still zero, so a repeated
        // start cannot record an already enlarged scale. For example, (1,1,1) becomes
        // (1.5,1.5,1.5), and onSkillEnd restores it.
        if (petOriginalVec == Vector3.zero)
            petOriginalVec = gameObject.transform.parent.localScale;

        gameObject.transform.parent.localScale = petOriginalVec * 1.5f;
        playSkillParticle();
        charactorCtrl.character.skillCtrl.onSkillStartAniStart();


        if (skillAudio != null && MusicManager.instance != null)
        {
        }
    }
    public void onSkillStartAniOver()
    {
        HowinLog.Log("onSkillStartAniOver");
        playNormalParticle();
        charactorCtrl.character.skillCtrl.onSkillStartAniOver();
    }
    /// <summary>
    /// Clearing isSkilling lets movement events reach the animator again.
    /// </summary>
    public void onSkillEnd()
    {
        aniControl.stopSkill();
        isSkilling = false;
        gameObject.transform.parent.localScale = petOriginalVec;

    }

    public void onSkillEndAniStart()
    {
        HowinLog.Log("onSkillEndAniStart");
    }
    public void onSkillEndAniOver()
    {
        HowinLog.Log("onSkillEndAniOver");
    }

    /// <summary>
    /// The implicit bool check skips references that are null or destroyed.
    /// </summary>
    public void stopAllParticle()
    {
        HowinLog.Log("stopAllParticle");

        if(normalParticle)normalParticle.SetActive(false);
        if(skillParticle)skillParticle.SetActive(false);
    }

    public void playNormalParticle()
    {                                                                                                          
        if(normalParticle)normalParticle.SetActive(true);
        if(skillParticle)skillParticle.SetActive(false);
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
	/// An id of -1 means none was set through setPetId, so the current pet index is used instead.
	/// </summary>
	public void updatePetDress()
	{
		if(PetManager.SharedPetManager()!=null)
		{
			if(id == -1)
				id = GameDataManager.getCurrentPetIndex();
			PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute(id);

			if(attribute == null)
			   return;
		}
	}

	/// <summary>
	/// originalPos is the local position restored when the pet lands after Fall_To_Ground.
	/// </summary>
	void Awake()
	{
		if (aniControl == null)
		{
			aniControl = gameObject.AddComponent<AnimatorControl>();
		}

		originalPos = transform.localPosition;


		GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);
		GameEventDispatcher.addListener("CHARACTER_ACC_EVT", onAccEvent);
	}
    /// <summary>
    /// If no character is passed, the player is used. Update does nothing until charactorCtrl is
    /// set.
    /// </summary>
    public void init(CharacterControl _charactorCtrl = null)
    {
		charactorCtrl = _charactorCtrl;
        if(charactorCtrl == null)
            charactorCtrl = PlayerControl.Instance;

        playNormalParticle();

        if (petOriginalVec == Vector3.zero)
            petOriginalVec = gameObject.transform.parent.localScale;

		updatePetDress();


    }


	void OnDestroy()
	{
		GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
		GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", onAccEvent);
	}


	/// <summary>
	/// Acceleration events from other characters, or any event during a skill, are ignored.
	/// </summary>
	public void onAccEvent(System.Object obj, GameEvent evt)
	{
		if (isSkilling)
			return;

		if ((evt as CharacterAccEvent).characterCtrl != charactorCtrl)
			return;

		if ((evt as CharacterAccEvent).isAcc)
		{
			aniControl.playAcc();
		}
	}

    public void onAnimatorEvent(System.Object obj, GameEvent evt)
    {
        // A Pet_Idle event with no sender is handled by every pet, whatever its owner.
        if (obj == null)
        {
            if ((evt as AnimatorEvent).eventType == AnimatorEventType.Pet_Idle)
            {
                stopAllParticle();
                aniControl.playIdle((evt as AnimatorEvent).param);
                return;
            }
        }
        if (obj != charactorCtrl)
            return;

        AnimatorEvent animatorEvt = (evt as AnimatorEvent);
        if (animatorEvt == null)
            return;
        if (aniControl == null)
            return;

        // Movement cases return early while isSkilling is set. Use_Skill sets the flag, and
        // onSkillEnd clears it. Resurrection and Pet_Idle always play, and Hurt does nothing.
        switch (animatorEvt.eventType)
        {
			case AnimatorEventType.HighJump:
				if(isSkilling)
					return;
				
				aniControl.playHighJump();
				break;
		    case AnimatorEventType.Fall_To_Ground:
				if(isSkilling)
					return;
				
				aniControl.playFallToGround();
				transform.localPosition = originalPos;
				break;
            case AnimatorEventType.Rise_To_Air:
				if(isSkilling)
					return;
				aniControl.playRiseToAir();
                break;
            case AnimatorEventType.Jump:
				if(isSkilling)
					return;
				
				aniControl.playJump();
                break;
		    case AnimatorEventType.Roll:
				if(isSkilling)
					return;
				
				aniControl.playRoll();
                break;
            case AnimatorEventType.Turn_Left:
				if(isSkilling)
					return;

				aniControl.playTurnLeft(0);
                break;
            case AnimatorEventType.Turn_Right:
				if(isSkilling)
					return;

				aniControl.playTurnRight(0);
                break;

            case AnimatorEventType.Hurt:
                break;

			case AnimatorEventType.Resurrection:
				aniControl.playResurrection(animatorEvt.param);
				break;
            case AnimatorEventType.Use_Skill:
                isSkilling = true;
				aniControl.playSkillAni(animatorEvt.param);
                break;
            case AnimatorEventType.Pet_Idle:
				aniControl.playIdle(animatorEvt.param);
                break;
        }
    }
	public void playPetRollAroundPlayer()
	{
		HowinLog.Log("playPetRollAroundPlayer");
		// Started by name, so it can also be stopped by name. After 0.3 seconds it selects run
		// animation 1.
		StartCoroutine("doPlayPetAroundPlayerAni");
	}
	IEnumerator doPlayPetAroundPlayerAni()
	{

		yield return new WaitForSeconds(0.3f);
		
		aniControl.changeRunAni(1);
	}

	void Update()
	{
		if (charactorCtrl == null)
			return;

		// tempT is reset before the draw, so a failed draw waits a full interval. With the default
		// of 3 seconds and 60, Range(0,100) gives 0 to 99. Only 61 of those values (0 to 60)
		// continue, and the integer Range(1,3) then picks animation 1 or 2.
		tempT += Time.deltaTime;
		if (tempT >= changeRunAniTime)
		{
			tempT = 0;
			
			int randomPos = Random.Range(0, 100);
			
			if (randomPos > changeRunAniProb)
			{
				return;
			}
			int randomNum = Random.Range(1, 3);
			aniControl.changeRunAni(randomNum);
		}
	}

	/// <summary>
	/// Depth-first search that checks tr itself first and returns the first match in child order,
	/// or null when nothing matches.
	/// </summary>
	Transform FindChildByName(Transform tr, string childName)
	{
		if(tr.name == childName)
		{
			return tr;
		}

		for(int i=0;i<tr.childCount;i++)
		{
			Transform _tr = FindChildByName(tr.GetChild(i), childName);
			if (_tr != null)
				return _tr;
		}

		return null;
	}

	/// <summary>
	/// The animator's PetID is the pet index plus one, so index 0 sends 1. The camera animator is
	/// triggered only when the close-up camera exists and cameraAnimator is set. The callback is
	/// stored in OnCGEnd.
	/// </summary>
	public void PlayPetSkillAni(OnLevelCGEnd callback)
	{
		int petID = GameDataManager.getCurrentPetIndex();
		aniControl.animator.SetTrigger("PetSkillTrigger");
		aniControl.animator.SetInteger("PetID", petID + 1);

		isPetSkilling = true;

		if (PetSkillCamAni != null)
			PetSkillCamAni.Play();

		particleStep = 0;

		if (PetSkillCloseUpCamera != null)
		{
			PetSkillCloseUpCamera.enabled = true;
			if (cameraAnimator != null)
			{
				cameraAnimator.SetTrigger("PlayPetSkill1");
				cameraAnimator.SetInteger("petId", petID + 1);
			}
		}
		OnCGEnd = callback;
	}

	private AnimatorControl aniControl = null;
	/// <summary>
	/// Seconds between attempts to change the run animation in Update.
	/// </summary>
	public float changeRunAniTime = 3f;
	/// <summary>
	/// Threshold out of 100: a draw at or below it changes the run animation.
	/// </summary>
	public int changeRunAniProb = 60;
	                                   
	private Vector3 originalPos = Vector3.zero;
	private Vector3 flyOffsetPos = new Vector3 (0, 0, 0);
	private string normalParticleName = "lizi_pettrail";
	private string skillParticleName = "trail_pet2";

	private int id = -1;
    /// <summary>
    /// Zero means the parent scale has not been recorded yet.
    /// </summary>
    Vector3 petOriginalVec = Vector3.zero;

    private bool isSkilling = false;
    
    private float tempT = 0;
    private Animator cameraAnimator;
    private OnLevelCGEnd OnCGEnd;

    private bool isPetSkilling = false;
}
