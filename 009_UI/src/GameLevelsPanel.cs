using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡列表界面: one LevelItem a stage, up to the next stage to challenge and a few ahead
/// (ModelLevelManager.getAllLevelMessage); tapping an item enters its stage (LevelItem.StartGame).
/// </summary>
public class GameLevelsPanel : IptvPanel
{
    public static GameLevelsPanel instance;

    public Transform levelRoot;
    public GameObject levelItemPrefab;
    public GameObject RobotGiftIcon;

    private List<LevelItem> levelItems = new List<LevelItem>();

    void Awake()
    {
        instance = this;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        RefershNewLevelPage(false);
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(PanelNames.GameLevelsPanel, 0);
    }

    /// <summary>
    /// 刷新关卡: makes the items the list needs and refreshes each; with playOpenAni the line
    /// from the stage before the newest open one grows to it first.
    /// </summary>
    public void RefershNewLevelPage(bool playOpenAni)
    {
        List<ModelLevelSimpleMessage> messages = ModelLevelManager.instance.getAllLevelMessage();
        while (levelItems.Count < messages.Count)
        {
            levelItems.Add(levelRoot.AddChild(levelItemPrefab).GetComponent<LevelItem>());
        }
        for (int i = 0; i < levelItems.Count; i++)
        {
            levelItems[i].gameObject.SetActive(i < messages.Count);
            if (i < messages.Count)
            {
                levelItems[i].levelId = messages[i].id;
                levelItems[i].RefreshLevel();
            }
        }

        int newest = ModelLevelManager.instance.lastLevelIndex();
        if (playOpenAni && newest >= 2 && newest <= messages.Count)
        {
            levelItems[newest - 2].PlayNextLevelTween(() => levelItems[newest - 2].RefreshLevel(), levelItems[newest - 1]);
        }
    }

    /// <summary>
    /// 新开启关卡的特效
    /// </summary>
    public void ShowOpenNewLevelEffect(int levelId)
    {
        foreach (LevelItem item in levelItems)
        {
            if (item.levelId == levelId)
            {
                item.ShowOpenNewEffect();
            }
        }
    }
}
