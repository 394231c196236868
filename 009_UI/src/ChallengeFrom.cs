/// <summary>
/// 挑战界面从哪儿打开: ChallengePanel.Show's pos, which screen to go back to on closing.
/// </summary>
public enum ChallengeFrom
{
    normalLevel = 0,    //关卡界面
    gameRun = 1,        //一站到底(游戏中)
}
