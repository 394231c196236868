/*
 * A boss projectile that first flies straight to a target point and then rides along the road
 * track. StartMove sets the target. On arrival, StartRoll builds the track info once: it raycasts
 * down to the ground, finds the track segment and splits the object's offset from that segment
 * into a distance along it, a sideways shift and a height. After that, each running frame advances
 * the track info through the inherited MoveBack and places the object at the track point plus the
 * stored offsets. Touching the player dispatches a hurt event and destroys the projectile.
 */
using UnityEngine;

public class PetBossFireCtrl : MovementBehaviour {

	public float RunAfterSpeed = 1f;
	public float roadHeight = 5f;

	/// <summary>
	/// Passed as both width arguments of every GroundUtil.IsPointInQuad check in GetWaypointIndex.
	/// </summary>
	private float defalutCheckWidth = 15f;

	private Animator anim;
	protected EnemyTrackInfo trackInfo;
	protected Vector3 preTrackPosition;

	private Transform self;

	private bool startRoll;
	
    private float movespeed;

	private Vector3 targetPos;
	private Vector3 temptarget;

	private int pathId;
	private float wayDistance;
	private float curWayDistance;
	private Vector3 wayDir;

	/// <summary>
	/// 人物左右偏移差值
	/// </summary>
	protected float trackShift;
	/// <summary>
	/// 人物高度差
	/// </summary>
	protected float trackHeight;
	
	void Awake () {
		anim = GetComponent<Animator>();
		self = transform;
		startRoll = false;
	}
	
	void Update () {
		if(Master.GameState == GameState.Running)
		{
			if(startRoll)
			{
				MoveBack(trackInfo, RunAfterSpeed * Time.deltaTime, true);
				self.position = GetTrackPosition();
			}
            else
            {
                self.position = Vector3.MoveTowards(self.position, targetPos, movespeed * Time.deltaTime);

                // A squared-distance threshold of 0.5 means arrival within about 0.71 units.
                if (Vector3.SqrMagnitude(self.position - targetPos) < 0.5f)
                {
                    StartRoll();
                }
            }
		}
	}

	/// <summary>
	/// 获取路基坐标
	/// </summary>
	protected Vector3 GetTrackPosition()
	{
		// The offsets use world axes: trackShift along world -X and trackHeight along world up,
		// not the track's own direction.
		return trackInfo.GetCurrentPosition() + -Vector3.right * trackShift + Vector3.up * trackHeight;
	}

	private void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(3f, true));
			Destroy(gameObject);
		}
	}

	public void InitTrackInfo()
	{
		trackInfo = GetEnemyTrackInfo();
		preTrackPosition = transform.position;
	}

	private EnemyTrackInfo GetEnemyTrackInfo()
	{
		EnemyTrackInfo info = new EnemyTrackInfo();
		
		// The ray starts 3 units above the object, so it still finds the ground when the object
		// sits on or slightly below the surface.
		temptarget = self.position + Vector3.up * 3;
		
		RaycastHit hit;
		if (Physics.Raycast(temptarget , -Vector3.up, out hit, 500f, 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Default")))
		{
			info.curGround = hit.collider.GetComponentInParent<Ground>();
			pathId = GetPathId(hit.collider, hit.point);

			// GetPathId is 1-based, so 1 is subtracted to index trackNodes.
			info.curGroundNodes = info.curGround.trackNodes[pathId-1].nodes;
			
			Vector3 curP = info.curGround.transform.InverseTransformPoint(self.position);
			Vector3 hitp = info.curGround.transform.InverseTransformPoint(hit.point);
			
			// When no segment region contains the hit point, the nearest node is used instead.
			info.trackPoint.curIndex = GetWaypointIndex(info.curGroundNodes, hit.point);
			if(info.trackPoint.curIndex < 0)
				info.trackPoint.curIndex = GetNearestWaypointIndex(info.curGroundNodes, hit.point);

			// Both lookup methods return at most Length-2, so curIndex+1 is always a valid node.
			wayDistance = Vector3.Distance(info.curGroundNodes[info.trackPoint.curIndex].position, info.curGroundNodes[info.trackPoint.curIndex+1].position);
			
			Vector3 wayPoint0 = info.curGround.transform.InverseTransformPoint(info.curGroundNodes[info.trackPoint.curIndex].position);
			Vector3 wayPoint1 = info.curGround.transform.InverseTransformPoint(info.curGroundNodes[info.trackPoint.curIndex+1].position);
			wayDir = (wayPoint1 - wayPoint0).normalized;

			//当前点投影路突距离
			Vector3 endDir = hitp - wayPoint0;
			float r = Vector3.Angle(wayDir, endDir);
			// Vector3.Angle is unsigned, so the sign comes from the up component of the cross
			// product. Example: wayDir (0,0,1) and endDir (2,0,3) give an angle of about 33.7°, a
			// cross product of (0,2,0) and so flag -1. Then d≈3.606, curWayDistance≈3 and
			// trackShift≈-2, which GetTrackPosition turns into +2 on world X.
			float flag = Vector3.Dot(Vector3.up, Vector3.Cross(wayDir, endDir)) < 0 ? 1 : -1;
            r *= flag;
			
			float d = endDir.magnitude;
			curWayDistance =  d * Mathf.Cos(r * Mathf.Deg2Rad);
			info.trackPoint.deltaDistance = curWayDistance;
			
			trackShift = d * Mathf.Sin(r * Mathf.Deg2Rad);
			// The height is the object's local y minus the y of its projected point on the
			// segment.
			trackHeight = curP.y - (wayPoint0 + wayDir * curWayDistance).y;
		}
		
		RefreshGroundNode(info);
		
		return info;
	}
	
	/// <summary>
	/// A BuildPathSelect component takes priority. Otherwise the number is parsed from an
	/// ancestor's name with "track" removed: the great-grandparent for RoadShoulder colliders and
	/// the grandparent for all others. For example, "track2" gives 2. int.Parse throws if the rest
	/// is not a number.
	/// </summary>
	public int GetPathId(Collider collider, Vector3 hitPoint)
	{
		BuildPathSelect ps = collider.GetComponent<BuildPathSelect>();
		if(ps != null)
            return ps.pathId;
		else if(collider.name.Contains("RoadShoulder"))
		{
			return int.Parse(collider.transform.parent.parent.parent.name.Replace("track", ""));
		}
        else
        {
            return int.Parse(collider.transform.parent.parent.name.Replace("track", ""));
        }
    }

	/// <summary>
	/// Returns the first segment whose region contains pos. The first and last segments use the
	/// two-node check and the others the three-node check. Returns -1 when none match.
	/// </summary>
	public int GetWaypointIndex(Transform[] trackNode, Vector3 pos)
	{
		for(int i=0; i<trackNode.Length-1; i++)
		{
			if(i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], defalutCheckWidth, defalutCheckWidth)
			   || i==trackNode.Length-2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i+1], defalutCheckWidth, defalutCheckWidth))
			{
				return i;
			}


			if(i < trackNode.Length-2)
			{
				if(GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i+1].position, trackNode[i+2].position, defalutCheckWidth, defalutCheckWidth))
				{
					return i;
				}

			}
		}
		return -1;
	}

	/// <summary>
	/// Picks the closest node by squared distance but skips the last node, so the result always has
	/// a following node.
	/// </summary>
	private int GetNearestWaypointIndex(Transform[] trackNode, Vector3 pos)
	{
		int best = 0;
		float bestSqr = float.MaxValue;
		for(int i=0; i<trackNode.Length-1; i++)
		{
			float sqr = (trackNode[i].position - pos).sqrMagnitude;
			if(sqr < bestSqr)
			{
				bestSqr = sqr;
				best = i;
			}
		}
		return best;
	}

    public void StartMove(Vector3 target, float speed)
    {
        // The target is pulled back along the object's forward by roadHeight, so the flight stops
        // short of the ground hit.
        targetPos = target - self.forward * roadHeight;
        movespeed = speed;
    }

	public void StartRoll()
	{
		// With the Animator off, the transform is driven only by the track position.
		anim.enabled = false;

		// The track info is built once and reused on later calls.
		if(trackInfo == null)
		{
			InitTrackInfo();

			if(trackInfo == null)
			{
				HowinLog.Log(self.name+":没有获取到道路信息！检查追赶起始点位置！");
			}
		}

		startRoll = true;
	}
}
