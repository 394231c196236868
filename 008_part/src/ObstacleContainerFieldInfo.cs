/*
 * Builds a serializable snapshot of an ObstacleContainer: its id, movement type, local transform,
 * BoxCollider bounds, destroy-at-end flag and the parameters of whichever movement attribute it
 * uses. CreateObstacleContainerInfo fills the static part first and the type-specific part second,
 * and ObstacleContainer.Deserialize reads the result back.
 */
using System;
using UnityEngine;


[Serializable]
public class ObstacleContainerFieldInfo
{
	//外部参数
	public int containerId;
	public ObstacleContainerType type;
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public bool openDistanceMode;
	public Vector3 center;
	public Vector3 size;

	//激活障碍
	public ActiveType activeType;
	public float activeDistance;
	public float moveSpeed;

	
	//移动参数
	public Vector3 moveStart;
	public Vector3 moveEnd;
	public Vector3 PointB;
	public float rotationSmooth;
	
	public bool isLoop = false;
	public bool AutoClose = true;

	public bool needDestroyWhenMoveEnd = false;

	public Vector3[] splineNodePos;
	public Quaternion[] splineNodeRot;
	public int RotType;
	

	public static ObstacleContainerFieldInfo CreateObstacleContainerInfo(ObstacleContainer obstacleContainer)
	{
		ObstacleContainerFieldInfo obsInfo = new ObstacleContainerFieldInfo();
		obsInfo.SetStaticObstacleInfo(obstacleContainer);
		obsInfo.SetObstacleAttribute(obstacleContainer);
		
		return obsInfo;
	}


	public void SetStaticObstacleInfo(ObstacleContainer obstacleContainer)
	{
		Transform trans = obstacleContainer.transform;
		this.containerId = obstacleContainer.containerId;
		this.type = obstacleContainer.type;
		
		this.localPosition = trans.localPosition;
		this.localRotation = trans.localRotation;
		this.localScale = trans.localScale;
		
		// The container must carry a BoxCollider; its center and size are stored in the collider's
		// local coordinates.
		BoxCollider boxCollider = trans.GetComponent<BoxCollider>();
		this.center = boxCollider.center;
		this.size = boxCollider.size;
		
		this.needDestroyWhenMoveEnd = obstacleContainer.needDestroyWhenMoveEnd;
	}
	
	public void SetObstacleAttribute(ObstacleContainer obstacleContainer)
	{
		// A missing attribute for the current type is created on the container itself, so taking a
		// snapshot can change the source object, and the snapshot then holds a fresh attribute's
		// values. Other types write nothing.
		switch (obstacleContainer.type)
		{
			case ObstacleContainerType.曲线移动:
				if (obstacleContainer.splineObstacleAttribute == null)
				{
					obstacleContainer.splineObstacleAttribute = new SplineObstacleAttribute();
				}
				SetSplineObstacleInfo(obstacleContainer.splineObstacleAttribute);
				break;
			case ObstacleContainerType.两点移动:
				if (obstacleContainer.moveObstacleAttribute == null)
				{
					obstacleContainer.moveObstacleAttribute = new MoveObstacleAttribute();
				}
				SetMoveObstacleInfo(obstacleContainer.moveObstacleAttribute);
				break;
		}
	}

	public void SetMoveObstacleInfo(MoveObstacleAttribute attribute)
	{
		// Only movement and activation values are copied here; isLocal and the parabola settings
		// kept by the per-obstacle snapshot are not part of this format.
		this.moveStart = attribute.pointA;
		this.moveEnd = attribute.pointB;
		this.PointB = attribute.PointB;
		this.moveSpeed = attribute.Speed;
		this.rotationSmooth = attribute.RoationSmooth;

		//激活
		this.isLoop = attribute.isLoop;
		this.activeType = attribute.activeType;
		this.activeDistance = attribute.ActiveDistance;
	}

	public void SetSplineObstacleInfo(SplineObstacleAttribute attribute)
	{
		this.isLoop = attribute.isLoop;
		this.AutoClose = attribute.AutoClose;
		this.moveSpeed = attribute.speed;
		this.RotType = (int)attribute.rotType;
		// A null or empty guide-point array is logged with containerId, which
		// SetStaticObstacleInfo has already set, and the node arrays then stay null. rotType is
		// stored as its int value.
		if (attribute.mTransforms == null  || attribute.mTransforms.Length == 0)
		{
			HowinLog.Log("移动障碍容器没有设置引导点，containerID = " + containerId);
		}
		else
		{
			splineNodePos = new Vector3[attribute.mTransforms.Length];
			for (int i = 0; i < splineNodePos.Length; i++)
			{
				splineNodePos[i] = attribute.mTransforms[i].localPosition;
			}

			splineNodeRot = new Quaternion[attribute.mTransforms.Length];
			for (int i = 0; i < splineNodeRot.Length; i++)
			{
				splineNodeRot[i] = attribute.mTransforms[i].localRotation;
			}
		}

		//激活
		this.activeType = attribute.activeType;
		this.activeDistance = attribute.ActiveDistance;
	}
}
