using UnityEngine;

/// <summary>
/// NPC 道路检测: looks ahead of the rival NPC for obstacles on its lane and steers it round them
/// — to a free neighbouring lane, or over the obstacle with a jump when both sides are blocked.
/// </summary>
public class NPCRoadChecker : MonoBehaviour
{
	[HideInInspector]
	public NPCControl npcCtrl;
	//向前检测的距离
	public float checkDistance = 15f;

	Transform trans;

	public void Init()
	{
		trans = transform;
	}

	bool IsBlocked(int lane)
	{
		Vector3 origin = trans.position + Vector3.up + trans.right * ((lane - npcCtrl.character.trackId) * npcCtrl.roadWidth);
		RaycastHit hit;
		if (Physics.Raycast(origin, trans.forward, out hit, checkDistance))
			return hit.collider.CompareTag("Obstacle") || hit.collider.CompareTag("Obstacle_Interective");
		return false;
	}

	/// <summary>
	/// 检测前方障碍并躲避
	/// </summary>
	public void checkRoadObstacle()
	{
		if (trans == null)
			Init();
		int lane = npcCtrl.character.trackId;
		if (!IsBlocked(lane))
			return;
		if (lane > -1 && !IsBlocked(lane - 1))
			npcCtrl.HandleControl(SwipeDir.Left);
		else if (lane < 1 && !IsBlocked(lane + 1))
			npcCtrl.HandleControl(SwipeDir.Right);
		else
			npcCtrl.HandleControl(SwipeDir.Up);
	}
}
