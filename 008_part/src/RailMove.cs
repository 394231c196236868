/*
 * Character state that moves the player along a rail's spline after StartMovingOnRail is called.
 * Spline points are local to the rail, so the rail's transform converts them to world space.
 */
using UnityEngine;

public class RailMove : CharacterState {
	
	bool movingOnRail;
	SRSplineRail	rail;
	ISRSpline		spline;
	float			splineLen;
	float			disTotal;
	float			accumTime;
	Transform		railTrans;
	Vector3			pos;
	Quaternion 		rot;
	
	public override void Init() {
		accumTime = 0f;
	}
	
	public override void Move() {
		if(movingOnRail)
		{
			disTotal += Time.deltaTime*PlayerControl.Instance.currentSpeed;
	
			spline.GetPointAtDistance (disTotal, out pos, out rot);
			
			PlayerControl.Instance.trans.rotation = rot;
			PlayerControl.Instance.trans.position = railTrans.TransformPoint(pos);
			
			// Reaching the spline's total length stops the rail movement and switches the player
			// back to the Running state.
			if(disTotal>=spline.TotalLength())
			{
				movingOnRail = false;
				PlayerControl.Instance.SetCharacterState(new CharacterStateChangeEvent(CharacterStateType.Running, PlayerControl.Instance));
			}
		}
	}

	public void StartMovingOnRail(SRSplineRail rail, float disTotal)
	{
		movingOnRail = true;
		accumTime = 0f;
		this.rail = rail;
		railTrans = rail.transform;
		spline = rail.spline;
		splineLen = rail.spline.TotalLength();
			this.disTotal = disTotal;
	}
}
