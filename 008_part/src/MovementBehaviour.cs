/*
 * Tracks a position on a ground's track as a segment index plus a distance along that segment,
 * both held in the caller's EnemyTrackInfo. RefreshGroundNode fills in the node list and clamps
 * the index. MoveForward and MoveBack then shift the distance, carrying any excess into
 * neighbouring segments, and into the next or previous ground when allowed, and return the world
 * displacement. GetQuaternionLerp gives a facing that eases from one segment's direction toward
 * the next.
 */
using UnityEngine;

/// <summary>
/// 沿道路移动的基类: monsters, pet-boss fireballs and skill objects that run on the road move
/// their EnemyTrackInfo point forward or back along the ground's track nodes, going on to the next
/// (or previous) ground at a path's end.
/// </summary>
public class MovementBehaviour : MonoBehaviour
{
	/// <summary>
	/// 路径节点: 没有节点时取地块当前的轨道节点
	/// </summary>
	protected void RefreshGroundNode(EnemyTrackInfo info)
	{
		if (info == null || info.curGround == null)
			return;
		if (info.curGroundNodes == null || info.curGroundNodes.Length < 2)
			info.curGroundNodes = info.curGround.trackNode;
		if (info.curGroundNodes == null || info.curGroundNodes.Length < 2)
			return;
		// Valid indices are 0..Length-2, so node i+1 always exists. With 5 nodes the range is
		// 0..3.
		info.trackPoint.curIndex = Mathf.Clamp(info.trackPoint.curIndex, 0, info.curGroundNodes.Length - 2);
	}

	float SegmentLength(EnemyTrackInfo info)
	{
		int i = info.trackPoint.curIndex;
		return Vector3.Distance(info.curGroundNodes[i].position, info.curGroundNodes[i + 1].position);
	}

	/// <summary>
	/// 沿道路前进 distance, 返回这一步的位移; changeGround 时走到路径尽头会换到下一块地
	/// </summary>
	protected Vector3 MoveForward(EnemyTrackInfo info, float distance, bool changeGround)
	{
		if (info == null || info.curGroundNodes == null || info.curGroundNodes.Length < 2)
			return Vector3.zero;
		Vector3 prePos = info.GetCurrentPosition();
		info.trackPoint.deltaDistance += distance;
		float length = SegmentLength(info);
		// Excess distance rolls into later segments. With segment lengths 4 and 6 and the point at
		// index 0, distance 3, moving 5 gives 8, which becomes index 1 at distance 4.
		while (info.trackPoint.deltaDistance > length)
		{
			if (info.trackPoint.curIndex + 2 < info.curGroundNodes.Length)
			{
				info.trackPoint.deltaDistance -= length;
				info.trackPoint.curIndex++;
			}
			else if (changeGround && info.curGround != null && info.curGround.nextGround != null)
			{
				info.trackPoint.deltaDistance -= length;
				info.curGround = info.curGround.nextGround;
				info.curGroundNodes = null;
				info.trackPoint.curIndex = 0;
				RefreshGroundNode(info);
				if (info.curGroundNodes == null || info.curGroundNodes.Length < 2)
					break;
			}
			else
			{
				// At the path's end, with no other ground to move to, the point is pinned to the
				// last node.
				info.trackPoint.deltaDistance = length;
				break;
			}
			length = SegmentLength(info);
		}
		return info.GetCurrentPosition() - prePos;
	}

	/// <summary>
	/// 沿道路后退 distance, 返回这一步的位移; changeGround 时退到路径起点会换到上一块地
	/// </summary>
	protected Vector3 MoveBack(EnemyTrackInfo info, float distance, bool changeGround)
	{
		if (info == null || info.curGroundNodes == null || info.curGroundNodes.Length < 2)
			return Vector3.zero;
		Vector3 prePos = info.GetCurrentPosition();
		info.trackPoint.deltaDistance -= distance;
		// Backing past a segment's start borrows the previous segment's length. At index 1,
		// distance 2, moving back 5 gives -3, which becomes index 0 at distance 1 on a length-4
		// segment.
		while (info.trackPoint.deltaDistance < 0f)
		{
			if (info.trackPoint.curIndex > 0)
			{
				info.trackPoint.curIndex--;
				info.trackPoint.deltaDistance += SegmentLength(info);
			}
			else if (changeGround && info.curGround != null && info.curGround.preGround != null)
			{
				info.curGround = info.curGround.preGround;
				info.curGroundNodes = null;
				RefreshGroundNode(info);
				if (info.curGroundNodes == null || info.curGroundNodes.Length < 2)
					break;
				// Entering the previous ground lands on its last segment, measured from that
				// segment's start.
				info.trackPoint.curIndex = info.curGroundNodes.Length - 2;
				info.trackPoint.deltaDistance += SegmentLength(info);
			}
			else
			{
				info.trackPoint.deltaDistance = 0f;
				break;
			}
		}
		return info.GetCurrentPosition() - prePos;
	}

	/// <summary>
	/// 道路方向的朝向, 在路段上朝下一路段的方向渐变
	/// </summary>
	protected Quaternion GetQuaternionLerp(EnemyTrackInfo info)
	{
		if (info == null || info.curGroundNodes == null || info.curGroundNodes.Length < 2)
			return Quaternion.identity;
		int i = info.trackPoint.curIndex;
		Transform[] nodes = info.curGroundNodes;
		Vector3 dir = nodes[i + 1].position - nodes[i].position;
		if (dir == Vector3.zero)
			return Quaternion.identity;
		Quaternion rot = Quaternion.LookRotation(dir);
		if (i + 2 >= nodes.Length)
			return rot;
		Vector3 nextDir = nodes[i + 2].position - nodes[i + 1].position;
		if (nextDir == Vector3.zero)
			return rot;
		// The blend factor is the fraction of the segment already covered. Halfway along a
		// length-4 segment (distance 2), the facing is midway to the next segment's direction.
		return Quaternion.Lerp(rot, Quaternion.LookRotation(nextDir), info.trackPoint.deltaDistance / dir.magnitude);
	}
}
