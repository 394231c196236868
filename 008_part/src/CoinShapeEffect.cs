/*
 * Moves a pickup's transform in two phases, driven by a per-frame Logic call. ShowCoinShapeEffect
 * arms the first phase, in which the pickup travels along localPos, rotated by rotation and offset
 * from position, over totalTime seconds, at constant speed, rising speed or falling speed. Once
 * that time runs out, the pickup waits for delay seconds. It then homes toward a point one unit
 * above the player along the player's up axis, and calls OnContackPlayer on the PickupSpawn once
 * it is within one unit. Reset stops the effect, and Logic reports whether it is still running.
 */
using UnityEngine;

public class CoinShapeEffect
{
    private EnemyLostItemGroup.MoveType moveType;

    private bool showShapeEffect = false;

    private float delay = 0;

    private float flySpeed = 0;

    private float totalTime;

    private float curTime;

    private float startTime = 0;

    private Transform tr;

    private PickupSpawn pickupSpawn;

    private bool isStartEffect = false;

    private Vector3 position;

    private Quaternion rotation;

    private Vector3 localPos;

    private Vector3 curLocalPos;

    private float startSpeed;

    private float acceleration;

    public CoinShapeEffect(Transform transform, PickupSpawn spawn)
    {
        tr = transform;
        pickupSpawn = spawn;
    }

    public void Reset()
    {
        showShapeEffect = false;
    }

    public bool Logic()
    {
        if (showShapeEffect)
        {
            if (isStartEffect)
            {
                float actualDeltaTime;
                // The last frame's step is clamped to the time left, so the total movement lands
                // exactly on localPos rather than overshooting.
                if (curTime + Time.deltaTime <= totalTime)
                {
                    actualDeltaTime = Time.deltaTime;
                }
                else
                {
                    actualDeltaTime = totalTime - curTime;
                }

                // 匀速 adds localPos scaled by the share of totalTime that passed. Other types step
                // the exact kinematic distance for this interval and then advance the speed, so
                // the sum of the steps stays exact.
                if (moveType == EnemyLostItemGroup.MoveType.匀速)
                {
                    curLocalPos += localPos * actualDeltaTime / totalTime;
                }
                else
                {
                    float distance = startSpeed * actualDeltaTime + acceleration * actualDeltaTime * actualDeltaTime / 2;
                    startSpeed += (acceleration * actualDeltaTime);
                    curLocalPos += (localPos.normalized * distance);
                }

                // Resetting curTime lets the same counter measure the delay in the next phase.
                curTime += Time.deltaTime;
                if (curTime >= totalTime)
                {
                    curTime = 0;
                    isStartEffect = false;
                }

                // The shape offset is rotated into world space and then added to the anchor
                // position.
                tr.position = rotation * curLocalPos + position;
            }
            else
            {
                if (curTime < delay)
                    curTime += Time.deltaTime;
                else
                {
                    // startTime works as a growing Lerp factor. Lerp clamps it at 1, so the pickup
                    // closes in faster each frame and then snaps onto the target.
                    startTime += Time.deltaTime * flySpeed;
                    tr.position = Vector3.Lerp(tr.position, PlayerControl.Instance.trans.position + PlayerControl.Instance.trans.up, startTime);
                    float dis = Vector3.Distance(tr.position, PlayerControl.Instance.trans.position + PlayerControl.Instance.trans.up);
                    if (dis < 1f)
                    {
                        pickupSpawn.OnContackPlayer();
                    }
                }
            }

            return true;
        }

        return false;
    }

    public void ShowCoinShapeEffect(EnemyLostItemGroup.MoveType moveType, float delay, float speed, float totalTime, Vector3 position, Quaternion rotation, Vector3 localPos)
    {
        this.moveType = moveType;
        this.delay = delay;
        flySpeed = speed;
        this.totalTime = totalTime;
        this.position = position;
        this.rotation = rotation;
        this.localPos = localPos;
        showShapeEffect = true;
        isStartEffect = true;
        curTime = 0;
        startTime = 0;
        curLocalPos = Vector3.zero;

        // For 加速 with localPos length 4 and totalTime 2, speed starts at 0 and acceleration is
        // 2·4/4 = 2, so the distance is ½·2·2² = 4.
        if (moveType == EnemyLostItemGroup.MoveType.加速)
        {
            startSpeed = 0;
            acceleration = 2 * localPos.magnitude / (totalTime * totalTime);
        }
        else if (moveType == EnemyLostItemGroup.MoveType.减速)
        {
            // For 减速 with length 4 and totalTime 2, acceleration is −2 and the start speed is 4,
            // so the distance is 4·2 − ½·2·2² = 4 and the speed ends at 0.
            acceleration = -(2 * localPos.magnitude) / (totalTime * totalTime);
            startSpeed = -acceleration * totalTime;
        }
    }

    public bool ShowEffect()
    {
        return showShapeEffect;
    }
}
