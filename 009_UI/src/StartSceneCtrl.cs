/*
 * Drives the role display of the start scene. In fixed-camera mode, UpdateBoatAndRoles leads to
 * CreateRoles, which plays a select animation on the current model. 0.4 s later PlayPlayer2Anima
 * fetches the new model from RoleManager and seats it on the boat. DestroyPlayer then swaps it
 * into player1 after durTime. In camera-move mode, PlayPlayerChoice instead switches between two
 * preplaced model arrays and plays a camera clip from animations. Update eases the camera for two
 * seconds after LookRide or LookXiaoxinFromRide, and roleIndex is shared by all these paths.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主界面场景控制脚本
/// 负责管理角色和小船的创建与角色动作
/// </summary>
public class StartSceneCtrl : MonoBehaviour
{
    /// <summary>
    /// 主相机
    /// </summary>
    public GameObject sceneCamera;

    /// <summary>
    /// 小船
    /// </summary>
    public Transform Boat;

    /// <summary>
    /// 用来删除的角色1
    /// </summary>
    private GameObject player1;

    /// <summary>
    /// 用来是删除的角色2
    /// </summary>
    private GameObject player2;

    /// <summary>
    /// 宠物
    /// </summary>
    private GameObject Pet;

    /// <summary>
    /// 角色动画切换的速度
    /// </summary>
    public float durTime = 1.0f;

    /// <summary>
    /// 相机初始坐标
    /// </summary>
    public Vector3[] lookPositions = new Vector3[] {
        new Vector3(-2.729f, 4.187f, 13.5806f),
        new Vector3(-4.2247f, 4.18736f, 11.1961f),
        new Vector3(-8.486f, 5.7767f, 17.4705f),
        new Vector3(-13.81f, 3.5191f, 9.07281f)
    };

    /// <summary>
    /// 相机初始旋转角度
    /// </summary>
    public Vector3[] lookRotations = new Vector3[] {
        new Vector3(0f, 179f, 0f),
        new Vector3(0f, 207.44f, 0f),
        new Vector3(13.7537f, 198.1f, 359.209f),
        new Vector3(334.804f, 131.649f, 358.679f)
    };

    /// <summary>
    /// 动画名字
    /// </summary>
    private string[] animations = new string[] {
        "Player12","Player23", "Player34", "Player41" ,"Player11"
    };

    /// <summary>
    /// Camera anchors indexed by the selected role id minus 100, taken modulo 4 in camera-move mode
    /// and 0 otherwise. GetRoleCameraPosition and GetRoleCameraRotation read from them.
    /// </summary>
    public Transform[] playerCameraPosition;
    /// <summary>
    /// Preplaced role models. PlayPlayerChoice shows one array and hides the other, and role
    /// indices past the end of PlayerArray1 continue into PlayerArray2.
    /// </summary>
    public GameObject[] PlayerArray1;
    public GameObject[] PlayerArray2;

    /// <summary>
    /// Current role, wrapped over 0..4 by CreateRoles and PlayPlayerChoice. PlayChoiceAnim sends it
    /// as roleIndex+1.
    /// </summary>
    private int roleIndex = 0;

    //每次切换的动画tween时间
    public float tweenTime = 0.5f;

    //是否旋转相机
    public bool isCameraMove = false;

    /// <summary>
    /// Deactivated in Start when camera-move mode is off.
    /// </summary>
    public GameObject posA;

	/// <summary>
	/// CG视频Prefab.
	/// </summary>
	public GameObject CGStartPrefab;

    /// <summary>
    /// 角色选择动画Prefab。
    /// </summary>
    public GameObject CGSelectRolePrefab;

    /// <summary>
    /// Background whose X scale is fitted to the screen aspect in OnEnable.
    /// </summary>
    public GameObject cameraBac;

    /// <summary>
    /// 相机初始坐标
    /// </summary>
    private Vector3 cameraPosition = new Vector3(-13.03f, 3.59f, 10.29f);

    /// <summary>
    /// 骑乘位置
    /// </summary>
    private Vector3 ridePosition = new Vector3(-796.6f, -3.59f, -77.0f);

    /// <summary>
    /// Set by CreateRoles on player1 and then by PlayPlayer2Anima on player2. PlaySingleSelect
    /// reuses it, so it is null until one of those has run.
    /// </summary>
    private UIAnimatorControl anima1;


    /// <summary>
    /// 相机看着骑乘 初始位置
    /// </summary>
    private Vector3 cameraLookRidePosition = new Vector3(-8.59f, 4.31f, 12.46f);

    /// <summary>
    /// Flags read by Update. LookRide and LookXiaoxinFromRide each set one, and WaitAndStop clears
    /// all of them after two seconds.
    /// </summary>
    private bool isLookRide = false;

    private bool isLookPet = false;
    private bool isLookXiaoxinFromeRide = false;

    /// <summary>
    /// Time.time stamped by WaitAndStop; it is the zero point of the lerp factor in Update.
    /// </summary>
    private float beginTime;

    /// <summary>
    /// 放到往上面特殊处理
    /// </summary>
    public GameObject petPositionObj;

    /// <summary>
    /// Targets for petPositionObj in LookOnPet and LookXiaoxinFromPet.
    /// </summary>
    public Vector3 upPosition;
    public Vector3 downPosition;

    public Vector3 levelPosition;//关卡位置
    public Transform levelRot;

    public Transform petCameraPosition;
    public Vector3 backPosition;
    public Vector3 rolePositon;

    /// <summary>
    /// 1- 右边    -1-左边 
    /// </summary>
    private int speed = 0;
    /// <summary>
    /// Index into animations chosen by PlayPlayerChoice and taken modulo 5 when played.
    /// </summary>
    private int AnimaIndex = 0;

    /// <summary>
    /// 是下一个
    /// </summary>
    private bool _isNext = false;

    /// <summary>
    /// 1-前一个   2-后一个
    /// </summary>
    private bool isLeftClick = false;

	/// <summary>
	/// 开始
	/// </summary>
	public void Start()
	{
        // The start CG prefab is created only while LTUIInterface reports IsCgStartPlay as false.
        if (!LTUIInterface.instance.IsCgStartPlay) {
            Instantiate(CGStartPrefab);
        }
        PlayArrayAnim(PlayerArray1);
        // The camera-move flag is copied once here, so later changes on LTUIInterface are not seen
        // by this component.
        isCameraMove = LTUIInterface.instance.isCameraMove;
        if (!isCameraMove) {
            posA.SetActive(false);
        }
	}

    void OnEnable() {
            // X scale follows the aspect ratio: a 1920x1080 screen gives 1920*4.4/1080 ≈ 7.82,
            // while Y stays at 3.
            cameraBac.transform.localScale = new Vector3(Screen.width * 4.4f / Screen.height, 3.0f, 1.0f);

    }
	public void Initialize()
	{
	}

	/// <summary>
	/// Rebuilds boat models only in fixed-camera mode. In camera-move mode, role changes go through
	/// PlayPlayerChoice.
	/// </summary>
	public void UpdateBoatAndRoles(int roleIndex)
	{
        if (!isCameraMove) {
            CreateRoles(roleIndex);
        }
	}

	/// <summary>
	/// 创建小船
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	private void CreateBoat(int roleId = 0)
	{
	}

	/// <summary>
	/// 创建两个角色
	/// </summary>
	private void CreateRoles(int roleIndex = 0)
	{
        // Ids of 100 and above are shifted down, so 102 and 2 both select role 2.
        if (roleIndex >= 100) {
            roleIndex -= 100;
        }
        this.roleIndex = roleIndex; 
        if (player1 != null) {
            anima1 = player1.AddComponent<UIAnimatorControl>();
            anima1.ShowEffect();
            // The outgoing model plays its neighbour's select index with wrap-around over five
            // roles. Stepping forward to role 0 uses 4, and stepping back to role 4 uses 0.
            // Otherwise it uses roleIndex-1 forward or roleIndex+1 back.
            if (!isLeftClick) {
                if (roleIndex == 0) {
                    anima1.PlaySelect(4, !isLeftClick, false, true);
                }
                else {
                    anima1.PlaySelect(roleIndex - 1, !isLeftClick, false, true);
                }
            }
            else {
                if (roleIndex == 4) {
                    anima1.PlaySelect(0, !isLeftClick, false, true);
                }
                else {
                    anima1.PlaySelect(roleIndex + 1, !isLeftClick, false, true);
                }
            }
        }
        // Invoke finds PlayPlayer2Anima by name, so renaming that method silently breaks the 0.4 s
        // delayed swap.
        Invoke("PlayPlayer2Anima", 0.4f);
	}

    /// <summary>
    /// Loads the model for roleIndex and parents it under the boat's pos1 child. It then plays the
    /// model's select animation with the direction flag opposite to the one used on the outgoing
    /// model.
    /// </summary>
    private void PlayPlayer2Anima() {
        int level = RoleManager.instance.GetRoleLevel(roleIndex);
        player2 = RoleManager.instance.getRoleModel(roleIndex);
        // Started after player2 is assigned, so DestroyPlayer captures the new model as its
        // reference.
        StartCoroutine("DestroyPlayer");
        AddChildToParent(player2.transform, Boat.transform.FindChild("pos1"));
        player2.transform.localPosition = Vector3.zero;
        anima1 = player2.AddComponent<UIAnimatorControl>();
        anima1.ShowEffect();
        anima1.PlaySelect(roleIndex, isLeftClick, true, true);
    }
    /// <summary>
    /// Keeps a local copy of player2, so a later replacement during the wait does not change which
    /// model is promoted. After durTime the old player1 is destroyed only if it differs from the
    /// new one. The new one then becomes player1 and is passed to playHumanHello.
    /// </summary>
    IEnumerator DestroyPlayer()
	{
		GameObject newPlayer = player2;
		yield return new WaitForSeconds(durTime);
		if (player1!=null && newPlayer!=null && player1!=newPlayer) {
			Destroy(player1);              
		}
		if(newPlayer!=null){
			player1 = newPlayer;
			LTUIInterface.instance.mInf.playHumanHello(player1);
		}
	}

    /// <summary>
    /// Reshows the current model, starts PlayZoomIn by name and replays the choice animation on the
    /// first model of PlayerArray1.
    /// </summary>
    void ZoomIn() {
        if (player1 != null)
            player1.SetActive(true);
        StartCoroutine("PlayZoomIn");
        PlayChoiceAnim(PlayerArray1[0]);
    }

    public void PlaySingleSelect() {
        anima1.PlaySelect(roleIndex, true, true, true);
    }

    void BackZoomIn() {
        StartCoroutine(PlayBackZoomIn());
    }

	IEnumerator PlayZoomIn()
	{
        int roleId = LTUIInterface.instance.GetSelectedRoleId() - 100;
        int index = 0;
        if (isCameraMove) {
            index = roleId % 4;
        }
        else {
            index = 0;
        }
        // RolesUI is shown one frame later, and only once IsCgStartPlay is true.
        yield return null;
        if (LTUIInterface.instance.IsCgStartPlay) {
            RolesUI.Show();
        }
	}

    IEnumerator PlayBackZoomIn() {
        yield return null;
        RolesUI.Show();
    }

    /// <summary>
    /// Hides the current model; PlayZoomOut shows the main panel at depth 0 one frame later.
    /// </summary>
    void ZoomOut() {
        if (player1 != null)
            player1.SetActive(false);
        StartCoroutine("PlayZoomOut");
    }

    IEnumerator PlayZoomOut() {
        yield return null;
        UIManager.instance.ShowPanel(PanelNames.MainPanel, 0);
    }

    /// <summary>
    /// Setting Transform.parent keeps the world pose, so local position, rotation and scale are
    /// overwritten afterwards to make the child take the parent's placement exactly.
    /// </summary>
    void AddChildToParent(Transform child, Transform parent)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
	}

    void LookRide() {
        isLookRide = true; StartCoroutine("WaitAndStop");
    }
    void LookXiaoxinFromRide() {
        isLookXiaoxinFromeRide = true; StartCoroutine("WaitAndStop");
    }
    void LookPet() {
        isLookPet = true;
    }
    /// <summary>
    /// Stamps beginTime, then clears every look flag after 2 s. This matches the 2.0 divisor in
    /// Update, so the lerp reaches 1 as it stops.
    /// </summary>
    IEnumerator WaitAndStop() {
        beginTime = Time.time;
        yield return new WaitForSeconds(2.0f);
        isLookXiaoxinFromeRide = false;
        isLookRide = false;
        isLookPet = false;
    }
    void Update() {
        if (isLookRide) {
            // The lerp factor runs from 0 to 1 over two seconds; at 1 s it is 0.5, placing the
            // camera midway. Vector3.Lerp clamps values past 1.
            sceneCamera.transform.localPosition = Vector3.Lerp(cameraPosition, cameraLookRidePosition, (Time.time - beginTime) / 2.0f);
            // Position is set in local space, but LookAt aims at ridePosition in world space every
            // frame.
            sceneCamera.transform.LookAt(ridePosition);
        }
        else if (isLookXiaoxinFromeRide) {
            // Same two-second timing, run from cameraLookRidePosition back to cameraPosition.
            sceneCamera.transform.localPosition = Vector3.Lerp(cameraLookRidePosition, cameraPosition, (Time.time - beginTime) / 2.0f);
            sceneCamera.transform.LookAt(ridePosition);
        }
    }

    /// <summary>
    /// 创建宠物
    /// </summary>
    /// <param name="id"></param>
    public void CreatePet(int id = 0)
    {
        Destroy(Pet);
        Pet = PetModelManager.SharedPetModelManager().GetPetModel(id, ModelType.UI);
        GameObject pos = transform.FindChild("Pet/PetPosition").gameObject;
        // The coroutine first yields, so the rest of this method places the pet before the
        // messages are sent.
        StartCoroutine("ChangeDress", id);
        AddChildToParent(Pet.transform, pos.transform);
        Pet.transform.localPosition = new Vector3(0, 0, 0);
        // A model named PetEgg is shrunk to 0.002 scale; every other pet keeps unit scale.
        if (Pet.name == "PetEgg") {
            Pet.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
        }
        else {
            Pet.transform.localScale = Vector3.one;
        }
        Pet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
    IEnumerator ChangeDress(int id)
    {
        yield return new WaitForSeconds(0.01f);
        // DontRequireReceiver lets a pet without these handlers be skipped without error.
        Pet.SendMessage("setPetId", id, SendMessageOptions.DontRequireReceiver);
        Pet.SendMessage("updatePetDress", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Passes the raised pet position and the pet camera anchor to MoveTo, while the camera
    /// rotation is set at once.
    /// </summary>
    public void LookOnPet() {
        MoveTo(petPositionObj, upPosition, 0.5f);
        MoveTo(sceneCamera, petCameraPosition.localPosition, 0.5f);
        sceneCamera.transform.localRotation = petCameraPosition.localRotation;
    }

    public void LookXiaoxinFromPet() {
        MoveTo(petPositionObj, downPosition, 0.5f);
        // The pet anchor's local position is reset to fixed coordinates before the camera is sent
        // back to the selected role's anchor.
        transform.FindChild("Pet/PetPosition").localPosition = new Vector3(-8.346f,3.999f,5.475f);
        MoveTo(sceneCamera, GetRoleCameraPosition(), 0.5f);
        sceneCamera.transform.localRotation = GetRoleCameraRotation();
    }

    public void LookLevelScene() {
        MoveTo(sceneCamera, levelPosition, 0.5f);
        sceneCamera.transform.localRotation = levelRot.localRotation;
    }

    public void BackFromLevelScene() {
        MoveTo(sceneCamera, GetRoleCameraPosition(), 0.5f);
        sceneCamera.transform.localRotation = GetRoleCameraRotation();
    }

    public void LookRoleScene() {
        MoveTo(sceneCamera, rolePositon, 0.5f);
    }
	#region ------相机移动动画-------

	/// <summary>
	/// 移动摄像机动画
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="to">To.</param>
	/// <param name="delyTime">Dely time.</param>
	public void MoveTo(GameObject go, Vector3 to, float delyTime=0.5f)
	{
	}

	/// <summary>
	/// 旋转摄像机动画
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="rot">从摄像机坐标转换为世界坐标.</param>
	/// <param name="delyTime">Dely time.</param>
	private void RotateTo(GameObject go, Quaternion rot, float delyTime=0.5f)
	{
	}

	#endregion

    /// <summary>
    /// Ignored outside camera-move mode. Records the new role, picks which model array is visible
    /// and a camera clip, then plays the choice animation on the matching model.
    /// </summary>
    public void PlayPlayerChoice(int nowIndex,bool isNext) {
        if (!isCameraMove) {
            return;
        }

        roleIndex = nowIndex;
        speed = isNext == true ? 1 : -1;
        _isNext = isNext;
        // Forward examples: nowIndex 4 shows PlayerArray2 and plays "Player41" (index 3). nowIndex
        // 0 shows PlayerArray1 and plays "Player11" (index 4). nowIndex 2 plays "Player23" (index
        // 1).
        if (isNext) {
            if (nowIndex == 4) {
                SetArrayActive(PlayerArray1, false);
                SetArrayActive(PlayerArray2, true);
                AnimaIndex = 3;
            }
            else if (nowIndex == 0) {
                    SetArrayActive(PlayerArray2, false);
                    SetArrayActive(PlayerArray1, true);
                AnimaIndex = 4;
            }
            else {
                AnimaIndex = nowIndex - 1;
            }
        }
        // Going back, the clip index equals nowIndex. nowIndex 3 returns to PlayerArray1 and plays
        // "Player41", and nowIndex 4 switches to PlayerArray2 and plays "Player11".
        if (!isNext) {
            if (nowIndex == 3) {
                  SetArrayActive(PlayerArray2, false);
                    SetArrayActive(PlayerArray1, true);
            }
            else if (nowIndex == 4) {
                SetArrayActive(PlayerArray1, false);
                SetArrayActive(PlayerArray2, true);

            }
            AnimaIndex = nowIndex;
        }

         // With four models in PlayerArray1, role 4 maps to PlayerArray2[0].
         if (roleIndex < PlayerArray1.Length) {
                 PlayChoiceAnim(PlayerArray1[roleIndex]);
             }
             else {
                 PlayChoiceAnim(PlayerArray2[roleIndex-PlayerArray1.Length]);
         }

        // The modulo keeps the index within the five clip names; for example, an index of 6 plays
        // animations[1].
        sceneCamera.GetComponent<Animation>().Play(animations[AnimaIndex % 5]);
    }

    /// <summary>
    /// Resets to the first set: every PlayerArray1 model shown and every PlayerArray2 model hidden.
    /// </summary>
    public void SetArrayActive() {
        foreach (GameObject go in PlayerArray1) {
            go.SetActive(true);
        }
        foreach (GameObject go in PlayerArray2) {
            go.SetActive(false);
        }
    }
    private void SetArrayActive(GameObject[] arry,bool isActive) {
        foreach (GameObject go in arry) {
            go.SetActive(isActive);
        }
    }

    //播放UI待机动画
    private void PlayArrayAnim(GameObject[] arry) {
        // Each model gets its 1-based slot as the animation number, so PlayerArray1[0] receives 1.
        for (int i = 0; i < arry.Length; i++) {
            arry[i].SendMessage("playSelectRoleAni", (i+1), SendMessageOptions.DontRequireReceiver);
            arry[i].SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// For example, selected id 106 gives 6 % 4 = 2, so anchor 2 is used. Without camera-move mode,
    /// anchor 0 is used.
    /// </summary>
    private Vector3 GetRoleCameraPosition() {
        int roleId = LTUIInterface.instance.GetSelectedRoleId() - 100;
        int index = 0;
        if (isCameraMove) {
            index = roleId % 4;
        }
        else {
            index = 0;
        }
        return playerCameraPosition[index].localPosition;
    }

    /// <summary>
    /// Same index rule as GetRoleCameraPosition, returning the anchor's rotation instead.
    /// </summary>
    private Quaternion GetRoleCameraRotation() {
        int roleId = LTUIInterface.instance.GetSelectedRoleId() - 100;
        int index = 0;
        if (isCameraMove) {
            index = roleId % 4;
        }
        else {
            index = 0;
        }
        return playerCameraPosition[index].localRotation;
    }

    /// <summary>
    /// Sends roleIndex+1 rather than the model's own slot, so the number follows the selected role.
    /// </summary>
    public void PlayChoiceAnim(GameObject player) {
        player.SendMessage("playSelectRoleAni", (roleIndex+1), SendMessageOptions.DontRequireReceiver);
        player.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// 转向指定角色
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void GoNowPlayer(int id)
	{
 		// Snaps the camera with no tween. With the default arrays, id must be 0..3.
 		sceneCamera.transform.localPosition = lookPositions[id];
		sceneCamera.transform.localEulerAngles = lookRotations[id];
	}

    /// <summary>
    /// isLeftClick decides which neighbouring select index CreateRoles plays on the outgoing model.
    /// </summary>
    public void SetMovePre() {
        isLeftClick = true;
    }

    public void SetMoveNext() {
        isLeftClick = false;
    }

    public bool IsHaveModel() {
        return player1 != null;
    }
}
