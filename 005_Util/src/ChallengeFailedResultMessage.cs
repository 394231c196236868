/*
 * Builds a failure summary from a level message and the achieved result, ready for display.
 */
using UnityEngine;

public class ChallengeFailedResultMessage
{
    public int starNumber;
    public int remainNeedToComplete;
    public int targetPoint;
    public string spriteName;
	public string Unit;
	public UIModeType type;
    public int gameType;
    public int time;

    public ChallengeFailedResultMessage(ModelLevelMessage message, int resultNum)
	{
        // Mode 3 forces zero stars, so the star condition below is read at index 0.
        starNumber = message.UILevelType == 3 ? 0 : message.getResultStarNum(resultNum);  //如果是1v1模式则星星数为0
		
	    // Star condition is indexed by the earned star count, so it needs more than starNumber
	    // entries; e.g. condition 200 and result 150 give 50.
	    remainNeedToComplete = message.getStarCondition()[starNumber] - resultNum;
        targetPoint = resultNum;
        spriteName = message.iconSpriteName;
		Unit = message.Unit;
		type=(UIModeType)message.UILevelType;
        gameType = message.levelType;
        time = message.getLimitTime();
    }
}
