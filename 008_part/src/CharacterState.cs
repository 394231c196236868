using UnityEngine;

/// <summary>
/// 角色移动状态的基类: Running (跑道上跑), SplineRun (沿样条线跑), RailMove (滑轨).
/// CharacterControl holds the active state and asks it each frame to move the character.
/// </summary>
public class CharacterState : MonoBehaviour
{
	/// <summary>
	/// 全局速度倍数 (加速道具、减速区等改它), shared by every state.
	/// </summary>
	public static float speedMultiplier = 1f;

	/// <summary>
	/// 当前状态的前进速度
	/// </summary>
	public float speed;

	protected CharacterControl characterCtrl;
	protected Transform trans;
	protected Vector3 moveDirect = Vector3.forward;

	public virtual void Init()
	{
		characterCtrl = GetComponent<CharacterControl>();
		trans = transform;
		if (characterCtrl != null)
			speed = characterCtrl.currentSpeed;
	}

	/// <summary>
	/// 每帧移动角色
	/// </summary>
	public virtual void Move()
	{
	}

	/// <summary>
	/// LateUpdate 时的修正 (相机、朝向)
	/// </summary>
	public virtual void UpdateLate()
	{
	}

	/// <summary>
	/// 当前前进方向
	/// </summary>
	public virtual Vector3 GetMoveDirect()
	{
		return moveDirect;
	}

	/// <summary>
	/// 玩家滑动操作
	/// </summary>
	public virtual void HandleSwipe(SwipeDir dir)
	{
	}
}
