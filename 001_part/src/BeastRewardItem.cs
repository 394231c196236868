/*
 * Fills a reward cell from an Item: it sets the icon sprite by spriteName, sizes it with
 * SetSizeByScale(90) and writes the count as "×N".
 */
using UnityEngine;
using UnityEngine.UI;

public class BeastRewardItem : MonoBehaviour
{
    public Image RewardIcon;

    public Text RewardCount;

    public void Show(Item item)
    {
        ImageUtil.SetSprite(RewardIcon, item.spriteName);
        RewardIcon.SetSizeByScale(90);
        RewardCount.text = "×" + item.Count;
    }

    public void Show(Item item, BeastRewardItemBg bgIcon)
    {
        ImageUtil.SetSprite(RewardIcon, item.spriteName);
        RewardIcon.SetSizeByScale(90);

        RewardCount.text = "×" + item.Count;
    }
}

public enum BeastRewardItemBg
{
    绿色 = 1,
    蓝色 = 2,
    紫色 = 3,
    金色 = 4,
    预设 = 5,
}
