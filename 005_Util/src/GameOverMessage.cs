/*
 * Snapshots, in its constructor, what an end-of-level screen shows: stars earned and best, target
 * texts, icon, level-complete, per-star and VIP rewards, and the VIP name, keeping the source
 * message in Full_Message.
 */
using System;
using System.Collections.Generic;

public class GameOverMessage
{
    public int starNumber;
    public int vipLevel;
    public int bestStarNum;
    public String[] starTarget;
    public List<Item> rewardItems;
    public List<Item>[] Star_Reward;
    public List<Item> VIP_Reward;
    public String showLevelName;
    public String target;
    public String iconSprite;
	public ModelLevelMessage Full_Message;//包含一切，用来缓存Buff的写法需要
    public GameOverMessage(ModelLevelMessage message, int starNum, int vipLevel,int bestStarNum)
    {
        // A VIP level of 0 becomes 1 before the reward and name lookups, so both use level 1's
        // data.
        if (vipLevel == 0) vipLevel++;
        this.starNumber = starNum;
        this.vipLevel = vipLevel;
        this.bestStarNum = bestStarNum;
        this.starTarget = message.getTargetsDescription();
        this.target = message.getTargetDescription(0);
        this.iconSprite = message.iconSpriteName;
        this.rewardItems = message.getLevelCompleteReward();
        this.Star_Reward = message.getStarReward();
        this.VIP_Reward = message.getVIPRewardByVIPLevel(vipLevel);
		this.Full_Message = message;
		
        showLevelName = VipManager.instance.getVIPNameByLevel(vipLevel);
    }
		
	
}
