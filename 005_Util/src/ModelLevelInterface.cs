/*
 * Declares the operations a level-mode implementation must provide: purchases, entering and
 * finishing a level, pause and resume, result sounds and voice, and UI panels such as story, role
 * property and equipment screens. Callers reach one instance through the static
 * ModelLevelUIController.ModelLevelImpl property.
 */
using UnityEngine;

public interface ModelLevelInterface
{
    void PurchaseDiamond();
    void PurchaseCoin();
    void EnterModelLevel();
    void GameOver();
    void UpdatePlayer(bool isFirstTime);
    void ContinueGame();
    void ChallengeZeroStar();
    void BuyPermanentPhysical(ItemID id, int num, CallBack_Void_B buyResult);
    bool shouldShowHelp();

    void GamePanelOnClose();
    //view
    void SendGameOverLog(bool result);

    void StopBGMWhenModelLevelGameOver();
    void BackModelLevelListAndShow();

    void PlayGameResultVoice(bool isWin);
    void SetResurrectMessage(ChallengeFailedResultMessage message);

    void ShowRolePropertyUI();

    PushMessage GetPushMessage(int levelId, int Position);

    void GameFinish(float point);
    void PauseGame();
    void ResumeGame();
    void PlayStorySound(int soundId);
    void PlayStarReward(int index);

    void ShowEquipGifUI();

    void ShowStoryPanel(StoryClass sc);
}
