/*
 * Each frame eases the held distance toward targetDistance by a Lerp step of deltaTime times
 * distanceChangeSpeed and feeds it to the inherited UpdateMove.
 */
using UnityEngine;

public class BossGolzaMoveCtrl : CommonMoveCtrl
{

	float curDistance = 0;
	public float targetDistance = 0;
    public float distanceChangeSpeed = 0.5f;

    public override void OnUpdate()
    {
        if (Master.IsGameRun)
        {
            curDistance = Mathf.Lerp(curDistance, targetDistance, Time.deltaTime*distanceChangeSpeed);
            UpdateMove(curDistance);
        }
    }
	public void SetDistance(float dis,bool isInit = false)
	{
		targetDistance = dis;
		if (isInit)
			curDistance = dis;
	}

}
