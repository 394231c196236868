using UnityEngine;

/// <summary>
/// 相机参数记录: sits on an accelerator or bounce obstacle whose camera mode is
/// "替换相机参数加自动恢复". When the obstacle is triggered, the follow camera takes this
/// object's offset for duration seconds and then gets its own offset back.
/// </summary>
public class CameraParameterRecorder : MonoBehaviour
{
	//替换的相机位置 (角色坐标系)
	public Vector3 offset = new Vector3(0f, 8f, -14f);
	//替换持续时间
	public float duration = 2f;

	Vector3 recordedOffset;
	bool replaced = false;

	/// <summary>
	/// 记录当前相机参数并替换, duration 秒后恢复
	/// </summary>
	public void TriggerResult()
	{
		CameraFollow follow = CameraFollow.Instance;
		if (follow == null)
			return;
		if (!replaced)
			recordedOffset = follow.offset;
		replaced = true;
		follow.offset = offset;
		CancelInvoke("Restore");
		Invoke("Restore", duration);
	}

	/// <summary>
	/// 恢复记录的相机参数
	/// </summary>
	public void Restore()
	{
		if (!replaced)
			return;
		replaced = false;
		if (CameraFollow.Instance != null)
			CameraFollow.Instance.offset = recordedOffset;
	}
}
