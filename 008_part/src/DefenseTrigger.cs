using UnityEngine;

/// <summary>
/// 防守触发: on the scene's MonsterCreater, starts a defense stand: the player stops and holds
/// (GameMode.Defense), the mode before it kept to go back to.
/// </summary>
public class DefenseTrigger : MonoBehaviour
{
    public void InitDefense()
    {
        Master.preGameMode = Master.gameMode;
        Master.SetGameMode(GameMode.Defense);
    }
}
