/*
 * Copies one parsed VIP tier into plain fields for a panel to display, taking the reward items and
 * display lines from the tier's already parsed lists.
 */
using System.Collections.Generic;

public class VIPPanelShowMessage  
{
  public int levelID;
  public int modelId;
  public string levelName;
  public List<Item> dailyRewards;
  public List<string> showMessages;
  public string time;
  public string iconName;
  public string vipNameSpriteName;
  public string adPriceSpriteName;
  public VIPPanelShowMessage (VipLevelMessage message)
  {
    levelID = message.level;
    modelId = message.rewardPackageModelId;
    levelName = message.name;
    dailyRewards = message.getVipProps ();
    showMessages = message.getVipShowAttrs ();
    // A positive time shows as a day count, e.g. 30 gives "30天"; zero or less shows the lifetime
    // label instead.
    time = message.time > 0 ? message.time + "天" : "终身";
    iconName = message.IconName;
    vipNameSpriteName = message.vipNameSpriteName;
    adPriceSpriteName = message.adPriceSpriteName;
  }
}
