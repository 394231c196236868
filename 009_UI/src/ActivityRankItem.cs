/*
 * Plain data holder for one activity leaderboard row, flagging the player's own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityRankItem
{
    public int userId;
    public bool isMine;
    public string nickName;
    public int attack;
    public int score;
    public int rank;

    public int avatarId;
}
