/*
 * Moves an object along a chain of ground splines at the player's current speed. Init takes the
 * spline of the parent Ground, records the starting height above the track and then unparents the
 * object. Each move lowers that height by the player's gravity down to zero, places the object on
 * the track raised along its up axis and eases its rotation toward the spline's. Past the end of a
 * spline, the object moves onto the next ground's spline.
 */
using UnityEngine;

public class ObjSplineRun : MonoBehaviour {
	
	public Spline 		spline;
	public float		curDistance;
	public Transform	objTransform;
	public float		rotSpeed = 10f;
	private float		curSpeed;
	private Ground		curGround;
	public Transform 	CUBE;
	[HideInInspector]
	public Vector3		splinePosition;
	private Vector3		preSplinePosition;
	private Quaternion	targetRot;
	private Vector3		moveDirect;
	private float 		shift;
	
	public float		MaxSpeed  = 40f;
	public float		MinSpeed = 20f;
	public float		AccSpeedDamp = 5f;
	public float		DecSpeedDamp = 5f;
	public float		height;
	private float		curBalanceX = 0f;
	private int			jumpCount;
	public SplineTrackInfo trackInfo;
	private Vector3		shiftPoint;
	
	[HideInInspector]
	public bool 		isInAir;
	
	public void Init () {
		curDistance	= 0f;
		objTransform = transform;
		
		curGround = objTransform.GetComponentInParent<Ground>();
		spline = curGround.GetComponent<Spline>();
		spline.Init();
		trackInfo = spline.GetPointAtDistance(0f);
		height = objTransform.position.y -trackInfo.position.y;
		objTransform.parent = null;
		
		MoveForward();
		
	}
	
	public void Move()
	{
		MoveForward();
	}
	
	public Vector3 GetMoveDirect()
	{
		return spline.GetForward(curDistance, spline.lengthTotal);
	}
	
	void MoveForward()
	{
		curDistance += Time.deltaTime * PlayerControl.Instance.currentSpeed;
		if(height > 0f)
		{
			// Height falls in a straight line: with height 2, gravity 10 and 0.1 s steps it goes
			// to 1, then 0, and it is clamped at zero.
			height -= PlayerControl.Instance.gravity*Time.deltaTime;
			if(height<0f)	height = 0f;
		}
		
		trackInfo = spline.GetPointAtDistance(curDistance);
		splinePosition = trackInfo.position;
		moveDirect = splinePosition - preSplinePosition;
		targetRot = Quaternion.LookRotation(moveDirect);
		Vector3 dir = targetRot * Vector3.forward;
		shiftPoint = splinePosition;
		
		objTransform.position = shiftPoint + objTransform.up*height;
		
		if(height <= 0f) {
			dir = Vector3.zero;
		}
		
		targetRot = spline.GetQuaternionAtDistance( curDistance );
		objTransform.rotation	= Quaternion.Lerp(objTransform.rotation, targetRot, rotSpeed*Time.deltaTime );
		
		// Distance past the spline length is dropped, because the distance resets to zero rather
		// than carrying the remainder over.
		if(curDistance >= spline.lengthTotal)
		{
			curGround = curGround.nextGround;
			spline = curGround.GetComponent<Spline>();
			spline.Init();
			curDistance = 0f;
		}
		
		preSplinePosition = splinePosition;
	}

}
