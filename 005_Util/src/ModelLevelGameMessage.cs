/*
 * Copies from a ModelLevelMessage the data a level needs while it is being played: icon, one
 * target description per star condition, the conditions themselves, target IDs, UI mode, unit,
 * reward tween icon, level type and shoot mode.
 */
using System;

public class ModelLevelGameMessage
{
    public String iconSpriteName;
    public String[] targetDescriptions;
    public int[] starConditions;
    public int[] targetID;
    public UIModeType type;
    public String unit;
    public String gameRewardTweenIconSpriteName;
    
    public LevelType levelType;
    public int ShootType;
    public ModelLevelGameMessage(ModelLevelMessage message)
    {

        // Both arrays take their length from the star conditions, so the descriptions are fetched
        // by the same index.
        targetDescriptions = new String[message.getStarCondition().Length];
        starConditions = new int[message.getStarCondition().Length];

        iconSpriteName = message.iconSpriteName;

        for (int i = 0; i < targetDescriptions.Length; i++)
        {

            targetDescriptions[i] = message.getTargetDescription(i);
            starConditions[i] = message.getStarCondition()[i];

        }


		targetID = message.GetTargetIdArry ();

        type = (UIModeType)message.UILevelType;
        unit = message.Unit;
        gameRewardTweenIconSpriteName = message.gameTweenIconSprite;

        levelType = (LevelType)(message.levelType);

        ShootType = message.ShootMode;

    }
}
