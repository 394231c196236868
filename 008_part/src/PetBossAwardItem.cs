/*
 * Reward effect in which child items spread outward for growTime and then fly toward a point
 * downOffset above the target. After lifeTime the coins are granted and the object is destroyed.
 * Init must set the target and reset the timer before Update runs.
 */
using UnityEngine;

public class PetBossAwardItem : MonoBehaviour {
    /// <summary>
    /// 持续时间
    /// </summary>
    public float lifeTime = 2f;
    /// <summary>
    /// 膨胀时间
    /// </summary>
    public float growTime = 0.8f;
    //膨胀速度
    public float growSpeed = 1f;
    /// <summary>
    /// 膨胀时的加速度
    /// </summary>
    public float accSpeed = -1f;
    /// <summary>
    /// 追踪速度
    /// </summary>
    public float followSpeed = 1f;
    /// <summary>
    /// 追踪的加速度
    /// </summary>
    public float followAccSpeed = 0.1f;

    /// <summary>
    /// 金币数量
    /// </summary>
    public int coinCount = 1;
    /// <summary>
    /// 默认追踪点
    /// </summary>
    public float downOffset = 3f;

    public float soundBeforeLife = 0.5f;
    private bool isPlaySound = false;

    //总的奖励预设！
    public Transform[] rewardItems;

    private Transform target;

    private float Timer ;

    public void Init(Transform _target)
    {
        target = _target;
        Timer = 0f;
        isPlaySound = false;
    }

    void Update()
    {
        Timer += Time.deltaTime;
        // Coins are added once, on the frame Timer passes lifeTime, and the object is then
        // destroyed.
        if(Timer > lifeTime)
        {
            GameDataManager.addVal(G_DataType.金币, this.coinCount);
            Destroy(gameObject);
        }
        else
        {
            // isPlaySound makes this branch run only once, soundBeforeLife seconds before the end.
            if(Timer > (lifeTime - soundBeforeLife)&& !isPlaySound)
            {
                isPlaySound = true;
                if(MusicManager.instance != null)
                {
                }
            }
            
            
            // In the follow phase each item lerps by deltaTime × followSpeed toward the point
            // above the target. This closes that fraction of the remaining distance each frame,
            // and target must not be null.
            for(int i = 0; i < rewardItems.Length; i++)
            {
                //膨胀过程
                Vector3 scaleDir = rewardItems[i].localPosition;
                //进行自相似膨胀！
                Vector2 groupBase = new Vector2(scaleDir.x,scaleDir.y);
                // Expansion moves each item along its own local XY position, so an item at the
                // centre stays put and z is kept. Example: local (1,0), growSpeed 1 and deltaTime
                // 0.1 move x to 1.1.
                if(Timer < growTime)
                {
                    scaleDir += (Vector3)(Time.deltaTime * groupBase * growSpeed);
                    rewardItems[i].localPosition = scaleDir;

                    // Speeds change only after the last item, so every item uses the same speed
                    // within a frame. A negative accSpeed slows the spread down over time.
                    if(i == rewardItems.Length - 1)
                        growSpeed += accSpeed * Time.deltaTime;
                }
                else
                {
                    //追踪阶段
                    rewardItems[i].position = Vector3.Lerp(rewardItems[i].position,target.position + Vector3.up * downOffset,Time.deltaTime * followSpeed);
                    // followSpeed rises each frame, so the items converge faster the longer they
                    // follow.
                    if(i == rewardItems.Length - 1)
                        followSpeed += followAccSpeed * Time.deltaTime;
                }
            }

        }
    }


}
