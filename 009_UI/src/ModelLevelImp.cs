using UnityEngine;

/// <summary>
/// The level UI's side of ModelLevelInterface (005's ModelLevelUIController.ModelLevelImpl),
/// registered at boot by LoadingGameUI: the stage manager's calls into the panels.
/// </summary>
public class ModelLevelImp : ModelLevelInterface
{
    public void PurchaseDiamond()
    {
        UIManager.instance.showAlertTip(LanguageManager.GetString("钻石不足"));
    }

    public void PurchaseCoin()
    {
        UIManager.instance.showAlertTip(LanguageManager.GetString("金币不足"));
    }

    public void EnterModelLevel()
    {
        GameLevelsPanel.Show();
    }

    public void GameOver()
    {
    }

    public void UpdatePlayer(bool isFirstTime)
    {
    }

    public void ContinueGame()
    {
        LTUIInterface.instance.mInf.ResumeGame();
    }

    public void ChallengeZeroStar()
    {
    }

    /// <summary>
    /// 永久体力: paid through the price table (model_level_config's physicPayConfigId); the
    /// answer comes back through buyResult.
    /// </summary>
    public void BuyPermanentPhysical(ItemID id, int num, CallBack_Void_B buyResult)
    {
        PayTools.BuyItem((int)id, ModelLevelConfig.getInstance().physicPayConfigId, num, PayPos.SHOP, buyResult);
    }

    public bool shouldShowHelp()
    {
        return false;
    }

    public void GamePanelOnClose()
    {
        GameLevelsPanel.Show();
    }

    public void SendGameOverLog(bool result)
    {
        LTUIInterface.instance.SendGameOverLog(result);
    }

    public void StopBGMWhenModelLevelGameOver()
    {
        MusicManager.instance.StopUIMusic();
    }

    public void BackModelLevelListAndShow()
    {
        GameLevelsPanel.Show();
    }

    public void PlayGameResultVoice(bool isWin)
    {
        MusicManager.PlayOneShotUI(isWin ? "GameWin" : "GameLose");
    }

    public void SetResurrectMessage(ChallengeFailedResultMessage message)
    {
    }

    public void ShowRolePropertyUI()
    {
    }

    public PushMessage GetPushMessage(int levelId, int Position)
    {
        return UIPushManager.instance.GetPushMessage(levelId, Position);
    }

    /// <summary>
    /// 关卡结束: the result screen with the round's points; a challenge run (ChallengePanel) gets
    /// the challenge's result screen, won unless the points are negative (a failed run).
    /// </summary>
    public void GameFinish(float point)
    {
        if (LTUIInterface.instance.CurLevelType == LevelType.Challenge)
            ChallengeResultPanel.Show(point >= 0);
        else
            GameResultUI.Show((int)point);
    }

    public void PauseGame()
    {
        LTUIInterface.instance.mInf.PauseGame();
    }

    public void ResumeGame()
    {
        LTUIInterface.instance.mInf.ResumeGame();
    }

    public void PlayStorySound(int soundId)
    {
        MusicManager.PlayOneShotUI("剧情配音", false, soundId - 1);
    }

    public void PlayStarReward(int index)
    {
        MusicManager.instance.PlayStarReward(index);
    }

    public void ShowEquipGifUI()
    {
    }

    /// <summary>
    /// 剧情: the dialogue panel plays the story.
    /// </summary>
    public void ShowStoryPanel(StoryClass sc)
    {
        UIManager.instance.ShowPanel(PanelNames.StoryPanel, 200);
        StoryPanel.instance.Refresh(sc);
    }
}
