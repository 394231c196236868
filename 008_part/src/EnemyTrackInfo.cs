using UnityEngine;

/// <summary>
/// 敌人的道路位置: where a monster, fireball or skill object stands on the road — the ground, the
/// path's track nodes on it, and the point on the path (the segment starting at node curIndex,
/// deltaDistance along it). MovementBehaviour moves this point along the road.
/// </summary>
public class EnemyTrackInfo
{
	public class TrackPoint
	{
		//所在路段的起始节点
		public int curIndex;
		//在路段上走过的距离
		public float deltaDistance;
	}

	public Ground curGround;
	public Transform[] curGroundNodes;
	public TrackPoint trackPoint = new TrackPoint();

	/// <summary>
	/// 当前点的世界坐标
	/// </summary>
	public Vector3 GetCurrentPosition()
	{
		if (curGroundNodes == null || curGroundNodes.Length == 0)
			return Vector3.zero;
		int i = Mathf.Clamp(trackPoint.curIndex, 0, curGroundNodes.Length - 1);
		if (i + 1 >= curGroundNodes.Length)
			return curGroundNodes[i].position;
		Vector3 start = curGroundNodes[i].position;
		Vector3 dir = (curGroundNodes[i + 1].position - start).normalized;
		return start + dir * trackPoint.deltaDistance;
	}

	/// <summary>
	/// 从路径起点走到当前点的路程
	/// </summary>
	public float GetPathDistance()
	{
		float distance = trackPoint.deltaDistance;
		if (curGroundNodes == null)
			return distance;
		for (int i = 0; i < trackPoint.curIndex && i + 1 < curGroundNodes.Length; i++)
			distance += Vector3.Distance(curGroundNodes[i].position, curGroundNodes[i + 1].position);
		return distance;
	}

	/// <summary>
	/// 两点间的道路距离: 同一条路径上按路程, 否则按直线
	/// </summary>
	public static float operator -(EnemyTrackInfo a, EnemyTrackInfo b)
	{
		if (a == null || b == null)
			return 0f;
		if (a.curGroundNodes == b.curGroundNodes)
			return a.GetPathDistance() - b.GetPathDistance();
		return Vector3.Distance(a.GetCurrentPosition(), b.GetCurrentPosition());
	}
}
