/*
 * Runs the object the player must protect: a singleton with hit points, an HP bar,
 * muzhuangAnimator and one randomly chosen player figure. Init picks that figure. Update freezes
 * or resumes both animators with the game state, blinks the figure after a resurrection and fires
 * random help animations. OnHurt lowers hit points and, at zero, plays death and asks for a
 * resurrection, which OnResurrect grants with full health and a sweep of nearby monsters. The
 * coroutines run scripted camera and character sequences that pause or end the game, and isShowCG
 * keeps Update from touching animator speeds while they play.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


//需要的保卫物
public class DefenseProtectObj : MonoBehaviour {
	
	public static DefenseProtectObj instance;
	public int Health = 50;
	public GameObject hurtEffect;
	public HPBarCtrl HPBar;
	public Animator muzhuangAnimator;
	public float randTime = 5f;
	Transform self;
	int curHp;

	public GameObject[] PlayerObjs;
	Animator curPlayerAnimator;
	[HideInInspector]
	public int curPlayerIndex;

	float Timer = 0f;
	bool isDead = false;
	bool isShowCG = false;
	public Transform cameraTrans_Step1;
	public Transform cameraTrans_Step2;
	public Transform guobaoStartTrans;
	public GameObject hintArrowObj;
	Camera uiCamera;

	public Transform helpTextPos;
	public Transform helpTextShowCameraPos;
	public string helpShowText;
	public float helpTextSize = 1;
	Vector3 helpTextScale;

	public string[] hurtShowText;
	public float hurtTextSize = 0.5f;
	Vector3 hurtTextScale;
	float helpTimer;
	float helpTime = 5f;

	public GameObject resurrectEffect;

	float undeadTime = 0f;
	bool lockHurt = false;

	void Awake()
	{
		// Each Awake overwrites the static instance, so the object that woke last is the one other
		// code reaches.
		instance = this;
		self = transform;
		curHp = this.Health;
		Timer = 0;
		isDead = false;
		isShowCG = false;
		if (hintArrowObj != null)
			hintArrowObj.SetActive (false);
		uiCamera = GetUICamera ();
		helpTextScale = new Vector3 (helpTextSize, helpTextSize, helpTextSize);
		hurtTextScale = new Vector3 (hurtTextSize, hurtTextSize, hurtTextSize);
		undeadTime = 0f;
		lockHurt = false;
	}

	/// <summary>
	/// Returns the first enabled camera tagged "UICamera", or null. PlayTutorialCG disables it, so
	/// it must exist there.
	/// </summary>
	Camera GetUICamera()
	{
		Camera[] cams = Camera.allCameras;
		for(int i = 0; i < cams.Length; i++)
		{
			if (cams [i].tag.Equals ("UICamera"))
				return cams [i];
		}
		return null;
	}

	/// <summary>
	/// Must run before Update fires animation triggers, because curPlayerAnimator is only set here.
	/// </summary>
	public void Init()
	{
		HPBar.SetHPLevels (Health);
		HPBar.SetInitValue (1, 1);
		HPBar.gameObject.SetActive (true);
		//随机自己本次出现的形象
		do {
			// Rerolls until the index differs from the current role, so PlayerObjs needs at least
			// one index other than the role for this loop to exit.
			curPlayerIndex = Random.Range (0, PlayerObjs.Length);
		} while(curPlayerIndex == GameDataManager.getCurrentRoleIndex());

		for (int i = 0; i < PlayerObjs.Length; i++) 
		{
			if (curPlayerIndex == i) 
			{
				PlayerObjs [i].SetActive (true);
				curPlayerAnimator = PlayerObjs [i].GetComponent<Animator> ();
			} else 
			{
				// Unchosen figures are destroyed at once, which leaves destroyed entries in
				// PlayerObjs.
				GameObject.DestroyImmediate (PlayerObjs [i]);
			}
		}

		Timer = 0;
		isDead = false;
		isShowCG = false;
		helpTimer = 0;
	}

	public void Update() 
	{
		if (Master.GameState == GameState.Pause) 
		{
			if (!isShowCG) 
			{
				if (muzhuangAnimator.speed == 1) 
				{
					// Speed is cut to a tiny value rather than zero. The resume branch below
					// detects it with its below-0.1 test.
					muzhuangAnimator.speed = 0.00001f;
				}
				if (curPlayerAnimator != null && curPlayerAnimator.speed == 1) {
					curPlayerAnimator.speed = 0.00001f;
				}
			}
		} else
		{
			if(!isShowCG)
			{
				if (muzhuangAnimator.speed<0.1f)
				{
					muzhuangAnimator.speed = 1.0f;
				}
				if(curPlayerAnimator!=null&&curPlayerAnimator.speed<0.1f)
				{
					curPlayerAnimator.speed = 1.0f;
				}
			}
		}
		
		if (Master.GameState == GameState.Running && 
		    !isDead)
		{
			// undeadTime is the two-second invulnerability set by OnResurrect. While it counts
			// down, the figure blinks through showMod, and it is shown again when the time runs
			// out.
			if (undeadTime > 0f) 
			{
				undeadTime -= Time.deltaTime;
				if (undeadTime <= 0) 
				{
					undeadTime = 0f;
					curPlayerAnimator.gameObject.SetActive(true);
				}
				else
					UpdatePlayerActive (showMod ());
			}

			Timer += Time.deltaTime;
			// Every randTime seconds (5 by default), both animators get HelpTrigger with the same
			// Help_Ani_Id. Random.Range excludes its integer upper bound, so the id is 1 or 2.
			if (Timer > randTime) 
			{
				Timer = 0;
				//先从2个动作里面随机出1个动作;
				int ani = Random.Range (1, 3);
				
				muzhuangAnimator.SetTrigger("HelpTrigger");
				muzhuangAnimator.SetInteger("Help_Ani_Id", ani);
				curPlayerAnimator.SetTrigger("HelpTrigger");
				curPlayerAnimator.SetInteger("Help_Ani_Id", ani);
			}

			// helpTimer advances only while the game runs, and CanShowHurtText uses it to space
			// out hurt texts.
			helpTimer += Time.deltaTime;
		}
	}

	float ss;
	RaycastHit hit;
	Ray ray;
	Vector3 preCameraPos;

	/// <summary>
	/// PingPong over 0.2 sweeps 0 to 0.2 and back every 0.4 s. The value is above 0.1 for half of
	/// each cycle, so the figure is shown for 0.2 s and hidden for 0.2 s.
	/// </summary>
	bool showMod()
	{
		ss = Mathf.PingPong (Time.time, 0.2f);
		return ss>0.1f;
	}

	void UpdatePlayerActive(bool show)
	{
		curPlayerAnimator.gameObject.SetActive (show);
	}

	/// <summary>
	/// Ignored during invulnerability. For example, with Health 50, damage 20 leaves curHp at 30
	/// and sets the bar to 0.6. A hit that takes curHp to zero or below clamps it to 0 and starts
	/// the death path.
	/// </summary>
	void OnHurt(int damage)
	{
		if (undeadTime > 0)
			return;
		
		if (lockHurt)
			return;
		lockHurt = true;
		
		if(curHp > 0)
		{
			curHp -= damage;
			MusicManager.instance.PlayHurt(curPlayerIndex + 100);

			if(CanShowHurtText() && helpTextPos != null && hurtShowText != null && hurtShowText.Length > 0)
			{
				LTUIInterface.instance.ShowMonsterWorld(helpTextPos.position,hurtShowText[Random.Range(0,hurtShowText.Length)] ,2,hurtTextScale);
			}

			if(hurtEffect != null)
			{
				GameObject g = Instantiate(hurtEffect) as GameObject;
				g.transform.position = self.position;
			}
			
			if(curHp <= 0)
			{
				isDead = true;
				curHp = 0;
				HPBar.SetValue((float)curHp / (float)Health);
				HideHPBar();
				muzhuangAnimator.SetTrigger("DeadTrigger");
				curPlayerAnimator.SetTrigger("DeadTrigger");
				OnDie();
			}
			else
				HPBar.SetValue((float)curHp / (float)Health);
		}
		
		lockHurt = false;
	}

	/// <summary>
	/// Returns true only when helpTimer is positive, then sets it to -helpTime, so the next hurt
	/// text needs 5 more seconds of running time.
	/// </summary>
	bool CanShowHurtText()
	{
		if(helpTimer > 0)
		{
			helpTimer = -helpTime;
			return true;
		}
		else
			return false;
	}

	void OnDie()
	{
		if (LTUIInterface.instance != null)
		{
			LTUIInterface.instance.ShowResurrect();
		}
	}

	void HideHPBar()
	{
		if (HPBar != null) {
			HPBar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Restores full health and the bar, returns both animators to idle and grants 2 seconds of
	/// invulnerability before clearing the area.
	/// </summary>
	public void OnResurrect()
	{
		isDead = false;
		curHp = Health;
		HPBar.SetValue((float)curHp / (float)Health);
		HPBar.gameObject.SetActive (true);
		muzhuangAnimator.SetTrigger ("IdleTrigger");
		curPlayerAnimator.SetTrigger("IdleTrigger");
		undeadTime = 2;
		StartCoroutine (ClearAround());
	}

	/// <summary>
	/// After one second, finds colliders on the Monster layer within 5 units and sends OnHurt with
	/// 100000 to each collider's parent. It handles one per frame, and every collider must have a
	/// parent.
	/// </summary>
	IEnumerator ClearAround()
	{
		yield return new WaitForSeconds(1);
		if (resurrectEffect != null) {
			Instantiate(resurrectEffect,self.position,Quaternion.identity);
		}
		Collider[] monsters = Physics.OverlapSphere (self.position, 5, 1 << LayerMask.NameToLayer ("Monster"));
		for (int i = 0; i < monsters.Length; i++) 
		{
			monsters[i].transform.parent.SendMessage("OnHurt",100000,SendMessageOptions.DontRequireReceiver);
			yield return 1;
		}
	}

	[ContextMenu("引导教学")]
	public void PlayTutorialSaveGuoBaoCG()
	{
		// Pausing first stops Update's countdowns and help animations while the tutorial plays.
		Master.GameState = GameState.Pause;

		GameEventDispatcher.dispatcherEvent (this, new ClearBulletEvent ());
		
		StartCoroutine (PlayTutorialCG());
	}

	/// <summary>
	/// Runs for about 6.5 seconds. It turns the UI camera off and back on, restores Running and
	/// then destroys both the spawned character and this object.
	/// </summary>
	IEnumerator PlayTutorialCG()
	{
		isShowCG = true;
		
		((Behaviour)uiCamera).enabled = false;
		
		HideHPBar ();
		//播放果宝过来救的cg动画
		ShipsControl.instance.transform.localEulerAngles = Vector3.zero;
		yield return new WaitForSeconds (1);
		
		int curRoleIndex = GameDataManager.getCurrentRoleIndex ();
		
		// The prefab name uses the role index plus one; role 0 loads "GuoBaoInCG_1".
		GameObject guobao = Instantiate (Resources.Load ("Players/GuoBaoInCG/GuoBaoInCG_" + (curRoleIndex + 1))) as GameObject;
		
		guobao.transform.parent = PlayerControl.Instance.playerContainer.PlayerContainer.transform;
		guobao.transform.localPosition = Vector3.zero;
		guobao.transform.localRotation = Quaternion.identity;
		guobao.transform.localScale = Vector3.one;
		
		NPCCGController npcCG = guobao.GetComponent<NPCCGController> ();
		npcCG.Init (curRoleIndex);
		
		DOTween.Init ();
		// Moves to a fixed world position over one second.
		guobao.transform.DOMove (new Vector3 (0, 0, 4.3f), 1);
		yield return new WaitForSeconds (1);
		
		npcCG.playRunAni ();
		
		// The end point is 3 units against this object's forward direction.
		Vector3 runEndPos = transform.position - transform.forward * 3;
		guobao.transform.rotation = Quaternion.LookRotation (runEndPos - guobao.transform.position);
		guobao.transform.DOMove (runEndPos, 2);
		yield return new WaitForSeconds (2);
		
		guobao.transform.rotation = Quaternion.LookRotation (transform.position - guobao.transform.position);
		npcCG.playAttackAni ();

		muzhuangAnimator.SetTrigger("UnLockTrigger");

		yield return new WaitForSeconds (1)	;
		
		npcCG.playRunAni ();
		// The figure's UnLockTrigger waits for this one-second move to finish.
		guobao.transform.DOMove (transform.position - transform.forward*4, 1).OnComplete(
			delegate(){
				//这里也需要播解锁锤子的动画
				curPlayerAnimator.SetTrigger("UnLockTrigger");
			}
			);

		yield return new WaitForSeconds(1.5f);
		((Behaviour)uiCamera).enabled = true;
		isShowCG = false;
		Master.GameState = GameState.Running;
		Destroy (guobao);
		Destroy (gameObject);
		
		yield return null;
	}

	public void PlaySaveGuoBaoCG(float showNum)
	{
		StartCoroutine (PlaySucessCG (showNum));
	}

	/// <summary>
	/// Sets LevelComplete and makes the player invincible, then pauses after one second while the
	/// camera moves. It ends by passing showNum to GameFinish and does not set Running again.
	/// </summary>
	IEnumerator PlaySucessCG(float showNum)
	{
		isShowCG = true;
		Master.GameState = GameState.LevelComplete;
		
		PlayerControl.Instance.character.isInvicinble = true;
		if (UIManager.instance != null)
			UIManager.instance.HidePanel (PanelNames.GameRun);
		
		HideHPBar();
		
		yield return new WaitForSeconds (1);
		
		Master.GameState = GameState.Pause;
		
		CameraFollow.Instance.SetSpecialShow (cameraTrans_Step1.position, false, 3, 3);
		
		yield return new WaitForSeconds (1f);
		
		//播放果宝过来救的cg动画
		
		int curRoleIndex = GameDataManager.getCurrentRoleIndex ();
		GameObject guobao = Instantiate (Resources.Load ("Players/GuoBaoInCG/GuoBaoInCG_" + (curRoleIndex + 1))) as GameObject;
		
		guobao.transform.parent = guobaoStartTrans;
		guobao.transform.localPosition = Vector3.zero;
		guobao.transform.localRotation = Quaternion.identity;
		guobao.transform.localScale = Vector3.one;
		
		NPCCGController npcCG = guobao.GetComponent<NPCCGController> ();
		npcCG.Init (curRoleIndex);
		npcCG.playRunAni ();
		
		DOTween.Init ();
		guobao.transform.rotation = Quaternion.LookRotation (transform.position - guobao.transform.position);
		guobao.transform.DOMove (transform.position - transform.forward * 3, 1);
		yield return new WaitForSeconds (1);
		
		npcCG.playAttackAni ();
		muzhuangAnimator.SetTrigger("UnLockTrigger");
		yield return new WaitForSeconds (1)	;
		
		npcCG.playRunAni ();
		guobao.transform.DOMove (transform.position - transform.forward*4, 1);
		//这里也需要播解锁锤子的动画
		curPlayerAnimator.SetTrigger("UnLockTrigger");
		yield return new WaitForSeconds(1.5f);
		
		// Points at 35% and 65% of the screen width and 40% of its height are cast onto the Ground
		// layer and flattened to y = 0, giving side-by-side spots for the figure and the spawned
		// character.
		Vector3 oriPos = new Vector3 (Screen.width * 0.35f, Screen.height * 0.4f, 0);
		ray = Camera.main.ScreenPointToRay(oriPos);
		// Rays are limited to the Ground layer with no distance limit.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
		{
			oriPos = hit.point;
			oriPos.y = 0;
		}
		
		Vector3 guobaoPos = new Vector3(Screen.width * 0.65f, Screen.height * 0.4f, 0);
		ray = Camera.main.ScreenPointToRay(guobaoPos);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
		{
			guobaoPos = hit.point;
			guobaoPos.y = 0;
		}
		
		//木桩和果宝移动到相应位置并面朝前方
		curPlayerAnimator.transform.rotation = Quaternion.LookRotation (oriPos - curPlayerAnimator.transform.position);
		curPlayerAnimator.SetTrigger ("RunTrigger");
		curPlayerAnimator.transform.DOMove (oriPos, 1);
		
		guobao.transform.rotation = Quaternion.LookRotation (guobaoPos - guobao.transform.position);
		guobao.transform.DOMove (guobaoPos, 1);
		
		yield return new WaitForSeconds (1f);
		
		// Both characters are turned toward world -z.
		Vector3 faceToCamera = new Vector3 (0, 0, -1);
		guobao.transform.rotation = Quaternion.LookRotation (faceToCamera);
		curPlayerAnimator.gameObject.transform.rotation = Quaternion.LookRotation(faceToCamera);
		
		
		MusicManager.instance.PlayGameResult (GameDataManager.getCurrentRoleId (), true);
		npcCG.playSucessAni ();
		curPlayerAnimator.SetTrigger("WinTrigger");
		yield return new WaitForSeconds (1f)	;
		
		npcCG.playDanceAni ();
		curPlayerAnimator.SetTrigger("DanceTrigger");
		yield return new WaitForSeconds(1.5f);
		
		//胜利结算
		npcCG.StopAni ();
		ModelLevelManager.instance.GameFinish (showNum);
		isShowCG = false;
		yield return null;
	}

	/// <summary>
	/// For example, 30 of 50 gives 0.6.
	/// </summary>
	public float GetHPPercent()
	{
		return (float)curHp / (float)Health;
	}

	/// <summary>
	/// Showing records the camera position after moving the camera to cameraTrans_Step1, and hiding
	/// moves the camera back there, so a show must come before a hide.
	/// </summary>
	public void ShowHintArrow(bool isShow)
	{
		if (hintArrowObj != null) {
			hintArrowObj.SetActive (isShow);
		}

		if (isShow) 
		{
			CameraFollow.Instance.SetSpecialShow (cameraTrans_Step1.position, false, 3, 3);
			preCameraPos = Camera.main.transform.position;
		} else 
		{
			CameraFollow.Instance.SetSpecialShow (preCameraPos, false, 3, 3);
		}
	}

	public delegate void OnCGEnded();

	public void PlayHelpCG(OnCGEnded OnCGEnd)
	{
		StartCoroutine (ShowHelpCG (OnCGEnd));
	}

	/// <summary>
	/// Pauses the game, waits 0.5 s, moves the camera to the help view, shows helpShowText for 2 s
	/// and moves the camera back. After one more second, it restores the HP bar and Running, clears
	/// isSpecialCam and calls OnCGEnd if one was given.
	/// </summary>
	IEnumerator ShowHelpCG(OnCGEnded OnCGEnd)
	{
		isShowCG = true;
		Master.GameState = GameState.Pause;

		preCameraPos = Camera.main.transform.position;
		
		yield return new WaitForSeconds (0.5f);

		CameraFollow.Instance.SetSpecialShow (helpTextShowCameraPos.position, false, 3, 3);

		HideHPBar ();
		
		yield return new WaitForSeconds (1f);

		LTUIInterface.instance.ShowMonsterWorld (helpTextPos.position, helpShowText, 2, helpTextScale);

		yield return new WaitForSeconds (2f);

		CameraFollow.Instance.SetSpecialShow (preCameraPos, false, 6, 3);
		
		yield return new WaitForSeconds (1f);

		if (HPBar != null) 
		{
			HPBar.gameObject.SetActive (true);
		}
		Master.GameState = GameState.Running;
		CameraFollow.Instance.isSpecialCam = false;
		isShowCG = false;
		
		if (OnCGEnd != null)
			OnCGEnd ();

		yield return null;
	}
}
