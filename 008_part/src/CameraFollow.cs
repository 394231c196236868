using UnityEngine;

/// <summary>
/// 跟随相机: the game camera's rig follows the player from behind and above (offset in the
/// player's frame), looks at it, and shakes when the player is hurt or something explodes.
/// Scripted events can stop the following (Enable) and the level end plays the complete
/// animation chosen by SetCompleteAnimID.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	private static CameraFollow instance;

	[HideInInspector]
	public Transform tr;
	public Camera cam;
	//相对角色的位置 (角色坐标系)
	public Vector3 offset = new Vector3(0f, 6f, -10f);
	//看向角色的点的高度
	public float lookHeight = 2f;
	//跟随速度
	public float followSpeed = 10f;
	//相机动画速度
	public float aniSpeed = 1f;
	//是否跟随
	public bool Enable = true;
	//停止看向角色
	[HideInInspector]
	public bool stopCameraFocus = false;
	[HideInInspector]
	public bool useHighlight = false;
	//高亮描边效果 (相机上的高亮插件组件)
	public Behaviour highlightEffect;
	//雾
	public GameObject fog;
	//关卡完成相机动画
	public Animation completeAnimation;

	//关卡可选的相机位置 (LevelConfig.cameraAttriID 选其一)
	public Vector3[] cameraAttributes;
	//主相机曲线移动: 设置时每帧由它摆放相机, 代替跟随
	public CallBack_Void cameraSplineEvt;
	//特写镜头 (守护目标的剧情): 相机移到 SetSpecialShow 给的位置看着角色, 直到清除
	[HideInInspector]
	public bool isSpecialCam = false;
	Vector3 specialPos;
	float specialMoveSpeed;
	float specialLookSpeed;

	/// <summary>
	/// 当前相机相对角色的位置 (ChangeCameraAttri 保存/切换的参数)
	/// </summary>
	public Vector3 targetparam
	{
		get { return offset; }
	}

	Vector3 levelOffset;
	bool snap = false;
	int completeAnimID = 0;
	float shakeTime;
	float shakeIntensity;
	Vector3 shakeOffset;

	void Awake()
	{
		instance = this;
		tr = transform;
		levelOffset = offset;
		if (cam == null)
			cam = GetComponentInChildren<Camera>();
	}

	void LateUpdate()
	{
		if (cameraSplineEvt != null)
		{
			cameraSplineEvt();
			return;
		}
		PlayerControl player = PlayerControl.Instance;
		if (!Enable || player == null || player.trans == null)
			return;
		Transform target = player.trans;
		if (isSpecialCam)
		{
			tr.position = Vector3.Lerp(tr.position, specialPos, Mathf.Clamp01(specialMoveSpeed * Time.deltaTime));
			tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(target.position + Vector3.up * lookHeight - tr.position), Mathf.Clamp01(specialLookSpeed * Time.deltaTime));
			return;
		}

		tr.position -= shakeOffset;
		Vector3 wanted = target.position + target.rotation * offset;
		tr.position = snap ? wanted : Vector3.Lerp(tr.position, wanted, Mathf.Clamp01(followSpeed * Time.deltaTime));
		snap = false;
		if (!stopCameraFocus)
			tr.rotation = Quaternion.LookRotation(target.position + Vector3.up * lookHeight - tr.position);

		shakeOffset = Vector3.zero;
		if (shakeTime > 0f)
		{
			shakeTime -= Time.deltaTime;
			shakeOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeIntensity;
		}
		tr.position += shakeOffset;
	}

	/// <summary>
	/// 关卡的相机位置: id 选 cameraAttributes 中的一组 (没有时保持当前), smooth 为 false 时立即到位;
	/// 它也是 RestoreCameraAttri 恢复到的位置
	/// </summary>
	public void SetCameraAttribute(int id, bool smooth)
	{
		if (cameraAttributes != null && id >= 0 && id < cameraAttributes.Length)
			offset = cameraAttributes[id];
		levelOffset = offset;
		snap = !smooth;
	}

	/// <summary>
	/// 切换相机参数 (事件或撞击镜头): 位置, 正交大小 (大于0时), 动画速度; RestoreCameraAttri 恢复位置
	/// </summary>
	public void ChanageCameraAttri(ChangeCameraAttri attri)
	{
		if (attri == null)
			return;
		offset = attri.targetparam;
		if (attri.size > 0f && cam != null)
			cam.orthographicSize = attri.size;
		aniSpeed = attri.aniSpeed;
	}

	/// <summary>
	/// 特写镜头: 相机以 moveSpeed 移到 position (immediately 时立即到位), 以 lookSpeed 转向角色;
	/// isSpecialCam 置 false 后回到跟随
	/// </summary>
	public void SetSpecialShow(Vector3 position, bool immediately, float moveSpeed, float lookSpeed)
	{
		isSpecialCam = true;
		specialPos = position;
		specialMoveSpeed = moveSpeed;
		specialLookSpeed = lookSpeed;
		if (immediately)
			tr.position = position;
	}

	/// <summary>
	/// 恢复关卡的相机位置
	/// </summary>
	public void RestoreCameraAttri()
	{
		offset = levelOffset;
	}

	/// <summary>
	/// 震屏 time 秒, 幅度 intensity
	/// </summary>
	public void ShakeCamera(float time = 0.3f, float intensity = 0.3f)
	{
		shakeTime = time;
		shakeIntensity = intensity;
	}

	/// <summary>
	/// delay 秒后显示雾
	/// </summary>
	public void ShowFog(float delay)
	{
		if (fog == null)
			return;
		if (delay <= 0f)
			fog.SetActive(true);
		else
			Invoke("DoShowFog", delay);
	}

	void DoShowFog()
	{
		fog.SetActive(true);
	}

	/// <summary>
	/// 选择关卡完成时播放的相机动画
	/// </summary>
	public void SetCompleteAnimID(int id)
	{
		completeAnimID = id;
	}

	/// <summary>
	/// 关卡完成: 停止跟随, 播放完成动画
	/// </summary>
	public void OnMissionComplete()
	{
		Enable = false;
		if (completeAnimation != null)
			completeAnimation.Play("MissionComplete_" + completeAnimID);
	}

	public static CameraFollow Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<CameraFollow>();
			return instance;
		}
	}
}
