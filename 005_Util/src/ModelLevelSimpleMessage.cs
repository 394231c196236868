/*
 * Builds a short summary of one level from its full message and a star count. It copies the id,
 * icon, stamina cost and gift reward, and picks the target text by stars.
 */
using System.Collections.Generic;

public class ModelLevelSimpleMessage
{
    public int id;			//关卡ID
    public string iconSpriteName;	//地图上的Sprite名称
    public int starNumber;			// 关卡获得星星数目
    public string target;			//通关目标说明
    public int physicalConsumption;	//通关消耗体力
    public List<Item> Gift_Package_Reward; //达标以后获得的奖励
    public bool isOpen;			//是否开启
    public ModelLevelMessage Full_Message;
    public ModelLevelSimpleMessage(ModelLevelMessage message, int starNum)
    {
        Full_Message = message;
        id = Full_Message.levelID;
        iconSpriteName = Full_Message.iconSpriteName;
        starNumber = starNum;
        target = Full_Message.getTargetDescription(starNum);
        physicalConsumption = Full_Message.physicalConsumption;
        Gift_Package_Reward = Full_Message.getGiftPackageReward();
        // A level is open when its id is not above the next challenge level, so with next level 5,
        // ids up to 5 are open and 6 is closed.
        isOpen = ((ModelLevelCompleteManager.instance.NextChallengeLevel() < id) ? false : true);
    }
}
