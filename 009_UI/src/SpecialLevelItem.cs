using UnityEngine;

/// <summary>
/// 关卡界面上的挑战入口: one special level (SpecialLevelConfig) on the level map; a tap opens its
/// challenge screen, which goes back to the map on closing.
/// </summary>
public class SpecialLevelItem : MonoBehaviour
{
    public SpecialLevelConfig config;

    public void OnClick()
    {
        MusicManager.instance.PlayBtnClick();
        ChallengePanel.Show(config, (int)ChallengeFrom.normalLevel);
    }
}
