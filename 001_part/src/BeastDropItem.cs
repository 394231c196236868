/*
 * Show throws the item from a random side through ThrowItem and destroys this GameObject when the
 * throw's final move completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BeastDropItem : MonoBehaviour
{
    /// <summary>
    /// 奖励的图片
    /// </summary>
    public Image rewardIcon;

    public ThrowItem throwItem;

    public void Show()
    {
        playRewardAni();
    }

    /// <summary>
    /// 掉落金币的动画
    /// </summary>
    private void playRewardAni()
    {
        // Range(0, 100) gives 0–99, and values below 50 pick the left start, so each side has a
        // 50% chance.
        int randomCount = UnityEngine.Random.Range(0, 100);
        throwItem.ResetAni(randomCount < 50, onRewardMoveEnd);
    }

    private void onRewardMoveEnd()
    {
        GameObject.Destroy(this.gameObject);
    }
}
