/*
 * Reward icon that moves along a tween and scales with its distance from the local origin. Each
 * frame, ChangeScale divides the current distance by the tween end point's distance. Near the
 * origin it picks a new random tween duration and a new random reward icon, once per approach.
 * ShowRewardDes shows the current reward's description as a notice.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ElectricAniItem : MonoBehaviour
{

    public SimpleTweenAni tpAni;

    public Image iconSprite;
    /// <summary>
    /// 随机持续时间区间
    /// </summary>
    public float maxTime = 2;
    public float minTime = 1;

    ElectricLotteryConfig reward;

    public float startScale = 0;

    private bool isScaleChange = true;

    private bool hasSetDuration = false;

    void Update()
    {
        ChangeScale();
    }

    void OnEnable()
    {
        ChangeRewardMessage();
    }

    //刷新奖励
    public void ChangeRewardMessage()
    {
        reward = ElectricManager.instance.GetRandomRewardItem();
        ImageUtil.SetSprite(iconSprite, reward.spriteName);
        iconSprite.SetSizeByScale(110);
    }


    //用相对坐标来计算缩放率
    void ChangeScale()
    {
        if (!isScaleChange)
        {
            return;
        }

        float valueX = transform.localPosition.x;
        float valueY = transform.localPosition.y;

        float valueXEndPos = tpAni.to.x;
        float valueYEndPos = tpAni.to.y;

        // The ratio is 0 at the origin and 1 at tpAni.to.
        float distance = (float)System.Math.Sqrt(valueX * valueX + valueY * valueY) / Mathf.Sqrt(valueXEndPos * valueXEndPos + valueYEndPos * valueYEndPos);

        // hasSetDuration latches, so the reroll happens once while the ratio stays at or below
        // 0.1. It is armed again once the ratio rises above 0.1.
        if (distance <= 0.1f && !hasSetDuration)
        { //动画接近终点时再去随机下个动画的所需时间
            hasSetDuration = true;
            tpAni.duration = UnityEngine.Random.Range(minTime, maxTime);

            ChangeRewardMessage();
            
        }
        else if (distance > 0.1f) {
            hasSetDuration = false;
        }

        // Scale grows linearly from startScale at the origin to 1 at the end point. With
        // startScale 0.4 and a ratio of 0.5, the scale is 0.5 * 0.6 + 0.4 = 0.7.
        transform.localScale = Vector3.one * (distance * (1 - startScale) + startScale);

    }

    public void ShowRewardDes()
    {
        NoticeUI.Show(reward.desrection);
    }

    /// <summary>
    /// 飞走
    /// </summary>
    public void GoAway()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 出现
    /// </summary>
    public void ShowAni()
    {
        gameObject.SetActive(true);
    }
}
